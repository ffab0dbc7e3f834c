// Stand-in for NGUI's NGUITools: finding the UI camera and playing a UI sound.
using UnityEngine;

public static class NGUITools
{
	public static Camera FindCameraForLayer(int layer)
	{
		foreach (Camera cam in Object.FindObjectsOfType(typeof(Camera)))
			if (cam.enabled && cam.gameObject.layer == layer) return cam;
		return null;
	}

	// As NGUI does, the sound plays once on an AudioSource beside the main camera (the listener).
	public static AudioSource PlaySound(AudioClip clip)
	{
		Camera cam = Camera.main;
		if (clip == null || cam == null) return null;
		AudioSource source = cam.GetComponent<AudioSource>();
		if (source == null) source = cam.gameObject.AddComponent<AudioSource>();
		source.PlayOneShot(clip);
		return source;
	}
}
