using Network;
using App;

namespace App.Network.Stone
{
	/// <summary>
	/// 購入できる石の一覧取得リクエスト
	/// </summary>
	public class ReqGetBuyStoneList : UserDataObj
	{
		/// <summary>
		/// This class has no createPostDataContents override, so only session_id and device_id are
		/// posted.
		/// </summary>
		public ReqGetBuyStoneList()
		{ }
		
		
		/// <summary>
		/// 受信したレスポンスの解析便クラスを作成します
		/// </summary>
		protected override IDeserializer createDeserializer()
		{
			return new Deserializer<SBuyStoneList>();
		} // createDeserializer()

		/// <summary>
		/// アドレスを取得
		/// </summary>
		protected override string getURI()
		{
			return getBaseAddress() + "shops/getBuyStoneList";
		}
	}
}
