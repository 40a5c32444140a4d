/*
 * Runs a challenge battle screen on the my page. getReady requests the top data, preparation
 * preloads the boss images it names, and start hands the data to a frame task. The frame task
 * shows either an open or a closed layout, with a record panel parented under whichever layout is
 * active. The open layout can play a damage popup and an HP drain, offer a kill reward, bring in
 * the next boss, and animate its HP from zero. Its attack buttons run a check task for period,
 * character capacity and BP before moving to quest confirm. Button enabling flows down from
 * MyPage.Control to the active layout.
 */
using Network;
using UnityEngine;
using System;
using SpriteStudio;
using Common;
using static ResourceDefine;


namespace App.MyPage
{
	using ChallengeBattle = App.MyPage.Network.ChallengeBattle;

	/// <summary>
	/// Screen object whose lifecycle hooks run in this order: getReady issues the request, isReady
	/// reports the wait, preparation reads the response and loads resources, isPreparation waits on
	/// BOSS loading, then start and cleanUp.
	/// </summary>
	public class MenuChallengeBattle : MenuBaseObj
	{
		// フレームタスク
		private class FrameTask : MenuBaseObj.MenuTask
		{
			// ステータスタスク
			private class StatusTask : MenuObj.MenuBaseTask.MenuPartTask
			{
				/// <summary>
				/// Number of attribute icons, one per low bit of DispBoss.attr_bit (bits 0 to 3).
				/// </summary>
				private const int c_m_iMaxAttribute = 4;
				/// <summary>
				/// Part indices that the attribute copies are parented to; entry i belongs to
				/// attribute bit i, so icon 0 goes under part 2 and icon 3 under part 8.
				/// </summary>
				private readonly static int[] s_m_aiAttributeParentIndex = new int[]{ 2, 6, 7, 8 };
				/// <summary>
				/// HP animation speed in HP per second before the time cap applies.
				/// </summary>
				private const float c_m_fAddHpPS = 1000.0f;
				/// <summary>
				/// Upper bound in seconds on any HP animation, so large changes speed up instead of
				/// taking longer.
				/// </summary>
				private const float c_m_fMaxAddTime = 0.5f;

				/// <summary>
				/// Template part copied once per attribute slot in initialize; SetParts must run
				/// before initialize or Copy receives null.
				/// </summary>
				private MenuObj.MenuBaseTask.MenuPartTask m_OriginalAttributeTask;
				private MenuObj.MenuBaseTask.MenuPartTask[] m_aAttributeTask;
				/// <summary>
				/// Displayed HP, moved toward m_fTargetHp each frame by exec.
				/// </summary>
				private float m_fHp;
				private float m_fMaxHp;
				private float m_fTargetHp;
				/// <summary>
				/// Seconds left in the current HP animation; a value above zero means an animation
				/// is running.
				/// </summary>
				private float m_fAddTime;
				/// <summary>
				/// Signed HP change per second for the running animation, set by MoveHp.
				/// </summary>
				private float m_fAddHp;
				private int m_iLv;
				private string m_Name;

				// パーツの設定
				public void SetParts( MenuObj.MenuBaseTask.MenuPartTask originalAttributeTask)
				{
					m_OriginalAttributeTask = originalAttributeTask;
				}

				// データの設定
				public void SetData( ChallengeBattle.DispBoss data) 
				{
					// prev_hp is shown first, so a later MoveHp can animate from the previous HP
					// to the current one.
					m_fHp = data.prev_hp;
					m_fMaxHp = data.max_hp;
					// Target equals current, so a pending animation will stop at the new value
					// instead of drifting.
					m_fTargetHp = m_fHp;
					m_iLv = data.lv;
					m_Name = data.name;
					
					// Redraws the gauge frame and HP text at once; level and name are written
					// below.
					setHp();
					setText(3, String.Format( getMessage( 286), m_iLv));
					setText(4, m_Name);
					for ( int i = 0; i < c_m_iMaxAttribute; ++i)
					{
						// Bit i of attr_bit toggles slot i, and slot i plays animation i. For
						// example, attr_bit 5 (binary 0101) shows slots 0 and 2 and hides slots 1
						// and 3.
						if ( ( data.attr_bit & ( 1 << i)) != 0)
						{
							m_aAttributeTask[ i].SetActiveGameObject( true);
							m_aAttributeTask[ i].PlayAnimation( i);
						}
						else
						{
							m_aAttributeTask[ i].SetActiveGameObject( false);
						}
					}
				}

				// HPの移動開始
				public void MoveHp( int iTargetHp)
				{
					m_fTargetHp = iTargetHp;
					float fDiff = m_fTargetHp - m_fHp;
					// The duration scales with distance at c_m_fAddHpPS and is then capped. For
					// example, 300 HP to go gives 0.3 s at 1000 HP/s, while 800 HP down gives 0.8
					// s, capped to 0.5 s, so the rate becomes -1600 HP/s.
					m_fAddTime = Mathf.Abs( fDiff) / c_m_fAddHpPS;
					if ( m_fAddTime > c_m_fMaxAddTime)
					{
						m_fAddTime = c_m_fMaxAddTime;
					}

					// A zero difference gives zero time. The value snaps at once, avoiding a
					// divide by zero, and IsMoveHp reports false.
					if ( m_fAddTime > 0.0f)
					{
						m_fAddHp = fDiff / m_fAddTime;
					}
					else
					{
						m_fHp = m_fTargetHp;
						setHp();
					}
				}

				// HPの移動開始
				public void MoveHp( int iStartHp, int iTargetHp)
				{
					// Overrides the shown HP before animating, so appear can run the gauge from 0
					// up to max_hp for a new boss.
					m_fHp = iStartHp;
					MoveHp( iTargetHp);
				}

				// HPが移動中かチェック
				public bool IsMoveHp( )
				{
					// Callers poll this each frame: OpenMenuTask waits in ATTACK01 until it turns
					// false.
					return ( m_fAddTime > 0.0f);
				}
				
				// 初期化
				protected override void initialize()
				{
					// Copies take the layer of this part so they render alongside it.
					int iLayer = getGameObject().layer;
					m_aAttributeTask = new MenuObj.MenuBaseTask.MenuPartTask[ c_m_iMaxAttribute];
					for ( int i = 0; i < c_m_iMaxAttribute; ++i)
					{
						m_aAttributeTask[ i] = new MenuObj.MenuBaseTask.MenuPartTask();
						// Each slot gets its own copy of the template, registered as a child task
						// and initialized before it is placed under its parent part.
						m_aAttributeTask[ i].Copy( m_OriginalAttributeTask, iLayer);
						addTask( m_aAttributeTask[ i]);
						m_aAttributeTask[ i].Initialize();
						m_aAttributeTask[ i].SetParentGameObject( getPartGameObject( s_m_aiAttributeParentIndex[ i]));
					}
					
					// No HP animation runs until MoveHp is called.
					m_fAddTime = 0.0f;
				}
				
				// 更新
				protected override void exec()
				{
					if ( m_fAddTime > 0.0f)
					{
						// The animation lasts exactly m_fAddTime. On the frame it runs out, HP
						// snaps to the target so float drift cannot leave it off by a fraction.
						m_fAddTime -= Time.deltaTime;
						if ( m_fAddTime <= 0.0f)
						{
							m_fHp = m_fTargetHp;
						}
						else
						{
							m_fHp += m_fAddHp * Time.deltaTime;
							// Clamping depends on direction: when draining, HP may not pass below
							// the target, and when filling it may not pass above, in case one
							// large deltaTime overshoots.
							if ( m_fAddHp < 0.0f)
							{
								if ( m_fHp < m_fTargetHp)
								{
									m_fHp = m_fTargetHp;
								}
							}
							else if ( m_fHp > m_fTargetHp)
							{
								m_fHp = m_fTargetHp;
							}
						}
						setHp();
					}
				}
				
