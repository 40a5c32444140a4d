/*
 * Holds message lines loaded from a text asset and returns them by zero-based line index. It logs
 * an error and returns an empty string when no data is set or the index is out of range.
 */
using System;

namespace Message
{
/// <summary>
/// メッセージ管理.
/// </summary>
public class Manager : AppSystem.Base
{

	/// <summary>
	/// 各メッセージ配列.
	/// </summary>
	private string[] m_aMsg = null;

	/// <summary>
	/// メッセージデータを設定.
	/// </summary>
	public void SetMessageData( UnityEngine.Object obj )
	{
		// Carriage returns are removed so CRLF files split cleanly; the text "a\r\nb\n" gives a, b
		// and an empty last entry.
		m_aMsg = ( (UnityEngine.TextAsset)obj ).text.Replace( "\r", "" ).Split( '\n' );
	}

	/// <summary>
	/// メッセージの取得.
	/// </summary>
	public string GetMessage( int iIndex )
	{
		if( null == m_aMsg )
		{
			DebugLog.PrintError( "Message Data is not set" );
			return string.Empty;
		}

		if( iIndex < 0 || iIndex >= m_aMsg.Length )
		{
			DebugLog.PrintError( "Message Index " + iIndex + " Message Data is not set" );
			return string.Empty;
		}

		return m_aMsg[ iIndex ];
	}

	/// <summary>
	/// オブジェクト名の取得.
	/// </summary>
	protected override string getObjName()
	{
		return "MessageManager";
	}
}

}
