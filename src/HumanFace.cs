/*
 * Sets the eye and mouth textures on the face material every frame, using the set indices that
 * HumanFaceAnim writes. Anim's AnimID can also override the mouth set.
 */
using UnityEngine;


/// <summary>
/// 控制眨眼及其嘴巴动画
/// </summary>
public class HumanFace : MonoBehaviour {
	
	public Material Mat;
	public int EyeID ;
	public faceTex[] Eye;
	public  Texture2D Eye_Close;
	
	public int MouthID;
	public faceTex[] Mouth;
	
	public Animations Anim;
	private HumanFaceAnim faceAnim;
	
	
	public int TexID;
	public float CloseTimes = 3;
	public float CloseTime = 0.15f;
	
	
	void Start()
	{
		faceAnim = GetComponent<HumanFaceAnim>();
	}
	
	void Update () 
	{
		EyeMotor();
		MouthMotor();
	}
	
	void EyeMotor()
	{
		// While the first idle plays, the eye texture closes once per cycle. With CloseTimes 3 and
		// CloseTime 0.15, the eyes close from 0 to 0.15 s, from 3 to 3.15 s, and so on.
		if(faceAnim.PlayID ==1 && Time.time	%CloseTimes <=	CloseTime)
		{
			CloseEye();
		}
		else
		{
			OpenEye();	
		}
	}
	void OpenEye()
	{
		TexID = Eye[EyeID].ID;
        Mat.SetTexture("_DecalTex1", Eye[EyeID].texs2D[TexID]);
		if(Eye[EyeID].texs2D.Length > 1)
		Eye[EyeID].ID = PlayTex(Eye[EyeID].ID,Eye[EyeID].PingPong,Eye[EyeID].texs2D.Length);
	}
	void CloseEye()
	{
	 Mat.SetTexture("_DecalTex1", Eye_Close);			
	}
	
	void MouthMotor()
	{
		if(MouthID < Mouth.Length)
        Mat.SetTexture("_DecalTex2", Mouth[MouthID].texs2D[Mouth[MouthID].ID]);

		if(MouthID < Mouth.Length && Mouth[MouthID].texs2D.Length > 1)
		Mouth[MouthID].ID = PlayTex(Mouth[MouthID].ID,Mouth[MouthID].PingPong,Mouth[MouthID].texs2D.Length);
		if(Anim)
		{
			if(Anim.AnimID ==1)
			{
				MouthID = 1;
			}
			if(Anim.AnimID == 2)
			{
				MouthID = 0;
			}
		}
	}
	//Tex Control
	int PlayTex(int i =0,float time=0,int len = 1)
	{
		// The frame comes from the clock, not from the incoming i. With time 0.5 and len 4,
		// Time.time 2.6 gives 5 % 4 = 1.
		i = (int)(Time.time / time);
		i %= len;	
		return i;
	}
	[System.Serializable]
	public class faceTex
    {
		public Texture2D[] texs2D;
		public int ID;
		public float PingPong = 0.5f;
	}
}
