using UnityEngine;

/// <summary>
/// Playback settings of one face clip, applied by HumanFaceAnim.Start.
/// </summary>
[System.Serializable]
public class animValue
{
	public float speed = 1;
	public WrapMode wrapMode = WrapMode.Loop;
}
