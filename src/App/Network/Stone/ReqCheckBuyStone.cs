/*
 * Asks the shop endpoint whether the stone with the given id can be bought. UserDataObj posts
 * session_id and device_id, createPostDataContents then adds stone_id, and the reply is parsed as
 * SCheckResult.
 */
using Network;
using App;

namespace App.Network.Stone
{
	/// <summary>
	/// 石購入可否取得リクエスト
	/// </summary>
	public class ReqCheckBuyStone : UserDataObj
	{
		private int m_StoneId;
		
		public ReqCheckBuyStone( int stone_id )
		{
			m_StoneId = stone_id;
		}
		
		
		/// <summary>
		/// 受信したレスポンスの解析便クラスを作成します
		/// </summary>
		protected override IDeserializer createDeserializer()
		{
			return new Deserializer<SCheckResult>();
		} // createDeserializer()
		
		/// <summary>
		/// 共通で必要なPostDataを作成する
		/// </summary>
		protected override void createPostDataContents()
		{
			this.addPostData("stone_id", m_StoneId);
		} // createPostDataContents()

		/// <summary>
		/// アドレスを取得
		/// </summary>
		protected override string getURI()
		{
			return getBaseAddress() + "shops/checkBuyStone";
		}
	}
}
