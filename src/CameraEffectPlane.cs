/*
 * Builds two hidden full-screen quad meshes at startup, one for water droplets and one for a
 * rainbow. Awake finds the UI camera and maps the screen's corners into world space through
 * TouchBound, and CreatPlane then makes a two-triangle mesh with the given material. If no camera
 * renders the UI layer, Awake returns before either plane is built.
 */
using UnityEngine;

public class CameraEffectPlane : MonoBehaviour {
	public Camera Cam;
	public Transform MainCam;
	
	public GameObject WaterDroplet;
	public Material WaterDropletMat;
	
	public GameObject Spe;
	public Material SpeMat;
		
	void Awake()
	{
		Cam = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI"));
		if(Cam == null)
		{
			return;
		}
		
		// The rect covers the whole screen, so this quad fills the UI camera's view at a distance
		// of 2 from that camera.
		WaterDroplet = TouchBound("UI_WaterDroplet",new Rect(0,0,Screen.width,Screen.height),2,Cam,WaterDropletMat);
		WaterDroplet.transform.parent = MainCam;
		
		WaterDroplet.transform.localPosition = new Vector3(0,0,-0.6f);
		WaterDroplet.transform.localRotation = Quaternion.identity;
		WaterDroplet.SetActive(false);
		
		Spe = TouchBound("Rainbow",new Rect(0,0,Screen.width,Screen.height),1,Cam,SpeMat);
		Spe.layer = LayerMask.NameToLayer("UI");
		Spe.transform.position = new Vector3(0,0,-0.6f);
		Spe.SetActive(false);
	}
	
	GameObject TouchBound(string Name,Rect Bound,int deep,Camera Cameras,Material mat)
	{
		Vector3 vertices1 = new Vector3(Bound.x,Bound.y,deep);
		Vector3 vertices2 = new Vector3(Bound.x,Bound.height+Bound.y,deep);
		Vector3 vertices3 = new Vector3(Bound.width+Bound.x,Bound.height+Bound.y,deep);
		Vector3 vertices4 = new Vector3(Bound.width+Bound.x,Bound.y,deep);
		
		// Only x and y come from the camera mapping. The z value is replaced by deep, so the quad
		// lies flat at world z = deep.
		Vector3 ver1 = new Vector3(Cameras.ScreenToWorldPoint(vertices1).x,Cameras.ScreenToWorldPoint(vertices1).y,deep);
		Vector3 ver2 = new Vector3(Cameras.ScreenToWorldPoint(vertices2).x,Cameras.ScreenToWorldPoint(vertices2).y,deep);
		Vector3 ver3 = new Vector3(Cameras.ScreenToWorldPoint(vertices3).x,Cameras.ScreenToWorldPoint(vertices3).y,deep);
		Vector3 ver4 = new Vector3(Cameras.ScreenToWorldPoint(vertices4).x,Cameras.ScreenToWorldPoint(vertices4).y,deep);
		
		return CreatPlane(Name,ver1,ver2,ver3,ver4,mat);
	}
	GameObject CreatPlane(string Name,Vector3 vertices1 ,Vector3 vertices2 ,Vector3 vertices3 ,Vector3 vertices4,Material mat)
	{
		GameObject go = new GameObject();
		MeshFilter _meshFilter = go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>();
		go.name = Name;
		Mesh _mesh = new Mesh();
        _meshFilter.mesh = _mesh;
		// The vertex order is bottom-left, bottom-right, top-left, top-right, which matches the uv
		// list, so uv (0,0) sits at the rect's lower-left corner.
		_mesh.vertices = new Vector3[]{vertices1,vertices4,vertices2,vertices3};
		_mesh.triangles = new int[]{0, 2, 1, 1, 2, 3 };
		_mesh.normals = new Vector3[]{Vector3.back,Vector3.back,Vector3.back,Vector3.back};
		_mesh.uv = new Vector2[] {
						
            new Vector2 (0, 0),new Vector2 (1, 0),new Vector2 (0, 1),new Vector2 (1, 1),
					
       			      };
		go.renderer.material = mat;
		return go;
	}
	
	[ContextMenu("CreateNewPlane")]
	void CreateNewPlane()
	{
	 // Editor menu helper that makes a test plane from -1 to 1 on x and y, with no material.
	 CreatPlane("NewPlane",Vector3.right+Vector3.up,Vector3.left+Vector3.up,Vector3.left+Vector3.down,Vector3.right+Vector3.down,null);	
	}
}
