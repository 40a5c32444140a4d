/*
 * Shows the result of a date event. Before the menu opens, it requests the event result from the
 * server and loads the character-name and quest DB messages. It then hands the response to a frame
 * task and loads the matching background. The frame task builds the result UI and runs an
 * affection count-up task, which spawns heart effects and may reveal an event caption before the
 * OK button is enabled. When the button finishes animating, control moves to user creation in the
 * tutorial, to the download scene on a comeback, or otherwise to home, and clean-up releases the
 * background through the outer release function.
 */
using System.Collections.Generic;
/*  Description   : デートのイベント結果.
 */

using UnityEngine;
using App.MyPage.Network;
using App.MyPage.Network.EventResult;

namespace App.MyPage
{
	public class MenuEventResult : MenuBaseObj
	{
		private FrameTask	m_FrameTask;
		/// <summary>
		/// Set in getReady and polled by isReady without a null check, so getReady must run before
		/// isReady.
		/// </summary>
		private ObjBase		m_NetworkObj;
	
		/** コンストラクタ */
		public MenuEventResult()
		{

		}
		/** 名前の作成 */
		protected override string getObjName()
		{
			return("MenuEventResult");
		}
		/** 初期化 */
		protected override void initialize()
		{
			// 使用するタスクの追加.
			m_FrameTask = addMenuTask<FrameTask>(new FrameTask(releaseResource));
		}
		/** メインスレッドでの初期設定 */
		protected override void exec()
		{

		}
		/** 準備ができたかどうかのチェック.
			@retval true	準備中
			@retval false	準備終了
		 */
		protected override bool isReady()
		{	// 通信が終わるまで待ち.
			// Returns true while still preparing: the menu waits here until the request has
			// finished and both DB messages requested in getReady are loaded.
			if(m_NetworkObj.IsEnd() == false)	return(true);
			if(isLoadingDBMessage() == true)	return(true);

			return(false);
		}
		/** [isReady]の前処理(排他制御の外側で呼ばれる処理) */
		protected override void getReady()
		{
			m_NetworkObj = requestCommunication<ReqDateEventResult>(new ReqDateEventResult()
				);
			loadDBMessage((int)ResourceDefine.EIndexDBMessage.CHARA_NAME);
			loadDBMessage((int)ResourceDefine.EIndexDBMessage.QUEST);
		}
		/** 準備.
			@note	isReady が false を返してから呼ばれる処理
					ここで、リソースのロードやタスクの自己生成処理を行う
		 */
		protected override void preparation()
		{	// セットアップ.
			// The response is complete here, because preparation runs only after isReady has
			// returned false.
			DateEventResult pData = m_NetworkObj.GetResponseData<DateEventResult>();
			m_FrameTask.SetData(pData);

			ComebackEventResultData pComebackData = new ComebackEventResultData();
			pComebackData.Data = getTemporaryData().GetEventResultData();

			Control.OutputData(pComebackData);

			// Loads the background id from the response; isPreparation blocks until it finishes,
			// and FrameTask.startUp later builds a BGTask with the same id.
			loadResource(
				null,
				ResourceDefine.ECategory.BG,
				pData.bg_id
				);
		}
		/** [preparation]のロード完了を待つ処理.
			@retval true	準備中
			@retval false	準備終了
		 */
		protected override bool isPreparation()
		{
			return(isLoading(ResourceDefine.ECategory.BG));
		}
		/** クリーンアップ */
		protected override void cleanUp()
		{
			// Frees the background through the frame task, which calls back into this menu's
			// releaseResource.
			m_FrameTask.CleanUp();
		}

		/** フレームイン.
		 */
		private class FrameTask : MenuTask
		{
			/// <summary>
			/// The steps run in order. ADDAFFECTION waits for the count-up callback, FRAMEIN waits
			/// for the frame animation, ACTIVE waits for a tap, WAIT waits for the button animation
			/// and then transitions, and END does nothing further.
			/// </summary>
			enum EStep
			{
				ADDAFFECTION = 0,
				FRAMEIN,
				ACTIVE,
				WAIT,
				END,
			}
			EStep m_Step;
			BGTask m_BGTask;
			MenuTask.RarityIconTask m_RarityIcon;
			MenuBaseTask.CommonButtonTask m_ButtonTask;
			
