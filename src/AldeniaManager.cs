using UnityEngine;

[RequireComponent(typeof(AldeniaSDK))]
[RequireComponent(typeof(LogSender))]
public class AldeniaManager : MonoBehaviour {
    public AldeniaSDK aldeniaSDK;
    public static AldeniaManager instance;
    public LogSender logSender;
    public PopAdPanel popAdPanel;
   
    /// <summary>
    /// instance is set in Awake, but the SDK starts only when InitAldeniaManager is called.
    /// </summary>
    void Awake(){
       instance = this;
    }
    public void InitAldeniaManager(){
        // Kept across scene loads so the SDK and log sender survive.
        DontDestroyOnLoad(gameObject);

        logSender = GetComponent<LogSender>();
        aldeniaSDK=GetComponent<AldeniaSDK>();
        aldeniaSDK.initSDK();
        logSender.Initialize();
    }
   
}
