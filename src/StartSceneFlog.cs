using UnityEngine;
using System.Collections;

//小青蛙弹跳动画
public class StartSceneFlog : MonoBehaviour
{
    //小青蛙动画
    public Animation ani;
    // Use this for initialization
    void Start()
    {
        // Started by name, so StopCoroutine("playAnim") can stop it.
        StartCoroutine("playAnim");
        // The clip length is the Slerp factor, clamped to 0..1. A clip of one second or longer
        // puts child straight at the origin.
        child.localPosition=Vector3.Slerp(child.localPosition, Vector3.zero, ani.animation["JumpFromWater"].length);
        if (child.localPosition == Vector3.zero)
        { 
            isJump = true;
        }
    }
    bool isJump = false;
    public Transform child;
    void OnEnable()
    {
        isJump = false;
    }
    void OnDisable()
    {
        // Puts child back at its start pose, ready for the next enable.
        child.localPosition = new Vector3(1.831609f, -1.529627f, -1.661295f);
    }
    IEnumerator playAnim()
    { 
        //play jump anim
        ani.Play("JumpFromWater");

        //wait n seconds
        yield return new WaitForSeconds(ani.animation["JumpFromWater"].length);

        //play initial loop anim
        ani.Play("AwaitLocal");
        ani.wrapMode = WrapMode.Loop;
    }
    // Update is called once per frame
    void Update()
    {
    }
}