				// 表示設定
				protected override void show( bool bFlag)
				{
					// Showing or hiding switches the parent parts of the attribute icons, not the
					// icons themselves.
					for ( int i = 0; i < c_m_iMaxAttribute; ++i)
					{
						getPartGameObject( s_m_aiAttributeParentIndex[ i]).SetActive( bFlag);
					}
				}

				// HPの設定
				private void setHp()
				{
					// The gauge is an animation held on a frame equal to the HP percent. For
					// example, 4200 of 6000 HP gives frame 70, and pause keeps it there.
					setFrame((int)(m_fHp / m_fMaxHp * 100.0f));
					pause();
					// The HP text truncates both values to whole numbers.
					setText(5, String.Format( getMessage( 285), (int)m_fHp, (int)m_fMaxHp));
				}
			}


			// 戦績タスク
			private class RecordTask : MenuObj.MenuBaseTask.MenuPartTask
			{
				private ChallengeBattle.Progress m_Data;
				private DateTime m_StartTime;
				private DateTime m_EndTime;

				// データの設定
				public void SetData( ChallengeBattle.Progress data, DateTime startTime, DateTime endTime)
				{
					m_Data = data;
					m_StartTime = startTime;
					m_EndTime = endTime;
				}

				// 開始
				public override void StartUp()
				{
					// The period line is written even when progress data is null; the numbers
					// after it are then left as they were.
					setText(1, String.Format( getMessage( 296), getDateString( m_StartTime), getDateString( m_EndTime)));
					if ( m_Data == null)
					{
						return;
					}

					setText(3, String.Format( getMessage( 298), m_Data.kill_num));
					
					// A rank of 0 is shown as "-" instead of a number.
					if ( m_Data.rank == 0)
					{
						setText(5, String.Format( getMessage( 300), "-"));
					}
					else
					{
						setText(5, String.Format( getMessage( 300), m_Data.rank));
					}
					
					// With no next reward, the reward line shows "-" and the kill-requirement line
					// is cleared.
					if ( m_Data.next_reward != null)
					{
						setText(7, String.Format( getMessage( 302), m_Data.next_reward.name, m_Data.next_reward.num));
						setText(8, String.Format( getMessage( 303), m_Data.reward_need_kill));
					}
					else
					{
						setText(7, "-");
						setText(8, String.Empty);
					}
				}
				
				// 初期化
				protected override void initialize()
				{
					// Fixed labels are written once at initialize; the values beside them are
					// written in StartUp.
					setText(2, getMessage( 297));
					setText(4, getMessage( 299));
					setText(6, getMessage( 301));
				}
			}

			// 攻撃ボーナスタスク
			private class DamageBonusTask : MenuObj.MenuBaseTask.MenuPartTask
			{
				/// <summary>
				/// Exactly two bonus rows exist; extra entries in the data array are ignored.
				/// </summary>
				private const int c_m_iTotalTask = 2;

				private ChallengeBattle.SAtkBonus[] m_aData;
				private UpdateTask[] m_aTask;

				// データの設定
				public void SetData( ChallengeBattle.SAtkBonus [] aData)
				{
					m_aData = aData;
				}

				// 開始
				public override void StartUp()
				{
					if ( m_aData == null)
					{
						return;
					}

					int iLength = m_aData.Length;
					int iAnimation = 0;
					// The first two entries fill the rows, and missing rows are hidden by passing
					// null. iAnimation ends as 1 plus the index of the last filled row whose
					// remaining_time is 0 or more, or 0 if there is none. For example, entries
					// with times 30 and -1 give animation 1.
					for ( int i = 0; i < c_m_iTotalTask; ++i)
					{
						if ( i < iLength)
						{
							m_aTask[ i].SetData( m_aData[ i]);
							if ( m_aData[ i].remaining_time >= 0)
							{
								iAnimation = i + 1;
							}
						}
						else
						{
							m_aTask[ i].SetData( null);
						}
					}

					// An empty array overrides the choice with animation 3.
					if ( iLength == 0)
					{
						iAnimation = 3;
					}

					playAnimation( iAnimation);
				}

				// 初期化
				protected override void initialize()
				{
					m_aData = null;
					m_aTask = new UpdateTask[ c_m_iTotalTask];
					for ( int i = 0; i < c_m_iTotalTask; ++i)
					{
						// Row i uses part 2 + 6i as its parent, so row 0 owns parts 2 to 7 and row
						// 1 owns parts 8 to 13, through the offsets in UpdateTask.
						m_aTask[ i] = addTask( new UpdateTask( this, 2 + i * 6));
					}
				}

				// 更新タスク
				private class UpdateTask : Task
				{
					/// <summary>
					/// Offsets added to the row's parent index to reach its title, effect name,
					/// effect value, label and time texts.
					/// </summary>
					private const int c_m_iTitleIndex = 1;
					private const int c_m_iEffectName = 2;
					private const int c_m_iEffectValue = 3;
					private const int c_m_iText = 4;
					private const int c_m_iTime = 5;

					private MenuObj.MenuBaseTask.MenuPartTask m_Menu;
					private int m_iParentIndex;
					private float m_fRemainingTime;

					// コンストラクタ
					public UpdateTask( MenuObj.MenuBaseTask.MenuPartTask menu, int iParentIndex)
					{
						m_Menu = menu;
						m_iParentIndex = iParentIndex;
					}

					// データの設定
					public void SetData( ChallengeBattle.SAtkBonus? data)
					{
						// A null bonus hides the whole row and leaves its texts untouched.
						if ( !data.HasValue)
						{
							m_Menu.GetPartGameObject( m_iParentIndex).SetActive( false);
							return;
						}

						m_Menu.GetPartGameObject( m_iParentIndex).SetActive( true);
						m_Menu.SetText( m_iParentIndex + c_m_iTitleIndex, data.Value.name);
						m_Menu.SetText( m_iParentIndex + c_m_iEffectName, data.Value.text);
						m_Menu.SetText( m_iParentIndex + c_m_iEffectValue, String.Format( getMessage( 304), data.Value.val));

						m_fRemainingTime = data.Value.remaining_time;
						// A negative remaining_time means no timer: the label and time texts are
						// cleared and exec never counts down, because it only runs while the value
						// is above 0.
						if ( data.Value.remaining_time >= 0)
						{
							m_Menu.SetText( m_iParentIndex + c_m_iText, getMessage( 308));
							setRemainingTime();
						}
						else
						{
							m_Menu.SetText( m_iParentIndex + c_m_iText, String.Empty);
							m_Menu.SetText( m_iParentIndex + c_m_iTime, String.Empty);
						}
					}

					// 更新
					protected override void exec()
					{
						// The countdown only runs while time is above zero; the last tick may go
						// negative, which setRemainingTime shows as 0.
						if ( m_fRemainingTime > 0.0f)
						{
							m_fRemainingTime -= Time.deltaTime;
							setRemainingTime();
						}
					}
					
