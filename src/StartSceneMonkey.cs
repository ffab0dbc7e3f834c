using UnityEngine;
using System.Collections;

//小猴子视觉引导动画
public class StartSceneMonkey : MonoBehaviour {
    //小猴子动画
    public Animation ani;
	// Use this for initialization
    void OnEnable()
    { 
        // Runs on every enable, so the fly clip plays again two seconds after each showing.
        StartCoroutine("playAnim");
    }
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
    IEnumerator playAnim()
    {
        //wait 
        yield return new WaitForSeconds(2.0f);
        ani.gameObject.SetActive(true);
        ani.Play("fly");   
        ani.wrapMode = WrapMode.Once;
    }
}
