/*
 * Loads tab-separated message tables by index and answers lookups by message id. Load creates one
 * inner Manager per index, parents it under this object and requests a DBMESSAGE resource. The
 * resource's callback parses the text into an id-to-text dictionary. The outer dictionary is
 * created in start, so Load before then does nothing and GetMessage returns empty. Lookups also
 * return empty until that table's text has arrived.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App
{
	/// <summary>
	/// マスターデータのメッセージテーブル用マネージャー.
	/// </summary>
	public class DBMessageManager : AppSystem.Base
	{
		private class Manager : AppSystem.Base
		{
			public void LoadSuccess(Object obj)
			{
				m_MsgDic = new Dictionary<long, string>();

				// Carriage returns are removed so CRLF and LF files both split into plain lines.
				// The first tab field is the id and the second is the text; for example,
				// "12\tHello" maps 12 to "Hello".
				string[] aTextList = ((TextAsset)obj).text.Replace("\r", "").Split('\n');

				for (int i = 0; i < aTextList.Length; i++)
				{
					string[] aText = aTextList[i].Split('\t');
					// Lines with fewer than two fields, blank ones included, are skipped. Extra
					// fields are ignored, a repeated id keeps the last line's text, and a
					// non-numeric id makes long.Parse throw.
					if (aText.Length < 2) 
					{
						continue;
					}
					
					m_MsgDic[long.Parse(aText[0])] = aText[1];
				}
			}

			public string GetMessage(long lMessageId)
			{
				if (m_MsgDic == null)
				{
					return string.Empty;
				}

				if (!m_MsgDic.ContainsKey(lMessageId))
				{

					return string.Empty;
				}

				return m_MsgDic[lMessageId];
			}

			protected override string getObjName()
			{
				return "Manager";
			}

			private Dictionary<long, string> m_MsgDic;
		}

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public DBMessageManager()
		{

		}

		/// <summary>
		/// 読込み.
		/// </summary>
		public void Load( int iIndex )
		{
			if (m_ManagerDic == null)
			{
				return;
			}

			// An index that was already requested is not loaded again, even while its first load
			// is still in progress.
			if (m_ManagerDic.ContainsKey(iIndex))
			{
				return;
			}

			Manager manager = new Manager();
			manager.CreateBehaviour();
			manager.SetParentGameObject(getGameObject());

			m_ManagerDic[iIndex] = manager;

			Control.LoadResource(manager.LoadSuccess, ResourceDefine.ECategory.DBMESSAGE, iIndex);
		}

		/// <summary>
		/// ロード中か.
		/// </summary>
		public bool IsLoading()
		{
			return Control.IsLoading(ResourceDefine.ECategory.DBMESSAGE);
		}

		/// <summary>
		/// メッセージIDから文言を取得する.
		/// </summary>
		public string GetMessage(int iIndex, long lMessageId)
		{
			if (m_ManagerDic == null)
			{
				return string.Empty;
			}

			if (!m_ManagerDic.ContainsKey(iIndex))
			{
				return string.Empty;
			}

			return m_ManagerDic[iIndex].GetMessage(lMessageId);
		}

		/// <summary>
		/// Behaviour作成.
		/// </summary>
		protected override void createBehaviour()
		{
			setCallback( BehaviourObj.ECallbackType.START, start );
		}

		/// <summary>
		/// オブジェクト名を取得.
		/// </summary>
		protected override string getObjName()
		{
			return "DBMessageManager";
		}

		/// <summary>
		/// 初回のみ1回実行される処理.
		/// </summary>
		private void start()
		{
			m_ManagerDic = new Dictionary<int, Manager>();
		}

		private Dictionary<int, Manager> m_ManagerDic;
	}
}