					// 残り時間の設定
					private void setRemainingTime()
					{
						float fRemainingTime = m_fRemainingTime;
						if ( fRemainingTime <= 0.0f)
						{
							fRemainingTime = 0.0f;
						}

						// The seconds are truncated, then turned into a TimeSpan by offsetting
						// from the default DateTime. For example, 125.7 s gives 2 and 5. Only
						// Minutes and Seconds are passed, so 3700 s gives 1 and 40.
						DateTime DT = new DateTime();
						DT = DT.AddSeconds( (int)fRemainingTime);
						TimeSpan TS = DT - new DateTime();
						m_Menu.SetText( m_iParentIndex + c_m_iTime, String.Format( getMessage( 309), TS.Minutes, TS.Seconds));
					}
				}
			}

			// メニューベースタスク
			private abstract class MenuBaseTask : MenuObj.MenuBaseTask.MenuPartTask
			{
				/// <summary>
				/// Indices into m_aButtonTask for the three web view buttons; TOTAL sizes the
				/// array.
				/// </summary>
				private enum EButton
				{
					DETAIL = 0,
					RANKING,
					REWARD,

					TOTAL,
				}

				/// <summary>
				/// Page paths for the web view buttons; getUri appends the event id and the user id
				/// to each.
				/// </summary>
				private const string c_m_DetailUri = "/WebviewChallengeBattle/desc/";
				private const string c_m_RankingUri = "/WebviewChallengeBattle/rankList/";
				private const string c_m_RewardUri = "/WebviewChallengeBattle/reward/";

				private ChallengeBattle.STopData m_Data;
				private WebViewButtonTask[] m_aButtonTask;

				// 戦績パネルの親ゲームオブジェクトを返す
				public abstract GameObject GetRecordParentGameObject();

				// 詳細ボタンの階層番号の取得
				protected abstract int getDetailIndex();
				// ランキングボタンの階層番号の取得
				protected abstract int getRankingIndex();
				// 報酬ボタンの階層番号の取得
				protected abstract int getRewardIndex();

				// データの設定
				public void SetData( ChallengeBattle.STopData data)
				{
					m_Data = data;
				}

				// ボタンの有効化
				public void EnableButton()
				{
					// Enabling and disabling hit the shared web view buttons first, then the hook
					// the subclass adds for its own buttons.
					foreach ( WebViewButtonTask button in m_aButtonTask)
					{
						button.Enable();
					}
					enableButton();
				}

				// ボタンの無効化
				public void DisableButton()
				{
					foreach ( WebViewButtonTask button in m_aButtonTask)
					{
						button.Disable();
					}
					disableButton();
				}

				// 開始
				public sealed override void StartUp()
				{
					// A layout that is not active in the hierarchy skips URI setup and its startUp
					// hook entirely. Only the layout FrameTask activates is configured.
					if ( !getGameObject().activeInHierarchy)
					{
						return;
					}

					// The order here matches EButton: detail, ranking, reward.
					m_aButtonTask[ 0].SetUri( getUri( c_m_DetailUri));
					m_aButtonTask[ 1].SetUri( getUri( c_m_RankingUri));
					m_aButtonTask[ 2].SetUri( getUri( c_m_RewardUri));
					foreach ( WebViewButtonTask button in m_aButtonTask)
					{
						// The web view buttons are visible only when the data says user info is
						// displayed.
						button.SetActiveGameObject(m_Data.is_disp_user_info);
					}
					startUp();
				}

				// 開始の直前
				public virtual void Start()
				{
				}
				
				// データの取得
				protected ChallengeBattle.STopData getData()
				{
					return m_Data;
				}

				// 初期化
				protected sealed override void initialize()
				{
					// The part's base initialize runs first, then the three buttons are built from
					// the subclass's part indices, and only then does the init hook run.
					base.initialize();
					m_aButtonTask = new WebViewButtonTask[ (int)EButton.TOTAL];
					m_aButtonTask[ (int)EButton.DETAIL] = copyWebViewButton( getDetailIndex(), MessageDefine.EMypage.CHALLENGE_BATTLE008);
					m_aButtonTask[ (int)EButton.RANKING] = copyWebViewButton( getRankingIndex(), MessageDefine.EMypage.CHALLENGE_BATTLE009);
					m_aButtonTask[ (int)EButton.REWARD] = copyWebViewButton( getRewardIndex(), MessageDefine.EMypage.CHALLENGE_BATTLE010);
					init();
				}
				
				// 表示設定
				protected override void show( bool bFlag)
				{
					foreach ( WebViewButtonTask button in m_aButtonTask)
					{
						button.SetActiveGameObject( bFlag);
					}
				}

				// 開始処理
				protected virtual void startUp()
				{
				}

				// ボタンの有効化
				protected virtual void enableButton()
				{
				}
				
				// ボタンの無効化
				protected virtual void disableButton()
				{
				}
				
				// 初期化
				protected virtual void init()
				{
				}

				// Webviewボタンのコピー
				private WebViewButtonTask copyWebViewButton( int iParentIndex, MessageDefine.EMypage messageIndex)
				{
					// Each button is a common MINT button copied onto the layer of its parent
					// part, registered as a child task, initialized, and then labelled in text
					// slot 3.
					GameObject gameObject = getPartGameObject( iParentIndex);
					WebViewButtonTask webviewButton = new WebViewButtonTask();
					App.MenuCommonControl.CopyButton( webviewButton, gameObject.layer, ECommonButtonType.MINT);
					webviewButton.SetParentGameObject( gameObject, Vector3.zero);
					addTask( webviewButton);
					webviewButton.Initialize();
					webviewButton.SetText( getMessage( (int)messageIndex));
					return webviewButton;
				}

				// URIの取得
				private string getUri( string pageName)
				{
					return Define.GetWebViewURI( pageName) + m_Data.id.ToString() + MenuBaseObj.MenuTask.getWebViewUserId();
				}

				// ボタン
				protected class WebViewButtonTask : MenuObj.MenuBaseTask.CommonButtonTask
				{
					/// <summary>
					/// The button either takes taps (ACTIVE) or waits for its web view to close
					/// (WEBVIEW).
					/// </summary>
					private enum EStep
					{
						ACTIVE = 0,
						WEBVIEW,
					}

					private string m_Uri;
					private Task m_Task;
					private EStep m_Step;

					// URIの設定
					public void SetUri( string uri)
					{
						m_Uri = uri;
					}

					// テキストの設定
					public void SetText( string str)
					{
						setText( 3, str);
					}
					
					// 初期化
					protected override void initialize()
					{
						base.initialize();
						setText( 1, String.Empty);
						setText( 2, String.Empty);
					}

					// 開始
					protected override void startUp()
					{
						m_Step = EStep.ACTIVE;
					}

					// 更新
					protected override void exec()
					{
						switch ( m_Step)
						{
						case EStep.ACTIVE:
							// The base button handling only runs in ACTIVE, so taps are not read
							// while a web view is open.
							base.exec();
							if ( IsTap())
							{
								// A tap fades the screen out, starts a web view task as a child,
								// and disables every button on the page until the web view ends.
								App.Control.SetFadeData( SpriteStudio.Define.TopLayer, -2.0f * SpriteStudio.Define.ObjectSpace, 0.6f, false);
					            App.Control.FadeOut( Color.black, 0.2f);
					            m_Task = addTask( MenuCommonControl.CreateWebViewTask( m_Uri));
								MyPage.Control.DisableButton();
								m_Step = EStep.WEBVIEW;
							}
							break;
							
						case EStep.WEBVIEW:
							// When the web view task ends, the page buttons are re-enabled and the
							// screen fades back in before accepting taps again.
							if ( m_Task.IsEnd())
							{
								MyPage.Control.EnableButton();
					            App.Control.FadeIn( Color.black, 0.2f);
								m_Step = EStep.ACTIVE;
							}
							break;
						}
					}
				}
			}
			
