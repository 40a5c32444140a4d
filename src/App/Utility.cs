/*
 * Converts IDs between network and app numbering, splits packed 64-bit DB object IDs, and formats
 * a remaining-time string from seconds.
 */
using UnityEngine;

namespace App
{
	//!<  便利処理
	public static class Utility
	{
		private const ulong c_m_ulIdMask	= 0xffffffff;	// 4バイト

		//!< セットアップデータのIDをゲームのIDに変換
		public static int NetworkIdToAppId(int iId)
		{
			// Network IDs are one higher than app IDs: network 1 becomes app 0.
			return iId - 1;
		}

		//!< ゲームのIDをセットアップデータのIDに変換
		public static int AppIdToNetworkId(int iId)
		{
			return iId + 1;
		}
		
		//!< DBAccess用のオブジェクトIDからオブジェクトタイプを取得
		public static int ConvDBObjectType(long lObjectId)
		{
			// Takes the top 8 bits. The unsigned cast keeps a set sign bit from spreading.
			// Example: 0x0300000000000005 gives 3.
			return (int)((ulong)lObjectId >> 56);
		}
		
		//!< DBAccess用のオブジェクトIDからオブジェクトIDを取得
		public static int ConvDBObjectId(long lObjectId)
		{
			// Takes the low 32 bits, so the same example gives 5. Values with bit 31 set come out
			// negative after the int cast.
			return (int)(lObjectId & (long)c_m_ulIdMask);
		}

		// 所持期限の文字列取得
		public static string GetRemainingTimeString(int iRemainingTime)
		{
			if (iRemainingTime < 0)
			{
				iRemainingTime = 0;
			}
			string strRemainingTime;
			System.DateTime date = new System.DateTime();
			date = date.AddSeconds(iRemainingTime);
			System.TimeSpan timeSpan = date - new System.DateTime();
			// Picks the largest whole unit: 90000 seconds shows 1 day, 7200 shows 2 hours and 3000
			// shows 50 minutes. Negative input shows 0 minutes.
			if (timeSpan.TotalDays >= 1)
			{
				strRemainingTime = string.Format(Control.GetCommonMessage(10), (int)timeSpan.TotalDays);
			}
			else if (timeSpan.TotalHours >= 1)
			{
				strRemainingTime = string.Format(Control.GetCommonMessage(11), (int)timeSpan.TotalHours);
			}
			else
			{
				strRemainingTime = string.Format(Control.GetCommonMessage(12), (int)timeSpan.TotalMinutes);
			}
			return strRemainingTime;
		}
	}
}
