/*
 * Lazily creates one shared instance; sendStepLog may spawn a new GameObject with a NetLoader and
 * pass it the step number.
 */
using UnityEngine;
using System;


public class  DevieceLogManager  {
	public DevieceLogManager(){}
    private static DevieceLogManager _instance = null;
    public void sendStepLog(int step)
    {
        // An object is created only when both the local year and the local month match these
        // constants; on any other date the call does nothing.
        if (System.DateTime.Now.Year == 2014 && System.DateTime.Now.Month == 7) {
            GameObject sendLobObj = new GameObject();
            sendLobObj.name = "sendLogObj" + step;
            NetLoader netLoader = sendLobObj.AddComponent<NetLoader>();
            netLoader.startSendLog(step);
        }
    }


    public static DevieceLogManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DevieceLogManager();
            }
            return _instance;
        }
    }

}
