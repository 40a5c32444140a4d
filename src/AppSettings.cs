/*
 * Asset that holds one string per EItem setting, indexed by the enum value.
 */
using UnityEngine;

[System.Serializable]
public class AppSettings : ScriptableObject
{
	public enum EItem
	{
		VERSION = 0,
		FQDN,
		NETWORK_PATH,
		REMOTENOTIFICATION,
		
		TOTAL
	};
	
	// 設定ファイルの出力先
	private const string c_m_SettingFilePath	= "Assets/Resources/AppSettings.asset";
	
	public string[]	m_aSetting					= new string[(int)EItem.TOTAL];
	
	//!< パス
	public string Path
	{
		get
		{
			return c_m_SettingFilePath;
		}
	}

	public string GetItem(EItem item)
	{
		return m_aSetting[(int)item];
	}
	
	public void AddItem(EItem item, string value)
	{
		int iItem = (int)item;
		// Index values at or past TOTAL are ignored rather than written.
		if(iItem >= (int)EItem.TOTAL)
		{
			return;
		}

		m_aSetting[iItem] = value;
	}
}
