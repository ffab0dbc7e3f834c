/*
 * Creates panels by name on first show and keeps one instance of each. It tracks a bottom-to-top
 * order sorted by depth. Hiding only deactivates a panel, so it keeps its place in the order, and
 * GetTopPanel skips it until it is shown again.
 */
using UnityEngine;
using System.Collections.Generic;

// UI root: panels are loaded from Resources/UI on first show and kept under this object across
// scenes; a panel of higher depth stays above lower ones, equal depths stack in show order.
public class LTUIManager : MonoBehaviour
{
	public static LTUIManager instance;

	private Dictionary<string, GameObject> panels = new Dictionary<string, GameObject>();
	private Dictionary<GameObject, int> depths = new Dictionary<GameObject, int>();
	/// <summary>
	/// Kept sorted by depth; panels of the same depth stay in the order they were shown.
	/// </summary>
	private List<GameObject> order = new List<GameObject>();	// 从下到上

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void ShowPanel(string name, int depth = 0)
	{
		GameObject panel = GetPanel(name);
		if (panel == null)
		{
			panel = (GameObject)Instantiate(Resources.Load("UI/" + name));
			panel.name = name;
			panel.transform.parent = transform;
			panels[name] = panel;
		}
		// Removing the panel first means showing it again moves it to the top of its depth.
		order.Remove(panel);
		depths[panel] = depth;
		int i = order.Count;
		while (i > 0 && depths[order[i - 1]] > depth) i--;
		// For example, with depths [0,0,5] and a new panel at depth 0, the scan stops at index 2,
		// giving [0,0,new,5].
		order.Insert(i, panel);
		panel.SetActive(true);
	}

	// isAnim: 是否播关闭动画; 面板直接隐藏
	public void HidePanel(string name, bool isAnim = true)
	{
		GameObject panel = GetPanel(name);
		if (panel != null)
		{
			panel.SetActive(false);
		}
	}

	public GameObject GetPanel(string name)
	{
		GameObject panel;
		panels.TryGetValue(name, out panel);
		return panel;
	}

	public GameObject GetTopPanel()
	{
		for (int i = order.Count - 1; i >= 0; i--)
		{
			if (order[i] != null && order[i].activeSelf)
			{
				return order[i];
			}
		}
		return null;
	}

	public void showAlertTip(string text)
	{
		Debug.Log("AlertTip: " + text);
		GameObject tip = (GameObject)Instantiate(Resources.Load("UI/AlertItem"));
		tip.transform.parent = transform;
		tip.GetComponent<AlertItem>().showTip(text);
	}

	public void CallPanelFunction(string panelName, string function, object arg)
	{
		GameObject panel = GetPanel(panelName);
		if (panel == null)
		{
			// A panel that has never been shown does not exist yet, so the call is silently
			// dropped.
			return;
		}
		if (arg == null)
		{
			panel.SendMessage(function);
		}
		else
		{
			panel.SendMessage(function, arg);
		}
	}
}
