/*
 * Holds constants for the testlogin scene: its name, a resource path string, and sixteen integer
 * ids. The ids are written in hex, run from 0 to 15 without gaps, and there is one per named
 * element.
 */
using UnityEngine;

public class NGUItestloginDefine{
	////////////////////////////////////////////////////////////////////////////////////////
	////////////////////////     testloginシーン.
	////////////////////////////////////////////////////////////////////////////////////////
	public const string c_m_SceneName = "testlogin";

	public const string c_m_GuidePath = "NGUI/Guide/testlogin";

	/// <summary>
	/// Hex is only notation here: c_m_twitter is 0x0A, which is 10, and c_m_font003 is 0x0F, which
	/// is 15.
	/// </summary>
	public const int c_m_logintest = 0x00000000;
	public const int c_m_Camera = 0x00000001;
	public const int c_m_Anchor = 0x00000002;
	public const int c_m_Panel = 0x00000003;
	public const int c_m_obvevio = 0x00000004;
	public const int c_m_button = 0x00000005;
	public const int c_m_font = 0x00000006;
	public const int c_m_facebook = 0x00000007;
	public const int c_m_button001 = 0x00000008;
	public const int c_m_font001 = 0x00000009;
	public const int c_m_twitter = 0x0000000A;
	public const int c_m_button002 = 0x0000000B;
	public const int c_m_font002 = 0x0000000C;
	public const int c_m_google = 0x0000000D;
	public const int c_m_button003 = 0x0000000E;
	public const int c_m_font003 = 0x0000000F;

}
