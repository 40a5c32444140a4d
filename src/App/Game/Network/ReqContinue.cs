/*
	コンティニュー
*/
using Network;
using App.Game.Network;

namespace App.Game.Network
{
	/// <summary>
	/// Posts the continue count as "continue_num" to battle/battleContinue and reads the reply as
	/// SResultContinue.
	/// </summary>
	public class ReqContinue : ObjBase
	{
		//コンティニュー回数
		public int m_ContinueNum;
		
		/// <summary>
		/// The count is stored here and only read when createPostDataContents builds the request.
		/// </summary>
		public ReqContinue( int continueNum )
		{
			m_ContinueNum = continueNum;
		}
		
		//リクエストデータ
		protected override void createPostDataContents()
		{
			addPostData("continue_num",m_ContinueNum);
		}
		//URI
		protected override string getURI()
		{
			return getBaseAddress()+"battle/battleContinue";
		}
		//deserialize
		protected override ObjBase.IDeserializer createDeserializer()
		{
			return new ObjBase.Deserializer<SResultContinue>();
		}
	}
}
