using Network;

namespace App.Network.Stone
{
	/// <summary>
	/// 石の同期リクエスト
	/// </summary>
	public class ReqSync : UserDataObj
	{
		public ReqSync()
		{ }


		/// <summary>
		/// 受信したレスポンスの解析便クラスを作成します
		/// </summary>
		protected override IDeserializer createDeserializer()
		{
			// Uses the same SResultStone response type as ReqGetInfo. Only the endpoint differs.
			return new Deserializer<SResultStone>();
		} // createDeserializer()

		/// <summary>
		/// アドレスを取得
		/// </summary>
		protected override string getURI()
		{
			return getBaseAddress() + "gameUsers/syncStone";
		}
	}
}
