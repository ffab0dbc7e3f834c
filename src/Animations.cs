/*
 * Drives one Animation component from a single requested ID, PlayAnimID, which the *_Anim handlers
 * and EnemyAnim set. Each clip group owns a block of IDs starting at its base: CG at -10, Idles at
 * 1, Other at 11, Beaten at 21 and Die at 31. Every Update first reads each clip's progress into
 * norTime and rebuilds AnimID, then crossfades to the clip whose block holds PlayAnimID. A clip
 * can send control back to idle or destroy the object once it passes its end.
 */
using UnityEngine;

/// <summary>
/// Animation component
/// </summary>

[RequireComponent(typeof(Animation))]
public class Animations : MonoBehaviour {

    public AnimClip[] CG,Idles,Other,Down,Beaten,Die;
    private Animation Self;
    /// <summary>
    /// Requested clip ID; for example, 12 falls in the Other block (11 and up), so Update
    /// crossfades to Other[1].
    /// </summary>
    public  int PlayAnimID;//当前动画指针
    /// <summary>
    /// Rebuilt each frame; holds the ID of the last clip, in group order, whose normalized time is
    /// above zero.
    /// </summary>
    public  int AnimID;//当前动画指针
    public float IdleTime = 1f;//闲置动画间隔
    public float HealthyValue = 3f;//玩家健康值
    private float HealthyValueT; 
    public  playerStates PlayerState;//判断当前角色
    public Healthy healthy;//判断敌人和boss
    private bool hasDistroy;

    //动画片段结构
    [System.Serializable]
    public class AnimClip
    {
        public string Name;//动画名称
        public AnimationClip clip;//动画片段
        public bool ifNor; //判断动画播放完成是否恢复休闲动画
        public float norTime;//当前动画播放进度
        public bool ifDestroy;//动画完毕删除
        public float speed = 1f;
        public WrapMode wrapMode = WrapMode.ClampForever;
    }

	// Use this for initialization
	void Start () {
        Self = animation;
        wrapModeSet(animation, CG);
        wrapModeSet(animation, Idles);
        wrapModeSet(animation, Other);
        wrapModeSet(animation, Beaten);
        wrapModeSet(animation, Die);

        HealthyValueT = HealthyValue;
	}

    /// <summary>
    /// Update方法用于不断检测动画状态并赋值
    /// </summary>
    void Update()
    {
        // Reset first so a stale ID does not survive when no clip is playing.
        AnimID = 0;
        AnimIDSet(Self, CG,      -10);
        AnimIDSet(Self, Idles,  1   );
        AnimIDSet(Self, Other,  11  );
        AnimIDSet(Self, Beaten, 21  );
        AnimIDSet(Self, Die,    31  );

        // The last argument is a stop ID just below each block; for example, PlayAnimID 0 matches
        // the Idles stop ID and halts every clip.
        PlayAnimSet(PlayAnimID, Self, CG,     -10, 0.4f, -11);
        PlayAnimSet(PlayAnimID, Self, Idles,  1,   0.4f,  0 );
        PlayAnimSet(PlayAnimID, Self, Other,  11,  0.2f,  10);
        PlayAnimSet(PlayAnimID, Self, Beaten, 21,  0.1f,  20);
        PlayAnimSet(PlayAnimID, Self, Die,    31,  0.1f,  30);

        // normalizedTime counts loops, so with IdleTime 1 the base idle must finish one full play
        // before ID 2 selects Idles[1].
        if (Idles.Length > 1 && Idles[0].norTime > IdleTime && PlayAnimID == 1)
        {
            PlayAnimID = 2;
        }

        EnemyAnim();
    }

    void wrapModeSet(Animation self, AnimClip[] animClip)
    {
        for (int i = 0; i < animClip.Length; i++)
            self[animClip[i].clip.name].wrapMode = animClip[i].wrapMode;
    }

    void AnimIDSet(Animation self, AnimClip[] animClip, int ID)
    {
        for (int i = 0; i < animClip.Length; i++)
        {
            animClip[i].norTime = self[animClip[i].clip.name].normalizedTime;
            if (self[animClip[i].clip.name].speed != animClip[i].speed)
            {
                self[animClip[i].clip.name].speed = animClip[i].speed;
            }
            // Later clips and later groups overwrite earlier ones, so the highest playing entry
            // wins.
            if (animClip[i].norTime > 0) AnimID = i + ID;
            // Clips flagged ifNor return to idle ID 1 once they run past their end.
            if (animClip[i].ifNor && animClip[i].norTime > 1)
            {
                PlayAnimID = 1;//回到闲置动画
            }
            if (animClip[i].ifDestroy && animClip[i].norTime > 1)
            {
                Destroy(transform.gameObject);//删除GameObject
            }
        }
    }

    void PlayAnimSet(int PlayID, Animation self, AnimClip[] animClip, int ID,float Blend,int StopID)
    {
        // Example: PlayID 22 with Beaten at base 21 needs Beaten to hold at least two clips, then
        // crossfades to Beaten[1] over 0.1 seconds.
        if (PlayID < animClip.Length + ID && PlayID >= ID)
        {
            self.CrossFade(animClip[PlayID - ID].clip.name, Blend);
        }
        if (PlayID == StopID)
        {
            self.Stop();
        }
    }

    //当角色进入跳跃（落水）状态时被调用
    void Jump_Anim(string nameTag)
    {//进入跳跃状态函数
        PlayAnimID = 11;
        Debug.Log(nameTag);
    }

    //死掉状态被调用
    void Down_Anim(string nameTag)
    {
        PlayAnimID = 12;
        Debug.Log(nameTag);
    }

    //角色被撞击之后被调用
    void HasHit_Anim(string nameTag,int healthyValue)
    {
        // Player_02 and Player_03 keep one and two points less than the value passed in.
        if(PlayerState == playerStates.Player_01){
            HealthyValue = healthyValue;//保存状态  
        }

        if (PlayerState == playerStates.Player_02)
        {
            HealthyValue = healthyValue - 1;//保存状态-1
        }

        if (PlayerState == playerStates.Player_03)
        {
            HealthyValue = healthyValue - 2;//保存状态-2
        }

        // Example: a Player_03 hit with healthyValue 2 leaves 0, so the die clip, ID 31, is
        // requested instead of a beaten clip.
        if (HealthyValue > 0)
        {
            PlayAnimID = 21;
        }
        else
        {
            PlayAnimID = 31;
        }

        Debug.Log(nameTag);
    }

    //角色死亡动画
    void Die_Anim(string nameTag)
    {
        PlayAnimID = 31;
        Debug.Log(nameTag);
    }

    //拾取时被调用
    void GetGlod_Anim(string nameTag) {
        PlayAnimID = 13;
        Debug.Log(nameTag);
    }

    //敌人动画播放
    void EnemyAnim()
    {
        // While the linked Healthy sits at zero, Other[1] keeps being requested; hasDistroy makes
        // the deactivation happen once, after that clip passes 20 percent.
        if (healthy && healthy.HealthyValue == 0)
        {
            PlayAnimID = 12;
            if (!hasDistroy && Other[1].norTime > 0.2f)
            {
                healthy.gameObject.SetActiveRecursively(false);
                hasDistroy = true;
            }
        }
    }

    //恢复动画
    void Resurrection_Anim(string nameTag) {
        // Restores the health value recorded in Start and returns to idle.
        HealthyValue = HealthyValueT;
        PlayAnimID = 1;
    }
}
