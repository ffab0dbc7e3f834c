/*
 * Posts one step log as a form to a fixed endpoint, then destroys its own game object.
 * DontDestroyOnLoad keeps the object alive across scene loads until that post finishes, and
 * getLoadPecent reports the progress of the current request.
 */
using System;
using System.Collections;
using UnityEngine;

public class NetLoader : MonoBehaviour
{
	private WWW www;

	private string msgSendURL = "http://users.example:8100/game/addAppLog";

	private string petModelPath = "http://center.example/u3d";

	private void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	/// <summary>
	/// Returns 0 before any request and when the request has an error; otherwise the WWW progress
	/// from 0 to 1.
	/// </summary>
	public float getLoadPecent()
	{
		if (this.www != null)
		{
			if (this.www.error != null)
			{
				return 0f;
			}
			return this.www.progress;
		}
		else
		{
			return 0f;
		}
	}

	public void startSendLog(int step)
	{
		base.StartCoroutine("doSendStepLogMsg", step);
	}

	private IEnumerator doSendStepLogMsg(int step)
	{
		WWWForm form = new WWWForm();
		form.AddField("type", step);
		form.AddField("imei", SystemInfo.deviceUniqueIdentifier.ToString());
		form.AddField("name", SystemInfo.deviceModel.ToString());
		if (AldeniaManager.instance != null)
		{
			form.AddField("app_id", AldeniaManager.instance.aldeniaSDK.appId.ToString());
		}
		this.www = new WWW(this.msgSendURL, form);
		yield return this.www;
		if (this.www.error != null)
		{
			UnityEngine.Debug.Log(this.www.error);
		}
		else
		{
			UnityEngine.Debug.Log(this.www.text);
		}
		UnityEngine.Debug.Log("sendLogOver" + step);
		// Runs whether the post succeeded or failed, so each instance sends a single log.
		this.destroyThis();
		yield break;
	}

	private void OnDestroy()
	{
	}

	public void destroyThis()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
