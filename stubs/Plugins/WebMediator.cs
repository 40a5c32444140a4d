// Stand-in for the WebMediator plug-in (a web view laid over the game). There is no page: it
// remembers the URL, margins and visibility, and PollMessage gives null.
using System.Collections;
using UnityEngine;

public class WebMediatorMessage
{
	public string path;
	public Hashtable args = new Hashtable();
}

public static class WebMediator
{
	static GameObject s_m_GameObject;
	public static string s_m_Url;
	public static int[] s_m_aMargin = new int[4];
	static bool s_m_bVisible;

	public static void Install()
	{
		if (s_m_GameObject == null) s_m_GameObject = new GameObject("WebMediator");
	}

	public static void unInstall()
	{
		if (s_m_GameObject != null) Object.Destroy(s_m_GameObject);
		s_m_GameObject = null;
		s_m_bVisible = false;
	}

	public static GameObject GetGameObject() { return s_m_GameObject; }
	public static void LoadUrl(string url) { s_m_Url = url; Debug.Log("[webview] " + url); }
	public static void SetMargin(int left, int top, int right, int bottom) { s_m_aMargin = new[] { left, top, right, bottom }; }
	public static void Show() { s_m_bVisible = true; }
	public static void Hide() { s_m_bVisible = false; }
	public static bool IsVisible() { return s_m_bVisible; }
	public static WebMediatorMessage PollMessage() { return null; }
}
