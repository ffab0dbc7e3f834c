using UnityEngine;

/// <summary>
/// Only holds a roles clip array. Start and Update are empty.
/// </summary>
public class MenuSounds : MonoBehaviour {
	
	public AudioClip[] roles;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
