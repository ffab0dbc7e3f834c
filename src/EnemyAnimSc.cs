using UnityEngine;

/// <summary>
/// The chasing shark's swim loop.
/// </summary>
public class EnemyAnimSc : MonoBehaviour {
	public AnimationClip swim;

	public void PlayAnims()
	{
		if (!animation.IsPlaying(swim.name))
		{
			animation.CrossFade(swim.name, 0.3f);
		}
	}
}
