/*
 * A UCObjBase purchase that posts lv and cost after uc to gameUsers/purchaseExp; SExpPurchase
 * returns user_data, user_lv_list and the new uc.
 */
using Network;

namespace App.MyPage.Network.User
{
	/// <summary>
	/// 経験値をSKで購入
	/// </summary>
	public class ReqPurchaseExp : UCObjBase
	{
		#region PostData
		private int m_lv;
		private int m_cost;
		#endregion

		public ReqPurchaseExp(int lv, int cost)
		{
			m_lv			= lv;
			m_cost			= cost;
		}

		protected override void createPostData()
		{
			this.addPostData("lv", m_lv);
			this.addPostData("cost", m_cost);
		}

		/// <summary>
		/// global:: names the root Network namespace and bypasses the enclosing App.MyPage.Network.
		/// </summary>
		protected override global::Network.ObjBase.IDeserializer createDeserializer()
		{
			return new global::Network.ObjBase.Deserializer<SExpPurchase>();
		}

		protected override string getURI()
		{ 
			return getBaseAddress() + "gameUsers/purchaseExp"; 
		}
	}
}
