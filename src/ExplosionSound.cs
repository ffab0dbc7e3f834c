/*
 * Plays the bomb sound once on spawn, only when music is switched on.
 */
using UnityEngine;

public class ExplosionSound : MonoBehaviour
{
    void Awake()
    {
		if (MusicManager.instance!=null&&MusicManager.instance.IsMusicOn) {
			MusicManager.instance.PlayBomb();
		}
    }
}