			DateEventResult m_Data;
			/// <summary>
			/// The owning menu's releaseResource, so the frame task can free the background it
			/// displays.
			/// </summary>
			System.Action<ResourceDefine.ECategory, int>	m_ReleaseFunction;

			public FrameTask(System.Action<ResourceDefine.ECategory, int> releaseFunction)
			{
				m_ReleaseFunction = releaseFunction;
			}
			/** データのセット */
			public void SetData(DateEventResult data)
			{
				m_Data = data;
			}
			/** クリーンアップ */
			public void CleanUp()
			{
				// The null check and the reset below make any later call do nothing, and skip the
				// release if startUp never created the background.
				if(m_BGTask != null)
				{
					m_ReleaseFunction(ResourceDefine.ECategory.BG, m_BGTask.GetId());
					removeTask(m_BGTask);
					m_BGTask = null;
				}
			}

			/** 初期化 */
			protected override void initialize()
			{	// セットアップ.
				SEventResultData	pEventData = getTemporaryData().GetEventResultData();
				MenuPartTask pResultTask = getContentTask(1);
				m_ButtonTask = addButtonTask<MenuBaseTask.CommonButtonTask>(new MenuBaseTask.CommonButtonTask());
				
				App.MenuCommonControl.CopyOkButton(m_ButtonTask, pResultTask.GetGameObject().layer);
				m_ButtonTask.SetParentGameObject(pResultTask.GetPartGameObject(4), Vector3.zero);
				addTask(m_ButtonTask);
				m_ButtonTask.Initialize();
				// The button starts on animation 2 and is paused so it stays still until
				// addAffectionEnd restarts it with no index.
				m_ButtonTask.PlayAnimation(/*OK_BUTTON_OUT*/2);
				m_ButtonTask.PauseAnimation();

				// キャラクター.
				// タスクの追加.
				getContentTask(2).SetParentGameObject(pResultTask.GetPartGameObject(3), Vector3.zero);
				// The character is built from the temporary event data, not from the server
				// response passed to SetData.
				CharaTask pCharaTask = addTask(new CharaTask(pEventData.charaData.data.iCharaId));
				pCharaTask.SetParentGameObject(pResultTask.GetPartGameObject(13));

				// This name is overwritten in startUp by the DB message looked up with the
				// response's chara_id.
				pResultTask.SetText(6, pEventData.charaData.data.name);//キャラ名.
				getContentTask(1).SetText(7, pEventData.dateTime);//日付.
				pResultTask.SetText(9, getMessage((int)MessageDefine.EMypage.AFFECTION000));//「好感度」
				// レアリティ.
				m_RarityIcon = new RarityIconTask();
				MenuCommonControl.CopyRarityIcon(m_RarityIcon, pResultTask.GetGameObject().layer);
				m_RarityIcon.SetParentGameObject(pResultTask.GetPartGameObject(5), Vector3.zero);
				addTask(m_RarityIcon);
				m_RarityIcon.Initialize();

				// イベントフォントが表示されるのは好感度上昇アニメの後なので非表示.
				getContentTask(3).SetActiveGameObject(false);

				// Cleared here; startUp creates the background from m_Data, so SetData must be
				// called before startUp.
				m_BGTask = null;
			}
			/** 開始 */
			protected override void startUp()
			{	// 背景のセットアップ.
				m_BGTask = addTask(new BGTask(m_Data.bg_id));
				m_BGTask.SetParentGameObject(getGameObject());

				// 好感度上昇のタスクを生成.
				addTask(new AffectionTask(m_Data, getContentTask(1), getContentTask(3), getContentTask(4), addAffectionEnd));

				// タスクの座標設定.
				m_RarityIcon.SetRarity((Define.ERarity)m_Data.rarity);
				getContentTask(1).SetText(6, getDBMessage((int)ResourceDefine.EIndexDBMessage.CHARA_NAME, m_Data.chara_id));	//キャラ名.

				// The frame stays in ADDAFFECTION until the affection task calls addAffectionEnd,
				// which moves it to FRAMEIN.
				m_Step = EStep.ADDAFFECTION;
			}
			/** メニュー開始時のイン演出 */
			protected override void menuStart()
			{
				// When the jingle ends, endJingle restarts the BGM.
				playJingle((int)ResourceDefine.EIndexJingle.EVENT_RESULT, endJingle);
			}
			/** メインスレッドでの処理. */
			protected override void exec()
			{
				switch(m_Step)
				{
				case EStep.ADDAFFECTION:
					break;
				case EStep.FRAMEIN:
					if(getContentTask(1).IsPlaying() == true)	break;//フレームインアニ中.

					// The button accepts taps only after the frame-in animation of content 1 has
					// finished.
					m_ButtonTask.Enable();
					m_Step = EStep.ACTIVE;
					break;
				case EStep.ACTIVE:
					if(m_ButtonTask.IsTap() == true)
					{
						m_Step = EStep.WAIT;
					}
					break;
				case EStep.WAIT:
					// The transition waits while the button is still animating, so the menu does
					// not change mid-animation.
					if(m_ButtonTask.IsPlaying() == true)	break;
					
					// Tutorial is checked before comeback, so a tutorial run always goes to user
					// creation and clears comeback data even if the comeback flag is also set.
					// Only the comeback branch keeps that data.
					if(getTemporaryData().IsTutorial() == true)
					{	// チュートリアル中の場合.
						Control.ClearComebackData();

						// リクエストを飛ばさずに直接画面遷移をする.
						Control.TransitionCreateUserScene();
					}
					else if (getTemporaryData().IsComeback()) // カムバック時.
					{
						Control.TransitionDownLoadScene();
					}
					else
					{
						Control.ClearComebackData();

						Control.ChangeMenu(EMenu.HOME);
					}

					// END has no case in the switch, so exec does nothing after the single
					// transition.
					m_Step = EStep.END;
					break;
				}
			}
			/** ロードするタスクシーンのデータを取得 */
			protected override int getLoadDataIndex()
			{
				return ((int)ResourceDefine.EIndexMenu.EVENT_RESULT);
			}
			protected override SpriteStudio.CombineTask.ContentTask createContentTask(int iAnimationIndex)
			{
				switch (iAnimationIndex)
				{
				// Content 4 becomes an OriginalPartTask. AffectionTask receives it as the heart
				// template that each EffectTask copies.
				case 4:
					// 一列にして形式を合わせるのが面倒なので配置関係はコードで行う.
					return new MenuBaseTask.OriginalPartTask();
				default:
					break;
				}
				return base.createContentTask(iAnimationIndex);
			}
			/** 好感度加算終了 */
			private void addAffectionEnd()
			{
				// Called once, by AffectionTask.end; it resumes the OK button animation paused in
				// initialize.
				m_ButtonTask.PlayAnimation();
				if(m_Data.clear_bonus_item != null)
				{	// クリアボーナス.
					string itemText = m_Data.clear_bonus_item.name;
					// A value above 1 appends a count: value 3 gives the name followed by "x3".
					// The result is inserted into message 47 through string.Format, so that
					// message needs a {0} placeholder to show it.
					if(m_Data.clear_bonus_item.value > 1)
					{
						itemText = itemText + "x" + m_Data.clear_bonus_item.value.ToString();
					}
					itemText = string.Format(getMessage(47), itemText);
					MenuPartTask pBonusTask = getContentTask(2);
					pBonusTask.SetText(4, itemText);
					pBonusTask.ShowPart(5, false);
					pBonusTask.PlayAnimation(0);
				}
				m_Step = EStep.FRAMEIN;
			}
			/** ジングル終了 */
			private void endJingle()
			{
				Control.BGMPlayStart();
			}
			/** キャラクターのタスク */
			private class CharaTask : CharaBaseTask
			{
				public CharaTask(int iId) : base(iId)
				{
					
				}
				/** 初期化 */
				protected override void initialize()
				{
					base.initialize();
					setPosition(Vector3.zero);
					forceUpdate();// RenderTextureを更新するので.
					
					// パーツを非表示にする.
					hideUserFlagParts();
				}
			}
			/** 好加算のタスク.
			 */
			private class AffectionTask : Task
			{
				const float c_m_fAddAffectionPerSecond = 50f;		//1秒でカウントアップする好感度の量。
				const float c_m_fWaitTime		= 2.0f;				//カウントアップ終了まで待つ時間。
				const float c_m_fStartWaitTime	= 1.5f;				//開始してハートが出始めるのを少し待たせる時間。
			
