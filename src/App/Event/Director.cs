/*
 * Drives an event scene from the server start request through script loading, voice downloads,
 * event play and result submission. preparation sends the start request, or on comeback reuses the
 * stored script id. loadEventData deserializes the script and queues the voice downloads, and
 * coroutine waits for both before sending the ReqUseAPAndItem request whose success ends
 * isPreparation. The Obj menu then runs the event; when it ends, exec posts the collected answers
 * and endCommunicationSuccess finishes the scene. TransitionTitle and the Return methods skip to
 * END_WAIT instead, which lateExec turns into END once fading stops.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using App.Event.Network;

namespace App.Event{
public class Director : SceneBase{
	//=========================================================================
	// 宣言
	//=========================================================================
	//-----------------------------------------------------
	/** @struct　通信用 */
	//-----------------------------------------------------
	private class Communication : ReqDateEventStart{
		//---------------------------------------------
		// 宣言
		//---------------------------------------------
		private Action<SDateEventData> m_SuccessFunc;

		//---------------------------------------------
		// public関数
		//---------------------------------------------
		public Communication(SStartData data, Action<SDateEventData> successFunc):
		base(data){
			// Director passes communicationSuccess here, so it receives the start response typed
			// as SDateEventData.
			m_SuccessFunc	= successFunc;
		}

		//-------------------------------------------------------------
		///	@brief	成功時実行処理.
		//-------------------------------------------------------------
		protected override void success(){
			m_SuccessFunc(GetResponseData<SDateEventData>());
		}
	};

	//-----------------------------------------------------
	/** @struct　通信用 */
	//-----------------------------------------------------
	private class SecondCommunication : ReqUseAPAndItem{
		//---------------------------------------------
		// 宣言
		//---------------------------------------------
		private Action	m_SuccessFunc;

		//---------------------------------------------
		// public関数
		//---------------------------------------------
		public SecondCommunication( Action successFunc):
		base(){
			m_SuccessFunc	= successFunc;
		}

		//-------------------------------------------------------------
		///	@brief	成功時実行処理.
		//-------------------------------------------------------------
		protected override void success(){
			m_SuccessFunc();
		}
	};

	//-----------------------------------------------------
	/** @struct　通信用 */
	//-----------------------------------------------------
	private class EndCommunication : ReqDateEventResultApply{
		//---------------------------------------------
		// 宣言
		//---------------------------------------------
		private Action	m_SuccessFunc;

		//---------------------------------------------
		// public関数
		//---------------------------------------------
		public EndCommunication(ApplyDateEventData data, Action successFunc):
		base(data){
			m_SuccessFunc	= successFunc;
		}

		//-------------------------------------------------------------
		///	@brief	成功時実行処理.
		//-------------------------------------------------------------
		protected override void success(){
			m_SuccessFunc();
		}
	};


	//=========================================================================
	// メンバ変数
	//=========================================================================
	private EventData			m_EventData;

	/// <summary>
	/// Set by TransitionTitle and the Return methods; createRootMenu then builds no menu and
	/// initialize skips its setup.
	/// </summary>
	private bool				m_bTransition;
	/// <summary>
	/// Only TransitionTitle sets this, making getTransitionScene pick TITLE over MYPAGE.
	/// </summary>
	private bool				m_bReturnTitle;
	/// <summary>
	/// True once the start response arrives, or at once on comeback; one of the two conditions
	/// coroutine waits for.
	/// </summary>
	private bool				m_bCommunicationFirstEnd;
	/// <summary>
	/// Set by the second request's success; isPreparation keeps preparing while it is false.
	/// </summary>
	private bool				m_bCommunicationEnd;
	/// <summary>
	/// Set when every voice download has succeeded, or straight away when the script has no voices.
	/// </summary>
	private bool				m_bDownLoadEnd;
	/// <summary>
	/// Voice downloads still outstanding; three voices reach 0 after three successes.
	/// </summary>
	private int					m_iNumVoice;

	/// <summary>
	/// ACTIVE runs the event menu, WAIT holds for the result request, END_WAIT waits for fades, and
	/// END is what IsEnd reports.
	/// </summary>
	private EStep				m_Step;

	/// <summary>
	/// Tracks the disc-full window so downLoadError opens it once per error and gives up after it
	/// closes.
	/// </summary>
	private EErrorStep			m_ErrorStep;

	private enum EStep
	{
		ACTIVE,

			WAIT,
		END_WAIT,

		END,
	};

	private enum EErrorStep
	{
		NONE,
		WINDOW_WAIT,
		END,
	};

	//=========================================================================
	// 関数
	//=========================================================================
	//-------------------------------------------------------------
	/// @brief		タイトルへ遷移
	//-------------------------------------------------------------
	public void TransitionTitle(){
		m_bTransition		= true;
		m_bReturnTitle		= true;
		m_bCommunicationEnd	= true;
		// lateExec moves on to END once no fade is running.
		m_Step				= EStep.END_WAIT;
	}

	//-------------------------------------------------------------
	/// @brief		クエストへ遷移
	//-------------------------------------------------------------
	public void ReturnQuest(){
		Data temporaryData	= App.Data.GetSceneTemporaryData() as Data;
		// m_bReturnTitle stays false here, so getTransitionScene still returns MYPAGE.
		temporaryData.ReturnQuest();

		m_bTransition		= true;
		m_bCommunicationEnd	= true;
		m_Step				= EStep.END_WAIT;
	}

	//-------------------------------------------------------------
	/// @brief		クエストへ遷移
	//-------------------------------------------------------------
	public void ReturnEventQuest(){
		Data temporaryData	= App.Data.GetSceneTemporaryData() as Data;
		temporaryData.ReturnEventQuest();

		m_bTransition		= true;
		m_bCommunicationEnd	= true;
		m_Step				= EStep.END_WAIT;
	}

	//-------------------------------------------------------------
	/// @brief		オブジェクト終了チェック
	///	@retval		true ... 終了
	///	@retval		false ... 実行中
	//-------------------------------------------------------------
	public override bool IsEnd(){
		return m_Step == EStep.END;
	}

	//-------------------------------------------------------------
	/// @brief		ルートメニュー作成
	//-------------------------------------------------------------
	protected override Scene.SpriteStudioMenu createRootMenu(){
		if(m_bTransition)
			return null;

		Obj menu	= new Obj(m_EventData, getFontData());

		return menu;
	}

	//-------------------------------------------------------------
	/// @brief		初期化
	//-------------------------------------------------------------
	protected override void initialize(){
		if(m_bTransition)
			return;

		// 読み込み画面非表示
		disableLoadIcon();

		m_Step	= EStep.ACTIVE;
	}

	//-------------------------------------------------------------
	/// @brief		実行
	//-------------------------------------------------------------
	protected override void exec(){
		switch(m_Step){
		case EStep.ACTIVE:
			var menu =	getRootMenu() as Obj;
			// Runs once the menu reports its end; switching to WAIT below keeps this block from
			// repeating on later frames.
			if(getRootMenu() != null && menu.IsEnd() == true){
				FadeControl.EnableEventWipe();
				PlaySE(209, null, null, 1.0f);

				AppSystem.Control.StopBGM(0.5f);
				var applyData				= new ApplyDateEventData();
				var answerList				= (App.Data.GetSceneTemporaryData() as Data).GetAnswerList();
				// Question ids come from the list position and selected ids from each answer's
				// iNo, both via AppIdToNetworkId; the third entry gets q_id AppIdToNetworkId(2).
				for(int i = 0; i < answerList.Count; i++){
					Answer apply				= new Answer();
					apply.q_id					= Utility.AppIdToNetworkId(i);
					apply.sel_a_id				= Utility.AppIdToNetworkId(answerList[i].iNo);
					applyData.answer_list.Add(apply);
				}
				// On success endCommunicationSuccess sets END directly, without passing through
				// END_WAIT.
				requestNetwork<EndCommunication>(new EndCommunication(applyData, endCommunicationSuccess));
				m_Step						= EStep.WAIT;
			}
			break;

		case EStep.WAIT:
			// 何もしません
			break;
		}
	}

	//-------------------------------------------------------------
	/// @brief		後実行
	//-------------------------------------------------------------
	protected override void lateExec(){
		switch(m_Step){
		case EStep.END_WAIT:
			// Staying in END_WAIT while a fade runs keeps the scene from ending mid-fade.
			if(AppSystem.Control.IsFade() == true){
				break;
			}

			m_Step	= EStep.END;
			break;
		}
	}

	//-------------------------------------------------------------
	/// @brief		準備
	/// 
	/// ここで必要なリソースを登録する
	//-------------------------------------------------------------
	protected override void preparation(){
		// ローディング画像読み込み
		loadResource(null, ResourceDefine.ECategory.MENU, 41);
		// Reset before loading because loadEventData may set it true at once when the script has
		// no voices.
		m_bDownLoadEnd = false;
		// A fresh visit asks the server for the script id; a comeback reuses the id that
		// communicationSuccess saved in the comeback data.
		if(((Data)App.Data.GetSceneTemporaryData()).IsComeback() == false){
			var data = new SStartData();
			data.quest_id	= (App.Data.GetSceneTemporaryData() as Data).GetQuestId();
			requestNetwork<Communication>(new Communication(data, communicationSuccess));
			m_bCommunicationFirstEnd	= false;
			m_bCommunicationEnd			= false;
		} else {
			var comebackData	= (Data)App.Data.GetSceneTemporaryData();
			var data			= comebackData.GetComebackData();
			loadResource(loadEventData, ResourceDefine.ECategory.EVENT, data.ScriptId);
			m_bCommunicationFirstEnd	= true;
		}

		// The coroutine sends the second request only after the start step and the voice downloads
		// both finish.
		setCoroutine(coroutine());
	}

	//-------------------------------------------------------------
	/// @brief		準備中チェック
	///	@retval		true ... 準備中
	///	@retval		false ... 終了
	//-------------------------------------------------------------
	protected override bool isPreparation(){
		// Preparation lasts while BGM plays, until the second request succeeds, and while
		// resources are loading.
		if(AppSystem.Control.IsPlayBGM() == true){
			return true;
		}
		if(m_bCommunicationEnd == false){
			return true;
		}
		return !isLoading() ? false : true;
	}

	//-------------------------------------------------------------
	/// @brief		遷移先のシーンを取得
	//-------------------------------------------------------------
	protected override Define.ESceneKind getTransitionScene(){
		if(m_bReturnTitle == true){
			return Define.ESceneKind.TITLE;
		}
		
		return Define.ESceneKind.MYPAGE;
	}

	//-------------------------------------------------------------
	/// @brief		テンポラリデータ作成
	//-------------------------------------------------------------
	protected override TemporaryData createTemporaryData(){
		return new Data();
	}

	// リソースデータ読み込みコールバック
	void loadEventData(UnityEngine.Object obj){
		// The TextAsset bytes are copied into a stream and rewound so BinaryFormatter reads from
		// the start.
		using (var memoryStream = new MemoryStream()) {
			var byteData = (obj as TextAsset).bytes;
			memoryStream.Write (byteData, 0, byteData.Length);
			memoryStream.Position = 0;

			// バイナリデータをロード
			var formatter	= new BinaryFormatter();
			m_EventData	= (EventData)formatter.Deserialize(memoryStream);
		}

		// サウンドのロード
		var dataList	= m_EventData.GetVoiceDataList();
		m_iNumVoice		= dataList.Count;
		// With no voices no download callback would ever arrive, so completion is flagged here.
		if(m_iNumVoice == 0){
			m_bDownLoadEnd = true;
		}

		// Error state is reset before the downloads start so a disc-full window can be shown
		// again.
		m_ErrorStep		= EErrorStep.NONE;
		foreach (var data in dataList){
			downLoadResource(data.path, downLoadSuccess, downLoadError, data.bForceDownLoad);
		}
	}

	void communicationSuccess(SDateEventData data){
		loadResource(loadEventData, ResourceDefine.ECategory.EVENT, data.script_id);

		// Marks the start step done and saves the script id so a later comeback can skip the start
		// request.
		m_bCommunicationFirstEnd		= true;
		var comebackData				= ((Data)App.Data.GetSceneTemporaryData()).GetComebackData();
		comebackData.ScriptId			= data.script_id;
		OutputData(comebackData);
	}

	void communicationSecondSuccess(){
		m_bCommunicationEnd				= true;
	}

	void endCommunicationSuccess(){
		m_Step	= EStep.END;
	}

	void downLoadSuccess(object obj){
		// Pre-decrement: the last success brings the count to 0 and marks downloads done.
		if((--m_iNumVoice) <= 0){
			m_bDownLoadEnd = true;
		}
	}

	bool downLoadError(ref bool bRetry, AppSystem.EIOErrorCode errorCode){
		// Only DISC_FULL is handled: the first report opens a window and returns true, reports
		// while it is open also return true, and once it closes the state resets and false is
		// returned. Any other code returns false at once.
		switch(errorCode){
		case AppSystem.EIOErrorCode.DISC_FULL:
			switch(m_ErrorStep){
			case EErrorStep.NONE:
				openWindow();
				break;

			case EErrorStep.END:
				m_ErrorStep	= EErrorStep.NONE;
				return false;
			}
			break;

		default:
			return false;
		}

		return true;
	}

	IEnumerator coroutine(){
		// Polls once per frame until both the start step and every voice download are done.
		while(!m_bCommunicationFirstEnd || !m_bDownLoadEnd){
			yield return null;
		}
		requestNetwork<SecondCommunication>(new SecondCommunication(communicationSecondSuccess));
	}

	//----------------------------------------------------------
	/// @brief 確認ウィンドウ表示
	//----------------------------------------------------------
	private void openWindow(){
		var header			= AppSystem.Control.GetMessage(16);
		var message			= AppSystem.Control.GetMessage(17);
		MenuCommonControl.OpenSystemWindow(header, message, closeWindow);
		// Until closeWindow runs, further disc-full reports do not reopen the window.
		m_ErrorStep			= EErrorStep.WINDOW_WAIT;
	}

	//----------------------------------------------------------
	/// @brief ウィンドウ終了
	//----------------------------------------------------------
	private void closeWindow(){
		// The next disc-full report will then reset the state to NONE and return false.
		m_ErrorStep			= EErrorStep.END;
	}
};
};
