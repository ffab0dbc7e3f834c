using UnityEngine;

public class GoldRot : MonoBehaviour
{
    public Gold gold;
    Transform Self;
    public int Speed = 200;
    // Use this for initialization
    void Start()
    {
        Self = transform;
    }

    // Update is called once per frame
    void Update()
    {
        // Default Speed 200 gives 400 degrees per second.
        Self.Rotate(Vector3.up * Time.deltaTime * Speed*2);
    }


    /// <summary>
    /// Coin spin and Gold updates run only while the coin is on screen.
    /// </summary>
    void OnBecameVisible()
    {
        enabled = true;
        gold.enabled = true;
    }

    void OnBecameInvisible()
    {

        enabled = false;
        gold.enabled = false;
    }
}