				private DateEventResult m_Data		= null;
				private MenuPartTask	m_NullTask	= null;
				private MenuPartTask	m_EventFontTask	= null;
				private MenuPartTask	m_HeartTask = null;
				private System.Action	m_EndCallback = null;
				private MenuTask.AffectionBoardTask	m_AffectionBoardTask = null;

				int m_iNextIndex	= 0;	// 次のイベント発生件数のインデックス.
				float m_fCount		= 0;
				float m_fGetCount	= 0;
				float m_fAdd		= 0;
				float m_fStartWaitTime	= 0;
				float m_fWaitTime		= 0;
				
				int		m_iTotalCount	= 0;

				List<HeartGeneratorTask>	m_GeneratorList	= null;

				enum EStep
				{
					START_WAIT = 0,
					WAIT,
					EVENT_WAIT,
					END,
				}
				EStep	m_Step;

				public AffectionTask(DateEventResult data, MenuPartTask nullTask, MenuPartTask eventFontTask, MenuPartTask heartTask, System.Action endCallback)
				{
					m_Data			= data;
					m_NullTask		= nullTask;
					m_EventFontTask	= eventFontTask;
					m_HeartTask		= heartTask;
					m_EndCallback	= endCallback;
				}
				/** 初期化 */
				protected override void initialize()
				{
					// パーツの設定.
					// 好感度ボード.
					GameObject affectionObj = m_NullTask.GetPartGameObject(12);
					m_AffectionBoardTask = new MenuTask.AffectionBoardTask();
					MenuCommonControl.CopyAffectionBoard(m_AffectionBoardTask, affectionObj.layer);
					m_AffectionBoardTask.SetParentGameObject(affectionObj);
					addTask(m_AffectionBoardTask);
					m_AffectionBoardTask.Initialize();

					// Counting starts from the total before this date: love_pt 500 and get_love_pt
					// 300 start the board at 200.
					m_fCount = m_Data.love_pt - m_Data.get_love_pt;//カウントアップの開始値.
					m_iNextIndex = 0;
					m_fGetCount = 0;
					m_fAdd = c_m_fAddAffectionPerSecond;
					// The count-up runs at 50 points per second, capped at 2 seconds with a faster
					// rate. For example, 60 points take 1.2 s at 50/s, while 300 points would take
					// 6 s, so the time becomes 2 s and the rate 150/s. With get_love_pt 0 the time
					// is 0, so WAIT never counts and only a tap ends it.
					m_fWaitTime = m_Data.get_love_pt / c_m_fAddAffectionPerSecond;
					if(m_fWaitTime > c_m_fWaitTime)
					{
						m_fWaitTime	= c_m_fWaitTime;
						m_fAdd = m_Data.get_love_pt / m_fWaitTime;
					}

					m_iTotalCount = (int)m_fCount;
					updateText();

					m_GeneratorList	= new List<HeartGeneratorTask>();
					// Two generators spawn hearts within the bounds of parts 14 and 15 of content
					// 1; they stay idle until START_WAIT expires.
					m_GeneratorList.Add(addTask(new HeartGeneratorTask(m_HeartTask, m_NullTask.GetPartGameObject(14)	, m_NullTask.GetBounds(14))));
					m_GeneratorList.Add(addTask(new HeartGeneratorTask(m_HeartTask, m_NullTask.GetPartGameObject(15)		, m_NullTask.GetBounds(15))));

					m_fStartWaitTime	= c_m_fStartWaitTime;
					m_Step = EStep.START_WAIT;
				}
				/** メインスレッドでの処理. */
				protected override void exec()
				{
					switch(m_Step)
					{
					case EStep.START_WAIT:
						// Taps are not checked during this start delay.
						m_fStartWaitTime	-= Time.deltaTime;
						if(m_fStartWaitTime <= 0)
						{
							foreach( HeartGeneratorTask generator in m_GeneratorList )
							{
								generator.Start();
							}
							m_Step = EStep.WAIT;
						}
						break;
					case EStep.WAIT:
						//タップでカウントアップを終了させる.
						if(isPushKey(EInputKey.TAP))
						{
							endCountUp();
							break;
						}
						//カウントアップします。
						if(0 < m_fWaitTime)
						{	// 取得好感度分.
							m_fGetCount += m_fAdd * Time.deltaTime;
							// The clamp stops m_fGetCount overshooting when a frame's step exceeds
							// the remaining points.
							if(m_fGetCount > m_Data.get_love_pt)
							{
								m_fGetCount	= m_Data.get_love_pt;
							}

							m_iTotalCount = (int)(m_fCount + m_fGetCount);
							// イベント条件更新.
							if (m_iNextIndex < (m_Data.date_event_condition_list.Length - 1))
							{
								switch ((SDateEventCondition.EInfoType)m_Data.date_event_condition_list[m_iNextIndex].info_type)
								{
								case SDateEventCondition.EInfoType.TARGET_LOVE_PT:
									if (m_iTotalCount >= m_Data.date_event_condition_list[m_iNextIndex].value)
									{
										m_iNextIndex++;
									}
									break;
								default:
									m_iNextIndex++;
									break;
								}
							}

							// When the timer reaches zero, endCountUp replaces the frame-by-frame
							// sum with the server values, so float rounding never shows at the
							// end.
							m_fWaitTime -= Time.deltaTime;
							//カウントアップ終了.
							if(m_fWaitTime <= 0)
							{
								endCountUp();
								break;
							}
							updateText();
						}
						break;
					case EStep.EVENT_WAIT:
						// イベントフォントが表示されているならループ.
						if (m_EventFontTask.IsPlaying())	break;

						// 加算終わり.
						end();
						break;
					}
				}
				/** 表示テキストの更新 */
				private void	updateText()
				{
					// The board always shows the text for the last condition in the list, not the
					// one at m_iNextIndex, so this needs a non-empty list.
					m_AffectionBoardTask.SetData(m_iTotalCount, MenuTask.getAffectionString(m_Data.date_event_condition_list[m_Data.date_event_condition_list.Length-1]));
					m_NullTask.SetText(10, ((int)m_fGetCount).ToString());
				}
				/** カウントアップを終了 */
				private void	endCountUp()
				{
					// Jumps to the server's final values however far counting got, then stops both
					// generators; hearts already spawned play out on their own.
					m_fGetCount	= m_Data.get_love_pt;
					m_iTotalCount = m_Data.love_pt;
					m_iNextIndex = m_Data.date_event_condition_list.Length - 1;
					updateText();

					foreach( HeartGeneratorTask generator in m_GeneratorList )
					{
						generator.End();
					}

					// イベントフォントが出るか.
					if (m_Data.is_ev_entry)
					{
						m_EventFontTask.SetActiveGameObject(true);
						m_EventFontTask.PlayAnimation();
						playSE((int)SoundDefine.ESEList.SE_LOVE, 1.0f);

						m_Step = EStep.EVENT_WAIT;
					}
					else
					{
						end();
					}
				}
				/** カウントアップ終了 */
				private void	end()
				{
					// end is reached only from endCountUp or EVENT_WAIT, and END has no case, so
					// the callback runs once.
					m_EndCallback();

					m_Step = EStep.END;
				}
				/** ハートエフェクトを生成するクラス */
				private class HeartGeneratorTask : Task
				{
					const float		c_m_fWaitTime = 0.1f;
				
