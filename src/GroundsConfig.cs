using UnityEngine;

/// <summary>
/// AssetManager.groundsConfig: the ground settings asset; no member is read at run time.
/// </summary>
public class GroundsConfig : MonoBehaviour {
}
