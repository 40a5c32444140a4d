namespace App
{
	public static class Define
	{
		public static string Version
		{
			set { s_m_Version = value; }
			get { return s_m_Version; }
		}
			
		public static string WebViewFQDN
		{
			set { s_m_WebViewFQDN = value; }
			get { return s_m_WebViewFQDN; }
		}
		
		public static string WebViewPath
		{
			set { s_m_WebViewPath = value; }
			get { return s_m_WebViewPath; }
		}

		/// <summary>
		/// シーン名の取得
		/// </summary>
		public static string GetSceneName( ESceneKind sceneKind )
		{
			// TOTAL and anything beyond it give an empty name rather than an index error.
			if( sceneKind >= ESceneKind.TOTAL )
			{
				return string.Empty;
			}
			return s_m_aSceneData[( int )sceneKind].GetName();
		}
		/// <summary>
		/// BGMの取得
		/// </summary>
		public static int GetSceneBgmId( ESceneKind sceneKind )
		{
			// -1 means no BGM, matching the table entries that use -1.
			if( sceneKind >= ESceneKind.TOTAL )
			{
				return -1;
			}
			return s_m_aSceneData[( int )sceneKind].GetBgmId();
		}
		/// <summary>
		/// メッセージIDの取得
		/// </summary>
		public static int GetSceneMessageId( ESceneKind sceneKind )
		{
			if( sceneKind >= ESceneKind.TOTAL )
			{
				return -1;
			}
			return s_m_aSceneData[( int )sceneKind].GetMessageId();
		}

		/// <summary>
		/// WebViewURLを取得
		/// </summary>
		public static string GetWebViewURI( string path )
		{
			// Plain concatenation: WebViewPath must end with a separator, since path is appended
			// without one; an unset FQDN leaves the host empty.
			return "http://" + WebViewFQDN + WebViewPath + path;
		}
		
		public static string GetWebViewNoticeURI()
		{
			return GetWebViewURI("WebviewAnnounce");
		}
		
		/// <summary>
		/// シーン情報保持クラス
		/// </summary>
		private class SceneData
		{
			/// <summary>
			/// 指定の情報で初期化.
			/// </summary>
			public SceneData(string name, int iBgmId, int iMessageId)
			{
				m_Name = name;
				m_iBgmId = iBgmId;
				m_iMessageId = iMessageId;
			}

			/// <summary>
			/// Scene名を取得する.
			/// </summary>
			public string GetName()
			{
				return m_Name;
			}

			/// <summary>
			/// サウンドのIDを取得する.
			/// </summary>
			public int GetBgmId()
			{
				return m_iBgmId;
			}

			/// <summary>
			/// Messageのリソースを指定するIndex.
			/// </summary>
			public int GetMessageId()
			{
				return m_iMessageId;
			}

			/// <summary>
			/// Scene名.
			/// </summary>
			private string m_Name;
			/// <summary>
			/// サウンドのID.
			/// Musicのシートを指定するIndex.
			/// </summary>
			private int m_iBgmId;
			/// <summary>
			/// Messageのリソースを指定するIndex.
			/// </summary>
			private int m_iMessageId;
		}


		/// <summary>
		/// 属性.
		/// </summary>
		[System.Serializable]
		public enum EAttribute
		{
			NONE = 0,
			FIRE,
			WATER,
			WIND,
			HOLY,
			DARK,
			TOTAL
		}

		/// <summary>
		/// オブジェクト種別.
		/// </summary>
		public enum EObjectType
		{
			CHARA		= 1,
			ITEM		= 2,
			COIN		= 3,
			STONE		= 4,
			EXP			= 5,
			ITEM_PACK	= 6,
			ENEMY		= 7,
			QUEST		= 8
		};

		/// <summary>
		/// レアリティ.
		/// </summary>
		public enum ERarity
		{
			NONE = 0,
			N,
			NP,
			R,
			RP,
			HR,
			HRP,
			SR,
			SRP,
			UR,
			URP,
			XR,
			XRP
		};

		/// <summary>
		/// シーン一覧.
		/// </summary>
		public enum ESceneKind
		{
			// 初期シーン.
			TITLE,
			// ログインシーン.
			LOGIN,
			// ダウンロードシーン.
			DOWNLOAD,
			// プロローグシーン.
			PROLOGUE,
			// マイページシーン.
			MYPAGE,
			// ゲームシーン.
			GAME,
			// イベントシーン.
			EVENT,
			// Admission
			CREATE_USER,
			//Inherit
			INHERIT,
			// 総数.
			TOTAL,
			// なし (no scene: after TOTAL, so it has no scene data).
			NONE
		};

		/// <summary>
		/// ゲーム状態.
		/// </summary>
		public enum EStateCode
		{
			// なし.
			NONE,
			// ゲーム状態
			GAME,
			// クエスト結果.
			QUEST_RESULT,
			// ガチャ結果.
			RESULT_GACHA,
			// 現在開催中のイベント
			EVENT,
			// イベント結果.
			EVENT_RESULT
		};

		private static string s_m_Version = string.Empty;
		private static string s_m_WebViewFQDN;
		private static string s_m_WebViewPath = string.Empty;

		/// <summary>
		/// シーン名.
		/// </summary>
		private static readonly SceneData[] s_m_aSceneData = new SceneData[]
		{
			new SceneData("Title",		-1,1),
			new SceneData("Login",		-1,-1),
			new SceneData("DownLoad",	1,-1),
			new SceneData("Prologue",	9,-1),
			new SceneData("MyPage",		1,3),
			new SceneData("Game",		-1,4),
			new SceneData("Event",		-1,5),
			new SceneData("CreateUser", 1, -1),
			new SceneData("Inherit", 1, -1),
		};
	}
}
