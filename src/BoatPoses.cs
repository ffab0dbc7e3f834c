using UnityEngine;

/// <summary>
/// The three rider seats of a boat (or the holders that carry the riders onto them).
/// </summary>
public class BoatPoses : MonoBehaviour {
	public Transform Pos_Player_I;
	public Transform Pos_Player_II;
	public Transform Pos_Player_III;
}
