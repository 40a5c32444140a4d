/*
 * Shows a friend request screen for the helper stored in the last quest result, and sends a friend
 * request for that helper's user. The menu first loads DB messages. FrameTask then builds the
 * decision and cancel buttons, fills in the helper's details and creates a character icon. Tapping
 * decision sends the request through the menu's request method, which wraps it in a Communication
 * whose success handler passes the server result to FrameTask.openWindow. Closing that result
 * window, or tapping cancel, moves FrameTask to its transition step, which returns to the stored
 * return menu.
 */
using UnityEngine;

namespace App.MyPage
{
	/// <summary>
	/// フレンド申請メニュー.
	/// </summary>
	public class MenuRequestFriend : MenuBaseObj
	{
		private MenuRequestFriend.FrameTask	m_FrameTask		= null;

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public MenuRequestFriend() { }

		/// <summary>
		/// ログインボーナス表示抑制フラグ取得.
		/// </summary>
		public override bool IsDisableLoginBonus()
		{
			return(true);
		}

		/// <summary>
		/// リソース名取得.
		/// </summary>
		/// <returns>リソース名</returns>
		protected override string getObjName()
		{
			return("MenuRequestFriend");
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		protected override void initialize()
		{
			// The menu's own request method is handed over as a delegate, so FrameTask can start
			// communication without holding a reference to the menu.
			m_FrameTask = this.addMenuTask<MenuRequestFriend.FrameTask>(new MenuRequestFriend.FrameTask(this.request));
		}

		/// <summary>
		/// 準備できたか.
		/// </summary>
		/// <returns>準備できたならtrue</returns>
		protected override bool isReady()
		{
			// The menu counts as ready only after the DB message load started in getReady has
			// finished, so FrameTask.initialize can look up the skill text with getDBMessage(6,
			// ...).
			if(this.isLoadingDBMessage() == true)
			{
				return(true);
			}

			return(false);
		}

		/// <summary>
		/// 準備開始.
		/// </summary>
		protected override void getReady()
		{
			this.loadDBMessage(6);
		}

		/// <summary>
		/// 削除.
		/// </summary>
		protected override void cleanUp()
		{
			// Icon resources are released through FrameTask, which returns early if its icon was
			// never created.
			m_FrameTask.CleanUp(this.releaseResource);
		}

		/// <summary>
		/// フレンド申請リクエスト.
		/// </summary>
		/// <param name="userId">ユーザーID</param>
		/// <param name="callback">コールバック</param>
		private void request(string userId, System.Action<App.MyPage.Network.Friend.SRequestResult> callback)
		{
			this.requestCommunication<MenuRequestFriend.Communication>(new MenuRequestFriend.Communication(userId, callback));
		}

		/// <summary>
		/// 通信.
		/// </summary>
		private class Communication : App.MyPage.Network.Friend.ReqFriendRequest
		{
			private System.Action<App.MyPage.Network.Friend.SRequestResult>	m_Callback	= null;

			public Communication(string userId, System.Action<App.MyPage.Network.Friend.SRequestResult> callback) : base(userId)
			{
				m_Callback = callback;
			}

			/// <summary>
			/// 成功.
			/// </summary>
			protected override void successFunc()
			{
				// The callback runs only from this success handler, with the response data read as
				// an SRequestResult.
				m_Callback(this.GetResponseData<App.MyPage.Network.Friend.SRequestResult>());
			}
		}

		/// <summary>
		/// メインフレーム.
		/// </summary>
		private class FrameTask : MenuTask
		{
			/// <summary>
			/// 実行ステップ.
			/// </summary>
			private enum EStep
			{
				ACTIVE = 0,		// 動作中.
				/// <summary>
				/// exec has no case for OPEN_WINDOW or END, so the task idles in those steps while
				/// the request and result window are pending, or once it has finished.
				/// </summary>
				OPEN_WINDOW,	// ウインドウ表示中.
				TRANSITION,		// 遷移中.
				END,			// 終了.
			}

			/// <summary>
			/// キャラアイコンタスク.
			/// </summary>
			private class CharaIconTask : CharaIconBaseTask
			{
				/// <summary>
				/// ユニークID.
				/// </summary>
				private int		m_iUniqueId		= 0;
				/// <summary>
				/// フレンドID.
				/// </summary>
				private string	m_FriendId		= null;
				/// <summary>
				/// グラフィック表示レイヤー.
				/// </summary>
				private int		m_iLayer		= 0;
				/// <summary>
				/// レベル.
				/// </summary>
				private int		m_iLv			= 0;

				public CharaIconTask(int iId, int iUniqueId, string friendId, int iLayer, int iLv)
				: base(iId)
				{
					m_iUniqueId	= iUniqueId;
					m_FriendId	= friendId;
					m_iLayer	= iLayer;
					m_iLv		= iLv;
				}

				/// <summary>
				/// 表示切り替え.
				/// </summary>
				/// <param name="bFlag">表示するならtrue</param>
				public void SetActiveGameObject(bool bFlag)
				{
					// The icon's game object may not exist yet, and in that case the call does
					// nothing.
					if(this.getGameObject() == null)
					{
						return;
					}
					this.getGameObject().SetActive(bFlag);
				}

				/// <summary>
				/// クリーンアップ.
				/// </summary>
				/// <param name="releaseFunction">解放用関数</param>
				public void CleanUp(System.Action<ResourceDefine.ECategory, int> releaseFunction)
				{
					// Passes the icon's load category and id to the menu's release function, so
					// the release matches what was loaded.
					releaseFunction(this.GetLoadDataCategory(), this.GetId());
				}

				/// <summary>
				/// 初期化.
				/// </summary>
				protected override void initialize()
				{
					base.initialize();

					this.setLv(m_iLv);
					// The icon starts hidden and appears only when FrameTask.show(true) is called.
					this.getGameObject().SetActive(false);
					this.Enable();
				}

				/// <summary>
				/// 終了.
				/// </summary>
				protected override void cleanUp()
				{
					GameObject.Destroy(this.getGameObject());
				}

				/// <summary>
				/// レイヤー設定.
				/// </summary>
				protected override void setLayer()
				{
					this.setLayer(m_iLayer);
				}

				/// <summary>
				/// 長押し時のコールバック取得.
				/// </summary>
				/// <returns>コールバック</returns>
				protected override System.Action getLongTapCallback()
				{
					// A long tap opens the character detail, using the friend id, unique id and
					// character id stored in this task.
					return(this.showDetail);
				}

				/// <summary>
				/// 詳細表示.
				/// </summary>
				private void showDetail()
				{
					// The icon's id here is the helper's iCharaId passed to the constructor.
					Control.ShowCharaDetail(m_FriendId, m_iUniqueId, this.GetId());
				}
			}


			/// <summary>
			/// リクエスト関数.
			/// </summary>
			private System.Action<string, System.Action<App.MyPage.Network.Friend.SRequestResult>>	m_RequestFunction	= null;

			/// <summary>
			/// 依頼タスク.
			/// </summary>
			private MenuObj.MenuBaseTask.CommonButtonTask	m_DecisionButtonTask	= null;
			/// <summary>
			/// やめるタスク.
			/// </summary>
			private MenuObj.MenuBaseTask.CommonButtonTask	m_CancelButtonTask		= null;

			/// <summary>
			/// キャラアイコン.
			/// </summary>
			private CharaIconTask	m_CharaIconTask	= null;

			/// <summary>
			/// ユーザーID.
			/// </summary>
			private string	m_UserId	= null;
			/// <summary>
			/// ヘルパーの名前.
			/// </summary>
			private string	m_HelperName	= null;

			/// <summary>
			/// ステップ.
			/// </summary>
			private EStep	m_Step	= EStep.ACTIVE;

			/// <summary>
			/// コンストラクタ.
			/// </summary>
			/// <param name="requestFunction">リクエスト関数</param>
			public FrameTask(System.Action<string, System.Action<App.MyPage.Network.Friend.SRequestResult>> requestFunction)
			: base()
			{
				m_RequestFunction = requestFunction;
			}

			/// <summary>
			/// リソース解放.
			/// </summary>
			/// <param name="releaseFunction">解放用関数</param>
			public void CleanUp(System.Action<ResourceDefine.ECategory, int> releaseFunction)
			{
				if(m_CharaIconTask == null)
				{
					return;
				}
				m_CharaIconTask.CleanUp(releaseFunction);
			}

			/// <summary>
			/// 初期化.
			/// </summary>
			protected override void initialize()
			{
				MenuObj.MenuBaseTask.MenuPartTask titleFrame = this.getContentTask(1);
				int iLayer = titleFrame.GetGameObject().layer;
				m_DecisionButtonTask = this.addButtonTask<MenuObj.MenuBaseTask.CommonButtonTask>(new MenuObj.MenuBaseTask.CommonButtonTask());
				// Both buttons are copied onto the title frame's layer, attached to title frame
				// parts, and hidden until show(true).
				App.MenuCommonControl.CopyButton(m_DecisionButtonTask, iLayer, ECommonButtonType.GREEN);
				m_DecisionButtonTask.SetParentGameObject(titleFrame.GetPartGameObject(7), Vector3.zero);
				this.addTask(m_DecisionButtonTask);
				m_DecisionButtonTask.Initialize();
				m_DecisionButtonTask.SetText(AppSystem.Control.GetMessage(7));
				m_DecisionButtonTask.SetActiveGameObject(false);

				m_CancelButtonTask = this.addButtonTask<MenuObj.MenuBaseTask.CommonButtonTask>(new MenuObj.MenuBaseTask.CommonButtonTask());
				App.MenuCommonControl.CopyButton(m_CancelButtonTask, iLayer, ECommonButtonType.RED);
				m_CancelButtonTask.SetParentGameObject(titleFrame.GetPartGameObject(8), Vector3.zero);
				this.addTask(m_CancelButtonTask);
				m_CancelButtonTask.Initialize();
				m_CancelButtonTask.SetText(AppSystem.Control.GetMessage(8));
				m_CancelButtonTask.SetActiveGameObject(false);

				MenuObj.MenuBaseTask.MenuPartTask selectFrame = this.getContentTask(2);
				selectFrame.SetParentGameObject(titleFrame.GetPartGameObject(6), Vector3.zero);
				titleFrame.SetText(5, this.getMessage(59));

				// ヘルパーデータ.
				SHelperData helper = MenuBaseObj.getTemporaryData().GetQuestResultData().Value.helperData;
				MenuObj.MenuBaseTask.MenuPartTask helperFrame = this.getContentTask(2);
				// The level is shown with a prefix, so for example iUserLv 25 is displayed as
				// "Lv25".
				helperFrame.SetText(5,	"Lv" + helper.iUserLv);
				helperFrame.SetText(6,	helper.nickName);
				helperFrame.SetText(7,	helper.userId);
				helperFrame.SetText(8,	helper.lastLogin);
				helperFrame.SetText(9,	helper.comment);
				helperFrame.SetText(10,	helper.iHp.ToString());
				helperFrame.SetText(11,	helper.iAtk.ToString());
				helperFrame.SetText(12,	this.getDBMessage(6, helper.iSkillId));

				helperFrame.PlayAnimation(0);
				// The icon is placed on the helper frame's layer so it draws with the helper
				// details.
				m_CharaIconTask = this.addTask<MenuRequestFriend.FrameTask.CharaIconTask>(new MenuRequestFriend.FrameTask.CharaIconTask(helper.iCharaId, helper.iUniqueId, helper.userId, helperFrame.GetGameObject().layer, helper.iCharaLv));
				m_CharaIconTask.SetParentGameObject(helperFrame.GetPartGameObject(4));
				// The user id is kept as the request target, and the nickname is kept for
				// formatting the result messages.
				m_UserId		= helper.userId;
				m_HelperName	= helper.nickName;

				m_Step = EStep.ACTIVE;
			}

			/// <summary>
			/// 開始時処理.
			/// </summary>
			protected override void startUp()
			{
				// Buttons are reset on start-up, so taps from earlier states are not read as new
				// ones.
				m_DecisionButtonTask.Reset();
				m_CancelButtonTask.Reset();
			}

			/// <summary>
			/// 実行.
			/// </summary>
			protected override void exec()
			{
				switch(m_Step)
				{
				case EStep.ACTIVE:
					// Decision is checked before cancel, so if both report a tap in the same
					// frame, the request is sent.
					if(m_DecisionButtonTask.IsTap() == true)
					{
						// openWindow is passed as the success callback. The step changes at once,
						// so further taps are ignored while the request is pending.
						m_RequestFunction(m_UserId, this.openWindow);
						m_Step = EStep.OPEN_WINDOW;
					}
					else if(m_CancelButtonTask.IsTap() == true)
					{
						m_Step = EStep.TRANSITION;
					}
					break;

				case EStep.TRANSITION:
					// Moving to END right after ChangeMenu makes the menu change happen only once.
					Control.ChangeMenu(getTemporaryData().GetReturnMenu());
					m_Step = EStep.END;
					break;
				}
			}

			/// <summary>
			/// 読み込み対象データのインデックス取得.
			/// </summary>
			/// <returns>読み込み対象データのインデックス</returns>
			protected override int getLoadDataIndex()
			{
				return(24);
			}

			/// <summary>
			/// 表示切り替え.
			/// </summary>
			/// <param name="bFlag">表示するならtrue</param>
			protected override void show(bool bFlag)
			{
				m_DecisionButtonTask.SetActiveGameObject(bFlag);
				m_CancelButtonTask.SetActiveGameObject(bFlag);
				m_CharaIconTask.SetActiveGameObject(bFlag);
			}

			/// <summary>
			/// ウインドウを開く.
			/// </summary>
			/// <param name="data">リクエスト結果</param>
			private void openWindow(App.MyPage.Network.Friend.SRequestResult data)
			{
				// Buttons are disabled and the screen fades out behind the result window, and
				// closeWindow undoes both.
				Control.DisableButton();
				App.Control.SetFadeData(SpriteStudio.Define.TopLayer, -2f * SpriteStudio.Define.ObjectSpace, 0.6f, false);
				App.Control.FadeOut(Color.black, 0.2f);

				string strTitle, strText;
				// The two error results share one title. The default branch covers every other
				// result value, and in that branch and the receive-limit branch the helper's
				// nickname is formatted into the text.
				switch((App.MyPage.Network.Friend.SRequestResult.EResult)data.result)
				{
				case App.MyPage.Network.Friend.SRequestResult.EResult.ERR_OVER_FRIEND_NUM:
					strTitle	= this.getMessage(151);
					strText		= this.getMessage(152);
					break;

				case App.MyPage.Network.Friend.SRequestResult.EResult.ERR_OVER_RECEIVE_NUM:
					strTitle	= this.getMessage(151);
					strText		= string.Format(this.getMessage(153), m_HelperName);
					break;

				default:
					strTitle	= this.getMessage(154);
					strText		= string.Format(this.getMessage(155), m_HelperName);
					break;
				}

				App.MenuCommonControl.OpenWindow(strTitle, strText, this.closeWindow);

				// The step stays OPEN_WINDOW, so exec does nothing until closeWindow runs.
				m_Step = EStep.OPEN_WINDOW;
			}

			/// <summary>
			/// ウインドウを閉じる.
			/// </summary>
			private void closeWindow()
			{
				Control.EnableButton();
				App.Control.FadeIn(Color.black, 0.2f);

				// Whatever the request result was, closing the window leads the next exec to
				// return to the previous menu.
				m_Step = EStep.TRANSITION;
			}
		}
	}
}
