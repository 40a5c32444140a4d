/*
 * Sells several charas in one call: the caller fills SellData.chara_id_list, and the whole object
 * is posted under sell_data to mypageChara/sellChara.
 */
using UnityEngine;
using Network;
using System.Collections.Generic;

namespace App.MyPage.Network.Chara {
	public class ReqCharaSell : ObjBase {

		public class SellData {
			/// <summary>
			/// Starts as an empty list rather than null.
			/// </summary>
			public List<int> chara_id_list = new List<int>();
		}

		private SellData m_SellData;

		public ReqCharaSell ( SellData sellData ){
			m_SellData = sellData;
		}

		protected override void createPostDataContents () {

			addPostData( "sell_data", m_SellData );
		}


		protected override string getURI() {
			return getBaseAddress() + "mypageChara/sellChara";
		}
	}
}
