using AppSystem;

namespace App.Network.RemoteNotification
{
	/// <summary>
	/// プラットフォーム指定の通知送信リクエスト
	/// </summary>
	public class RequestSendPlatform : RequestBase
	{
		
		/// <summary>
		/// 送信対象プラットフォーム指定ビット
		/// </summary>		
		public enum EBitFlg
		{
			/// <summary>
			/// iOS 対象指定Of Bit
			/// </summary>
			iOS 	= ( 0x01 << 0 ),
				
			/// <summary>
			/// Android 対象指定 Of Bit
			/// </summary>			
			ANDROID = ( 0x01 << 1 ),
			
			/// <summary>
			/// 全て 対象指定 Of Bit
			/// </summary>			
			ALL		= 0xFF,
			
			/// <summary>
			/// iOS , Android 対象指定 Of Bit
			/// </summary>			
			iOS_ANDROID = ( iOS | ANDROID ),	
		} // EBitFlg
		
		/// <summary>
		/// 対象判定用ビットフラグ
		/// </summary>
		private EBitFlg 	m_TargetBit = EBitFlg.iOS;
		
		
		/// <summary>
		/// Constructor:コンストラクタ
		/// </summary>		
		public RequestSendPlatform( EBitFlg targetBit, string title, string msg) : base( title, msg )
		{
			// The bit mask is posted as an int: iOS is 1, ANDROID is 2, iOS_ANDROID is 3 and ALL
			// is 255. ALL also sets bits above the two platforms defined here.
			m_TargetBit		= targetBit;
		}
		
		/// <summary>
		/// アドレスを取得する
		/// </summary>
		protected override string getURI()
		{ 
			return getBaseAddress() + "PushNotices/SendPlatform"; 
		}
		
		/// <summary>
		/// 共通で必要な PostDataを作成する
		/// </summary>
		protected override void createPostDataContents()
		{
			// The base adds pushmsg and, if present, pushtitle. targetList is added after them.
			base.createPostDataContents();
			
			// 対象プラットフォーム
			this.addPostData("targetList", (int)m_TargetBit );
			
		} // createPostDataContents()
		
	} // RequestSendPlatform
} // App.Network.RemoteNotification
