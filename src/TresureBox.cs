/*
 * Treasure box pickup that spins about its own forward axis and bobs on a wave curve around the
 * position recorded by Init. It updates only while visible to a camera. Touching it counts a box,
 * plays the panel animation and adds 100 to the run score.
 */
using UnityEngine;

public class TresureBox : MonoBehaviour
{
    Transform Self;
    Vector3 TempPos;
    public float Speed = 200;
    float SpeedTemp;
    public AnimationCurve WaterClip;
    float h;
    bool damping = false;
    bool startMagnet = false;
    bool canBeMagnet = false;
    public Vector3 startUpPos;
    void Awake()
    {
        Self = transform;
        
    }

    public void Init()
    {
        Self = transform;
        TempPos = Self.localPosition;
    }

    void Update()
    {
        Self.Rotate(Self.forward * Time.deltaTime * Speed, Space.World);

        // The phase shifts by world x+z so boxes bob out of sync, and 0.3 scales the curve.
        Self.localPosition = new Vector3(
                Self.localPosition.x,
                WaterClip.Evaluate(Time.time + (Self.position.z + Self.position.x)) * 0.3f + h + TempPos.y,
                Self.localPosition.z
            );

    }

    void OnBecameVisible()
    {
        enabled = true;
    }

    void OnBecameInvisible()
    {

        enabled = false;
    }

    Keyframe[] ks;
    [ContextMenu("GetCurve")]
    void GetCurve()
    {

        // Keys at times 0 to 1 in steps of 0.25 hold sin(i·π/2)·0.5, giving 0, 0.5, 0, -0.5, 0.
        // Removing key 2 drops the middle zero, and PingPong mirrors the curve beyond its ends.
        ks = new Keyframe[5];
        for (int i = 0; i < ks.Length; i++)
        {
            ks[i] = new Keyframe(i * 0.25f, Mathf.Sin(Mathf.PI * 0.5f * i) * 0.5f);
        }

        WaterClip = new AnimationCurve(ks);
        WaterClip.preWrapMode = WrapMode.PingPong;
        WaterClip.postWrapMode = WrapMode.PingPong;
        WaterClip.RemoveKey(2);
    }

    void OnTriggerEnter(Collider player)
    {
        ItemDropMgr.AddBox();
        if (LTUIManager.instance != null)
        {
            LTUIManager.instance.CallPanelFunction("GameRunPanel" ,"PlayBoxAni",null);
        }
        gameObject.SetActiveRecursively(false);
        RowingControl.instance.playerFlags.runScore += 100;
    }
}