			// 開いている状態のメニュー
			private class OpenMenuTask : MenuBaseTask
			{
				/// <summary>
				/// Up to three BP attack buttons; extra entries in bp_atk_info_list are ignored.
				/// </summary>
				private const int c_m_iTotalButton = 3;
				/// <summary>
				/// Pause in seconds after the leave animation before the reward or next-boss step.
				/// </summary>
				private const float c_m_fWaitTime = 0.5f;

				/// <summary>
				/// Steps of exec. IDLE, REWARD, WAIT and END have no case in exec; they only hold
				/// until a callback or Start changes the step.
				/// </summary>
				private enum EStep
				{
					IDLE = 0,
					ACTIVE,
					ATTACK00,
					ATTACK01,
					LEAVE,
					REWARD,
					APPEAR,
					CHECK,
					WAIT,
					END,
				}
				

				private StatusTask m_StatusTask;
				private DamageBonusTask m_DamageBonusTask;
				private MenuObj.MenuBaseTask.MenuPartTask m_PopupTask;
				private MenuObj.MenuBaseTask.MenuPartTask m_OriginalButtonTask;
				private AvatarTask m_AvatarTask;
				private ButtonTask[] m_aButtonTask;
				/// <summary>
				/// Check task started by an attack-button tap; polled in the CHECK step.
				/// </summary>
				private CheckTask m_Task;
				private float m_fWaitTime;

				private EStep m_Step;

				// 親の設定
				public void SetParts( StatusTask statusTask, DamageBonusTask damageBonusTask, MenuObj.MenuBaseTask.MenuPartTask popupTask, MenuObj.MenuBaseTask.MenuPartTask originalButtonTask)
				{
					m_StatusTask = statusTask;
					m_DamageBonusTask = damageBonusTask;
					m_PopupTask = popupTask;
					m_OriginalButtonTask = originalButtonTask;
				}

				// 終了
				public void CleanUp()
				{
					// Removes the boss avatar task, whose cleanUp destroys its game object.
					removeTask( m_AvatarTask);
				}

				// 直前の開始
				public override void Start()
				{
					ChallengeBattle.STopData data = getData();
					// The status picks the first step. Damage or kill shows the damage popup with
					// a sound effect and goes to ATTACK00. A first entry plays the appear
					// sequence. CALC_TIME_OUT opens the invalid window. Anything else goes
					// straight to ACTIVE.
					switch ( (ChallengeBattle.STopData.EStatus)data.status)
					{
					case ChallengeBattle.STopData.EStatus.BOSS_DAMAGE:
					case ChallengeBattle.STopData.EStatus.BOSS_KILL:
						m_PopupTask.SetText( 1, data.damage.ToString());
						m_PopupTask.PlayAnimation( 0);
						playSE( 407);
						m_Step = EStep.ATTACK00;
						break;
					case ChallengeBattle.STopData.EStatus.BOSS_FIRST_ENTRY:
						play();
						m_Step = EStep.APPEAR;
						break;
					case ChallengeBattle.STopData.EStatus.CALC_TIME_OUT:
						openInvalidWindow();
						break;
					default:
						m_Step = EStep.ACTIVE;
						break;
					}
				}

				// 戦績パネルの親ゲームオブジェクトを返す
				public override GameObject GetRecordParentGameObject()
				{
					// The record panel sits under part 5 in the open layout.
					return getPartGameObject( 5);
				}

				// 初期化
				protected override void init()
				{
					// The shared status, bonus and popup parts are reparented into this layout's
					// parts 6, 7 and 4.
					m_StatusTask.SetParentGameObject( getPartGameObject( 6), Vector3.zero);
					m_DamageBonusTask.SetParentGameObject( getPartGameObject( 7), Vector3.zero);
					m_PopupTask.SetParentGameObject( getPartGameObject( 4), Vector3.zero);

					m_AvatarTask = null;
					
					int iLayer = getGameObject().layer;
					m_aButtonTask = new ButtonTask[ c_m_iTotalButton];
					// Three button copies from the template are placed under parts 9, 10 and 11.
					for ( int i = 0; i < c_m_iTotalButton; ++i)
					{
						m_aButtonTask[ i] = new ButtonTask();
						m_aButtonTask[ i].Copy( m_OriginalButtonTask, iLayer);
						addTask( m_aButtonTask[ i]);
						m_aButtonTask[ i].Initialize();
						m_aButtonTask[ i].SetParentGameObject( getPartGameObject( 9 + i));
					}
				}
				
				// 開始処理
				protected override void startUp()
				{
					ChallengeBattle.STopData data = getData();

					// Caps the list at the button count. For example, a list of 5 fills only
					// buttons 0 to 2.
					int iButtonTotal = data.bp_atk_info_list.Length;
					if ( iButtonTotal > c_m_iTotalButton)
					{
						iButtonTotal = c_m_iTotalButton;
					}

					for ( int i = 0; i < iButtonTotal; ++i)
					{
						int iBp = data.bp_atk_info_list[ i].use_bp;
						float fRate = data.bp_atk_info_list[ i].dmg_rate;
						m_aButtonTask[ i].SetData( iBp);
						// Each button reads a pair of messages starting at 287 and 288, stepping
						// by 2, so button 1 uses 289 and 290.
						m_aButtonTask[ i].SetText( 1, String.Format( getMessage( 287 + i * 2), iBp));
						m_aButtonTask[ i].SetText( 2, String.Format( getMessage( 288 + i * 2), fRate));
					}

					// The current boss avatar and status are set only when progress exists.
					if ( data.progress != null)
					{
						createAvatar( data.progress.disp_boss.pic_id);
						m_StatusTask.SetData( data.progress.disp_boss);
					}

					m_DamageBonusTask.SetData( data.atk_bonus_list);
					m_StatusTask.SetActiveGameObject( true);
					m_DamageBonusTask.SetActiveGameObject( true);
					playAnimation( 4);
					// Damage, kill and first-entry statuses hold the layout on a paused animation
					// and force the page frame out, so Start's sequence plays over it.
					// CALC_TIME_OUT instead hides the status and bonus panels.
					switch ( (ChallengeBattle.STopData.EStatus)data.status)
					{
					case ChallengeBattle.STopData.EStatus.BOSS_DAMAGE:
					case ChallengeBattle.STopData.EStatus.BOSS_KILL:
						playAnimation( 1);
						pause();
						MyPage.Control.ForceFrameOutFrame();
						break;
					case ChallengeBattle.STopData.EStatus.BOSS_FIRST_ENTRY:
						playAnimation( 3);
						pause();
						MyPage.Control.ForceFrameOutFrame();
						break;
					case ChallengeBattle.STopData.EStatus.CALC_TIME_OUT:
						playAnimation( 1);
						pause();
						m_StatusTask.SetActiveGameObject( false);
						m_DamageBonusTask.SetActiveGameObject( false);
						break;
					}

					// IDLE has no case in exec, so nothing is processed until Start sets a working
					// step.
					m_Step = EStep.IDLE;
				}

