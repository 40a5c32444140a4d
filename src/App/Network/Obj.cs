/*
 * Base for the app's requests. It gives the base class the signature key, the RC4 key bytes and
 * the base address from Define.URI. It also starts the post body with platform_id before the
 * createBasePostData hook.
 */
using System.Text;

namespace App.Network
{
	/// <summary>
	/// リクエストオブジェクト
	/// </summary>
	public abstract class Obj : global::Network.Obj
	{
		#region Header
		private const string c_m_SignatureKey = "YOUR_SIGNATURE_KEY";

		protected override string getSignatureKey() { return c_m_SignatureKey; }
		#endregion

		#region Body
		#region Body Rc4 Key
		/// <summary>
		/// Encoded once and shared by all instances; getRc4Key hands back this same array each
		/// time.
		/// </summary>
		private static readonly byte[] c_m_aRc4Key = Encoding.UTF8.GetBytes("YOUR_RC4_KEY");

		protected override byte[] getRc4Key() { return c_m_aRc4Key; }
		#endregion

		#region Post Data
		#region アドレス
		/// <summary>
		/// アドレスを取得する
		/// </summary>
		protected override string getBaseAddress() { return Network.Define.URI; }
		#endregion

		#region レスポンスID
		protected enum EResId
		{
			/// <summary>
			/// SDKエラー
			/// </summary>
			ERROR_SDK = 6,
		} // enum EResId
		#endregion

		/// <summary>
		/// PostDataを作成する
		/// </summary>
		protected override void createPostData()
		{
			// Runs before the hook, so platform_id comes ahead of fields such as session_id and
			// device_id.
			this.addPostData("platform_id", 3);
			this.createBasePostData();
		} // createPostData()

		/// <summary>
		/// 共通で必要なPostDataを作成する
		/// </summary>
		protected virtual void createBasePostData() {}
		#endregion
		#endregion
	}
}
