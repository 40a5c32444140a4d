/*
 * Builds the base class for my-page menu objects and the nested tasks those menus use for
 * backgrounds, characters, icons, status boards and a pre-sortie check. Public entry points such
 * as MenuStart, EnableButton and WakeUpTask fan out to child MenuTask or MenuBaseObj instances,
 * then call a protected virtual hook that derived menus override. Network requests made through
 * requestCommunication disable the frame buttons until the request succeeds or fails without a
 * retry. QuestCheckTask runs a chain of checks (capacity, max AP, items, stones, coins, AP) and
 * opens a window or a purchase task at the first one that fails. It reaches the transition
 * callback only when every check passes.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace App
{
	namespace MyPage
	{
		/// <summary>
		/// Derived menus override the lower-case protected hooks, not the public methods. Each
		/// public method adds the shared work (child tasks, sub menus, activation) around the hook,
		/// so overriding a hook keeps that shared work in place.
		/// </summary>
		public class MenuBaseObj : MenuObj
		{
			//!    再利用される度に呼び出される
			public void GetReady()
			{
				// 有効にする
				SetActiveGameObject( true );		// 有効

				// 派生クラス
				getReady();
			}

			//! 事前準備
			public void Preparation()
			{
				// 派生クラス
				preparation();
			}
			//! 事前準備が終わっているかの判定
			public bool IsPreparation()
			{
				// 派生クラス
				return isPreparation();
			}

			//!    演出開始
			public void MenuStart()
			{
				// サブタスクのスタート
				int	iNumTask	= getNumMenuTask();
				// Child tasks are started before this menu's own menuStart hook, so the hook can
				// rely on every MenuTask child already having started.
				for( int i = 0; i < iNumTask; i++ )
				{
					// The `as` cast skips any child task that is not a MenuTask, because only
					// MenuTask has MenuStart. Null results are ignored instead of throwing.
					MenuTask	task	= getMenuTask( i ) as MenuTask;
					if( task != null )
					{
						task.MenuStart();		// メニュータスクのスタート
					}
				}

				// 派生クラス
				menuStart();
			}

			//!    終了
			public void Exit()
			{
				// 派生クラス
				exit();
			}

			//!	終了していいか判定
			public bool IsExit()
			{
				// The base isExit returns true, so a menu that does not override it can always be
				// left at once.
				return isExit();
			}

			//!    ボタン
			public void EnableButton()
			{
				// サブタスクのボタン
				int	iNumTask	= getNumMenuTask();
				// Each MenuTask child enables its registered buttons first, then this menu's
				// enableButton hook runs last.
				for( int i = 0; i < iNumTask; i++ )
				{
					MenuTask	task	= getMenuTask( i ) as MenuTask;
					if( task != null )
					{
						task.EnableButton();		// ボタン
					}
				}

				// 派生クラス
				enableButton();
			}

			//! ボタン無効
			public void DisableButton()
			{
				// サブタスクのボタン
				int	iNumTask	= getNumMenuTask();
				// Same order as EnableButton: children are disabled before this menu's own
				// disableButton hook.
				for( int i = 0; i < iNumTask; i++ )
				{
					MenuTask	task	= getMenuTask( i ) as MenuTask;
					if( task != null )
					{
						task.DisableButton();		// ボタン無効
					}
				}

				// 派生クラス
				disableButton();
			}

			//! タスク起動
			public void WakeUpTask()
			{
				// 派生クラス
				wakeUpTask();

				// サブメニュー
				int	iNumMenu	= getNumMenu();
				// This menu's own wakeUpTask hook runs before any sub menu wakes. Each sub menu
				// then recurses, so the whole menu tree wakes parent first.
				for( int i = 0; i < iNumMenu; i++ )
				{
					// Sub menus that are not MenuBaseObj are skipped, because only this type has
					// WakeUpTask and SleepTask.
					MenuBaseObj	menu	= getMenu( i ) as MenuBaseObj;
					if( menu == null ) continue;
					menu.WakeUpTask();
				}
			}

			//! タスク停止
			public void SleepTask()
			{
				// 派生クラス
				sleepTask();

				// サブメニュー
				int	iNumMenu	= getNumMenu();
				// Sleeping follows the same parent-first order as WakeUpTask, walking the sub menu
				// tree recursively.
				for( int i = 0; i < iNumMenu; i++ )
				{
					MenuBaseObj	menu	= getMenu( i ) as MenuBaseObj;
					if( menu == null ) continue;
					menu.SleepTask();
				}
			}


			//! ゲームオブジェクト取得
			public GameObject GetGameObject()
			{
				// Public wrapper over the protected getGameObject, so outside code can reach the
				// scene object.
				return getGameObject();
			}

			//! クリーンアップ
			public void CleanUp()
			{
				// Only forwards to the cleanUp hook. The base hook does nothing.
				cleanUp();
			}

			//!    ログインボーナス消せるか
			public virtual bool IsDisableLoginBonus()
			{
				// The base answer is false, so only a derived menu that overrides this reports
				// that the login bonus may be removed.
				return false;
			}

			//! 通信
			protected T requestCommunication< T >( T obj ) where T : Network.ObjBase
			{
				// Frame buttons stay disabled from this point until successCommunication runs, or
				// until errorCommunication runs with no retry pending. This stops the player from
				// leaving the menu while a request is in flight.
				Control.DisableFrameButton();
				// Both callbacks are attached before requestNetwork, so a reply that arrives right
				// away still re-enables the buttons.
				obj.SetSuccessCallback( successCommunication );
				obj.SetErrorCallback( errorCommunication );
				// Returns the same object that requestNetwork returns, typed as T, so callers can
				// keep the concrete request.
				return requestNetwork( obj );
			}

			//! 有効になった時に呼ばれる
			protected sealed override void onEnable()
			{
				// メニュー非表示
				menuHide();
			}

			//! 起動
			protected sealed override void startUp()
			{
				// メニュー表示
				menuShow();

				// 派生クラス
				start();
			}

			//!    再利用される度に呼び出される
			protected virtual void getReady() {}

			//! 事前準備
			protected virtual void preparation() {}
			//! 事前準備が終わっているかの判定
			protected virtual bool isPreparation()
			{
				// The base returns false, so IsPreparation never reports ready unless a derived
				// menu overrides isPreparation.
				return false;
			}

			//!    演出開始
			protected virtual void menuStart() {}

			//!    終了
			protected virtual void exit() {}

			//!	終了していいか判定
			protected virtual bool isExit()
			{
				// Default is to allow exit at once; derived menus override this to hold the exit
				// until their own work is done.
				return true;
			}

			//!    ボタン
			protected virtual void enableButton() {}

			//! ボタン無効
			protected virtual void disableButton() {}

			//! クリーンアップ
			protected virtual void cleanUp() {}

			//!	起動
			protected virtual void start() {}


			//!    Data取得
			protected static Data getTemporaryData()
			{
				// Casts the scene's shared temporary data to Data. The QuestCheckTask and the
				// static MenuTask helpers read and update counts such as AP, stones and coins
				// through this value.
				return (Data)App.Data.GetSceneTemporaryData();
			}


			//! 通信成功
			private void successCommunication()
			{
				// リトライ終了でフレームボタン有効
				Control.EnableFrameButton();
			}

			//! 通信エラー
			private void errorCommunication( bool bRetry )
			{
				// Buttons are re-enabled only when no retry will follow. While a retry is pending,
				// the buttons stay disabled for the next attempt.
				if( bRetry == false )
				{
					// リトライ終了でフレームボタン有効
					Control.EnableFrameButton();
				}
			}


			//!    背景
			protected class BGTask : SsSpriteBaseTask
			{
				//!	ID
				private int		m_iId;
				//! 初期化したか
				private bool	m_bInit	= false;

				/// <summary>
				/// Remembers the last requested active state, so a value set before the game object
				/// exists is applied later in initialize.
				/// </summary>
				private bool	m_bActive		= true;


				//!	constructor
				public BGTask( int iId )
				{
					// The ID is also returned by getLoadDataIndex, so it picks which BG resource
					// gets loaded.
					m_iId	= iId;
				}


				//!	ID取得
				public int GetId()
				{
					return m_iId;
				}

				//! 表示状態設定
				public void Show( bool bFlag )
				{
					// Calls made before initialize are dropped, not queued, so a caller must show
					// the background again after loading finishes.
					if( m_bInit == false ) return;	// まだ初期化されていない

					show( bFlag );
				}

				//! 有効設定
				public void SetActiveGameObject( bool bFlag )
				{
					// The game object may not exist yet while loading. In that case only the flag
					// is stored, and initialize applies it.
					if( getGameObject() != null )
					{
						getGameObject().SetActive( bFlag );		// 直接設定
					}

					// Stored in both cases, so initialize restores the latest requested state even
					// if it was set before loading.
					m_bActive	= bFlag;		// 記憶
				}


				//! データ読み込みカテゴリ取得
				protected override ResourceDefine.ECategory getLoadDataCategory()
				{
					// Together with getLoadDataIndex, this picks the BG resource that matches
					// m_iId.
					return ResourceDefine.ECategory.BG;
				}

				//!	初期処理
				protected override void initialize()
				{
					// Layer
					setFarLayer();

					// アイコン基準点よりさらに後ろに移動
					addPosition( new Vector3( 0, 0, -10f ) );

					// 有効設定
					SetActiveGameObject( m_bActive );

					// 初期化済み
					m_bInit	= true;
				}

				//! データ読み込み番号取得
				protected override int getLoadDataIndex()
				{
					// The constructor ID doubles as the resource index inside the BG category.
					return m_iId;
				}
			}

			//!    キャラ基本
			protected abstract class CharaBaseTask : MenuCharaBaseTask
			{
				/// <summary>
				/// A single-bit mask, 1048576 = 2^20. Any part whose user flag has this bit set is
				/// hidden by hideUserFlagParts.
				/// </summary>
				private const int	c_m_iHideParts	= 1048576;

				//!	ID
				private int	m_iId;


				//!	constructor
				public CharaBaseTask( int iId )
				{
					// Returned from getLoadDataIndex, so the ID selects the character resource to
					// load.
					m_iId	= iId;
				}


				//!	ID取得
				public int GetId()
				{
					// Plain accessor for the ID given to the constructor.
					return m_iId;
				}


				//! ゲームオブジェクト取得
				public GameObject GetGameObject()
				{
					// Public wrapper over the protected getGameObject.
					return getGameObject();
				}

				//! 表示状態設定
				public void Show( bool bFlag )
				{
					// Forwards straight to show. Unlike BGTask.Show, there is no initialized check
					// here.
					show( bFlag );
				}


				//!	フラグアニメのパーツを隠す
				protected void hideUserFlagParts()
				{
					// Walks every part and deactivates those whose user flag holds the hide bit.
					// For example, a flag of 1048577 contains 2^20 and is hidden, while a flag of
					// 1 is left alone.
					int	iNum	= getNumPart();

					// Parts without the bit are not touched, so this only hides and never re-shows
					// a part.
					for( int i = 0; i < iNum; i++ )
					{
						// The mask check uses > 0, and that works because the tested bit 20 is
						// below the int sign bit.
						int	iFlags	= getUserFlag( i );

						if( ( iFlags & c_m_iHideParts ) > 0 )
						{
							// Only the part's game object is deactivated. The task itself and the
							// other parts keep running.
							getPartGameObject( i ).SetActive( false );
						}
					}
				}


				//!    クリーンアップ
				protected override void cleanUp()
				{
					// Destroys the loaded game object when the task is cleaned up.
					UnityEngine.Object.Destroy( getGameObject() );
				}


				//!	初期処理
				protected override void initialize()
				{
					// 基底クラス
					base.initialize();


					// レイヤー
					setLayer();
				}

				//! データ読み込み番号取得
				protected override int getLoadDataIndex()
				{
					// The constructor ID selects which character resource gets loaded.
					return m_iId;
				}


				//! レイヤー
				protected virtual void setLayer()
				{
					// Default layer is the middle layer; subclasses override setLayer to place a
					// character elsewhere.
					setMidLayer();
				}
			}


			//!	メニュータスク
			protected abstract class MenuTask : MenuBaseTask
			{
				//! ボタンリスト
				private List< IButton >	m_ButtonList	= new List< IButton >();


				//!	構築
				protected MenuTask()
				{
				}


				//!    演出開始
				public void MenuStart()
				{
					// Forwards to the menuStart hook. MenuBaseObj.MenuStart calls this for each
					// MenuTask child.
					menuStart();
				}

				//!    フレームイン
				public void FrameIn()
				{
					// Forwards to the frameIn hook; the base hook does nothing.
					frameIn();
				}

				//!    フレームアウト
				public void FrameOut()
				{
					// Forwards to the frameOut hook; the base hook does nothing.
					frameOut();
				}

				//!    ボタン
				public void EnableButton()
				{
					// Enables every button registered through addButtonTask before the task's own
					// enableButton hook runs.
					foreach( IButton task in m_ButtonList )
					{
						task.Enable();
					}

					enableButton();
				}

				//! ボタン無効
				public void DisableButton()
				{
					// Disables the same registered buttons, then runs the disableButton hook.
					foreach( IButton task in m_ButtonList )
					{
						task.Disable();
					}

					disableButton();
				}


				//! フレームインの判定
				public virtual bool IsFrameIn()
				{
					// Returns true as soon as any content task reports frame-in, so one part still
					// animating is enough. It returns false when there are no content tasks at
					// all.
					int	iNumContentTask	= getNumContentTask();

					for( int i = 0; i < iNumContentTask; i++ )
					{
						MenuPartTask	contentTask	= getContentTask( i );

						if( contentTask.IsFrameIn() )
						{
							return true;
						}
					}

					return false;
				}

				//! フレームアウトの判定
				public virtual bool IsFrameOut()
				{
					// Same any-of rule as IsFrameIn, applied to frame-out. With no content tasks
					// it returns false.
					int	iNumContentTask	= getNumContentTask();

					for( int i = 0; i < iNumContentTask; i++ )
					{
						MenuPartTask	contentTask	= getContentTask( i );

						if( contentTask.IsFrameOut() )
						{
							return true;
						}
					}

					return false;
				}


				//!	ボタンタスク追加
				protected T addButtonTask< T >( T task ) where T : IButton
				{
					// Registered buttons are enabled and disabled as a group by EnableButton and
					// DisableButton. The same instance is returned so a caller can register and
					// keep it in one expression.
					m_ButtonList.Add( task );
					// Returns the argument unchanged, typed as T.
					return task;
				}


				//!    初期化
				protected sealed override void initialized()
				{
					// 初期化されたときは必ず隠す
					Hide();
				}

				//!    演出開始
				protected virtual void menuStart() {}

				//!    フレームイン
				protected virtual void frameIn() {}

				//!    フレームアウト
				protected virtual void frameOut() {}

				//!    ボタン
				protected virtual void enableButton() {}

				//! ボタン無効
				protected virtual void disableButton() {}


				//!	最後のログイン取得
				protected static string getLastLogin( int iTime )
				{
					// Integer divisions into minutes, hours and days, with every remainder
					// dropped. For example, 7200 gives 120 minutes and 2 hours, while 90000 gives
					// 1500 minutes, 25 hours and 1 day.
					int	iMinute		= iTime / 60;
					int	iHour		= iMinute / 60;
					int	iDay		= iHour / 24;

					int	iMessageId;
					int	iTime2;
					// The largest non-zero unit wins. 90000 uses message 241 with 1, 7200 uses
					// message 240 with 2, and anything under 3600 uses message 239 with the minute
					// count, which is 0 for values under 60.
					if( iDay > 0 )
					{
						// 日
						iMessageId	= 241;
						iTime2		= iDay;
					}
					else if( iHour > 0 )
					{
						// 時間
						iMessageId	= 240;
						iTime2		= iHour;
					}
					else
					{
						// 分
						iMessageId	= 239;
						iTime2		= iMinute;
					}

					// The chosen message is treated as a format string, and the single unit count
					// fills its first placeholder.
					return string.Format( App.Control.GetMessage( iMessageId ), iTime2 );
				}


				//!	親密度テキスト取得
				protected static string getAffectionString( Network.SDateEventCondition data )
				{
					// The switch below always overwrites this initial value, because the default
					// branch also assigns.
					string	str	= string.Empty;
		
					// info_type is stored as a number and cast to the enum. Any value outside the
					// three listed cases falls to the default message.
					switch( (Network.SDateEventCondition.EInfoType)data.info_type )
					{
					case Network.SDateEventCondition.EInfoType.QUEST:
						// For the QUEST case, data.value is used as an index into DB message table
						// 12, and the resulting text is formatted into message 242.
						str	= string.Format( App.Control.GetMessage( 242 ), App.Control.GetDBMessage( 12, data.value ) );
						break;

					case Network.SDateEventCondition.EInfoType.TARGET_LOVE_PT:
						// For TARGET_LOVE_PT, the raw value is formatted into message 243.
						str	= string.Format( App.Control.GetMessage( 243 ), data.value );
						break;

					case Network.SDateEventCondition.EInfoType.LOVE_PT_UP:
						// LOVE_PT_UP shows message 244 as is, with no value formatted in.
						str	= App.Control.GetMessage( 244 );
						break;

					default:
						str	= App.Control.GetMessage( 245 );
						break;
					}

					return str;
				}


				//!	アイテム名取得
				protected static string getObjectName( long lObjectId )
				{
					// Splits the packed object ID into a type and an ID with the Utility
					// converters, then picks a text source by type.
					string	name;

					int	iType	= Utility.ConvDBObjectType( lObjectId );
					int	iId		= Utility.ConvDBObjectId( lObjectId );

					// Type 1 reads DB table 2 by ID, type 2 reads table 9 and type 6 reads table
					// 13. Type 3 and every other type use a fixed common message that ignores the
					// ID.
					if( iType == /*ObjectData.EType.ITEM*/1 )
					{
						name	= App.Control.GetDBMessage( 2, iId );
					}
					else if( iType == /*ObjectData.EType.PIECE*/2 )
					{
						name	= App.Control.GetDBMessage( 9, iId );
					}
					else if( iType == /*ObjectData.EType.COIN*/3 )
					{
						name	= App.Control.GetCommonMessage( 13 );
					}
					else if( iType == /*ObjectData.EType.FP*/6 )
					{
						name	= App.Control.GetDBMessage( 13, iId );
					}
					else
					{
						// Any type not listed above, such as 4 or 5, gets common message 14.
						name	= App.Control.GetCommonMessage( 14 );
					}

					return name;
				}

				//!	獲得先の持ち数取得
				protected static int getNumObject( long lObjectId )
				{
					// Only type-2 objects are counted, and every other type returns 0 without
					// reading the my-page data.
					int	iType	= Utility.ConvDBObjectType( lObjectId );
					if( iType != /*ObjectData.EType.PIECE*/2 )
					{
						return 0;
					}

					int	iId	= Utility.ConvDBObjectId( lObjectId );


					// 武器欠片のみ対象
					Network.SMypageData	data	= getTemporaryData().GetMyPageData();
					// Linear search for the first item_list entry whose item_id matches. If none
					// matches, iNum stays 0.
					int	iNumItem	= data.item_list.Length;
					int	iNum		= 0;
					for( int i = 0; i < iNumItem; i++ )
					{
						if( data.item_list[ i ].item_id == iId )
						{
							iNum	= data.item_list[ i ].num;
							break;
						}
					}

					return iNum;
				}


				//!	スキルボードタスクに情報を設定する
				protected static void setSkillBoard( SkillBoardTask boardTask, Network.SSkill data )
				{
					// The skill name comes from DB table 6 by skill_id. The level, speed and
					// formatted description are passed along with it.
					boardTask.SetData( App.Control.GetDBMessage( 6, data.skill_id ), data.lv, data.spd, getSkillDescription( data ) );
				}

				//!	スキル説明文を取得する
				protected static string getSkillDescription( Network.SSkill data )
				{
					// The DB table 7 text for the skill is a format string: duration fills
					// placeholder 0 and percent fills placeholder 1.
					return string.Format( App.Control.GetDBMessage( 7, data.skill_id ), data.duration, data.percent );
				}

				//! スキルデータを作成する
				protected static SCharaSkill createSkillData( Network.SSkill data )
				{
					// Builds the same name and description text that setSkillBoard shows, but
					// packs it with ID, level and speed into an SCharaSkill value.
					SCharaSkill		skillData	= new SCharaSkill( data.skill_id, data.lv, App.Control.GetDBMessage( 6, data.skill_id ), getSkillDescription( data ), data.spd );

					return skillData;
				}

				//! WebViewに渡すID文字列を取得する
				protected static string getWebViewUserId()
				{
					// Builds a query string with the user ID twice: once raw in u, and once as
					// Base64 of its UTF-8 bytes in e.
					string	str	= "?u=" + App.Data.GetUserData().UserId + "&e=" + Convert.ToBase64String( System.Text.UTF8Encoding.UTF8.GetBytes( App.Data.GetUserData().UserId ) );
					// The two Replace calls map Base64's '+' and '/' to '-' and '_' so the value
					// can sit in a URL, and '=' padding is left as is. They run over the whole
					// string, so these characters in the raw u part are changed too.
					str	= str.Replace( "+", "-" );	// escape
					str	= str.Replace( "/", "_" );	// escape

					return str;
				}


				//!    キャラアイコン基本
				protected abstract class CharaIconBaseTask : SsSpriteBaseTask, IButton
				{
					//!	ID
					private int	m_iId;

					/// <summary>
					/// Created in initialize, so setToneDown, showNewIcon, the Lv setters and
					/// getAccessory must not run before initialize.
					/// </summary>
					private MenuTask.CharaIconAccessoryTask	m_Accessory;
					/// <summary>
					/// Read once from getLongTapCallback in initialize. It stays null if that hook
					/// is not overridden, and then a long press does nothing.
					/// </summary>
					private System.Action	m_LongTapCallback;
					//! ボタン有効
					private bool			m_bEnable;
					//! 長押し有効
					private bool			m_bEnableLongTap;

					//! ボタン有効初期状態
					private bool	m_bInitEnable;
					//! 長押し有効初期状態
					private bool	m_bInitEnableLongTap	= true;



					//!	constructor
					public CharaIconBaseTask( int iId )
					{
						// The ID selects the CHARAICON resource through getLoadDataIndex.
						m_iId	= iId;

						// かならずnullにしておく
						m_LongTapCallback	= null;
					}


					//!	ID取得
					public int GetId()
					{
						return m_iId;
					}


					//!    位置設定
					public void SetPosition( Vector3 vPosition )
					{
						// Public wrapper over the protected setPosition.
						setPosition( vPosition );
					}


					//!    ボタン
					public void Enable()
					{
						// m_bInitEnable is set as well, so a call made before initialize survives,
						// because initialize copies it into m_bEnable.
						m_bEnable	= true;

						// With this stored flag, Enable and Disable may be called either before or
						// after loading.
						m_bInitEnable	= true;
					}

					//! ボタン無効
					public void Disable()
					{
						// Also records the state for initialize, as Enable does.
						m_bEnable	= false;

						m_bInitEnable	= false;
					}

					//! ボタン判定
					public bool IsEnable()
					{
						// Reports the live flag that lateExec checks before firing a long-press
						// callback.
						return m_bEnable;
					}

					//! 長押し有効
					public void EnableLongTap()
					{
						// Like Enable, this records the initial value so initialize can restore
						// it. The initial value defaults to true.
						m_bEnableLongTap	= true;

						m_bInitEnableLongTap	= true;
					}

					//! 長押し無効
					public void DisableLongTap()
					{
						// Cleared in both places, so a long-press disable made before loading
						// still holds after initialize.
						m_bEnableLongTap	= false;

						m_bInitEnableLongTap	= false;
					}


					//!	表示設定
					public void Show( bool bFlag )
					{
						// Forwards straight to show.
						show( bFlag );
					}

					//! アクティブ判定
					public bool IsActiveGameObject()
					{
						// activeInHierarchy is false when any parent is inactive, so lateExec
						// skips long presses on icons under a hidden parent.
						return getGameObject().activeInHierarchy;
					}


					//!	レイヤー設定
					protected void setLayer( int iLayer )
					{
						// Sets the layer on the root and then on every descendant, including
						// inactive ones because of the true argument to GetComponentsInChildren.
						GameObject	gameObject	= getGameObject();
						gameObject.layer	= iLayer;	// パーツのあるオブジェをレイヤー設定

						// The result includes the root's own Transform, so the root's layer is
						// assigned a second time with the same value.
						Transform[] transforms	= gameObject.GetComponentsInChildren< Transform >( true );
						foreach( Transform t in transforms )
						{
							t.gameObject.layer	= iLayer;	// 中のすべてのゲームオブジェクトレイヤー設定
						}
					}


					//! トーンダウン設定
					protected void setToneDown( bool bFlag )
					{
						// Forwards to the accessory task; this needs initialize to have run.
						m_Accessory.SetToneDown( bFlag );
					}

					//! NEWアイコン表示
					protected void showNewIcon( bool bFlag )
					{
						// Forwards to the accessory, which toggles its copied NEW icon.
						m_Accessory.ShowNewIcon( bFlag );
					}

					//!	レベル設定
					protected void setLv( int iLv )
					{
						// Prefixes the number with "Lv", so a level of 12 shows as "Lv12".
						m_Accessory.SetLvText( "Lv" + iLv.ToString() );
					}

					//!	レベルテキスト設定
					protected void setLvText( string str )
					{
						// Sets any text in the accessory's Lv slot, without the "Lv" prefix.
						m_Accessory.SetLvText( str );
					}

					//!	レベル表示を消す
					protected void hideLv()
					{
						// An empty string clears the level text without hiding the accessory.
						m_Accessory.SetLvText( string.Empty );
					}


					protected MenuTask.CharaIconAccessoryTask getAccessory()
					{
						// Gives derived icons direct access to the accessory created in
						// initialize.
						return m_Accessory;
					}


					//! クリーンアップ
					protected override void cleanUp()
					{
						// Destroys the icon's game object when the task is cleaned up.
						UnityEngine.Object.Destroy( getGameObject() );
					}


					//!	初期処理
					protected override void initialize()
					{
						// レイヤー
						setLayer();

						// 長押しはZ軸に合わせる
						{
							// Zeroes only Z and keeps X and Y.
							Vector3	v	= getPosition();
							v.z			= 0f;
							setPosition( v );
						}

						// アクセサリ
						m_Accessory	= new MenuTask.CharaIconAccessoryTask();
						MenuCommonControl.CopyCharaIconAccessory( m_Accessory, getGameObject().layer );
						m_Accessory.SetParentGameObject( getGameObject() );
						addTask( m_Accessory );
						m_Accessory.Initialize();


						// 長押しコールバック
						m_LongTapCallback	= getLongTapCallback();

						// Applies any Enable, Disable or long-tap setting made before loading.
						// With no earlier call, the button starts disabled and long tap starts
						// enabled.
						m_bEnable		= m_bInitEnable;
						m_bEnableLongTap	= m_bInitEnableLongTap;
					}

					//!    主処理直後
					protected sealed override void lateExec()
					{
						// Fires only when the icon is active in the hierarchy, the button and long
						// tap are both enabled, a callback exists and the long touch is inside the
						// bounding box.
						if(( IsActiveGameObject() == true )
						&& ( m_bEnable )
						&& ( m_bEnableLongTap )
						&& ( m_LongTapCallback != null )
						&& ( IsLongTouchBoundingBox() == true ))
						{
							// 長押しコールバック
							m_LongTapCallback();

							// The sound plays after the callback, each time the condition above
							// holds during lateExec.
							playSE( 101 );	// メニューSE
						}
					}

					//!    データ読み込みカテゴリ取得
					protected override ResourceDefine.ECategory getLoadDataCategory()
					{
						// Together with getLoadDataIndex, this loads the icon with this ID from
						// the CHARAICON category.
						return ResourceDefine.ECategory.CHARAICON;
					}

					//! データ読み込み番号取得
					protected override int getLoadDataIndex()
					{
						// The constructor ID is the resource index.
						return m_iId;
					}


					//! レイヤー設定
					protected virtual void setLayer()
					{
						// Icons act as buttons and go on the near layer. Subclasses may override
						// setLayer.
						setNearLayer();				// ボタンなので
					}

					//! 長押しコールバック
					protected virtual System.Action getLongTapCallback()
					{
						// The default returns null, which turns off long-press handling for icons
						// that do not override it.
						return null;
					}
				}

				//!	ステータスベース
				protected abstract class StatusBaseTask : MenuBaseTask.MenuPartTask
				{
					//!	CTR
					protected StatusBaseTask()
					{
					}


					//!    項目クリーンアップ
					protected sealed override void cleanUp()
					{
						// Sealed, so every status board destroys its own game object on cleanup
						// and subclasses cannot change that.
						UnityEngine.Object.Destroy( getGameObject() );
					}
				}

				//!	ステータスボード
				protected class ParameterBoardTask : StatusBaseTask
				{
					//!	CTR
					public ParameterBoardTask()
					{
					}


					/// <summary>
					/// Text slots 1 and 2 get HP and attack, and slots 3 and 4 get the bonuses with
					/// a "+" prefix. For example, iAddHp 5 shows as "+5".
					/// </summary>
					public void SetData( int iHp, int iAddHp, int iAtk, int iAddAtk )
					{
						setText( 1, iHp.ToString(), 0 );
						setText( 3, "+" + iAddHp.ToString(), 0 );
						setText( 2, iAtk.ToString(), 0 );
						setText( 4, "+" + iAddAtk.ToString(), 0 );
					}

					//!	設定
					public void SetData( string hp, string addHp, string atk, string addAtk )
					{
						// The string overload writes the same slots without adding a "+" prefix.
						setText( 1, hp, 0 );
						setText( 3, addHp, 0 );
						setText( 2, atk, 0 );
						setText( 4, addAtk, 0 );
					}
				}

				//!	レベルボード
				protected class LvBoardTask : StatusBaseTask
				{
					/// <summary>
					/// Set only by CopyAttributeIcon, so that method must run before either SetData
					/// overload.
					/// </summary>
					private AttributeIconTask	m_AttributeIconTask;


					//!	CTR
					public LvBoardTask()
					{
					}


					//! 属性アイコンコピー
					public void CopyAttributeIcon()
					{
						// Creates the attribute icon and parents it to part 5, so it follows the
						// board. It is added as a child task.
						m_AttributeIconTask	= new AttributeIconTask();
						MenuCommonControl.CopyAttributeIcon( m_AttributeIconTask, getGameObject().layer );
						m_AttributeIconTask.SetParentGameObject( getPartGameObject( 5 ) );
						addTask( m_AttributeIconTask );
						m_AttributeIconTask.Initialize();
					}


					//!	設定
					public void SetData( int iLv, int iMaxLv, int iNextExp, int iExpRate, int iAttribute )
					{
						setText( 3, iLv.ToString(), 0 );
						setText( 4, iMaxLv.ToString(), 0 );
						setText( 2, iNextExp.ToString(), 0 );
						// Any rate outside 0..100 is shown as 0. For example, 150 and -1 both give
						// frame 0, while 40 gives frame 40.
						if(( iExpRate < 0 ) || ( iExpRate > 100 ))
						{
							iExpRate	= 0;
						}
						setFrame( iExpRate );
						// Paused so the gauge frame stays on the rate instead of playing on.
						pause();

						// Needs CopyAttributeIcon to have created the icon first.
						m_AttributeIconTask.SetAttribute( iAttribute );
					}

					//!	設定
					public void SetData( string lv, string maxLv, int iNextExp, int iExpRate, int iAttribute )
					{
						setText( 3, lv, 0 );
						setText( 4, maxLv, 0 );
						setText( 2, iNextExp.ToString(), 0 );
						// Same 0..100 range rule as the int overload.
						if(( iExpRate < 0 ) || ( iExpRate > 100 ))
						{
							iExpRate	= 0;
						}
						setFrame( iExpRate );
						pause();

						m_AttributeIconTask.SetAttribute( iAttribute );
					}
				}

				//!	紹介キャラボード
				protected class PresentationCharaBoardTask : StatusBaseTask
				{
					/// <summary>
					/// Filled by CopyAttributeIcon, which must come before SetData.
					/// </summary>
					private AttributeIconTask	m_AttributeIconTask;


					//!	CTR
					public PresentationCharaBoardTask()
					{
					}


					//! 属性アイコンコピー
					public void CopyAttributeIcon()
					{
						m_AttributeIconTask	= new AttributeIconTask();
						MenuCommonControl.CopyAttributeIcon( m_AttributeIconTask, getGameObject().layer );
						// Attaches the attribute icon under part 1 of this board.
						m_AttributeIconTask.SetParentGameObject( getPartGameObject( 1 ) );
						addTask( m_AttributeIconTask );
						m_AttributeIconTask.Initialize();
					}


					//!	設定
					public void SetData( int iLv, int iHp, int iAtk, int iAttribute )
					{
						// Level, HP and attack go to text slots 2, 3 and 4.
						setText( 2, iLv.ToString(), 0 );
						setText( 3, iHp.ToString(), 0 );
						setText( 4, iAtk.ToString(), 0 );

						// Needs CopyAttributeIcon to have run before this call.
						m_AttributeIconTask.SetAttribute( iAttribute );
					}
				}

				//!	キャラステータスボード
				protected class StatusBoardTask : StatusBaseTask
				{
					//!	有効色状態
					private int		m_iExpRate;
					//!	選択色状態
					private bool	m_bSelect;

					/// <summary>
					/// Filled by CopyAttributeIcon, which the five-argument SetData needs.
					/// </summary>
					private AttributeIconTask	m_AttributeIconTask;


					//!	CTR
					public StatusBoardTask()
					{
					}


					//!	選択
					public void Select()
					{
						// 色変更
						m_bSelect	= true;
						// Repaints at once, keeping the current EXP offset.
						setBoardColor();
					}

					//!	通常
					public void Normal()
					{
						// 色変更
						m_bSelect	= false;
						// Repaints with the normal animation and the same EXP offset.
						setBoardColor();
					}


					//!	レベル設定
					public void SetLv( int iLv )
					{
						// Level text goes to slot 6, and SetData reuses this method for it.
						setText( 6, iLv.ToString(), 0 );
					}

					//!	設定
					public void SetData( string name, int iLv, int iHp, int iAtk, int iAttribute )
					{
						setText( 5, name, 0 );
						SetLv( iLv );
						setText( 7, iHp.ToString(), 0 );
						setText( 8, iAtk.ToString(), 0 );

						// Needs CopyAttributeIcon to have run before this call.
						m_AttributeIconTask.SetAttribute( iAttribute );
					}

					//!	設定
					public void SetData( string hp, string atk )
					{
						// Only rewrites the HP and attack text. Name, level and attribute stay as
						// they were.
						setText( 7, hp, 0 );
						setText( 8, atk, 0 );
					}

					//! EXP割合設定
					public void SetExpRate( int iRate )
					{
						// Out-of-range rates are ignored and the previous rate is kept. For
						// example, 120 leaves an earlier 40 in place.
						if(( iRate < 0 ) || ( iRate > 100 ))
						{
							return;
						}

						// The stored rate is the frame offset that setBoardColor adds.
						m_iExpRate	= iRate;
						setBoardColor();
					}

					//! 属性アイコンコピー
					public void CopyAttributeIcon()
					{
						m_AttributeIconTask	= new AttributeIconTask();
						MenuCommonControl.CopyAttributeIcon( m_AttributeIconTask, getGameObject().layer );
						// Attaches the attribute icon under part 4 of this board.
						m_AttributeIconTask.SetParentGameObject( getPartGameObject( 4 ) );
						addTask( m_AttributeIconTask );
						m_AttributeIconTask.Initialize();
					}


					//!	初期処理
					protected override void initialize()
					{
						// 常に通常が最初
						m_bSelect	= false;

						// Starts on animation 0 with the current EXP offset, which is 0 unless
						// SetExpRate already ran.
						setBoardColor();

						pause();			// 止める
						// Looping is turned off and playback is paused, so the frame chosen in
						// setBoardColor stays put.
						setLoop( false );	// ループしない
					}


					//!	ボード色設定
					private void setBoardColor()
					{
						// Animation 1 is the selected color and animation 0 the normal color. The
						// EXP offset is then added to the frame that the animation starts on.
						if( m_bSelect )
						{
							// 選択色
							playAnimation( 1 );
						}
						else
						{
							// 通常色
							playAnimation( 0 );
						}


						// EXP動的色
						setFrame( getFrame() + m_iExpRate );
						// Paused again after the frame change. For example, a rate of 40 holds the
						// frame at getFrame() + 40.
						pause();			// 止める
					}
				}

				//!	スキルボード
				protected class SkillBoardTask : StatusBaseTask
				{
					//!	CTR
					public SkillBoardTask()
					{
					}


					//!	設定
					public void SetData( string name, int iLv, int iSpeed, string description )
					{
						// The name goes to slot 10 and the description to slot 11.
						setText( 10, name, 0 );

						// A positive speed shows "Lv" with the level in slot 12. Zero or a
						// negative speed leaves the slot empty.
						if( iSpeed > 0 )
						{
							setText( 12, "Lv" + iLv.ToString(), 0 );
						}
						else
						{
							// ダッシュすると、Lv表示非表示
							setText( 12, string.Empty, 0 );
						}

						// The speed is also used directly as the animation frame, and playback is
						// paused to hold it.
						setFrame( iSpeed );
						pause();

						setText( 11, description, 0 );
					}
				}

				//!	親密度ボード
				protected class AffectionBoardTask : StatusBaseTask
				{
					//! CTR
					public AffectionBoardTask()
					{
					}


					//!	設定
					public void SetData( int iCurrent, string str )
					{
						// Current value in slot 1 and the condition text in slot 2.
						setText( 1, iCurrent.ToString(), 0 );

						setText( 2, str, 0 );
					}

					//! 加算値設定
					public void SetAddValue( string value )
					{
						// Slot 3 holds the added value. Any text is accepted, and an empty string
						// clears it.
						setText( 3, value, 0 );
					}


					//!	初期処理
					protected override void initialize()
					{
						// 加算値は始めは空
						SetAddValue( string.Empty );
					}
				}

				//!	編成ボード
				protected class PartyStatusTask : StatusBaseTask
				{
					//! CTR
					public PartyStatusTask()
					{
					}


					//!	設定
					public void SetStatus( int iPartyNo, int iHp, int iAtk )
					{
						// Message 60 is a format string that takes the party number. HP and attack
						// go to slots 1 and 2.
						setText( 3, string.Format( getMessage( 60 ), iPartyNo ), 0 );
						setText( 1, iHp.ToString(), 0 );
						setText( 2, iAtk.ToString(), 0 );
					}
				}

				//!	キャラアイコンアクセサリ
				protected class CharaIconAccessoryTask : StatusBaseTask
				{
					/// <summary>
					/// Set only by CopyNewIcon, so that method must run before initialize and
					/// ShowNewIcon.
					/// </summary>
					private MenuBaseTask.MenuPartTask	m_NewIconTask;


					//!	constructor
					public CharaIconAccessoryTask()
					{
					}


					//! NEWアイコンコピー
					public void CopyNewIcon( MenuBaseTask.MenuPartTask original )
					{
						// Builds a copy of the given part on this board's layer, parented to part
						// 0 at zero offset, and adds it as a child task.
						m_NewIconTask	= new MenuBaseTask.MenuPartTask();
						m_NewIconTask.Copy( original, getGameObject().layer );
						m_NewIconTask.SetParentGameObject( getPartGameObject( 0 ), Vector3.zero );
						addTask( m_NewIconTask );		// 移動するので
						m_NewIconTask.Initialize();
					}


					//! トーンダウン設定
					public void SetToneDown( bool bFlag )
					{
						// Part 2 is the tone-down overlay, and activating it turns the tone-down
						// on.
						getPartGameObject( 2 ).SetActive( bFlag );
					}

					//! NEWアイコン表示
					public void ShowNewIcon( bool bFlag )
					{
						// Only toggles the copy's game object. Its looping animation keeps its
						// state.
						m_NewIconTask.SetActiveGameObject( bFlag );
					}

					//!	Lvテキスト設定
					public void SetLvText( string str )
					{
						// Slot 1 holds the Lv text.
						setText( 1, str, 0 );
					}


					//!    初期処理
					protected override void initialize()
					{
						// 始めはLv表示を非表示にしておく
						setText( 1, string.Empty, 0 );

						// NEWアイコン
						m_NewIconTask.PlayAnimation();
						// The NEW animation starts looping but hidden, so ShowNewIcon only has to
						// toggle it on.
						m_NewIconTask.SetAnimationLoop( true );
						// Needs CopyNewIcon to have run before initialize.
						m_NewIconTask.SetActiveGameObject( false );


						// トーンダウンは始めは非表示
						getPartGameObject( 2 ).SetActive( false );
					}
				}

				//!	レアリティアイコン
				protected class RarityIconTask : StatusBaseTask
				{
					//!	constructor
					public RarityIconTask()
					{
					}


					//! レアリティ設定
					public void SetRarity( Define.ERarity rarity )
					{
						// Maps each rarity to an animation number: XR 0, UR 1, SR 2, R 3, HR 4 and
						// RP 6. Any other value plays 5.
						switch( rarity )
						{
						case Define.ERarity.XR:
							playAnimation( 0 );
							break;
						case Define.ERarity.UR:
							playAnimation( 1 );
							break;
						case Define.ERarity.SR:
							playAnimation( 2 );
							break;

						case Define.ERarity.RP:		// RP
							playAnimation( 6 );
							break;

						case Define.ERarity.R:
							playAnimation( 3 );
							break;
						case Define.ERarity.HR:
							playAnimation( 4 );
							break;
						default:
							playAnimation( 5 );
							break;
						}
					}
				}

				//!	アイテムアイコン
				protected class ItemIconTask : StatusBaseTask
				{
					/// <summary>
					/// Values are numbered from 0 in declaration order, so CHARA is 6 and SetIcon
					/// compares the int it receives against these.
					/// </summary>
					private enum EIcon
					{
						NONE = 0,		// 使われないはず
						MAGIC_STONE,	// 精霊石
						COIN,			// コイン
						GOLD_KEY,
						SILVER_KEY,
						BRONZE_KEY,
						CHARA,			// タマシード
					}


					//!	constructor
					public ItemIconTask()
					{
					}


					//! アイコン設定
					public void SetIcon( int iIconNo )
					{
						// CHARA maps to frame 0, MAGIC_STONE 1, COIN 2, GOLD_KEY 3 and SILVER_KEY
						// 4. NONE, BRONZE_KEY and any other number map to 5.
						int	iFrame;
						switch( iIconNo )
						{
						case (int)EIcon.CHARA:
							iFrame	= 0;
							break;
						case (int)EIcon.MAGIC_STONE:
							iFrame	= 1;
							break;
						case (int)EIcon.COIN:
							iFrame	= 2;
							break;
						case (int)EIcon.GOLD_KEY:
							iFrame	= 3;
							break;
						case (int)EIcon.SILVER_KEY:
							iFrame	= 4;
							break;
						default:
							iFrame	= 5;
							break;
						}

						// The chosen number is passed to playAnimation.
						playAnimation( iFrame );
					}
				}

				//! 属性アイコン
				protected class AttributeIconTask : StatusBaseTask
				{
					//!	constructor
					public AttributeIconTask()
					{
					}


					//! アニメーション再生
					public void SetAttribute( int iAttribute )
					{
						// The int is cast to the enum. FIRE plays 0, WIND 1, WATER 2 and HOLY 3,
						// and any other value plays 4.
						switch( (Define.EAttribute)iAttribute )
						{
						case Define.EAttribute.FIRE:
							PlayAnimation( 0 );
							break;

						case Define.EAttribute.WATER:
							PlayAnimation( 2 );
							break;

						case Define.EAttribute.WIND:
							PlayAnimation( 1 );
							break;

						case Define.EAttribute.HOLY:
							PlayAnimation( 3 );
							break;

						default:
							PlayAnimation( 4 );
							break;
						}
					}
				}
			}

			//! キャラSタスク
			protected abstract class CharaSBaseTask : MenuCharaSBaseTask, IButton
			{
				//!	ID
				private int		m_iId;
				/// <summary>
				/// Read once in initialize. If it stays null, lateExec never fires.
				/// </summary>
				private System.Action	m_LongTapCallback;
				//! ボタン有効
				private bool			m_bEnable	= true;


				//!	constructor
				public CharaSBaseTask( int iId )
				{
					// The ID selects which resource is loaded, through getLoadDataIndex.
					m_iId	= iId;

					// かならずnullにしておく
					m_LongTapCallback	= null;
				}


				//!	ID取得
				public int GetId()
				{
					// Plain accessor for the constructor ID.
					return m_iId;
				}


				//! ゲームオブジェクト取得
				public GameObject GetGameObject()
				{
					// Public wrapper over the protected getGameObject.
					return getGameObject();
				}


				//! ボタン有効
				public void Enable()
				{
					// Unlike CharaIconBaseTask, there is no stored initial copy; the flag starts
					// true and changes at once.
					m_bEnable	= true;
				}

				//! ボタン無効
				public void Disable()
				{
					// While false, lateExec skips the long-press callback.
					m_bEnable	= false;
				}

				
				//!    親ゲームオブジェクト設定
				public new void SetParentGameObject( GameObject parentGameObject )
				{
					// まずZ座標を設定してから、親ゲームオブジェクト設定（生成しなおし）
					Vector3	v	= getPosition();
					// Z is zeroed before reparenting, because the base call rebuilds the object
					// from this position.
					v.z			= 0f;
					setPosition( v );

					// `new` hides the base method. The Z reset therefore runs only when the call
					// is made through this type, not through a base-type reference.
					base.SetParentGameObject( parentGameObject );
				}


				//!    クリーンアップ
				protected override void cleanUp()
				{
					// Destroys the character's game object on cleanup.
					UnityEngine.Object.Destroy( getGameObject() );
				}


				//!	初期処理
				protected override void initialize()
				{
					// 基底クラスの処理
					base.initialize();

					// レイヤー
					setMidLayer();

					// 長押しコールバック
					m_LongTapCallback	= getLongTapCallback();
				}

				//!    主処理直後
				protected sealed override void lateExec()
				{
					// Unlike the icon version, there is no activeInHierarchy check: only the
					// enable flag, the callback and the long-touch bounding box are tested.
					if(( m_bEnable )
					&& ( m_LongTapCallback != null )
					&& ( IsLongTouchBoundingBox() == true ))
					{
						// 長押しコールバック
						m_LongTapCallback();

						// The menu sound plays after each callback that fires.
						playSE( 101 );	// メニューSE
					}
				}


				//! データ読み込み番号取得
				protected override int getLoadDataIndex()
				{
					// The constructor ID is the resource index.
					return m_iId;
				}


				//! 長押しコールバック
				protected virtual System.Action getLongTapCallback()
				{
					// The default null turns off long-press handling.
					return null;
				}
			}

			//! 出撃確認タスク
			protected abstract class QuestCheckTask : Task
			{
				/// <summary>
				/// The quest being checked. It is handed unchanged to m_TransitionCallback once
				/// every check passes.
				/// </summary>
				private SQuestData	m_Data;
				/// <summary>
				/// Called once from the END check, just before m_Step becomes END.
				/// </summary>
				private System.Action< SQuestData >	m_TransitionCallback;

				//! 購入予定のアイテム
				private Network.SItemData			m_ItemData;

				//! 読み込み中のタスク
				private Task						m_Task;

				/// <summary>
				/// Outer state: CHECK runs checks, WINDOW waits for a window callback, TASK_WAIT
				/// polls a purchase task, and END finishes the task.
				/// </summary>
				private EStep		m_Step;
				/// <summary>
				/// Inner position within the check chain. It only moves forward, and initialize
				/// resets it to CAPACITY.
				/// </summary>
				private ECheck		m_Check;


				//!    継続判定
				public override bool IsEnd()
				{
					// The task stays alive until some path sets m_Step to END.
					return m_Step == EStep.END;
				}


				//!    window開く
				protected void openWindow( string title, string body )
				{
					// This overload closes with closeWindow, which ends the whole check without
					// moving on to later checks.
					openWindow( title, body, closeWindow );
				}
				//! window開く
				protected void openWindow( string title, string body, System.Action closeFunction )
				{
					// Sets up a partial black fade on the top layer behind the window, then fades
					// out, opens the window and disables the menu buttons.
					App.Control.SetFadeData( SpriteStudio.Define.TopLayer, -2f * SpriteStudio.Define.ObjectSpace, 0.6f );
					App.Control.FadeOut( Color.black, 0.2f );

					App.MenuCommonControl.OpenWindow( title, body, closeFunction );
					Control.DisableButton();

					// Leaving CHECK makes the while loop in check() stop, so exec waits in WINDOW
					// until a close callback runs.
					m_Step	= EStep.WINDOW;
				}

				//! window閉じる
				protected void closeWindow()
				{
					// Undoes openWindow's fade and button lock. Setting END makes IsEnd true, so
					// the quest is not started on this path.
					App.Control.FadeIn( Color.black, 0.2f );

					Control.EnableButton();

					m_Step	= EStep.END;
				}

				//!    選択window開く
				protected void openSelectWindow( string title, string body, System.Action< bool > closeCallback )
				{
					App.Control.SetFadeData( SpriteStudio.Define.TopLayer, -2f * SpriteStudio.Define.ObjectSpace, 0.6f );
					App.Control.FadeOut( Color.black, 0.2f );

					App.MenuCommonControl.OpenSelectWindow( title, body, closeCallback );
					Control.DisableButton();

					// Same fade, button lock and WINDOW step as openWindow. The callback gets true
					// or false from the player's choice.
					m_Step	= EStep.WINDOW;
				}


				//!	通信要求
				protected abstract void requestCommunication( Network.ObjBase obj );


				//!	CTR
				public QuestCheckTask( SQuestData data, System.Action< SQuestData > transitionCallback )
				{
					// Both values are kept for the END check, which passes m_Data to the callback.
					m_Data					= data;
					m_TransitionCallback	= transitionCallback;
				}


				//!	初期処理
				protected override void initialize()
				{
					// Every run starts at the first check, CAPACITY.
					m_Step	= EStep.CHECK;
					m_Check	= ECheck.CAPACITY;
				}


				//!	主処理
				protected override void exec()
				{
					switch( m_Step )
					{
					case EStep.CHECK:
						// check() runs during the exec call where the step is CHECK, and keeps
						// going until a window opens or END is reached.
						check();
						break;

					case EStep.WINDOW:
						// window
						break;

					case EStep.TASK_WAIT:
						// Polls the purchase task each frame. When it ends, the check closes
						// instead of starting over, so passing checks after a purchase needs a new
						// QuestCheckTask.
						if( m_Task.IsEnd() )
						{
							closeWindow();
						}
						break;
					}
				}


				//!	判定
				protected virtual void check()
				{
					// Loops through passing checks within a single exec call. Any failing check
					// opens a window that sets WINDOW and stops the loop.
					while( m_Step == EStep.CHECK )
					{
						switch( m_Check )
						{
						case ECheck.CAPACITY:
							// Fails only when the owned count is strictly above capacity; being
							// exactly at capacity passes.
							if( getTemporaryData().PossesionChara > getTemporaryData().CapacityPossesionChara )
							{
								// 所持数オーバー
								openWindow( getMessage( 28 ), getMessage( 29 ), closeCapacityOver );
							}
							else
							{
								m_Check	= ECheck.MAX_AP;
							}
							break;

						case ECheck.MAX_AP:
							// If the quest costs more AP than the maximum, no recovery can help,
							// so a plain window ends the check.
							if( getTemporaryData().MaxAp < m_Data.dayData.data.use_ap )
							{
								// 消費APが超えた
								openWindow( getMessage( 16 ), getMessage( 17 ) );
							}
							else
							{
								m_Check	= ECheck.ITEM;
							}
							break;

						case ECheck.ITEM:
							// 持ち数が足りない
							if(( m_Data.dayData.data.item != null )
							&& ( m_Data.dayData.data.item.type == /*ObjectData.EType.ITEM*/1 )
							&& ( Utility.ConvDBObjectType( m_Data.dayData.data.item.obj_id ) == /*ObjectData.EType.PIECE*/2 ))
							{
								// Linear search of the my-page item list for the first entry with
								// this ID. It stays null when the player has none.
								int	iItemId	= Utility.ConvDBObjectId( m_Data.dayData.data.item.obj_id );

								Network.SMypageData		myPageData	= getTemporaryData().GetMyPageData();
								Network.SItemData?		item		= null;

								int	iNumTotalItem	= myPageData.item_list.Length;
								for( int i = 0; i < iNumTotalItem; i++ )
								{
									if( myPageData.item_list[ i ].item_id == iItemId )
									{
										item	= myPageData.item_list[ i ];
										break;
									}
								}

								// 持っていないもしくは要求値より少ない
								bool	bRequire	= false;
								// An item is only buyable if the player already has an entry for
								// it. For example, a missing item is required but not buyable, so
								// only the plain window opens.
								bool	bBuyable	= false;
								if( item == null )
								{
									bRequire	= true;
								}
								else
								{
									// For example, needing 3 and owning 1 sets bRequire, while
									// owning 3 or more passes.
									if( item.Value.num < m_Data.dayData.data.item.value )
									{
										bRequire	= true;
									}

									if( item.Value.is_buyable == true )
									{
										bBuyable	= true;
									}
								}

								if( bRequire )
								{
									// 購入対象かどうか
									if( bBuyable )
									{
										// Kept so closeItemWindow and updateItem know which item
										// to buy and credit.
										m_ItemData	= item.Value;
										openSelectWindow( getMessage( 18 ), string.Format( getMessage( 31 ), App.Control.GetDBMessage( 9, iItemId ) ), closeItemWindow );
									}
									else
									{
										// A plain window with closeWindow ends the check when the
										// item cannot be bought.
										openWindow( getMessage( 18 ), string.Format( getMessage( 19 ), App.Control.GetDBMessage( 9, iItemId ) ) );
									}
								}
								else
								{
									// Enough items on hand, so the chain moves to the stone check.
									m_Check	= ECheck.STONE;
								}
							}
							else
							{
								m_Check	= ECheck.STONE;
							}
							break;

						case ECheck.STONE:
							// 精霊石が足りない
							if(( m_Data.dayData.data.item != null )
							&& ( m_Data.dayData.data.item.type == /*ObjectData.EType.ITEM*/1 )
							&& ( Utility.ConvDBObjectType( m_Data.dayData.data.item.obj_id ) == /*ObjectData.EType.STONE*/4 )
							&& ( getTemporaryData().MagicStone < m_Data.dayData.data.item.value ))
							{
								openSelectWindow( App.Control.GetCommonMessage( 8 ), App.Control.GetCommonMessage( 9 ), closeMagicStoneWindow );
							}
							else
							{
								m_Check	= ECheck.COIN;
							}
							break;

						case ECheck.COIN:
							// コインが足りない
							if(( m_Data.dayData.data.item != null )
							&& ( m_Data.dayData.data.item.type == /*ObjectData.EType.ITEM*/1 )
							&& ( Utility.ConvDBObjectType( m_Data.dayData.data.item.obj_id ) == /*ObjectData.EType.COIN*/3 )
							&& ( getTemporaryData().Coin < m_Data.dayData.data.item.value ))
							{
								openSelectWindow( getMessage( 20 ), getMessage( 21 ), closeCoinWindow );
							}
							else
							{
								m_Check	= ECheck.AP;
							}
							break;

						case ECheck.AP:
							// AP回復
							if( getTemporaryData().Ap < m_Data.dayData.data.use_ap )
							{
								// Message 23 is formatted with the AP price and the current stone
								// count, for the recovery prompt.
								openSelectWindow( getMessage( 22 ), string.Format( getMessage( 23 ), getTemporaryData().ApPrice, getTemporaryData().MagicStone ), closeApWindow );
							}
							else
							{
								m_Check	= ECheck.END;
							}
							break;

						case ECheck.END:
							// チェックが全て終わった
							m_TransitionCallback( m_Data );		// 遷移
							m_Step	= EStep.END;				// 終了
							break;
						}
					}
				}


				//!	キャラメニューへ
				private void closeCapacityOver()
				{
					// Fades back in and switches to the character menu, ending the check without
					// starting the quest.
					App.Control.FadeIn( Color.black, 0.2f );
					Control.ChangeMenu( EMenu.CHARA );

					m_Step	= EStep.END;
				}

				//!	アイテム購入へ
				private void closeItemWindow( bool bSelect )
				{
					if( bSelect )
					{
						// Starts the item purchase task with updateItem as the result handler.
						// exec polls it in TASK_WAIT.
						m_Task	= MenuCommonControl.CreatePurchaseItemTask( m_ItemData.item_id, m_ItemData.pic_id, updateItem );

						addTask( m_Task );						// タスク
						m_Step	= EStep.TASK_WAIT;
					}
					else
					{
						// Declining the purchase ends the check.
						closeWindow();
					}
				}
				//! アイテム更新
				private void updateItem( int iNumItem, int iNumStone )
				{
					// Credits the bought items and replaces the stone count with the total
					// returned, then refreshes the stone display.
					getTemporaryData().AddItem( m_ItemData.item_id, iNumItem );
					getTemporaryData().MagicStone	= iNumStone;

					Control.UpdateMagicStone();
				}

				//!    精霊石購入
				private void closeMagicStoneWindow( bool bSelect )
				{
					if( bSelect )
					{
						// The purchase task gets the current stone count, and updateMagicStone
						// receives the new total.
						m_Task	= App.MenuCommonControl.CreatePurchaseMagicStoneTask( getTemporaryData().MagicStone, updateMagicStone );

						addTask( m_Task );						// タスク
						m_Step	= EStep.TASK_WAIT;
					}
					else
					{
						// Declining ends the check.
						closeWindow();
					}
				}
				//!    コイン更新
				private void updateCoin( int iTotalCoin, int iTotalStone )
				{
					// Both totals replace the stored values, not add to them, and each display is
					// refreshed after its value changes.
					getTemporaryData().Coin	= iTotalCoin;

					Control.UpdateCoin();


					getTemporaryData().MagicStone	= iTotalStone;

					Control.UpdateMagicStone();
				}
				//!    精霊石更新
				private void updateMagicStone( int iNum )
				{
					// Replaces the stored stone count with the new total and refreshes the
					// display.
					getTemporaryData().MagicStone	= iNum;

					Control.UpdateMagicStone();
				}

				//! コイン購入
				private void closeCoinWindow( bool bSelect )
				{
					if( bSelect )
					{
						// Coin purchase task with updateCoin as its result handler. exec polls it
						// in TASK_WAIT.
						m_Task	= MenuCommonControl.CreatePurchaseCoinTask( updateCoin );

						addTask( m_Task );						// タスク
						m_Step	= EStep.TASK_WAIT;
					}
					else
					{
						// Declining ends the check.
						closeWindow();
					}
				}

				//!	AP回復
				private void closeApWindow( bool bSelect )
				{
					if( bSelect )
					{
						// AP回復要求
						if( getTemporaryData().MagicStone < getTemporaryData().ApPrice )
						{
							openSelectWindow( App.Control.GetCommonMessage( 8 ), App.Control.GetCommonMessage( 9 ), closeMagicStoneWindow );
						}
						else
						{
							// Sends the AP recovery request. m_Step stays WINDOW until
							// successRecoveryAp's window closes through updateAp.
							requestCommunication( new Communication( successRecoveryAp ) );
						}
					}
					else
					{
						// Declining ends the check.
						closeWindow();
					}
				}

				//!    AP回復
				private void successRecoveryAp( Network.User.SRecoverApResult data )
				{
					// Applies the server's AP and stone counts and zeroes both recovery timers
					// before showing the result window.
					Data	temp	= getTemporaryData();
					temp.Ap					= data.ap;
					temp.RecoveryAp			= new System.TimeSpan( 0, 0, 0 );
					temp.FullRecoveryAp		= new System.TimeSpan( 0, 0, 0 );
					temp.MagicStone			= data.stone_num;

					// This window closes through updateAp, which refreshes the displays and then
					// ends the check.
					App.MenuCommonControl.OpenWindow( getMessage( 24 ), getMessage( 25 ), updateAp );

					playSE( 105, 1f );	// メニューSE
					// Buttons stay locked until updateAp calls closeWindow.
					Control.DisableButton();
				}

				//! AP更新
				private void updateAp()
				{
					// Refreshes the AP and stone displays, then ends the check through
					// closeWindow.
					Control.UpdateAp();
					Control.UpdateMagicStone();

					closeWindow();
				}


				/// <summary>
				/// Outer step of QuestCheckTask, driven by exec.
				/// </summary>
				private enum EStep
				{
					CHECK,
					WINDOW,
					TASK_WAIT,
					END,
				}

				/// <summary>
				/// Order of the check chain. Each passing check moves m_Check one value forward.
				/// </summary>
				private enum ECheck
				{
					CAPACITY,
					MAX_AP,
					ITEM,
					STONE,
					COIN,
					AP,
					END,
				}


				/// <summary>
				/// A recover-AP request whose only addition is forwarding its typed response to a
				/// callback.
				/// </summary>
				private class Communication : Network.User.ReqRecoverAp
				{
					private System.Action< Network.User.SRecoverApResult >		m_Callback;

					//!	CTR
					public Communication( System.Action< Network.User.SRecoverApResult > callback )
					{
						// Stored for success, which calls it without a null check.
						m_Callback	= callback;
					}


					//!	成功
					protected override void success()
					{
						// Reads the response as SRecoverApResult and passes it to the callback
						// given to the constructor.
						m_Callback( GetResponseData< Network.User.SRecoverApResult >() );
					}
				}
			}
		}
	}
}