				// 更新
				protected override void exec()
				{
					switch ( m_Step)
					{
					case EStep.ACTIVE:
						foreach ( ButtonTask button in m_aButtonTask)
						{
							if ( button.IsTap())
							{
								// The first tapped button starts a check with its BP cost and the
								// event period. The buttons are disabled and the loop stops, so at
								// most one check starts per frame.
								m_Task = addTask( new CheckTask( getData(), button.GetUseBp(), getData().start_time, getData().end_time));
								DisableButton();
								m_Step = EStep.CHECK;
								break;
							}
						}
						break;
					case EStep.ATTACK00:
						// Waits for the damage popup to finish, then plays its closing animation
						// and drains the gauge from prev_hp to the current hp.
						if ( m_PopupTask.IsPlaying())
						{
							break;
						}
						m_PopupTask.PlayAnimation( 1);
						play();
						m_StatusTask.MoveHp( getData().progress.disp_boss.hp);
						m_Step = EStep.ATTACK01;
						break;

					case EStep.ATTACK01:
						if ( m_StatusTask.IsMoveHp())
						{
							break;
						}
						ChallengeBattle.STopData data = getData();
						// Once the HP stops, status 2 plays animation 2 and waits before LEAVE.
						// Otherwise, if the period has ended the closed window opens, and if not
						// the layout frames in.
						if ( data.status == 2)
						{
							playAnimation( 2);
							m_fWaitTime = c_m_fWaitTime;
							m_Step = EStep.LEAVE;
						}
						else if ( !isOpen())
						{
							openClosedWindow( true);
						}
						else
						{
							frameIn();
						}
						break;

					case EStep.LEAVE:
						// Waits for the leave animation and then c_m_fWaitTime more seconds. A
						// kill reward is offered first; otherwise the closed window or the next
						// boss's appearance follows.
						if ( isPlaying())
						{
							break;
						}
						if ( m_fWaitTime > 0.0f)
						{
							m_fWaitTime -= Time.deltaTime;
							break;
						}
						if ( getData().get_reward != null)
						{
							openRewardWindow();
						}
						else if ( !isOpen())
						{
							openClosedWindow( true);
						}
						else
						{
							appear();
						}
						break;

					case EStep.APPEAR:
						if ( isPlaying())
						{
							break;
						}
						frameIn();
						break;

					case EStep.CHECK:
						// Waits for the check task. If it ended before passing every check (a
						// dialog was cancelled or led elsewhere), the buttons disabled on tap are
						// turned back on.
						if ( !m_Task.IsEnd())
						{
							break;
						}
						if ( !m_Task.IsCheckEnd())
						{
							EnableButton();
						}
						m_Step = EStep.ACTIVE;
						break;
					}
				}

				// 表示設定
				protected override void show( bool bFlag)
				{
					// The base call toggles the web view buttons; the attack buttons are toggled
					// here.
					base.show( bFlag);

					foreach ( ButtonTask button in m_aButtonTask)
					{
						button.SetActiveGameObject( bFlag);
					}
				}

				// ボタンの有効化
				protected override void enableButton()
				{
					foreach ( ButtonTask button in m_aButtonTask)
					{
						button.Enable();
					}
				}
				
				// ボタンの無効化
				protected override void disableButton()
				{
					foreach ( ButtonTask button in m_aButtonTask)
					{
						button.Disable();
					}
				}

				// 詳細ボタンの階層番号の取得
				protected override int getDetailIndex()
				{
					return 12;
				}

				// ランキングボタンの階層番号の取得
				protected override int getRankingIndex()
				{
					return 13;
				}

				// 報酬ボタンの階層番号の取得
				protected override int getRewardIndex()
				{
					return 14;
				}

				// アバターの生成
				private void createAvatar( int iCharaId)
				{
					// Any previous avatar is removed first, so only one boss avatar exists at a
					// time.
					removeTask( m_AvatarTask);
					m_AvatarTask = addTask( new AvatarTask( iCharaId, getPartGameObject( 3)));
				}

				// フレームイン
				private void frameIn()
				{
					// Returns to the interactive state: frame-in animation, page frame in, and
					// ACTIVE.
					playAnimation( 0);
					MyPage.Control.FrameInFrame();
					m_Step = EStep.ACTIVE;
				}

				// 報酬ウィンドウを開く
				private void openRewardWindow()
				{
					App.Control.SetFadeData( SpriteStudio.Define.TopLayer, -2.0f * SpriteStudio.Define.ObjectSpace, 0.6f, false);
					App.Control.FadeOut( Color.black, 0.2f);
					
					ChallengeBattle.KillReward reward = getData().get_reward;
					string title = getMessage( 316);
					// The kill count comes from next_progress when present, otherwise from
					// progress.
					string body = String.Format( getMessage( 317), getData().next_progress == null ? getData().progress.kill_num : getData().next_progress.kill_num, reward.name, reward.num);
					App.MenuCommonControl.OpenWindow( title, body, closeRewardWindow);
					MyPage.Control.DisableButton();
					m_Step = EStep.REWARD;
				}

				// 報酬ウィンドウを閉じる
				private void closeRewardWindow()
				{
					// If the period ended while the reward window was open, the closed window
					// follows without a second fade. Otherwise the screen fades in, the buttons
					// return, and the next boss appears.
					if ( !isOpen())
					{
						openClosedWindow( false);
					}
					else
					{
						App.Control.FadeIn( Color.black, 0.2f);
						MyPage.Control.EnableButton();
						appear();
					}
				}

				// 出現開始
				private void appear()
				{
					playAnimation( 3);
					// With a next boss, its avatar and data replace the current one and the gauge
					// fills from 0 to max_hp; either way the step waits in APPEAR for the
					// animation.
					ChallengeBattle.Progress progress = getData().next_progress;
					if ( progress != null)
					{
						createAvatar( progress.disp_boss.pic_id);
						m_StatusTask.SetData( progress.disp_boss);
						m_StatusTask.MoveHp( 0, progress.disp_boss.max_hp);
					}
					m_Step = EStep.APPEAR;
				}

				// 開催中かチェック
				private bool isOpen()
				{
					ChallengeBattle.STopData data = getData();
					// Compares the event start and end against the client's current time via
					// FrameTask.isOpen.
					return FrameTask.isOpen( data.start_time, getData().end_time);
				}

				// 閉鎖ウィンドウを開く
				private void openClosedWindow( bool bFade)
				{
					// bFade is false when a fade and button lock are already in place, as after
					// the reward window.
					if ( bFade)
					{
						App.Control.SetFadeData( SpriteStudio.Define.TopLayer, -2.0f * SpriteStudio.Define.ObjectSpace, 0.6f, false);
						App.Control.FadeOut( Color.black, 0.2f);
						MyPage.Control.DisableButton();
					}
					App.MenuCommonControl.OpenWindow( getMessage( 310), getMessage( 311), transitionHome);
					m_Step = EStep.WAIT;
				}

				// 無効ウィンドウを開く
				private void openInvalidWindow()
				{
					App.Control.SetFadeData( SpriteStudio.Define.TopLayer, -2.0f * SpriteStudio.Define.ObjectSpace, 0.6f, false);
					App.Control.FadeOut( Color.black, 0.2f);
					MyPage.Control.DisableButton();
					App.MenuCommonControl.OpenWindow( getMessage( 318), getMessage( 319), transitionHome);
					m_Step = EStep.WAIT;
				}

