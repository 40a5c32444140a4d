using Network;
using App;

namespace App.Network.Stone
{
	/// <summary>
	/// 石の情報取得リクエスト
	/// </summary>
	public class ReqGetInfo : UserDataObj
	{
		public ReqGetInfo()
		{ }
		
		
		/// <summary>
		/// 受信したレスポンスの解析便クラスを作成します
		/// </summary>
		protected override IDeserializer createDeserializer()
		{
			// Uses the same SResultStone response type as ReqSync. Only the endpoint differs.
			return new Deserializer<SResultStone>();
		} // createDeserializer()

		/// <summary>
		/// アドレスを取得
		/// </summary>
		protected override string getURI()
		{
			return getBaseAddress() + "gameUsers/getStone";
		}
	}
}
