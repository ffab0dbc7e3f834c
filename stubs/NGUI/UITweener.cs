// Stand-in for NGUI's UITweener: moves a value from 'from' to 'to' over game time (Time.deltaTime), after 'delay' seconds;
// when a one-way tween ends it sends callWhenFinished to the eventReceiver.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	/// <summary>
	/// Only Once exists here, while NGUI's Style also has Loop and PingPong, and NGUI's Method also
	/// has EaseInOut, BounceIn and BounceOut.
	/// </summary>
	public enum Style { Once }
	public enum Method { Linear, EaseIn, EaseOut }

	public Style style = Style.Once;
	public Method method = Method.Linear;
	public float duration = 1f;
	public float delay = 0f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	float waited;
	float factor;
	float direction = 1f;

	protected abstract void OnUpdate(float t);

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.style = Style.Once;
		comp.factor = 0f;
		comp.waited = 0f;
		comp.direction = 1f;
		comp.enabled = true;
		return comp;
	}

	protected void FinishIfInstant()
	{
		if (duration > 0f) return;
		Sample(1f);
		enabled = false;
	}

	void Update()
	{
		if (waited < delay) { waited += Time.deltaTime; return; }
		factor = Mathf.Clamp01(factor + (duration > 0f ? Time.deltaTime / duration : 1f) * direction);
		Sample(factor);
		if (direction > 0f ? factor < 1f : factor > 0f) return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	void Sample(float f)
	{
		f = Mathf.Clamp01(f);
		if (method == Method.EaseIn) f = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - f));
		else if (method == Method.EaseOut) f = Mathf.Sin(0.5f * Mathf.PI * f);
		OnUpdate(f);
	}

	public void ResetToBeginning()
	{
		factor = direction < 0f ? 1f : 0f;
		waited = 0f;
		Sample(factor);
	}

	public void Play(bool forward = true)
	{
		direction = forward ? 1f : -1f;
		enabled = true;
	}
}