				// ホームメニューに移行
				private void transitionHome()
				{
					App.Control.FadeIn( Color.black, 0.2f);
					// Closes this menu, restores the page frame, and changes to the home menu.
					MyPage.Control.CloseChallengeBattle();
					MyPage.Control.FrameInFrame();
					MyPage.Control.ChangeMenu( EMenu.HOME);
					m_Step = EStep.END;
				}

				// アバタータスク
				private class AvatarTask : MenuObj.MenuCharaSBaseTask
				{
					private int m_iCharaID;
					private GameObject m_ParentGameObject;

					// コンストラクタ
					public AvatarTask( int iCharaID, GameObject parentGameObject)
					{
						m_iCharaID = iCharaID;
						m_ParentGameObject = parentGameObject;
					}
					
					// 終了処理
					protected override void cleanUp()
					{
						// Removing the task destroys the avatar object, so the reparented boss
						// graphic does not remain.
						UnityEngine.Object.Destroy( getGameObject());
					}
					
					// 初期化
					protected override void initialize()
					{
						SetParentGameObject( m_ParentGameObject, Vector3.zero);
						// The avatar takes the parent's layer and starts paused.
						getGameObject().layer = m_ParentGameObject.layer;
						pause();
					}
					
					// データの読み込みカテゴリ取得
					protected override ECategory getLoadDataCategory()
					{
						return ECategory.BOSS;
					}
					
					// データの読み込み階層取得
					protected override int getLoadDataIndex()
					{
						// The character id is used as the load index in the BOSS category, which
						// preparation preloaded.
						return m_iCharaID;
					}
				}
				
				// ボタンタスク
				private class ButtonTask : MenuObj.MenuBaseTask.ButtonBaseTask
				{
					private int m_iUseBp;

					// 使用したBPの設定
					public void SetData( int iUseBp)
					{
						m_iUseBp = iUseBp;
					}

					// 使用したBPの取得
					public int GetUseBp()
					{
						return m_iUseBp;
					}

					// 押下アニメーションの取得
					protected override int getPushAnimation()
					{
						return 0;
					}
					
					// 解除アニメーションの取得
					protected override int getReleaseAnimation()
					{
						return 1;
					}
					
					// ボタンの階層番号の取得
					protected override int getButtonPartNo()
					{
						return 0;
					}
				}

				// チェックタスク
				private class CheckTask : Task
				{
					/// <summary>
					/// CHECK runs the checks, WINDOW waits for a dialog callback, TASK_WAIT waits
					/// for a purchase task, and END tells the owner the task is done.
					/// </summary>
					private enum EStep
					{
						CHECK = 0,
						WINDOW,
						TASK_WAIT,
						END,
					}

					/// <summary>
					/// Progress through the checks in order; END means every check passed.
					/// </summary>
					private enum ECheck
					{
						CLOSED = 0,
						CAPACITY,
						BP,
						END,
					}
					
					private ChallengeBattle.STopData m_Data;
					private int m_iUseBp;
					private int m_iStartTime;
					private int m_iEndTime;
					private Task m_Task;
					private EStep m_Step;
					private ECheck m_Check;
					
					// コンストラクタ
					public CheckTask( ChallengeBattle.STopData data, int iUseBp, int iStartTime, int iEndTime)
					{
						m_Data = data;
						m_iUseBp = iUseBp;
						m_iStartTime = iStartTime;
						m_iEndTime = iEndTime;
					}
					
					// チェックが終わったかチェック
					public bool IsCheckEnd()
					{
						// True only when every check passed, in contrast to IsEnd, which is also
						// true after a cancel.
						return ( m_Check == ECheck.END);
					}
					
					// 終了チェック
					public override bool IsEnd()
					{
						return ( m_Step == EStep.END);
					}
					
					// 初期化
					protected override void initialize()
					{
						m_Step = EStep.CHECK;
						m_Check = ECheck.CLOSED;
					}
					
					// 更新
					protected override void exec()
					{
						switch ( m_Step)
						{
						case EStep.CHECK:
							check();
							break;

						case EStep.WINDOW:
							break;
							
						case EStep.TASK_WAIT:
							if ( !m_Task.IsEnd())
							{
								break;
							}
							
							closeWindow();
							break;
						}
					}
					
					// チェック
					private void check()
					{
						// Runs as many checks as possible in one frame, stopping when one opens a
						// window (the step becomes WINDOW) or all pass and the transition sets
						// END. m_Check keeps its place, so a later return to CHECK resumes at the
						// check that failed.
						while ( m_Step == EStep.CHECK)
						{
							switch ( m_Check)
							{
							case ECheck.CLOSED:
								if ( !FrameTask.isOpen( m_iStartTime, m_iEndTime))
								{
									openWindow( getMessage( 310), getMessage( 311), transitionHome);
									break;
								}
								m_Check = ECheck.CAPACITY;
								break;
								
							case ECheck.CAPACITY:
								// Owning more characters than capacity leads, through
								// closeCapacityOver, to the character menu.
								if ( getTemporaryData().PossesionChara > getTemporaryData().CapacityPossesionChara)
								{
									openWindow( getMessage( 28), getMessage( 29), closeCapacityOver);
									break;
								}
								m_Check = ECheck.BP;
								break;
								
							case ECheck.BP:
								// With too little BP, offers to restore it, showing the price,
								// amount and current magic stones.
								if ( m_iUseBp > getTemporaryData().Bp)
								{
									openSelectWindow( getMessage( 312), String.Format( getMessage( 313), getTemporaryData().BpPrice, getTemporaryData().BpAdd, getTemporaryData().MagicStone), closeBpWindow);
									break;
								}

								m_Check = ECheck.END;
								break;
								
							case ECheck.END:
								transition();
								m_Step = EStep.END;
								break;
							}
						}
					}

					// ウィンドウを開く
					private void openWindow( string title, string body, Action closeFunction)
					{
						// Each dialog fades the screen, opens with a close callback, and locks the
						// page buttons; the step then waits in WINDOW until the callback.
						App.Control.SetFadeData( SpriteStudio.Define.TopLayer, -2.0f * SpriteStudio.Define.ObjectSpace, 0.6f, false);
						App.Control.FadeOut( Color.black, 0.2f);
						App.MenuCommonControl.OpenWindow( title, body, closeFunction);
						MyPage.Control.DisableButton();
						m_Step = EStep.WINDOW;
					}
					
					// ウィンドウを閉じる
					private void closeWindow()
					{
						// Ends the task with checks unfinished, so the owner sees IsCheckEnd
						// false.
						App.Control.FadeIn( Color.black, 0.2f);
						MyPage.Control.EnableButton();
						m_Step = EStep.END;
					}

					// 選択ウィンドウを開く
					private void openSelectWindow( string title, string body, Action< bool> closeCallback)
					{
						App.Control.SetFadeData( SpriteStudio.Define.TopLayer, -2.0f * SpriteStudio.Define.ObjectSpace, 0.6f, false);
						App.Control.FadeOut( Color.black, 0.2f);
						App.MenuCommonControl.OpenSelectWindow( title, body, closeCallback);
						MyPage.Control.DisableButton();
						m_Step = EStep.WINDOW;
					}

