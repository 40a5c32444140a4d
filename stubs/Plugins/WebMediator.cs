// Stand-in for the WebMediator plug-in (a web view laid over the game). Nothing is drawn: it
// remembers the URL, margins and visibility, and fetches the page. A page talks to the game by
// sending the view to a "mediator:<path>?<key>=<value>&..." address (here: the page's redirect);
// such an address becomes the message that PollMessage gives. Other pages give no message.
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using UnityEngine;

public class WebMediatorMessage
{
	public string path;
	public Hashtable args = new Hashtable();
}

public static class WebMediator
{
	static readonly HttpClient s_m_Client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
	static readonly Queue<WebMediatorMessage> s_m_Messages = new Queue<WebMediatorMessage>();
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

	public static void LoadUrl(string url)
	{
		s_m_Url = url;
		Debug.Log("[webview] " + url);
		if (!url.StartsWith("http")) return;
		try
		{
			var location = s_m_Client.GetAsync(url).Result.Headers.Location;
			if (location != null && location.OriginalString.StartsWith("mediator:")) s_m_Messages.Enqueue(parse(location.OriginalString.Substring("mediator:".Length)));
		}
		catch (HttpRequestException) { }
		catch (System.AggregateException) { }
	}

	static WebMediatorMessage parse(string address)
	{
		string[] parts = address.Split('?', 2);
		var message = new WebMediatorMessage { path = parts[0] };
		if (parts.Length > 1)
			foreach (var pair in parts[1].Split('&'))
			{
				string[] kv = pair.Split('=', 2);
				message.args[System.Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? System.Uri.UnescapeDataString(kv[1]) : "";
			}
		return message;
	}

	public static void SetMargin(int left, int top, int right, int bottom) { s_m_aMargin = new[] { left, top, right, bottom }; }
	public static void Show() { s_m_bVisible = true; }
	public static void Hide() { s_m_bVisible = false; }
	public static bool IsVisible() { return s_m_bVisible; }
	public static WebMediatorMessage PollMessage() { return s_m_Messages.Count > 0 ? s_m_Messages.Dequeue() : null; }
}
