using UnityEngine;

/// <summary>
/// Picks clips at random, weighted by p. p and anims must be the same length.
/// </summary>
public class RandomAnimation : MonoBehaviour {
	public AnimationClip[] anims; 	
	
	//帧出现概率	
	public int[] p;
	
	//上次切换动画过去的时间	
	float upTime;
	
	//当前动画	
	AnimationClip curAnim;
	
	//总共概率	
	int totalP;
	
	
	// Use this for initialization	
	void Start () {		
		for(int i=0;i<p.Length;i++)		
		{			
			totalP+=p[i];		
		}		
		//随机数		
		curAnim = anims[GetNextAnimId()];
		
		animation.Play(curAnim.name);	
	}		
	
	// Update is called once per frame	
	void Update () {		
		
		upTime+=Time.deltaTime;				
		
		//如果切换时间大于当前动画长度		
		if(upTime>animation[curAnim.name].length)		
		{			
			//重新记时			
			upTime = 0;						
			
			//播放下一个动画			
			curAnim = anims[GetNextAnimId()];						
			
			// Queued, so the next clip starts when the current one ends.
			animation.PlayQueued(curAnim.name);		
		}	
	}	
	
	//根据概率获得需要播放的帧	
	int GetNextAnimId()	
	{		
		// 0 - totalP		
		float ran = Random.Range(0,100)*0.01f*totalP;		
		float leftR = 0f;		
		for(int i=0;i<p.Length;i++)		
		{			
			if(ran>leftR&&ran<leftR+p[i])			
			{				
				return i;			
			}						
			
			leftR+=p[i];		
		}	
		return 0;
	}
}
