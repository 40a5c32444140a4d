using App.Network;
using Network;

namespace App.MyPage.Network.User
{
	/// <summary>
	/// AP回復BP交換リクエストの結果
	/// </summary>
	public class SAddRecoverBPResult : BaseDataUC
	{
		/// <summary>
		/// 交換によって減った石の数
		/// </summary>
		public int stone_num;

		/// <summary>
		/// 交換によって増加したＢＰ量
		/// </summary>
		public int bp;
	} // SAddRecoverBPResult

	/// <summary>
	/// AP回復BP交換リクエスト
	/// </summary>
	public class ReqAddRecoverBP : UCObjBase
	{
		public ReqAddRecoverBP()
		{}
		
		protected override string getURI()
		{
			return getBaseAddress() + "gameUsers/addRecoverBp";
		} // getURI()
		
		/// <summary>
		/// 受信したレスポンスの解析便クラスを作成します
		/// </summary>
		/// <returns>レスポンスを解析するクラス</returns>
		protected override global::Network.ObjBase.IDeserializer createDeserializer()
		{
			// The response is parsed into SAddRecoverBPResult, so its field names decide which
			// response values get filled in.
			return new global::Network.ObjBase.Deserializer<SAddRecoverBPResult>();
		} // createDeserializer()
	} // ReqAddRecoverBP
}
