/*
 * Each GUI pass picks the skybox texture by SceneID, and SceneID 1 uses skyBoxs[0].
 */
using UnityEngine;

public class SkyBoxSet : MonoBehaviour {
	public Material mat;
	public Texture2D[] skyBoxs = new Texture2D[4];
	public GroundManager groundsManager;
	
	void OnGUI()
	{
        mat.mainTexture = skyBoxs[(int)groundsManager.SceneID - 1];
	}
}
