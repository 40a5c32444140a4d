/*
 * Posts a party change to `mypageChara/changeParty`. The caller fills a `ChangePartyData` with the
 * selected party id and each party's character ids, and the whole object is sent as one
 * `change_party_data` parameter.
 */
using System.Collections.Generic;

namespace App.MyPage.Network
{
	namespace Chara
	{
		public class ReqChangeParty : ObjBase
		{
			public ReqChangeParty(ChangePartyData changeData)
			{
				m_ChangeData = changeData;
			}

			/// <summary>
			/// HTTPリクエストに指定するバラメータを生成しているところ。
			/// </summary>
			protected override void createPostDataContents()
			{
				addPostData("change_party_data", m_ChangeData);//addPostData(name, value) でバラメータ指定
			}

			/// <summary>
			/// HTTPリクエストに指定するURIを組み立て処理を記述するところ
			/// </summary>
			protected override string getURI()
			{
				return getBaseAddress() + "mypageChara/changeParty";
			}

			public class ChangePartyData
			{
				public int sel_party_id;
				/// <summary>
				/// The lists start empty rather than null, so callers can add entries straight
				/// away.
				/// </summary>
				public List<Party> party_list = new List<Party>();

			}

			public class Party
			{
				public int party_id;
				public List<int> chara_id_list = new List<int>();

			}

			// Data
			private ChangePartyData m_ChangeData;
		};
	}
}