					private MenuPartTask m_OriginalTask	= null;
					private GameObject	m_GameObject	= null;
					private Vector3[]	m_avBounds	= null;
					private	float		m_fWaitTime	= 0;
					
					enum EStep
					{
						IDLE = 0,
						ACTIVE,
					}
					EStep m_Step;
					
					public HeartGeneratorTask(MenuPartTask originalTask, GameObject parentGameObject, Vector3[] avBounds)
					{
						m_OriginalTask	= originalTask;
						// A child GameObject at zero offset and unit scale under the given part
						// holds every spawned effect.
						m_GameObject	= new GameObject("generator");
						m_GameObject.transform.parent	= parentGameObject.transform;
						m_GameObject.transform.localPosition= Vector3.zero;
						m_GameObject.transform.localScale	= Vector3.one;
						m_avBounds = avBounds;
						
						// アンカー情報のworld座標をローカルに変換.
						Matrix4x4 matWorldToLocal	= m_GameObject.transform.worldToLocalMatrix;
						for( int i = 0 ; i < m_avBounds.Length ; ++i )
						{
							ref Vector3 v = ref m_avBounds[i];
							v	= matWorldToLocal.MultiplyPoint3x4(m_avBounds[i]);
						}
					}
					/** 開始 */
					public void	Start()
					{
						// Zeroing the timer makes the first heart spawn on the next exec.
						m_fWaitTime	= 0;
						m_Step = EStep.ACTIVE;
					}
					/** 終了 */
					public void	End()
					{
						m_Step = EStep.IDLE;
					}
					/** 初期化 */
					protected override void initialize()
					{
						m_Step = EStep.IDLE;
					}
					/** メインスレッドでの処理. */
					protected override void exec()
					{
						switch(m_Step)
						{
						case EStep.ACTIVE:
							create();
							break;
						}
					}
					/** 作成 */
					private void	create()
					{
						// Spawns one effect every 0.1 s while ACTIVE; a frame longer than that
						// still makes only one.
						m_fWaitTime	-= Time.deltaTime;
						if(m_fWaitTime > 0)	return;

						m_fWaitTime	= c_m_fWaitTime;
						// Elements 0 and 2 act as opposite corners: x ranges from [0].x to [2].x,
						// y from [2].y to [0].y, and z is 0 in the generator's local space.
						Vector3 vPos = new Vector3(Random.Range(m_avBounds[0].x, m_avBounds[2].x),
							Random.Range(m_avBounds[2].y, m_avBounds[0].y),
							0);
						EffectTask task	= new EffectTask(vPos);
						task.Copy(m_OriginalTask);
						task.SetParentGameObject(m_GameObject, Vector3.zero);
						addTask(task);
						task.Initialize();
					}
					/** エフェクトタスク */
					private class EffectTask : MenuPartTask
					{
						private Vector3	m_vPos;
						
						public	EffectTask(Vector3 vPos)
						{
							m_vPos	= vPos;
						}
						/** 終了確認 */
						public override bool IsEnd()
						{
							// Effects do not loop, so each ends when its animation stops, and
							// cleanUp then destroys its GameObject.
							return(isPlaying() == false);
						}
						/** 初期化 */
						protected override void initialize()
						{
							setPosition(m_vPos);
							setLoop(false);
						}
						/** クリーンアップ */
						protected override void cleanUp()
						{
							GameObject.Destroy(getGameObject());
						}
					}
				}
			}
		}
	}
}