					// Bp確認ウィンドウを閉じる
					private void closeBpWindow( bool bSelect)
					{
						if ( bSelect)
						{
							// 魔法石が足りない場合
							if ( getTemporaryData().MagicStone < getTemporaryData().BpPrice)
							{
								openSelectWindow( App.Control.GetCommonMessage( 8), App.Control.GetCommonMessage( 9), closeMagicStoneWindow);
								return;
							}
							// The request goes through the outer menu's Control, which forwards it
							// to the instance registered in initialize.
							Control.RequestCommunication( new Communication( successRecoveryBp));
						}
						else
						{
							closeWindow();
						}
					}
					
					/// <summary>
					/// A BP recovery request that hands its parsed response to the given callback
					/// on success.
					/// </summary>
					private class Communication : Network.User.ReqAddRecoverBP
					{
						private Action< Network.User.SAddRecoverBPResult> m_Callback;
						
						// コンストラクタ
						public Communication( Action< Network.User.SAddRecoverBPResult> callback)
						{
							m_Callback = callback;
						}
						
						// 成功処理
						protected override void success()
						{
							m_Callback( GetResponseData<Network.User.SAddRecoverBPResult>());
						}
					}

					// Bp回復成功
					private void successRecoveryBp( Network.User.SAddRecoverBPResult data)
					{
						// Applies the server's BP and stone counts locally and clears both
						// recovery timers.
						Data tmpData = getTemporaryData();
						tmpData.Bp = data.bp;
						tmpData.RecoveryBp = new TimeSpan();
						tmpData.FullRecoveryBp = new TimeSpan();
						tmpData.MagicStone = data.stone_num;
						App.MenuCommonControl.OpenWindow( getMessage( 314), string.Format( getMessage( 315), tmpData.BpAdd), updateBp);
						playSE( 105);
						MyPage.Control.DisableButton();
					}

					// Bp更新
					private void updateBp()
					{
						MyPage.Control.UpdateBp();
						MyPage.Control.UpdateMagicStone();
						closeWindow();
						// closeWindow sets END, but this overrides it so the next exec re-runs
						// check() from the BP check. If BP now covers the cost, checks reach END
						// and the transition follows.
						m_Step = EStep.CHECK;
					}

					// 魔法石確認ウィンドウを閉じる
					private void closeMagicStoneWindow( bool bSelect)
					{
						if ( bSelect)
						{
							// The purchase task reports the new stone count through
							// updateMagicStone; when it ends, TASK_WAIT closes the window and the
							// task ends unfinished.
							m_Task = App.MenuCommonControl.CreatePurchaseMagicStoneTask( getTemporaryData().MagicStone, updateMagicStone);
							addTask( m_Task);
							m_Step = EStep.TASK_WAIT;
						}
						else
						{
							closeWindow();
						}
					}

					// 魔法石数の更新
					private void updateMagicStone( int iNum)
					{
						getTemporaryData().MagicStone = iNum;
						MyPage.Control.UpdateMagicStone();
					}

					// ホームメニューに移行
					private void transitionHome()
					{
						// Unlike OpenMenuTask.transitionHome, this does not bring the page frame
						// back in.
						App.Control.FadeIn( Color.black, 0.2f);
						MyPage.Control.CloseChallengeBattle();
						MyPage.Control.ChangeMenu( EMenu.HOME);
						m_Step = EStep.END;
					}

					// 所持数超過でキャラメニューに移行
					private void closeCapacityOver()
					{
						App.Control.FadeIn( Color.black, 0.2f);
						MyPage.Control.ChangeMenu( EMenu.CHARA);
						m_Step = EStep.END;
					}

					// クエスト確認メニューに移行
					private void transition()
					{
						// Builds an event-battle quest entry with the tapped button's BP as its
						// cost, so quest confirm shows the battle.
						SQuestDayData dayData = new SQuestDayData();
						dayData.data = new Network.QuestCalendar.QuestData();
						dayData.data.quest_id = m_Data.quest_id;
						dayData.data.genre_type = (int)EQuestIconType.EVENT_BATTLE;
						dayData.data.use_ap = m_iUseBp;
						dayData.data.new_flg = false;
						dayData.data.item = null;
						dayData.dateTime = string.Empty;
						dayData.days = string.Empty;
						dayData.stageName = getMessage( 320);
						ChallengeBattle.DispBoss data;
						// Uses the upcoming boss when next_progress exists, otherwise the current
						// one.
						if ( m_Data.next_progress != null)
						{
							data = m_Data.next_progress.disp_boss;
						}
						else
						{
							data = m_Data.progress.disp_boss;
						}
						dayData.questName = System.String.Format( getMessage( 321), data.name, data.lv);
						dayData.bLock = false;
						dayData.bUseBp = true;
						SQuestData questData = new SQuestData( dayData, false);
						getTemporaryData().SetQuestData( questData);
						
						// Quest confirm is told to return to this menu.
						MyPage.Control.SetQuestConfirmReturnMenu( EMenu.CHALLENGE_BATTLE);
						MyPage.Control.ChangeMenu( EMenu.QUEST_CONFIRM);
						
						m_Step = EStep.END;
					}
				}
			}

			// 閉じている状態のメニュー
			private class ClosedMenuTask : MenuBaseTask
			{
				// 戦績パネルの親ゲームオブジェクトを返す
				public override UnityEngine.GameObject GetRecordParentGameObject()
				{
					return getPartGameObject( 1);
				}

				// 初期化
				protected override void init()
				{
					setText( 9, getMessage( 322));
				}
				
				// 開始
				protected override void startUp()
				{
					ChallengeBattle.STopData data = getData();
					// A positive next_start_time is shown as a date; otherwise a fixed message.
					if ( data.next_start_time > 0)
					{
						setText( 10, String.Format( getMessage( 323), getDateString( Common.Utility.UnixTimeToDateTime( getData().next_start_time))));
					}
					else
					{
						setText( 10, getMessage( 324));
					}
				}

				// 詳細ボタンの階層番号の取得
				protected override int getDetailIndex()
				{
					return 2;
				}

				// ランキングボタンの階層番号の取得
				protected override int getRankingIndex()
				{
					return 3;
				}

				// 報酬ボタンの階層番号の取得
				protected override int getRewardIndex()
				{
					return 4;
				}
			}

			/// <summary>
			/// References kept by createContentTask for the parts this frame drives.
			/// </summary>
			private MenuChallengeBattle.FrameTask.OpenMenuTask m_OpenMenuTask;
			private MenuChallengeBattle.FrameTask.ClosedMenuTask m_ClosedMenuTask;
			private ChallengeBattle.STopData m_Data;
			/// <summary>
			/// Layout chosen in startUp; null until then, which enableButton and disableButton
			/// check.
			/// </summary>
			private MenuChallengeBattle.FrameTask.MenuBaseTask m_ActiveMenuTask;
			private MenuChallengeBattle.FrameTask.RecordTask m_RecordTask;
			
			// データの設定
			public void SetData( ChallengeBattle.STopData data)
			{
				m_Data = data;
			}

			// 終了
			public void CleanUp()
			{
				m_OpenMenuTask.CleanUp();
			}

			// 初期化
			protected override void initialize()
			{
				// The status task gets its attribute template, and the open layout gets the shared
				// status, bonus, popup and button-template parts. Both tasks must already exist
				// from createContentTask.
				StatusTask statusTask = ( StatusTask)getContentTask( (int)FrameMenu.ECell.Monster_Statas);
				statusTask.SetParts( getContentTask( (int)FrameMenu.ECell.MonsterStasMask));
				m_OpenMenuTask.SetParts( statusTask, (DamageBonusTask)getContentTask( (int)FrameMenu.ECell.EssentialSttack_Status), getContentTask( (int)FrameMenu.ECell.EssentialSttack_Head), getContentTask( (int)FrameMenu.ECell.EssentialSttackMask));

				m_ActiveMenuTask = null;
			}

