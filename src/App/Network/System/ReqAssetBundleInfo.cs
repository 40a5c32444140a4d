/*
 * Requests asset bundle info, parsed as SResultAssetBundleInfo; it derives from Obj directly, so
 * platform_id is posted with no session_id.
 */
using Network;
using App;

namespace App.Network.System
{
	/// <summary>
	/// アセットバンドル情報取得リクエスト
	/// </summary>
	public class ReqAssetBundleInfo : Obj
	{
		public ReqAssetBundleInfo()
		{}
		
		protected override string getURI()
		{
			return getBaseAddress() + "gameSystem/getAssetInfo";
		} // getURI()
		
		/// <summary>
		/// 受信したレスポンスの解析便クラスを作成します
		/// </summary>
		/// <returns>レスポンスを解析するクラス</returns>
		protected override IDeserializer createDeserializer()
		{
			return new Deserializer<SResultAssetBundleInfo>();
		} // createDeserializer()
	}
}
