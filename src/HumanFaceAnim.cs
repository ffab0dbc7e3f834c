/*
 * Plays a face's idle and greeting animations and tells HumanFace which eye and mouth sets to
 * show. PlayID selects the state. State 1 loops idle_01 with the idle sets. State 2 plays idle_02
 * and takes the sets from the configs frame ranges. State 3 plays Hello. Enabling the component
 * starts state 2, and when Hello or idle_02 finishes, the state returns to 1.
 */
using UnityEngine;
/// <summary>
/// 人物面部的动画组件
/// </summary>
public class HumanFaceAnim : MonoBehaviour {
	
	public AnimationClip Hello;
	public animValue Hello_value;
	
	public AnimationClip idle_01 ;
	public animValue idle_01_value;
	
	public AnimationClip idle_02 ;
	public animValue idle_02_value;
	
	
	private Animation Self;
	public int IdleEyeID = 0; //左右
	public int IdleMouthID =1;
	private HumanFace huamnFace;
	public int PlayID; //1==idle_01	2==idle_02	3==hello
	
	// Use this for initialization
	void Start () {
		Self = animation;
		
		huamnFace = gameObject.GetComponent<HumanFace>();
		Self[Hello.name].speed = Hello_value.speed;
		
		Self[idle_01.name].speed = idle_01_value.speed;
		Self[idle_01.name].wrapMode = idle_01_value.wrapMode;
		
		Self[idle_02.name].speed = idle_02_value.speed;
		Self[idle_02.name].wrapMode = idle_02_value.wrapMode;
	}
	public void DeActive()
	{
		// Restores the idle eye and mouth before disabling, because Update stops writing them once
		// the component is disabled.
		huamnFace = gameObject.GetComponent<HumanFace>();
		huamnFace.EyeID = IdleEyeID;
		huamnFace.MouthID = IdleMouthID;
		enabled = false;	
	}
	
	public void PlayHello()
	{
		PlayID = 3;
	}
	void OnEnable()
	{
		PlayID = 2;
	}
	private int frame;
	public int totalFrame ;
	public FaceAnimConfig[] configs;
	
	[System.Serializable]
	public class FaceAnimConfig
	{
		public int startFrame;
		public int endFrame;
		
		
		public int eyeID;
		public int mouseID;
	}
	// Update is called once per frame
	void Update () {
		
		if(Self[Hello.name].normalizedTime>=1)
		{
			PlayID = 1;
		}
		if(PlayID ==1)
		{
			Self.CrossFade(idle_01.name,0.3f);
			// Switches to idle_02 only on a frame that falls within 0.01 s after a multiple of 8
			// seconds.
			if(Time.time	%8 <= 0.01f)
			{
				PlayID = 2;
			}		
			huamnFace.EyeID = IdleEyeID;	
			huamnFace.MouthID = IdleMouthID;
			frame = 0;
		}
		else if(PlayID ==2)
		{
			Self.CrossFade(idle_02.name,0.3f);
			// Maps idle_02's progress onto frame numbers. With totalFrame 100,
			// configs[0].startFrame 10 and normalizedTime 0.25, frame is 35.
			frame 	 = Mathf.FloorToInt(	animation[idle_02.name].normalizedTime*totalFrame) + configs[0].startFrame ;
			
			int ConfigsId = GetConfigID(frame);
			
			huamnFace.EyeID = configs[ConfigsId].eyeID;
			huamnFace.MouthID =  configs[ConfigsId].mouseID;
					
				
		}
		else
		if(PlayID ==3)
		{
			Self.Play(Hello.name);
			huamnFace.EyeID = IdleEyeID;	
			huamnFace.MouthID = IdleMouthID;
		}
		if(Self[idle_02.name].normalizedTime >=1)
		{
			PlayID = 1;
		}
	}

	int GetConfigID(int frame)
	{
		for(int i = 0 ;i< configs.Length ;i ++)
		{
			if(frame >= configs[i].startFrame && frame <=configs[i].endFrame)
			{
				return i;	
			}
		}
		// A frame outside every range falls back to the first config.
		return 0;
	}
}
