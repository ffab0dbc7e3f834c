using UnityEngine;

public class SplineRunTest : MonoBehaviour {
    public SplineController splineCtrl;
    public float splineTime;
    // Use this for initialization
    void Start() {
        splineCtrl.Setup(true);        
    }

    // Update is called once per frame
    void Update() {
        splineTime += Time.deltaTime;
        // Wraps the time around so the object loops along the spline; subtracting rather than
        // zeroing keeps the overshoot.
        if (splineTime > splineCtrl.Duration) {
            splineTime -= splineCtrl.Duration;
        }
        this.transform.position = splineCtrl.getPointAtTime(splineTime);
    }
}
