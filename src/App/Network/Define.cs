/*
 * Holds the server host and path as settable statics; URI rejoins them on each read, so a change
 * reaches requests built afterwards.
 */
using System.IO;

namespace App.Network
{
	/// <summary>
	/// ネットワーク通信を利用するうえで必要な定義をまとめたクラス
	/// </summary>
	public static class Define
	{
		/// <summary>
		/// 通信用URI(暗号化された通信の場合は暗号化前のURI）
		/// </summary>
		public static string URI
		{
			get
			{
				// No separator is added here, so FQDN must end in a slash for a non-empty Path.
				return "http://" + FQDN + Path;
			}
		}

		/// <summary>
		/// FQDN
		/// </summary>
		public static string FQDN
		{
			get { return s_m_FQDN; }
			set { s_m_FQDN = value; }
		}
		private static string s_m_FQDN = "192.168.240.10:49206/";

		/// <summary>
		/// Path
		/// </summary>
		public static string Path
		{
			get { return s_m_Path; }
			set { s_m_Path = value; }
		}
		private static string s_m_Path = string.Empty;
	}
}