			// 開始
			protected override void startUp()
			{
				// Status 5 selects the closed layout; any other status selects the open one.
				if ( m_Data.status != 5)
				{
					m_OpenMenuTask.SetActiveGameObject( true);
					m_ClosedMenuTask.SetActiveGameObject( false);
					m_ActiveMenuTask = m_OpenMenuTask;
					// In the open layout the record panel is hidden for status 4; in the closed
					// layout it follows is_disp_user_info.
					m_RecordTask.SetActiveGameObject( ( m_Data.status != 4));
				}
				else
				{
					m_OpenMenuTask.SetActiveGameObject( false);
					m_ClosedMenuTask.SetActiveGameObject( true);
					m_ActiveMenuTask = m_ClosedMenuTask;
					m_RecordTask.SetActiveGameObject( m_Data.is_disp_user_info);
				}
				m_ActiveMenuTask.SetData( m_Data);
				// The record panel shows next_progress when present, otherwise progress, along
				// with the event period converted from Unix time.
				m_RecordTask.SetData( ( m_Data.next_progress == null ? m_Data.progress : m_Data.next_progress), Common.Utility.UnixTimeToDateTime( m_Data.start_time), Common.Utility.UnixTimeToDateTime( m_Data.end_time));
				// The single record panel moves under the chosen layout's part, so it follows
				// whichever layout is shown.
				m_RecordTask.SetParentGameObject( m_ActiveMenuTask.GetRecordParentGameObject(), Vector3.zero);
			}
			
			// 開始の直前
			protected override void menuStart()
			{
				m_ActiveMenuTask.Start();
			}
			
			// データ読み込み階層の取得
			protected override int getLoadDataIndex()
			{
				return ( int)EIndexMenu.CHALLENGE_BATTLE;
			}

			// タスクの作成
			protected override ContentTask createContentTask( int iAnimationIndex)
			{
				// Maps each cell to its task and keeps references to the ones this frame drives.
				// Unmapped cells fall back to the base task.
				switch ( iAnimationIndex)
				{
				case ( int)FrameMenu.ECell.Discover:
					m_OpenMenuTask = new OpenMenuTask();
					return m_OpenMenuTask;

				case ( int)FrameMenu.ECell.Close:
					m_ClosedMenuTask = new ClosedMenuTask();
					return m_ClosedMenuTask;

				case ( int)FrameMenu.ECell.Monster_Statas:
					return new StatusTask();

				case ( int)FrameMenu.ECell.BattleRecord:
					m_RecordTask = new RecordTask();
					return m_RecordTask;
					
				case ( int)FrameMenu.ECell.EssentialSttack_Status:
					return new DamageBonusTask();
					
				case ( int)FrameMenu.ECell.MonsterStasMask:
				// Mask cells become plain parts used only as templates for copying.
				case ( int)FrameMenu.ECell.EssentialSttackMask:
					return new MenuObj.MenuBaseTask.OriginalPartTask();
				}
				return base.createContentTask( iAnimationIndex);
			}

			// ボタンの有効化
			protected override void enableButton()
			{
				// Requests from the page only reach the active layout.
				if ( m_ActiveMenuTask != null)
				{
					m_ActiveMenuTask.EnableButton();
				}
			}

			// ボタンの無効化
			protected override void disableButton()
			{
				if ( m_ActiveMenuTask != null)
				{
					m_ActiveMenuTask.DisableButton();
				}
			}

			// 日時の文字列の取得
			private static string getDateString( DateTime date)
			{
				// Formats as month/day hour:minute with two-digit minutes, for example 3/7 9:05.
				return String.Format( "{0}/{1} {2}:{3:D2}", date.Month, date.Day, date.Hour , date.Minute);
			}

			// 開催中かチェック
			private static bool isOpen( int iStartTime, int iEndTime)
			{
				// Open means start <= now < end, using the client's current time; both bounds are
				// Unix times.
				DateTime now = getTemporaryData().CurrentTime;
				if ( Common.Utility.UnixTimeToDateTime( iStartTime) > now)
				{
					return false;
				}
				return ( Common.Utility.UnixTimeToDateTime( iEndTime) > now);
			}
		}

		private FrameTask m_FrameTask;
		
		/// <summary>
		/// Holds the live menu so nested tasks can send network requests through it; the instance
		/// is set in initialize and cleared in onDestroy.
		/// </summary>
		private static class Control
		{
			private static MenuChallengeBattle s_m_Instance = null;
			
			public static void SetInstance( MenuChallengeBattle instance)
			{
				s_m_Instance = instance;
			}

			public static T RequestCommunication<T>( T obj) where T : Network.ObjBase
			{
				return s_m_Instance.requestCommunication<T>(obj);
			}
		}

		/// <summary>
		/// Top data request sent in getReady and read in preparation.
		/// </summary>
		private Network.ObjBase m_NetworkObj;
		private ChallengeBattle.STopData m_Data;

		// ログインボーナスを無効にするかどうか
		public override bool IsDisableLoginBonus()
		{
			return true;
		}
		
		// オブジェクト名の取得
		protected override string getObjName()
		{
			return "MenuChallengeBattle";
		}

		// 初期化
		protected override void initialize()
		{
			Control.SetInstance( this);
			m_FrameTask = addMenuTask( new FrameTask());
		}

		// 開始
		protected override void start()
		{
			m_FrameTask.SetData( m_Data);
		}

		// 終了
		protected override void onDestroy()
		{
			Control.SetInstance( null);
		}

		// 開始準備中かチェック
		protected override bool isReady()
		{
			// Returns true while the top data request is still running, which holds the menu in
			// its ready wait.
			return !m_NetworkObj.IsEnd();
		}

		// 開始準備
		protected override void getReady()
		{
			m_NetworkObj = requestCommunication( new Network.ChallengeBattle.ReqTopData());
		}
		
		// 開始準備をしている時の表示設定
		protected override void preparation()
		{
			m_Data = m_NetworkObj.GetResponseData<ChallengeBattle.STopData>();
			// For CALC_TIME_OUT and TIME_OUT the current boss image is not loaded, since progress
			// is not read for them.
			switch ( (ChallengeBattle.STopData.EStatus)m_Data.status)
			{
			case ChallengeBattle.STopData.EStatus.CALC_TIME_OUT:
			case ChallengeBattle.STopData.EStatus.TIME_OUT:
				break;
				
			default:
				loadResource( null, ECategory.BOSS, m_Data.progress.disp_boss.pic_id);
				break;
			}
			// The next boss is preloaded so appear can create its avatar without waiting.
			if ( m_Data.next_progress != null)
			{
				loadResource( null, ECategory.BOSS, m_Data.next_progress.disp_boss.pic_id);
			}
		}
		
		// 開始準備中かチェック
		protected override bool isPreparation()
		{
			// Preparation lasts until every requested BOSS resource has loaded.
			return isLoading( ECategory.BOSS);
		}

		// 終了処理
		protected override void cleanUp()
		{
			// Forwarded down to the open layout, which removes the avatar.
			m_FrameTask.CleanUp();
		}
	}
}
