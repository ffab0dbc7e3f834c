/*
 * Shows a floating tip on the label attached to the same GameObject. showTip stores the text and
 * starts a coroutine that fades the label in while moving it up, holds it, fades it out further up
 * and then destroys the GameObject, so each instance shows one tip.
 */
using UnityEngine;
using System.Collections;

public class AlertItem : MonoBehaviour
{

    private UILabel tipLabel;
    private string tipStr=string.Empty;


    void Awake() {
        this.tipLabel = this.gameObject.GetComponent<UILabel>();
    }

    public void showTip(string tips)
    {
        this.tipStr = tips;
        StartCoroutine("startAnim");
    }

    IEnumerator startAnim() {
        this.tipLabel.text = this.tipStr;
        this.tipLabel.alpha = 0;
        this.tipLabel.transform.localPosition = new Vector3(0, 100, -500);
        TweenPosition.Begin(this.gameObject, 0.3f, new Vector3(0, 250, -500));
        TweenAlpha.Begin(this.gameObject, 0.3f, 1.0f);
        // Total lifetime is about 1.8 s: the 1.5 s wait includes the 0.3 s fade-in, and the
        // fade-out adds 0.3 s.
        yield return new WaitForSeconds(1.5f);

        TweenPosition.Begin(this.gameObject, 0.3f, new Vector3(0, 400, -500));
        TweenAlpha.Begin(this.gameObject, 0.3f, 0);
        yield return new WaitForSeconds(0.3f);

        GameObject.Destroy(this.gameObject);   
        
    }

    // Update is called once per frame
    void Update()
    {

    }
}
