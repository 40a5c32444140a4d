/*
 * Runs the My Page friend screen: MenuFriend starts a friend-top request and loads DB message set
 * 6, then hands the response to a FrameTask. The FrameTask shows the player's own panel and four
 * tabs for friends, sent requests, received requests and search. Nested tasks reach the live
 * MenuFriend only through the static Control class, which initialize binds and onDestroy clears,
 * so Control's forwarding calls work only between those two points. Per-user buttons confirm in a
 * select window, send a request, and then report through Control.RemoveUser and Control.AddUser,
 * which fan out to every tab. Control also holds the chosen sort type, which every sort window and
 * character icon reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace App
{
	namespace MyPage
	{
		/// <summary>
		/// Menu object for the friend screen. getReady starts the network request and message load,
		/// isReady reports whether either is still pending, preparation passes the response to the
		/// FrameTask, and cleanUp tears the tabs down.
		/// </summary>
		public class MenuFriend : MenuBaseObj
		{
			// 制御.
			private static class Control
			{
				static Control()
				{
				}

				/// <summary>
				/// Called with this from initialize and with null from onDestroy; a later
				/// MenuFriend replaces the binding.
				/// </summary>
				public static void SetInstance( MenuFriend instance )
				{
					s_m_Instance = instance;
				}

				/// <summary>
				/// Lets nested tasks start network requests through the menu; the result is
				/// whatever MenuFriend.RequestCommunication returns, typed as T.
				/// </summary>
				public static T RequestCommunication<T>( T obj ) where T : Network.ObjBase
				{
					return s_m_Instance.RequestCommunication<T>( obj );
				}

				/// <summary>
				/// Enables the shared My Page frame buttons and this screen's own buttons together;
				/// DisableButton is its mirror, and callers pair the two around every modal step.
				/// </summary>
				public static void EnableButton()
				{
					MyPage.Control.EnableFrameButton();
					s_m_Instance.EnableButton();
				}

				public static void DisableButton()
				{
					MyPage.Control.DisableFrameButton();
					s_m_Instance.DisableButton();
				}

				/// <summary>
				/// Used by character icons on cleanup to give back the resource they loaded.
				/// </summary>
				public static void ReleaseResource( ResourceDefine.ECategory category, int iIndex )
				{
					s_m_Instance.ReleaseResource( category, iIndex );
				}

				/// <summary>
				/// Entry point for user-list changes made by panel buttons; the call goes through
				/// MenuFriend and FrameTask to TabTask, which updates every tab.
				/// </summary>
				public static void RemoveUser( string userId )
				{
					s_m_Instance.RemoveUser( userId );
				}

				public static void AddUser( Network.Friend.UserData userData )
				{
					s_m_Instance.AddUser( userData );
				}

				/// <summary>
				/// Switches every character icon, in the tabs and in the user panel, to show level;
				/// ShowIconRarity switches them to rarity text.
				/// </summary>
				public static void ShowIconLevel()
				{
					s_m_Instance.ShowIconLevel();
				}

				public static void ShowIconRarity()
				{
					s_m_Instance.ShowIconRarity();
				}

				/// <summary>
				/// Read by SortWindowTask.initialize and CharaIconTask.initialize, so newly created
				/// windows and icons follow the last applied sort.
				/// </summary>
				public static MenuFriend.ESortType GetSortType()
				{
					return s_m_SortType;
				}

				/// <summary>
				/// Written by the friend and request tabs only after a changed sort has been
				/// applied to their panels.
				/// </summary>
				public static void SetSortType( MenuFriend.ESortType sortType )
				{
					s_m_SortType = sortType;
				}

				// メンバ変数.
				private static MenuFriend s_m_Instance = null;
				/// <summary>
				/// Static, so the value outlives each MenuFriend instance; it starts at ORDER.
				/// </summary>
				private static MenuFriend.ESortType s_m_SortType = MenuFriend.ESortType.ORDER;
			}
			// 制御.
			
			private FrameTask m_FrameTask = null;
			/// <summary>
			/// Holds the friend-top request started in getReady; preparation reads its SFriendTop
			/// response.
			/// </summary>
			private Network.ObjBase m_NetworkObj = null;

			// ローカル.
			private enum ESortType
			{
				ORDER = 0,
				LOGIN,
				USER_LEVEL,
				ATTRIBUTE,
				RARITY,
				LEVEL,

				/// <summary>
				/// Count of sort kinds, 6; it sizes the sort window's loops and part table.
				/// </summary>
				TOTAL
			}
			// ローカル.

			public MenuFriend()
			{
			}

			/// <summary>
			/// Public wrapper so that Control can reach the protected requestCommunication of the
			/// base class.
			/// </summary>
			public T RequestCommunication<T>( T obj ) where T : Network.ObjBase
			{
				return requestCommunication<T>( obj );
			}

			public void ReleaseResource( ResourceDefine.ECategory category, int iIndex )
			{
				releaseResource( category, iIndex );
			}

			/// <summary>
			/// Forwarded down to the FrameTask, then to TabTask; m_FrameTask exists only after
			/// initialize.
			/// </summary>
			public void RemoveUser( string userId )
			{
				m_FrameTask.RemoveUser( userId );
			}

			public void AddUser( Network.Friend.UserData userData )
			{
				m_FrameTask.AddUser( userData );
			}

			public void ShowIconLevel()
			{
				m_FrameTask.ShowIconLevel();
			}

			public void ShowIconRarity()
			{
				m_FrameTask.ShowIconRarity();
			}

			protected override string getObjName()
			{
				return( "MenuFriend" );
			}

			/// <summary>
			/// Binds Control first so the nested tasks can reach this object. It then creates the
			/// FrameTask that owns all the screen content.
			/// </summary>
			protected override void initialize()
			{
				Control.SetInstance( this );

				m_FrameTask = addMenuTask<FrameTask>( new FrameTask() );
			}

			protected override void onDestroy()
			{
				// Unbinds Control; any forwarding call after this would dereference null.
				Control.SetInstance( null );
			}

			/// <summary>
			/// Returns true while the DB messages are still loading or the friend-top request has
			/// not ended, and false only when both are finished.
			/// </summary>
			protected override bool isReady()
			{
				if( true == isLoadingDBMessage() )
				{
					return( true );
				}
				return( false == m_NetworkObj.IsEnd() );
			}

			protected override void getReady()
			{
				// Starts the friend-top request. Message set 6 is loaded because skill names are
				// later read with getDBMessage(6, skill_id).
				m_NetworkObj = requestCommunication<Network.Friend.ReqFriendTop>( new Network.Friend.ReqFriendTop() );

				loadDBMessage( 6 );
			}

			protected override void preparation()
			{
				// Reads the response as SFriendTop and stores it in the FrameTask; the tabs are
				// filled from it in FrameTask.startUp.
				m_FrameTask.SetData( m_NetworkObj.GetResponseData<Network.Friend.SFriendTop>() );
			}

			protected override void cleanUp()
			{
				// Removes the user panel's icon and every tab panel.
				m_FrameTask.CleanUp();
			}

			// フレームタスク.
			private class FrameTask : MenuTask
			{
				// 制御.
				private enum EStep
				{
					/// <summary>
					/// IDLE while the tabs are usable, COMMENT_EDIT while the user panel has its
					/// comment keyboard open.
					/// </summary>
					IDLE,
					COMMENT_EDIT
				}
				/// <summary>
				/// exec switches this between the two states by polling
				/// UserPanelTask.IsCommentEdit.
				/// </summary>
				private EStep m_Step = EStep.IDLE;
				// 制御.

				// タブタスク.
				private enum ETabType
				{
					FRIEND,
					REQUEST,
					ACCEPT,
					SEARCH,

					TOTAL
				}
				// タブタスク.
				
				// メンバ変数.
				private Network.Friend.SFriendTop m_Data = null;
				/// <summary>
				/// Assigned in createContentTask for animation index 0, not in initialize.
				/// initialize dereferences it, so content task 0 must already exist.
				/// </summary>
				private UserPanelTask m_UserPanelTask = null;
				/// <summary>
				/// Created in initialize and filled with the four tabs, indexed by ETabType.
				/// </summary>
				private TabTask m_TabTask = null;
				// メンバ変数.

				// プロパティ.
				public void SetData( Network.Friend.SFriendTop data )
				{
					// Set by MenuFriend.preparation and read in startUp. A null value here would
					// fail in startUp.
					m_Data = data;
				}
				// プロパティ.

				// メソッド.
				public void RemoveUser( string userId )
				{
					// Removal is passed to every tab, because the same user can appear in several
					// lists.
					m_TabTask.RemoveUser( userId );
				}

				public void AddUser( Network.Friend.UserData userData )
				{
					m_TabTask.AddUser( userData );
				}

				/// <summary>
				/// Changes both the tab panels and the user panel, so every icon on screen shows
				/// the same kind of label.
				/// </summary>
				public void ShowIconLevel()
				{
					m_TabTask.ShowIconLevel();
					m_UserPanelTask.ShowLevel();
				}

				public void ShowIconRarity()
				{
					m_TabTask.ShowIconRarity();
					m_UserPanelTask.ShowRarity();
				}

				/// <summary>
				/// Removes the user panel's icon, then the panels of every tab.
				/// </summary>
				public void CleanUp()
				{
					m_UserPanelTask.CleanUp();
					m_TabTask.CleanUp();
				}
				// メソッド.
				
				protected override void initialize()
				{
					// Content task 0 is the UserPanelTask from createContentTask. Its layer is
					// reused for every button copied below, so all of them draw on the same layer.
					MenuBaseTask.MenuPartTask bg = getContentTask( 0 );
					int iLayer = bg.GetGameObject().layer;

					// Content 13 becomes the comment button. It is reparented into part 1 of the
					// user panel and given to the panel, which polls it for taps.
					ButtonTask friendThanks = (ButtonTask)getContentTask( 13 );
					friendThanks.SetParentGameObject( bg.GetPartGameObject( 1 ), Vector3.zero );
					m_UserPanelTask.SetCommentButton( friendThanks );

					// A single sort window (content 9), with content 10 as its cursor, is shared
					// by the friend and request tabs, so both read the same selection.
					SortWindowTask window = (SortWindowTask)getContentTask( 9 );
					window.SetCursor( getContentTask( 10 ) );

					// Content indices 2, 14, 3 and 4 are cast to the tab types that
					// createContentTask builds for them; the two switch statements must change
					// together.
					FriendTabTask friend = (FriendTabTask)getContentTask( 2 );
					// The friend tab gets its own sort button copied from the common template. It
					// is added as a task and initialized before SetParts reparents it.
					MenuBaseTask.CommonSortButtonTask sortButton = addButtonTask<MenuBaseTask.CommonSortButtonTask>( new MenuBaseTask.CommonSortButtonTask() );
					App.MenuCommonControl.CopySortButton( sortButton, iLayer );
					addTask( sortButton );
					sortButton.Initialize();
					// Contents 7 and 8 are passed as the templates that the friend tab copies into
					// per-user cancel and break buttons.
					friend.SetParts(
						sortButton,
						window,
						getContentTask( 7 ),
						getContentTask( 8 )
					);

					// The request tab gets a second copy of the sort button but shares the sort
					// window, and it uses content 7 as its cancel-button template.
					RequestTabTask request = (RequestTabTask)getContentTask( 14 );
					sortButton = addButtonTask<MenuBaseTask.CommonSortButtonTask>( new MenuBaseTask.CommonSortButtonTask() );
					App.MenuCommonControl.CopySortButton( sortButton, iLayer );
					addTask( sortButton );
					sortButton.Initialize();
					request.SetParts(
						sortButton,
						window,
						getContentTask( 7 )
					);

					// The received tab has no sort button; content 5 is its template for per-user
					// accept buttons.
					AcceptTabTask accept = (AcceptTabTask)getContentTask( 3 );
					accept.SetParts(
						getContentTask( 5 )
					);

					// The search tab gets an orange common button, used to start the search.
					SearchTabTask search = (SearchTabTask)getContentTask( 4 );
					MenuBaseTask.CommonButtonTask searchButton = addButtonTask<MenuBaseTask.CommonButtonTask>( new MenuBaseTask.CommonButtonTask() );
					App.MenuCommonControl.CopyButton( searchButton, iLayer, ECommonButtonType.ORANGE );
					addTask( searchButton );
					searchButton.Initialize();
					// The search result panel may need any of the four actions, so it gets all
					// four templates: cancel (7), break (8), accept (5) and request (6).
					search.SetParts(
						searchButton,
						getContentTask( 7 ),
						getContentTask( 8 ),
						getContentTask( 5 ),
						getContentTask( 6 )
					);
					// Hidden until the search tab becomes active; SearchTabTask.active shows it
					// again.
					searchButton.SetActiveGameObject( false );

					// Tabs are stored at their ETabType index, which TabTask.AddUser and lateExec
					// rely on when they cast them.
					m_TabTask = addTask<TabTask>( new TabTask() );
					m_TabTask.Add( (int)ETabType.FRIEND, friend );
					m_TabTask.Add( (int)ETabType.REQUEST, request );
					m_TabTask.Add( (int)ETabType.ACCEPT, accept );
					m_TabTask.Add( (int)ETabType.SEARCH, search );

					// Content 12 supplies the background parts and scroll bounds, and content 11
					// is the panel template copied for every list row.
					m_TabTask.InitPanel( getContentTask( 12 ), getContentTask( 11 ) );
				}

				/// <summary>
				/// Fills the tabs and the user panel from m_Data, so SetData must have run.
				/// </summary>
				protected override void startUp()
				{
					((FriendTabTask)getContentTask( 2 )).SetData( m_Data.friend_info );
					((RequestTabTask)getContentTask( 14 )).SetData( m_Data.friend_info );
					((AcceptTabTask)getContentTask( 3 )).SetData( m_Data.receive_info );

					// Builds the player's own panel data. The skill name comes from DB message set
					// 6, and the rarity label is message 220 plus the rarity converted by
					// networkIdToAppId.
					SData data = new SData( m_Data.my_data, getDBMessage( 6, m_Data.my_data.chara.skill_id ) );
					// The constructor leaves rarity empty, so it is set here before SetData uses
					// it for the icon.
					data.rarity = getMessage( 220 + MenuObj.networkIdToAppId( m_Data.my_data.chara.rarity ) );
					// Message 120 is used as a format string with the login count as its argument.
					data.login = string.Format( getMessage( 120 ), m_Data.my_data.login_num );
					m_UserPanelTask.SetData( data );

					// The screen opens on the received tab when new_receive_flg is set, and on the
					// friend tab otherwise.
					if( true == m_Data.new_receive_flg )
					{
						m_TabTask.StartUp( (int)ETabType.ACCEPT ); // 受理中を表示
					}
					else
					{
						m_TabTask.StartUp( (int)ETabType.FRIEND ); // 友達を表示
					}

					// Resets FriendApplication in the shared temporary data to 0 when the screen
					// starts.
					MenuBaseObj.getTemporaryData().FriendApplication = 0;

					m_Step = EStep.IDLE;
				}

				/// <summary>
				/// Follows the user panel's edit state. While the keyboard is open, this frame's
				/// buttons are disabled and the tab tasks are put to sleep. When editing ends, the
				/// tabs wake before the buttons are re-enabled.
				/// </summary>
				protected override void exec()
				{
					switch( m_Step )
					{
					case EStep.IDLE:
						// Polled every frame; the UserPanelTask moves into COMMENT_EDIT by itself
						// when its comment button or part 11 is tapped.
						if( true == m_UserPanelTask.IsCommentEdit() )
						{
							DisableButton();
							m_TabTask.Sleep();

							m_Step = EStep.COMMENT_EDIT;
						}
						break;
					case EStep.COMMENT_EDIT:
						// Leaving COMMENT_EDIT includes moving to WAIT, so the tabs wake as soon
						// as the comment request has been sent.
						if( false == m_UserPanelTask.IsCommentEdit() )
						{
							m_TabTask.WakeUp();

							EnableButton();

							m_Step = EStep.IDLE;
						}
						break;
					}
				}

				protected override int getLoadDataIndex()
				{
					return( 23 );
				}

				/// <summary>
				/// Maps animation indices of the loaded layout to task types; any index not listed
				/// falls back to the base task. initialize casts indices 2, 3, 4, 9, 13 and 14 back
				/// to these types.
				/// </summary>
				protected override SpriteStudio.CombineTask.ContentTask createContentTask( int iAnimationIndex )
				{
					switch( iAnimationIndex )
					{
					// Kept in a field as well as returned, because the frame drives the user panel
					// directly.
					case 0:
						m_UserPanelTask = new UserPanelTask();
						return( m_UserPanelTask );
					case 13:
						return( addButtonTask<ButtonTask>( new ButtonTask() ) );
					case 2:
						return( addButtonTask<FriendTabTask>( new FriendTabTask() ) );
					case 14:
						return( addButtonTask<RequestTabTask>( new RequestTabTask() ) );
					case 3:
						return( addButtonTask<AcceptTabTask>( new AcceptTabTask() ) );
					case 4:
						return( addButtonTask<SearchTabTask>( new SearchTabTask() ) );
					case 9:
						return( new SortWindowTask() );
					// Indices 5–8 and 11 are plain template parts. Other tasks copy them and do
					// not drive them directly.
					case 5:
					case 6:
					case 7:
					case 8:
					case 11:
						return( new MenuBaseTask.OriginalPartTask() );
					}
					return base.createContentTask( iAnimationIndex );
				}

				/// <summary>
				/// Only the user panel is toggled here; the tabs show and hide through their own
				/// Active and Idle.
				/// </summary>
				protected override void show( bool bFlag )
				{
					m_UserPanelTask.SetActiveGameObject( bFlag );
				}

				/// <summary>
				/// Button enabling reaches the tabs only; the user panel's comment button is
				/// controlled by its own state.
				/// </summary>
				protected override void enableButton()
				{
					m_TabTask.EnableButton();
				}

				protected override void disableButton()
				{
					m_TabTask.DisableButton();
				}

				// ローカル.
				private struct SData
				{
					/// <summary>
					/// Copies the display fields from a BaseUser. login and rarity start empty,
					/// bNear starts true and bFriend false. Callers overwrite them as needed:
					/// startUp sets login and rarity, and TabBaseTask.addPanel sets all four.
					/// </summary>
					public SData( Network.Friend.BaseUser data, string skillName )
					{
						name = data.nickname;
						iLevel = data.lv;
						id = data.user_id;
						login = string.Empty;
						comment = data.comment;
						iCharaUniqueId = data.chara.chara_id;
						iCharaId = data.chara.pic_id;
						iCharaLevel = data.chara.lv;
						iHp = data.chara.hp;
						iAtk = data.chara.atk;
						skill = skillName;
						bNear = true;
						bFriend = false;
						rarity = string.Empty;
					}

					public string name;
					public int iLevel;
					public string id;
					public string login;
					public string comment;
					public int iCharaUniqueId;
					public int iCharaId;
					public int iCharaLevel;
					public int iHp;
					public int iAtk;
					public string skill;
					/// <summary>
					/// true places the character icon on the near layer, false on the mid layer
					/// (see CharaIconTask.setLayer).
					/// </summary>
					public bool bNear;
					/// <summary>
					/// When true, the panel passes id to the icon as the friend id for
					/// ShowCharaDetail; when false it passes null.
					/// </summary>
					public bool bFriend;
					public string rarity;
				}
				// ローカル.
				
				// ボタンタスク.
				private class ButtonTask : MenuBaseTask.ButtonBaseTask
				{
					/// <summary>
					/// Plays animation 0 on push and 1 on release, with part 0 as the hit area;
					/// ButtonBaseTask in FriendPanelTask reuses these.
					/// </summary>
					protected override int getPushAnimation()
					{
						return( 0 );
					}
					
					protected override int getReleaseAnimation()
					{
						return( 1 );
					}

					protected override int getButtonPartNo()
					{
						return( 0 );
					}
				}
				// ボタンタスク.
				
				// ソートウィンドウタスク.
				private class SortWindowTask : MenuBaseTask.MenuPartTask
				{
					/// <summary>
					/// IDLE means hidden. FRAME_IN and FRAME_OUT wait for the open and close
					/// animations, and ACTIVE waits for a tap.
					/// </summary>
					private enum EStep
					{
						IDLE,
						FRAME_IN,
						ACTIVE,
						FRAME_OUT
					}

					private EStep m_Step = EStep.IDLE;
					/// <summary>
					/// The option currently chosen; initialize copies it from Control and a tap on
					/// an option changes it.
					/// </summary>
					private ESortType m_Select = ESortType.ORDER;
					/// <summary>
					/// Copy of m_Select taken in Active, so IsChange reports whether this opening
					/// picked a different sort.
					/// </summary>
					private ESortType m_OldSelect = ESortType.ORDER;

					private MenuBaseTask.MenuPartTask m_Cursor = null;
					/// <summary>
					/// Cursor part for each sort kind: 4 + 2 × value, so ORDER maps to part 4 and
					/// LEVEL to part 14.
					/// </summary>
					private int[] m_aPartIndex = null;

					public SortWindowTask()
					{
					}

					/// <summary>
					/// Wakes the slept window, plays open animation 0, and records the selection so
					/// a later change can be detected.
					/// </summary>
					public void Active()
					{
						WakeUp();
						playAnimation( 0 );

						m_Step = EStep.FRAME_IN;
						m_OldSelect = m_Select;
					}

					/// <summary>
					/// True only after the close animation has finished and the window has gone
					/// back to sleep; the tabs wait on this.
					/// </summary>
					public bool IsClose()
					{
						return( EStep.IDLE == m_Step );
					}

					public bool IsChange()
					{
						return( m_Select != m_OldSelect );
					}

					/// <summary>
					/// For example, RARITY (4) gives message 126, the same text written into that
					/// option's label in initialize.
					/// </summary>
					public string GetSortText()
					{
						return( getMessage( 122 + (int)m_Select ) );
					}

					public ESortType GetSortType()
					{
						return( m_Select );
					}

					/// <summary>
					/// Sets the cursor and places it on part 5 right away; initialize moves it to
					/// the selected option's part.
					/// </summary>
					public void SetCursor( MenuBaseTask.MenuPartTask cursor )
					{
						m_Cursor = cursor;
						setCursor( 5 );
					}

					/// <summary>
					/// Writes the option labels to parts 5, 7, …, 15 with messages 122–127, then
					/// sleeps the window until Active.
					/// </summary>
					protected override void initialize()
					{
						base.initialize();

						for( int i = 0; i < (int)ESortType.TOTAL; i++ )
						{
							setText( 5 + (i * 2), getMessage( 122 + i ), 0 );
						}

						Sleep();
						m_Step = EStep.IDLE;

						// Starts from the shared sort type, so reopening the screen shows the last
						// applied choice.
						m_Select = Control.GetSortType();

						m_aPartIndex = new int[(int)ESortType.TOTAL];
						for( int i = 0; i < (int)ESortType.TOTAL; i++ )
						{
							m_aPartIndex[i] = 4 + (i * 2);
						}

						// For example, a stored LEVEL (5) puts the cursor on part 14.
						setCursor( m_aPartIndex[(int)m_Select] );
					}

					protected override void exec()
					{
						switch( m_Step )
						{
						// ACTIVE is entered only once the open animation has stopped, so taps
						// during the animation are ignored.
						case EStep.FRAME_IN:
							if( true == isPlaying() )
							{
								break;
							}
							m_Step = EStep.ACTIVE;
							break;
						// A tap on an option selects it. A tap anywhere else closes the window and
						// keeps the current selection.
						case EStep.ACTIVE:
							bool bSelect = false;
							for( int i = 0, iLength = m_aPartIndex.Length; i < iLength; i++ )
							{
								if( true == IsTapPart( m_aPartIndex[i] ) )
								{
									m_Select = (ESortType)i;
									setCursor( m_aPartIndex[i] );
									bSelect = true;
									break;
								}
							}
							// Reached only when no option was hit; the window closes anyway on any
							// tap.
							if( false == bSelect && true == isPushKey( EInputKey.TAP ) )
							{
								bSelect = true;
							}

							// Plays the select sound and close animation 1, then waits in
							// FRAME_OUT.
							if( true == bSelect )
							{
								playSE( 101 );
								playAnimation( 1 );
								m_Step = EStep.FRAME_OUT;
							}
							break;
						// After the close animation, the window sleeps and returns to IDLE, which
						// makes IsClose true.
						case EStep.FRAME_OUT:
							if( true == isPlaying() )
							{
								break;
							}
							Sleep();
							m_Step = EStep.IDLE;
							break;
						}
					}

					/// <summary>
					/// Moves the cursor by reparenting it under the option's part, at zero offset.
					/// </summary>
					private void setCursor( int iIndex )
					{
						m_Cursor.SetParentGameObject( getPartGameObject( iIndex ), Vector3.zero );
					}
				}
				// ソートウィンドウタスク.
				
				// パネル基礎タスク.
				private abstract class PanelBaseTask : MenuBaseTask.MenuPartTask
				{
					// キャラタスク.
					private class CharaIconTask : MenuBaseObj.MenuTask.CharaIconBaseTask
					{
						/// <summary>
						/// Holds everything needed for both label modes and for the detail view.
						/// friendId is passed on to ShowCharaDetail on long tap, and bNearLayer
						/// picks the drawing layer.
						/// </summary>
						public CharaIconTask( int iCharaId, int iUniqueId, string rarity, int iLevel, string friendId, bool bNearLayer ) : base( iCharaId )
						{
							m_iUniqueId = iUniqueId;
							m_Rarity = rarity;
							m_iLevel = iLevel;
							m_FriendId = friendId;
							m_bNearLayer = bNearLayer;
						}

						/// <summary>
						/// Shows the stored character level through setLv.
						/// </summary>
						public void ShowLevel()
						{
							setLv( m_iLevel );
						}

						/// <summary>
						/// Puts the rarity text into the same label that ShowLevel uses, through
						/// setLvText.
						/// </summary>
						public void ShowRarity()
						{
							setLvText( m_Rarity );
						}

						/// <summary>
						/// Stores the visible-area bounds and disables long tap; exec re-enables it
						/// only for presses inside those bounds.
						/// </summary>
						public void SetBounds( Vector3[] avBounds )
						{
							m_avBounds = avBounds;
							DisableLongTap();
						}

						/// <summary>
						/// Picks the first label from the shared sort: LEVEL shows level, and every
						/// other sort shows rarity. This matches what the tabs switch to after
						/// sorting.
						/// </summary>
						protected override void initialize()
						{
							base.initialize();

							if( ESortType.LEVEL == Control.GetSortType() )
							{
								ShowLevel();
							}
							else
							{
								ShowRarity();
							}
							Enable();
						}

						protected override void exec()
						{
							// Only icons given bounds manage long tap here; the user panel icon
							// never receives bounds, so this block is skipped for it.
							if( null != m_avBounds )
							{
								// A new touch inside the bounds enables long tap, while the icon
								// is enabled. This keeps presses outside the list area from
								// opening details.
								if( true == App.Control.IsPushKey( EInputKey.TOUCH ) )
								{
									if( true == IsEnable() )
									{
										Vector2 push = getPushWorldPosition();
										if( true == isContains( m_avBounds, push ) )
										{ // 枠指定があれば枠内かチェック.
											EnableLongTap();
										}
									}
								}
								else if( true == App.Control.IsReleaseKey( EInputKey.TOUCH ) )
								{
									// Releasing the touch disables long tap again, so each press
									// is checked separately.
									DisableLongTap();
								}
							}
						}

						/// <summary>
						/// Destroys the icon object and gives back its resource through Control,
						/// which needs a bound MenuFriend.
						/// </summary>
						protected override void cleanUp()
						{
							UnityEngine.Object.Destroy( this.getGameObject() );

							Control.ReleaseResource( GetLoadDataCategory(), GetId() );
						}

						/// <summary>
						/// Chooses the layer from bNearLayer: search results pass true, list panels
						/// false.
						/// </summary>
						protected override void setLayer()
						{
							if( true == m_bNearLayer )
							{
								setNearLayer();
							}
							else
							{
								setMidLayer();
							}
						}

						/// <summary>
						/// A long tap calls showDetail, which opens the detail view with the friend
						/// id, the unique id and the loaded id.
						/// </summary>
						protected override Action getLongTapCallback()
						{
							return( showDetail );
						}

						private void showDetail()
						{
							MyPage.Control.ShowCharaDetail( m_FriendId, m_iUniqueId, GetId() );
						}

						private int m_iUniqueId = 0;
						private string m_Rarity = null;
						private int m_iLevel = 0;
						private string m_FriendId = null;
						private bool m_bNearLayer = false;
						private Vector3[] m_avBounds = null;
					}
					// キャラタスク.
				
					protected abstract GameObject getIconPartGameObject();
					/// <summary>
					/// Each subclass maps the fields to its own layout's part numbers: the user
					/// panel uses parts 3–10, the friend panel parts 5–12.
					/// </summary>
					protected abstract int getNamePartNo();
					protected abstract int getLevelPartNo();
					protected abstract int getIdPartNo();
					protected abstract int getLoginPartNo();
					protected abstract int getCommentPartNo();
					protected abstract int getHpPartNo();
					protected abstract int getAtkPartNo();
					protected abstract int geSkillPartNo();

					/// <summary>
					/// Stores the data, creates the character icon under the icon part, and writes
					/// each text field.
					/// </summary>
					public void SetData( SData data )
					{
						m_Data = data;

						// The friend id is given only when bFriend is true. Otherwise null is
						// passed.
						m_CharaIconTask = addTask<CharaIconTask>( new CharaIconTask( m_Data.iCharaId, m_Data.iCharaUniqueId, m_Data.rarity, m_Data.iCharaLevel, m_Data.bFriend ? m_Data.id : null, m_Data.bNear ) );
						m_CharaIconTask.SetParentGameObject( getIconPartGameObject(), Vector3.zero );
						
						setText( getNamePartNo(), m_Data.name, 0 );
						// The level label is prefixed with "Lv"; for example, level 35 becomes
						// "Lv35".
						setText( getLevelPartNo(), "Lv" + m_Data.iLevel.ToString(), 0 );
						setText( getIdPartNo(), m_Data.id, 0 );
						setText( getLoginPartNo(), m_Data.login, 0 );
						setText( getCommentPartNo(), m_Data.comment, 0 );
						setText( getHpPartNo(), m_Data.iHp.ToString(), 0 );
						setText( getAtkPartNo(), m_Data.iAtk.ToString(), 0 );
						setText( geSkillPartNo(), m_Data.skill, 0 );
					}

					/// <summary>
					/// The null check is needed because the icon exists only after SetData and is
					/// cleared by removeCharaIcon.
					/// </summary>
					public void EnableButton()
					{
						if( null != m_CharaIconTask )
						{
							m_CharaIconTask.Enable();
						}
						enableButton();
					}

					public void DisableButton()
					{
						if( null != m_CharaIconTask )
						{
							m_CharaIconTask.Disable();
						}
						disableButton();
					}

					/// <summary>
					/// Does nothing before SetData; once the icon exists, the call goes straight to
					/// it.
					/// </summary>
					public void ShowLevel()
					{
						if( null == m_CharaIconTask )
						{
							return;
						}
						m_CharaIconTask.ShowLevel();
					}

					public void ShowRarity()
					{
						if( null == m_CharaIconTask )
						{
							return;
						}
						m_CharaIconTask.ShowRarity();
					}
				
					/// <summary>
					/// SData is a struct, so this returns a copy; any change must be written back
					/// with updateData.
					/// </summary>
					protected SData getData()
					{
						return( m_Data );
					}

					/// <summary>
					/// Used by the user panel after a comment change, so later getData calls see
					/// the new comment.
					/// </summary>
					protected void updateData( SData data )
					{
						m_Data = data;
					}

					/// <summary>
					/// Removes the icon task and clears the reference, so the null-guarded methods
					/// above become no-ops.
					/// </summary>
					protected void removeCharaIcon()
					{
						this.removeTask( m_CharaIconTask );
						m_CharaIconTask = null;
					}

					/// <summary>
					/// Ignored when no icon exists, so FriendPanelTask.SetBounds must run after
					/// SetData; addPanel keeps that order.
					/// </summary>
					protected void setBounds( Vector3[] avBounds )
					{
						if( null == m_CharaIconTask )
						{
							return;
						}
						m_CharaIconTask.SetBounds( avBounds );
					}
				
					/// <summary>
					/// Removes the icon first, then destroys this panel's object.
					/// </summary>
					protected override void cleanUp()
					{
						removeCharaIcon();

						UnityEngine.Object.Destroy( getGameObject() );
					}

					protected virtual void enableButton()
					{
					}

					protected virtual void disableButton()
					{
					}

					/// <summary>
					/// Wraps the shared point-in-polygon test so the nested icon class can call it.
					/// </summary>
					private static bool isContains( Vector3[] avPoint, Vector3 vPoint )
					{
						return( MenuObj.isContainsPoint( avPoint, vPoint ) );
					}

					private SData m_Data;
					private CharaIconTask m_CharaIconTask = null;
				}
				// パネル基礎タスク.

				// ユーザーパネルタスク.
				private class UserPanelTask : PanelBaseTask
				{
					// 通信.
					private class Communication : Network.User.ReqSetComment
					{
						/// <summary>
						/// Subclass of the set-comment request that passes the SCommentResult to a
						/// callback when the request succeeds.
						/// </summary>
						public Communication( Action<Network.User.SCommentResult> callback, string comment ) : base( comment )
						{
							m_Callback = callback;
						}

						/// <summary>
						/// The callback runs only from successFunc.
						/// </summary>
						protected override void successFunc()
						{
							m_Callback.Invoke( this.GetResponseData<Network.User.SCommentResult> () );
						}
						
						private Action<Network.User.SCommentResult> m_Callback = null;
					}
					// 通信.

					// 制御.
					private enum EStep
					{
						/// <summary>
						/// IDLE waits for a tap, COMMENT_EDIT has the keyboard open, and WAIT waits
						/// for the server reply or the result window.
						/// </summary>
						IDLE,
						COMMENT_EDIT,
						WAIT
					}

					private EStep m_Step = EStep.IDLE;
					// 制御.

					private const int c_m_iMaxCommentLength = 20;
					/// <summary>
					/// Set from FrameTask.initialize; exec reads IsTap on it in IDLE, so it must be
					/// set before the panel runs.
					/// </summary>
					private ButtonTask m_CommentButtonTask = null;
					/// <summary>
					/// The open keyboard; it is valid only in COMMENT_EDIT.
					/// </summary>
					private TouchScreenKeyboard m_Keyboard = null;

					public void SetCommentButton( ButtonTask commentButtonTask )
					{
						m_CommentButtonTask = commentButtonTask;
					}

					/// <summary>
					/// FrameTask.exec polls this. WAIT returns false, so the frame treats editing
					/// as finished once the request has been sent.
					/// </summary>
					public bool IsCommentEdit()
					{
						return( EStep.COMMENT_EDIT == m_Step );
					}

					/// <summary>
					/// Only the icon is removed here; the panel object itself is not destroyed.
					/// </summary>
					public void CleanUp()
					{
						removeCharaIcon();
					}

					/// <summary>
					/// Called on start-up so that a new session begins in IDLE.
					/// </summary>
					public override void StartUp()
					{
						m_Step = EStep.IDLE;
					}

					/// <summary>
					/// Editing can start from the comment button or from a tap on part 11; only the
					/// part-11 path plays the sound itself.
					/// </summary>
					protected override void exec()
					{
						switch( m_Step )
						{
						case EStep.IDLE:
							// Opens an ASCII keyboard with the current comment and disables
							// buttons across the screen through Control.
							if( true == m_CommentButtonTask.IsTap() )
							{
								m_Keyboard = TouchScreenKeyboard.Open( getData().comment, TouchScreenKeyboardType.ASCIICapable );
								m_Step = EStep.COMMENT_EDIT;
								Control.DisableButton();
							}
							else if( true == IsTapPart( 11 ) )
							{
								playSE( 101 );
								m_Keyboard = TouchScreenKeyboard.Open( getData().comment, TouchScreenKeyboardType.ASCIICapable );
								m_Step = EStep.COMMENT_EDIT;
								Control.DisableButton();
							}
							break;
						case EStep.COMMENT_EDIT:
							// When the keyboard is done, the comment button is reset, and a
							// request is sent only if the text changed.
							if( true == m_Keyboard.done )
							{
								m_CommentButtonTask.Reset();

								SData data = getData();

								// Unchanged text sends nothing and re-enables buttons at once.
								if( m_Keyboard.text != data.comment )
								{
									data.comment = m_Keyboard.text;
									// Empty input is replaced with message 128 before sending.
									// Clearing the comment therefore sends that default text, not
									// "".
									if( data.comment.Length <= 0 )
									{ // 入力がない場合は「ひとこと」を表示.
										data.comment = getMessage( 128 );
									}
									// editEnd is the callback. Until it runs, the panel stays in
									// WAIT, and buttons stay disabled.
									Control.RequestCommunication( new Communication(
										editEnd,
										data.comment
									) );

									m_Step = EStep.WAIT;
								}
								else
								{
									Control.EnableButton();

									m_Step = EStep.IDLE;
								}
							}
							else if( true == m_Keyboard.wasCanceled )
							{
								m_CommentButtonTask.Reset();

								Control.EnableButton();

								m_Step = EStep.IDLE;
							}
							else if( c_m_iMaxCommentLength < m_Keyboard.text.Length )
							{
								// Typing past 20 characters cuts the keyboard text back to its
								// first 20 characters each frame; for example, 23 characters
								// become 20.
								m_Keyboard.text = m_Keyboard.text.Substring( 0, c_m_iMaxCommentLength );
							}
							break;
						}
					}

					protected override GameObject getIconPartGameObject()
					{
						return( this.getPartGameObject( 2 ) );
					}
				
					protected override int getNamePartNo()
					{
						return( 4 );
					}

					protected override int getLevelPartNo()
					{
						return( 3 );
					}

					protected override int getIdPartNo()
					{
						return( 5 );
					}

					protected override int getLoginPartNo()
					{
						return( 6 );
					}

					protected override int getCommentPartNo()
					{
						return( 7 );
					}

					protected override int getHpPartNo()
					{
						return( 8 );
					}

					protected override int getAtkPartNo()
					{
						return( 9 );
					}

					protected override int geSkillPartNo()
					{
						return( 10 );
					}
					
					/// <summary>
					/// Shows the comment the server returned, whatever the result. Result 0 then
					/// opens a faded confirmation window whose close restores the buttons. Any
					/// other result restores them at once.
					/// </summary>
					private void editEnd( Network.User.SCommentResult result )
					{
						SData data = getData();
						// The server's new_comment replaces the local copy, so what is shown
						// matches the server.
						data.comment = result.new_comment;
						updateData( data );
						
						setText( getCommentPartNo(), data.comment, 0 );
						
						if( 0 == result.result )
						{ // 成功.
							App.Control.SetFadeData( SpriteStudio.Define.TopLayer, -2.0f * SpriteStudio.Define.ObjectSpace, 0.6f, false );
							App.Control.FadeOut( Color.black, 0.2f );
							App.MenuCommonControl.OpenWindow( getMessage( 132 ), getMessage( 133 ), closeWindow );
						}
						else
						{
							Control.EnableButton();
							m_Step = EStep.IDLE;
						}
					}
					
					/// <summary>
					/// Undoes the fade from editEnd and returns the panel to IDLE.
					/// </summary>
					private void closeWindow()
					{
						App.Control.FadeIn( Color.black, 0.2f );

						Control.EnableButton();
						m_Step = EStep.IDLE;
					}
				}
				// ユーザーパネルタスク.

				// フレンドパネルタスク.
				private class FriendPanelTask : PanelBaseTask
				{
					// ボタンベースタスク.
					private abstract class ButtonBaseTask : ButtonTask
					{
						// 制御.
						private enum EStep
						{
							/// <summary>
							/// WAIT covers an open select or message window, COMMUNICATION an
							/// outstanding request, and IDLE an unused button.
							/// </summary>
							WAIT,
							COMMUNICATION,
							IDLE
						}

						/// <summary>
						/// Starts in WAIT until initialize sets IDLE. IsActive is true in every
						/// state but IDLE, and FriendPanelTask.exec waits on it.
						/// </summary>
						private EStep m_Step = EStep.WAIT;
						// 制御.

						private Network.ObjBase m_NetworkObj = null;
						/// <summary>
						/// The id and name come from the panel's SData; the name is formatted into
						/// the window text.
						/// </summary>
						private string m_UserId = null;
						private string m_UserName = null;
						private Vector3[] m_avBounds = null;
						private Network.Friend.UserData m_UserData = null;
						/// <summary>
						/// Kept after communicationEnd so that closeWindow can correct the lists
						/// for the error that was shown.
						/// </summary>
						private Network.Friend.SRequestResult.EResult m_CommunicationResult;

						public ButtonBaseTask( string userId, string userName, Network.Friend.UserData userData )
						{
							m_UserId = userId;
							m_UserName = userName;
							m_UserData = userData;
						}

						/// <summary>
						/// Fades the screen, lets the subclass reset its own state, then opens the
						/// first confirmation.
						/// </summary>
						public void Active()
						{
							App.Control.SetFadeData( SpriteStudio.Define.TopLayer, -2.0f * SpriteStudio.Define.ObjectSpace, 0.6f, false );
							App.Control.FadeOut( Color.black, 0.2f );

							active();

							confirm();
						}

						public void SetBounds( Vector3[] avBounds )
						{
							m_avBounds = avBounds;
						}

						public bool IsActive()
						{
							return( EStep.IDLE != m_Step );
						}

						protected string getUserId()
						{
							return( m_UserId );
						}

						protected string getUserName()
						{
							return( m_UserName );
						}

						protected Network.Friend.UserData getUserData()
						{
							return( m_UserData );
						}

						protected override void initialize()
						{
							base.initialize();
						
							m_Step = EStep.IDLE;
						}

						/// <summary>
						/// While a request is outstanding, it is polled and base.exec is skipped,
						/// so the button does not react to touches.
						/// </summary>
						protected override void exec()
						{
							switch( m_Step )
							{
							case EStep.COMMUNICATION:
								if( true == m_NetworkObj.IsEnd() )
								{
									communicationEnd();
								}
								break;
							default:
								base.exec();
								break;
							}
						}

						/// <summary>
						/// A touch counts only when the key is pressed, inside the list bounds, and
						/// inside this part. A button scrolled out of the visible list therefore
						/// cannot be pressed.
						/// </summary>
						protected override bool isTouchPart( int iIndex )
						{
							if( false == isPressKey( EInputKey.TOUCH ) )
							{
								return( false );
							}
							
							Vector2 push = getPushWorldPosition();
							if( false == isContainsPoint( m_avBounds, push ) )
							{
								return( false );
							}
							
							return( isContainsPoint( GetWorldBounds( iIndex ), push ) );
						}

						/// <summary>
						/// Hook called once per activation, before the first confirmation.
						/// </summary>
						protected virtual void active()
						{
						}

						/// <summary>
						/// Hook called when the user answers No; isFlowEnd then decides what
						/// happens next.
						/// </summary>
						protected virtual void cancel()
						{
						}

						/// <summary>
						/// When this returns false after a No, the confirmation opens again instead
						/// of ending.
						/// </summary>
						protected virtual bool isFlowEnd()
						{
							return( true );
						}

						/// <summary>
						/// Picks different messages when the friend limit error comes from
						/// accepting instead of requesting.
						/// </summary>
						protected virtual bool isAcceptButton()
						{
							return( false );
						}

						/// <summary>
						/// Opens a yes/no window with the subclass's title and body;
						/// closeSelectWindow receives the answer.
						/// </summary>
						private void confirm()
						{
							App.MenuCommonControl.OpenSelectWindow( getWindowTitle(), getWindowBody(), closeSelectWindow );

							m_Step = EStep.WAIT;
						}

						/// <summary>
						/// Sends the subclass's request and waits in COMMUNICATION, where exec
						/// polls it each frame.
						/// </summary>
						private void communication()
						{
							m_NetworkObj = Control.RequestCommunication<Network.ObjBase>( createCommunicationObj() );
							
							m_Step = EStep.COMMUNICATION;
						}

						/// <summary>
						/// Undoes the fade from Active and ends the flow; FriendPanelTask sees
						/// IsActive turn false.
						/// </summary>
						private void idle()
						{
							App.Control.FadeIn( Color.black, 0.2f );
						
							m_Step = EStep.IDLE;
						}

						/// <summary>
						/// Four known error codes open a message window and wait for closeWindow.
						/// Every other result counts as success: success() runs and the flow ends.
						/// </summary>
						private void communicationEnd()
						{
							Network.Friend.SRequestResult result = m_NetworkObj.GetResponseData<Network.Friend.SRequestResult>();

							m_CommunicationResult = ( Network.Friend.SRequestResult.EResult )result.result;
							string title, body;
							switch( m_CommunicationResult )
							{
							// For example, an accept button that hits the friend limit shows
							// messages 144 and 145, while every other button shows 151 and 152.
							case Network.Friend.SRequestResult.EResult.ERR_OVER_FRIEND_NUM: // 友達上限オーバー.
								if( true == isAcceptButton() )
								{
									title = getMessage( 144 );
									body = getMessage( 145 );
								}
								else
								{
									title = getMessage( 151 );
									body = getMessage( 152 );
								}
								break;
							// The body is message 153 formatted with the other user's name.
							case Network.Friend.SRequestResult.EResult.ERR_OVER_RECEIVE_NUM: // 申請数上限オーバー.
								title = getMessage( 151 );
								body = string.Format( getMessage( 153 ), m_UserName );
								break;
							case Network.Friend.SRequestResult.EResult.ERR_TARGET_REQ_CANCEL: // 先方申請キャンセル済み.
								title = getMessage( 144 );
								body = getMessage( 146 );
								break;
							// The other user has already approved; closeWindow then moves the user
							// into the friend list.
							case Network.Friend.SRequestResult.EResult.ERR_TARGET_REQ_APPROVE: // 先方承認済み.
								title = getMessage( 138 );
								body = getMessage( 139 );
								break;
							default:
								success();
								idle();
								return;
							}
							
							// The flow stays in WAIT until the message window closes.
							App.MenuCommonControl.OpenWindow( title, body, closeWindow );
							
							m_Step = EStep.WAIT;
						}
						
						/// <summary>
						/// Yes sends the request. No calls cancel and then either ends the flow or
						/// asks again.
						/// </summary>
						private void closeSelectWindow( bool bSelect )
						{
							if( true == bSelect )
							{
								communication();
							}
							else
							{
								cancel();
								if( true == isFlowEnd() )
								{
									idle();
								}
								else
								{
									confirm();
								}
							}
						}

						/// <summary>
						/// Ends the flow, then corrects the lists for errors that mean they are out
						/// of date.
						/// </summary>
						private void closeWindow()
						{
							idle();

							switch( m_CommunicationResult )
							{
							// The other side cancelled, so the user is removed from every tab.
							case Network.Friend.SRequestResult.EResult.ERR_TARGET_REQ_CANCEL:
								Control.RemoveUser( getUserId() );
								break;
							// The user is removed first and then added back with status ACCEPT, so
							// the friend tab picks them up and the request tab ignores them.
							case Network.Friend.SRequestResult.EResult.ERR_TARGET_REQ_APPROVE:
								Control.RemoveUser( getUserId() );
								Network.Friend.UserData userData = getUserData();
								userData.req_status = (int)Network.Friend.UserData.ERequestStatus.ACCEPT;
								Control.AddUser( userData );
								break;
							}
						}

						protected abstract string getWindowTitle();
						protected abstract string getWindowBody();
						protected abstract Network.ObjBase createCommunicationObj();
						protected abstract void success();
					}
					// ボタンベースタスク.
				
					// キャンセルボタンタスク.
					private class CancelButtonTask : ButtonBaseTask
					{
						/// <summary>
						/// Confirms with messages 136 and 137, sends ReqRequestCancel, and on
						/// success removes the user from every tab.
						/// </summary>
						public CancelButtonTask( string userId, string userName, Network.Friend.UserData userData ) : base( userId, userName, userData )
						{
						}

						protected override string getWindowTitle()
						{
							return( getMessage( 136 ) );
						}
						
						protected override string getWindowBody()
						{
							return( string.Format( getMessage( 137 ), getUserName() ) );
						}
						
						protected override Network.ObjBase createCommunicationObj()
						{
							return( new Network.Friend.ReqRequestCancel( getUserId() ) );
						}

						protected override void success()
						{
							Control.RemoveUser( getUserId() );
						}
					}
					// キャンセルボタンタスク.

					// ブレイクボタンタスク.
					private class BreakButtonTask : ButtonBaseTask
					{
						/// <summary>
						/// Confirms with messages 134 and 135, sends ReqRemoveFriend, and on
						/// success removes the user from every tab.
						/// </summary>
						public BreakButtonTask( string userId, string userName, Network.Friend.UserData userData ) : base( userId, userName, userData )
						{
						}

						protected override string getWindowTitle()
						{
							return( getMessage( 134 ) );
						}
						
						protected override string getWindowBody()
						{
							return( string.Format( getMessage( 135 ), getUserName() ) );
						}
						
						protected override Network.ObjBase createCommunicationObj()
						{
							return( new Network.Friend.ReqRemoveFriend( getUserId() ) );
						}

						protected override void success()
						{
							Control.RemoveUser( getUserId() );
						}
					}
					// ブレイクボタンタスク.
					
					// 承認ボタンタスク.
					private class AcceptButtonTask : ButtonBaseTask
					{
						/// <summary>
						/// Two-stage flow. ACCEPT asks whether to approve. A No there moves to
						/// DENIAL, and isFlowEnd is false in that state, so a second window asks
						/// whether to reject. A No there moves to END and ends the flow.
						/// </summary>
						private enum EStep
						{
							ACCEPT,
							DENIAL,
							END
						}

						/// <summary>
						/// Chooses the window texts and the request kind; a Yes in ACCEPT approves,
						/// a Yes in DENIAL rejects.
						/// </summary>
						private EStep m_Step = EStep.ACCEPT;

						public AcceptButtonTask( string userId, string userName, Network.Friend.UserData userData ) : base( userId ,userName, userData )
						{
						}

						/// <summary>
						/// Reset on every activation, so each press starts with the approve
						/// question.
						/// </summary>
						protected override void active()
						{
							m_Step = EStep.ACCEPT;
						}

						protected override void cancel()
						{
							switch( m_Step )
							{
							case EStep.ACCEPT:
								m_Step = EStep.DENIAL;
								break;
							case EStep.DENIAL:
								m_Step = EStep.END;
								break;
							}
						}

						/// <summary>
						/// False only in DENIAL, which is the one state where a No must lead to the
						/// reject question.
						/// </summary>
						protected override bool isFlowEnd()
						{
							return( EStep.DENIAL != m_Step );
						}

						protected override bool isAcceptButton()
						{
							return( true );
						}

						/// <summary>
						/// ACCEPT uses messages 140 and 141, and the reject stage uses 142 and 143.
						/// </summary>
						protected override string getWindowTitle()
						{
							if( EStep.ACCEPT == m_Step )
							{
								return( getMessage( 140 ) );
							}
							else
							{
								return( getMessage( 142 ) );
							}
						}
						
						protected override string getWindowBody()
						{
							if( EStep.ACCEPT == m_Step )
							{
								return( string.Format( getMessage( 141 ), getUserName() ) );
							}
							else
							{
								return( string.Format( getMessage( 143 ), getUserName() ) );
							}
						}
						
						protected override Network.ObjBase createCommunicationObj()
						{
							if( EStep.ACCEPT == m_Step )
							{
								return( new Network.Friend.ReqRequestApprove( getUserId() ) );
							}
							else
							{
								return( new Network.Friend.ReqRequestReject( getUserId() ) );
							}
						}
						
						/// <summary>
						/// Both approve and reject remove the user from every tab; only an approval
						/// adds them back as ACCEPT, so they appear as a friend.
						/// </summary>
						protected override void success()
						{
							Control.RemoveUser( getUserId() );
							if( EStep.ACCEPT == m_Step )
							{
								Network.Friend.UserData userData = getUserData();
								userData.req_status = (int)Network.Friend.UserData.ERequestStatus.ACCEPT;
								Control.AddUser( userData );
							}
						}
					}
					// 承認ボタンタスク.

					// 依頼ボタンタスク.
					private class RequestButtonTask : ButtonBaseTask
					{
						/// <summary>
						/// Confirms with messages 149 and 150 and sends ReqFriendRequest.
						/// </summary>
						public RequestButtonTask( string userId, string userName, Network.Friend.UserData userData ) : base( userId, userName, userData )
						{
						}
						
						protected override string getWindowTitle()
						{
							return( getMessage( 149 ) );
						}
						
						protected override string getWindowBody()
						{
							return( string.Format( getMessage( 150 ), getUserName() ) );
						}
						
						protected override Network.ObjBase createCommunicationObj()
						{
							return( new Network.Friend.ReqFriendRequest( getUserId() ) );
						}

						/// <summary>
						/// The user is re-added as PENDING, so the request tab lists them and the
						/// friend tab ignores them.
						/// </summary>
						protected override void success()
						{
							Control.RemoveUser( getUserId() );
							Network.Friend.UserData userData = getUserData();
							userData.req_status = (int)Network.Friend.UserData.ERequestStatus.PENDING;
							Control.AddUser( userData );
						}
					}
					// 依頼ボタンタスク.
				
					// 制御.
					private enum EButtonType
					{
						/// <summary>
						/// Slot indices in m_aButtonTask; a panel fills only the slots its Enable
						/// methods are called for.
						/// </summary>
						CANCEL,
						BREAK,
						ACCEPT,
						REQUEST,

						TOTAL
					}
					
					/// <summary>
					/// IDLE watches the buttons, and WAIT waits for the pressed button's flow to
					/// finish.
					/// </summary>
					private enum EStep
					{
						IDLE,
						WAIT
					}
					// 制御.

					private ButtonBaseTask[] m_aButtonTask = null;
					/// <summary>
					/// The button whose flow is running; it is only read in WAIT.
					/// </summary>
					private ButtonBaseTask m_ActiveButton = null;
					
					/// <summary>
					/// Set by addPanel to the list count at creation. compareOrder sorts by it, so
					/// ORDER restores the received order and breaks ties for the other sorts.
					/// </summary>
					private int m_iNo = 0;
					/// <summary>
					/// Source for the sort keys, the user id and the friend-or-not animation
					/// choice. The Get methods dereference it, so SetUserData must run first.
					/// </summary>
					private Network.Friend.UserData m_UserData = null;
					/// <summary>
					/// Visible-list bounds, handed to every action button and to the icon.
					/// </summary>
					private Vector3[] m_avBounds = null;

					private EStep m_Step = EStep.IDLE;

					// プロパティ.
					public int GetNo()
					{
						return( m_iNo );
					}

					public void SetNo( int iNo )
					{
						m_iNo = iNo;
					}
					
					/// <summary>
					/// Raw time_ago value, used only as a sort key; the text shown comes from
					/// getLastLogin.
					/// </summary>
					public int GetLogin()
					{
						return( m_UserData.time_ago );
					}

					public int GetUserLevel()
					{
						return( m_UserData.lv );
					}

					public int GetAttributel()
					{
						return( m_UserData.chara.attr_id );
					}

					public int GetRarity()
					{
						return( m_UserData.chara.rarity );
					}

					public int GetCharaLevel()
					{
						return( m_UserData.chara.lv );
					}

					public string GetUserId()
					{
						return( m_UserData.user_id );
					}

					public void SetUserData( Network.Friend.UserData userData )
					{
						m_UserData = userData;
					}
					// プロパティ.

					// メソッド.
					public void EnableCancelButton( MenuBaseTask.MenuPartTask cancelButton )
					{
						// Uses the panel's SData id and name. The template is copied onto this
						// panel's layer, parented under part 3, limited to the list bounds, and
						// then added and initialized. m_aButtonTask must already be allocated by
						// initialize.
						m_aButtonTask[(int)EButtonType.CANCEL] = new CancelButtonTask( getData().id, getData().name, m_UserData );
						m_aButtonTask[(int)EButtonType.CANCEL].Copy( cancelButton, getGameObject().layer );
						m_aButtonTask[(int)EButtonType.CANCEL].SetParentGameObject( getPartGameObject( 3 ), Vector3.zero );
						m_aButtonTask[(int)EButtonType.CANCEL].SetBounds( m_avBounds );
						addTask( m_aButtonTask[(int)EButtonType.CANCEL] );
						m_aButtonTask[(int)EButtonType.CANCEL].Initialize();
					}

					public void EnableBreakButton( MenuBaseTask.MenuPartTask breakButton )
					{
						m_aButtonTask[(int)EButtonType.BREAK] = new BreakButtonTask( getData().id, getData().name, m_UserData );
						m_aButtonTask[(int)EButtonType.BREAK].Copy( breakButton, getGameObject().layer );
						m_aButtonTask[(int)EButtonType.BREAK].SetParentGameObject( getPartGameObject( 3 ), Vector3.zero );
						m_aButtonTask[(int)EButtonType.BREAK].SetBounds( m_avBounds );
						addTask( m_aButtonTask[(int)EButtonType.BREAK] );
						m_aButtonTask[(int)EButtonType.BREAK].Initialize();
					}

					public void EnableAcceptButton( MenuBaseTask.MenuPartTask acceptButton )
					{
						m_aButtonTask[(int)EButtonType.ACCEPT] = new AcceptButtonTask( getData().id, getData().name, m_UserData );
						m_aButtonTask[(int)EButtonType.ACCEPT].Copy( acceptButton, getGameObject().layer );
						m_aButtonTask[(int)EButtonType.ACCEPT].SetParentGameObject( getPartGameObject( 3 ), Vector3.zero );
						m_aButtonTask[(int)EButtonType.ACCEPT].SetBounds( m_avBounds );
						addTask( m_aButtonTask[(int)EButtonType.ACCEPT] );
						m_aButtonTask[(int)EButtonType.ACCEPT].Initialize();
					}

					public void EnableRequestButton( MenuBaseTask.MenuPartTask requestButton )
					{
						m_aButtonTask[(int)EButtonType.REQUEST] = new RequestButtonTask( getData().id, getData().name, m_UserData );
						m_aButtonTask[(int)EButtonType.REQUEST].Copy( requestButton, getGameObject().layer );
						m_aButtonTask[(int)EButtonType.REQUEST].SetParentGameObject( getPartGameObject( 3 ), Vector3.zero );
						m_aButtonTask[(int)EButtonType.REQUEST].SetBounds( m_avBounds );
						addTask( m_aButtonTask[(int)EButtonType.REQUEST] );
						m_aButtonTask[(int)EButtonType.REQUEST].Initialize();
					}

					/// <summary>
					/// Friends (ACCEPT) play animation 0 and everyone else plays 1; the other
					/// animation pairs in FrameIn and FrameOut follow the same split.
					/// </summary>
					public void Idle()
					{
						if( (int)Network.Friend.UserData.ERequestStatus.ACCEPT == m_UserData.req_status )
						{ // フレンドなら.
							playAnimation( 0 );
						}
						else
						{
							playAnimation( 1 );
						}
					}

					/// <summary>
					/// Stores the bounds for later buttons and passes them to the icon; the icon
					/// accepts them only after SetData.
					/// </summary>
					public void SetBounds( Vector3[] avBounds )
					{
						m_avBounds = avBounds;
						setBounds( m_avBounds );
					}

					public override void StartUp()
					{
						m_Step = EStep.IDLE;
					}

					/// <summary>
					/// Friends play animation 2 and others 4; the tabs wait for these with
					/// isPlayingPanel.
					/// </summary>
					public override void FrameIn()
					{
						if( (int)Network.Friend.UserData.ERequestStatus.ACCEPT == m_UserData.req_status )
						{ // フレンドなら.
							playAnimation( 2 );
						}
						else
						{
							playAnimation( 4 );
						}
					}

					/// <summary>
					/// Friends play animation 3 and others 5.
					/// </summary>
					public override void FrameOut()
					{
						if( (int)Network.Friend.UserData.ERequestStatus.ACCEPT == m_UserData.req_status )
						{ // フレンドなら.
							playAnimation( 3 );
						}
						else
						{
							playAnimation( 5 );
						}
					}
					// メソッド.

					protected override void initialize()
					{
						// Allocates four empty slots; the null checks elsewhere skip buttons that
						// were never enabled.
						base.initialize();

						m_aButtonTask = new ButtonBaseTask[(int)EButtonType.TOTAL];
					}

					/// <summary>
					/// The first tapped button wins. All screen buttons are disabled while its
					/// confirmation and request run, and re-enabled once IsActive turns false.
					/// </summary>
					protected override void exec()
					{
						switch( m_Step )
						{
						case EStep.IDLE:
							foreach( ButtonBaseTask button in m_aButtonTask )
							{
								// Reset clears the tap so the button does not fire again the next
								// frame.
								if( null != button && true == button.IsTap() )
								{
									button.Reset();

									m_ActiveButton = button;
									Control.DisableButton();
									m_ActiveButton.Active();

									m_Step = EStep.WAIT;
									break;
								}
							}
							break;
						case EStep.WAIT:
							if( true == m_ActiveButton.IsActive() )
							{
								break;
							}
							Control.EnableButton();

							m_Step = EStep.IDLE;
							break;
						}
					}
				
					/// <summary>
					/// Skips empty slots; the icon is enabled separately in
					/// PanelBaseTask.EnableButton, which calls this.
					/// </summary>
					protected override void enableButton()
					{
						foreach( ButtonTask button in m_aButtonTask )
						{
							if( null == button )
							{
								continue;
							}
							button.Enable();
						}
					}
				
					protected override void disableButton()
					{
						foreach( ButtonTask button in m_aButtonTask )
						{
							if( null == button )
							{
								continue;
							}
							button.Disable();
						}
					}

					/// <summary>
					/// The friend panel's icon sits under part 4, and its text parts run from 5 to
					/// 12.
					/// </summary>
					protected override GameObject getIconPartGameObject()
					{
						return( getPartGameObject( 4 ) );
					}
				
					protected override int getNamePartNo()
					{
						return( 6 );
					}

					protected override int getLevelPartNo()
					{
						return( 5 );
					}

					protected override int getIdPartNo()
					{
						return( 7 );
					}

					protected override int getLoginPartNo()
					{
						return( 8 );
					}

					protected override int getCommentPartNo()
					{
						return( 9 );
					}

					protected override int getHpPartNo()
					{
						return( 10 );
					}

					protected override int getAtkPartNo()
					{
						return( 11 );
					}

					protected override int geSkillPartNo()
					{
						return( 12 );
					}
				}
				// フレンドパネルタスク.
				
				// タブベースタスク.
				private abstract class TabBaseTask : MenuBaseTask.ButtonBaseTask
				{
					/// <summary>
					/// Called once per tab by TabTask.InitPanel. It stores the scroll area, the
					/// per-row step, the visible height, the row template and the world bounds, and
					/// it picks the Z depth used for rows.
					/// </summary>
					public void InitPanel( ScrollArea scrollArea, Vector3 vAddPanelPos, float fPanelDrawHeight, MenuBaseTask.MenuPartTask originalPanelTask, Vector3[] avBounds )
					{
						m_ScrollArea = scrollArea;
						m_vAddPanelPos = vAddPanelPos;
						m_fPanelDrawHeight = fPanelDrawHeight;
						m_OriginalPanelTask = originalPanelTask;
						m_avBounds = avBounds;

						// The row template's layer selects one of three text-layer depths.
						int iLayer = m_OriginalPanelTask.GetGameObject().layer;
						if( iLayer == SpriteStudio.Define.NearLayer )
						{ // InitPanelが呼ばれる時点でレイヤーが変わっていることが現状ない.
							m_fTextPosition = SpriteStudio.Define.NearTextLayerPositionZ;
						}
						else if( iLayer == SpriteStudio.Define.MidLayer )
						{
							m_fTextPosition = SpriteStudio.Define.MidTextLayerPositionZ;
						}
						else
						{
							m_fTextPosition = SpriteStudio.Define.TopTextLayerPositionZ;
						}
						m_fTextPosition = m_fTextPosition - m_ScrollArea.GetGameObject().transform.position.z - SpriteStudio.Define.ObjectSpace; // 一時利用する場所が後ろになるので-でパーツより前に移動.
					}

					/// <summary>
					/// Shows this tab's scroll area, resets its scroll, and makes it the tab that
					/// updates; the subclass active hook then shows its own parts.
					/// </summary>
					public void Active()
					{
						m_ScrollArea.GetGameObject().SetActive( true );
						m_ScrollArea.Reset();
						m_Step = EStep.ACTIVE;

						active();
					}

					/// <summary>
					/// Hides the scroll area and stops updates; the subclass idle hook hides its
					/// own parts.
					/// </summary>
					public void Idle()
					{
						m_ScrollArea.GetGameObject().SetActive( false );
						m_Step = EStep.IDLE;

						idle();
					}

					/// <summary>
					/// m_bEnableControl also gates scrolling in exec, so a disabled tab cannot be
					/// scrolled.
					/// </summary>
					public void EnableButton()
					{
						foreach( FriendPanelTask panel in m_PanelList )
						{
							panel.EnableButton();
						}
						m_bEnableControl = true;
					}

					public void DisableButton()
					{
						foreach( FriendPanelTask panel in m_PanelList )
						{
							panel.DisableButton();
						}
						m_bEnableControl = false;
					}

					/// <summary>
					/// Only the first panel with a matching user id is handled. On the front tab
					/// all panels fade out and REMOVE finishes the removal after the animation; a
					/// tab in the background removes the panel at once.
					/// </summary>
					public void RemoveUser( string userId )
					{
						foreach( FriendPanelTask panel in m_PanelList )
						{
							if( panel.GetUserId() != userId )
							{
								continue;
							}
							m_RemovePanel = panel;
							if( EStep.ACTIVE == m_Step )
							{ // アクティブならフレームアウトして移動をまたせる.
								frameOutPanel();
								m_Step = EStep.REMOVE;
							}
							else
							{
								removePanel();
							}
							break;
						}

						// The subclass updates its own data list whether or not a panel matched.
						removeUser( userId );
					}

					public void ShowIconLevel()
					{
						foreach( FriendPanelTask panel in m_PanelList )
						{
							panel.ShowLevel();
						}
					}
					
					public void ShowIconRarity()
					{
						foreach( FriendPanelTask panel in m_PanelList )
						{
							panel.ShowRarity();
						}
					}

					/// <summary>
					/// Removes every row task and empties the list; the friend and request tabs
					/// call this before rebuilding all rows.
					/// </summary>
					public void CleanUp()
					{
						foreach( FriendPanelTask panel in m_PanelList )
						{
							removeTask( panel );
						}
						m_PanelList.Clear();
					}

					/// <summary>
					/// Builds one list row from a user record, placed below the rows already
					/// present.
					/// </summary>
					protected FriendPanelTask addPanel( Network.Friend.UserData data, bool bNear = false, int iLayer = -1 )
					{
						// The row number is the current count, so row k sits at y = k × step; with
						// a step of 120, row 2 is at y = 240.
						int iNo = m_PanelList.Count;

						// Skill name from DB message set 6 and rarity from message 220 plus the
						// converted rarity, the same as the user panel.
						SData panelData = new SData( data, getDBMessage( 6, data.chara.skill_id ) );
						panelData.bNear = bNear;
						panelData.rarity = getMessage( 220 + MenuObj.networkIdToAppId( data.chara.rarity ) );
						// Unlike the user panel, rows show the last-login text built from
						// time_ago.
						panelData.login = MenuBaseObj.MenuTask.getLastLogin( data.time_ago );
						panelData.bFriend = true;
						FriendPanelTask newPanel = new FriendPanelTask();
						newPanel.SetNo( iNo );
						// iLayer -1 is passed through to Copy; the search tab passes its own layer
						// here.
						newPanel.Copy( m_OriginalPanelTask, iLayer );
						addTask( newPanel );
						newPanel.Initialize();
						newPanel.SetParentGameObject( m_ScrollArea.GetGameObject(), new Vector3( 0.0f, m_vAddPanelPos.y * iNo, m_fTextPosition ) );
						newPanel.SetData( panelData );
						newPanel.SetUserData( data );
						// Plays the friend-or-not idle animation; SetUserData must run before this
						// because Idle reads req_status.
						newPanel.Idle();
						newPanel.SetBounds( m_avBounds );
						m_PanelList.Add( newPanel );

						return( newPanel );
					}

					/// <summary>
					/// Sets the scroll range from the row count: fTop = −(step × count −
					/// drawHeight), floored at 0. For example, a step of −100, 5 rows and a draw
					/// height of −300 give 200, while 2 rows give −100, which becomes 0.
					/// </summary>
					protected void setScrollArea()
					{
						int iLength = m_PanelList.Count;
						float fAdd = (m_vAddPanelPos.y * iLength) - m_fPanelDrawHeight;
						
						float fTop = fAdd * -1.0f;
						if( 0 > fTop )
						{
							fTop = 0;
						}
						// Scrolling runs from 0 to fTop on the y axis only.
						m_ScrollArea.SetScrollArea( new Vector2[]{
							new Vector2( 0.0f, 0.0f ),
							new Vector2( 0.0f, fTop )
						} );
						m_ScrollArea.ResetState();
					}

					protected void frameInPanel()
					{
						foreach( FriendPanelTask panel in m_PanelList )
						{
							panel.FrameIn();
						}
					}

					protected void frameOutPanel()
					{
						foreach( FriendPanelTask panel in m_PanelList )
						{
							panel.FrameOut();
						}
					}

					/// <summary>
					/// True while any row is still animating; the remove, sort and search flows
					/// wait on this.
					/// </summary>
					protected bool isPlayingPanel()
					{
						foreach( FriendPanelTask panel in m_PanelList )
						{
							if( true == panel.IsPlaying() )
							{
								return( true );
							}
						}
						return( false );
					}

					/// <summary>
					/// Sorts the rows, then renumbers their positions by the new list order; for
					/// example, the row now third goes to y = 2 × step. A sort kind with no case
					/// keeps the current order.
					/// </summary>
					protected void sortPanel( ESortType sortType )
					{
						switch( sortType )
						{
						case ESortType.ORDER:
							m_PanelList.Sort( compareOrder );
							break;
						case ESortType.LOGIN:
							m_PanelList.Sort( compareLogin );
							break;
						case ESortType.USER_LEVEL:
							m_PanelList.Sort( compareUserLevel );
							break;
						case ESortType.ATTRIBUTE:
							m_PanelList.Sort( compareAttribute );
							break;
						case ESortType.RARITY:
							m_PanelList.Sort( compareRarity );
							break;
						case ESortType.LEVEL:
							m_PanelList.Sort( compareCharaLevel );
							break;
						}
						int iIndex = 0;
						foreach( FriendPanelTask panel in m_PanelList )
						{
							panel.SetPosition( new Vector3( 0.0f, m_vAddPanelPos.y * iIndex++, m_fTextPosition ) );
						}

						// Clears the scroll area's state after the rows have moved.
						m_ScrollArea.ResetState();
					}

					/// <summary>
					/// Sealed, so subclasses hook in through init. m_PanelList exists before init
					/// runs, and controls start enabled in IDLE.
					/// </summary>
					protected sealed override void initialize()
					{
						setLoop( false );

						m_PanelList = new List<FriendPanelTask>();

						init();

						m_bEnableControl = true;
						m_Step = EStep.IDLE;
					}

					/// <summary>
					/// base.exec keeps tab-button handling. In ACTIVE the subclass update runs, and
					/// scrolling follows only while controls are enabled. REMOVE waits for the
					/// fade-out, removes the row and fades the rest in; PANEL_IN then restores the
					/// buttons.
					/// </summary>
					protected sealed override void exec()
					{
						base.exec();

						switch( m_Step )
						{
						case EStep.ACTIVE:
							if( true == update() )
							{
								if( true == m_bEnableControl )
								{
									m_ScrollArea.Update();
								}
							}
							break;
						case EStep.REMOVE:
							if( true == isPlayingPanel() )
							{
								break;
							}
							removePanel();
							frameInPanel();
							m_Step = EStep.PANEL_IN;
							break;
						case EStep.PANEL_IN:
							if( true == isPlayingPanel() )
							{
								break;
							}
							// Buttons come back only after the fade-in, so no row can be tapped
							// mid-animation.
							Control.EnableButton();
							m_Step = EStep.ACTIVE;
							break;
						}
					}

					/// <summary>
					/// Tabs use animation 0 on push.
					/// </summary>
					protected override int getPushAnimation()
					{
						return( 0 );
					}

					protected virtual void active()
					{
					}

					protected virtual void idle()
					{
					}

					/// <summary>
					/// Hook for the subclass's own data list; the row itself has already been
					/// handled by RemoveUser.
					/// </summary>
					protected virtual void removeUser( string userId )
					{
					}
					
					protected virtual void init()
					{
					}
					
					/// <summary>
					/// The default returns true, which lets the scroll area update every frame
					/// while the tab is in front.
					/// </summary>
					protected virtual bool update()
					{
						return( true );
					}

					/// <summary>
					/// Removes m_RemovePanel, closes the gap by re-placing the remaining rows from
					/// index 0, then recomputes the scroll range and resets the position.
					/// </summary>
					private void removePanel()
					{
						removeTask( m_RemovePanel );
						m_PanelList.Remove( m_RemovePanel );

						int iIndex = 0;
						foreach( FriendPanelTask panel in m_PanelList )
						{
							panel.SetPosition( new Vector3( 0.0f, m_vAddPanelPos.y * iIndex++, m_fTextPosition ) );
						}

						setScrollArea();
						m_ScrollArea.ResetPosition();
					}

					// 制御.
					private int compareOrder( FriendPanelTask a, FriendPanelTask b )
					{
						// Ascending by creation number, which is the order the rows were added in.
						return( a.GetNo() - b.GetNo() );
					}

					/// <summary>
					/// Ascending time_ago, so the smallest value comes first; ties fall back to
					/// creation order.
					/// </summary>
					private int compareLogin( FriendPanelTask a, FriendPanelTask b )
					{
						if( a.GetLogin() != b.GetLogin() )
						{
							return( a.GetLogin() - b.GetLogin() );
						}

						return( compareOrder( a, b ) );
					}

					/// <summary>
					/// Descending user level, so the highest comes first; ties fall back to
					/// creation order.
					/// </summary>
					private int compareUserLevel( FriendPanelTask a, FriendPanelTask b )
					{
						if( a.GetUserLevel() != b.GetUserLevel() )
						{
							return( b.GetUserLevel() - a.GetUserLevel() );
						}

						return( compareOrder( a, b ) );
					}

					/// <summary>
					/// Ascending attribute id; ties fall back to creation order.
					/// </summary>
					private int compareAttribute( FriendPanelTask a, FriendPanelTask b )
					{
						if( a.GetAttributel() != b.GetAttributel() )
						{
							return( a.GetAttributel() - b.GetAttributel() );
						}

						return( compareOrder( a, b ) );
					}

					/// <summary>
					/// Descending raw rarity value; ties fall back to creation order.
					/// </summary>
					private int compareRarity( FriendPanelTask a, FriendPanelTask b )
					{
						if( a.GetRarity() != b.GetRarity() )
						{
							return( b.GetRarity() - a.GetRarity() );
						}

						return( compareOrder( a, b ) );
					}


					/// <summary>
					/// Descending character level; ties fall back to creation order.
					/// </summary>
					private int compareCharaLevel( FriendPanelTask a, FriendPanelTask b )
					{
						if( a.GetCharaLevel() != b.GetCharaLevel() )
						{
							return( b.GetCharaLevel() - a.GetCharaLevel() );
						}

						return( compareOrder( a, b ) );
					}
					// 制御.

					// 制御.
					private enum EStep
					{
						/// <summary>
						/// ACTIVE is the front tab and IDLE a background tab. REMOVE and PANEL_IN
						/// animate a row removal on the front tab.
						/// </summary>
						ACTIVE,
						IDLE,
						REMOVE,
						PANEL_IN
					}
					// 制御.

					private List<FriendPanelTask> m_PanelList = null;
					/// <summary>
					/// The row being removed, kept across frames while the fade-out plays.
					/// </summary>
					private FriendPanelTask m_RemovePanel = null;

					private ScrollArea m_ScrollArea = null;
					/// <summary>
					/// Offset between rows; only its y is used.
					/// </summary>
					private Vector3 m_vAddPanelPos = Vector3.zero;
					private float m_fPanelDrawHeight = 0;
					/// <summary>
					/// Z position given to every row so that its text draws in front of the parts.
					/// </summary>
					private float m_fTextPosition = 0;
					private MenuBaseTask.MenuPartTask m_OriginalPanelTask = null;
					private Vector3[] m_avBounds = null;
					/// <summary>
					/// Set by EnableButton and DisableButton; scrolling happens only while it is
					/// true.
					/// </summary>
					private bool m_bEnableControl = false;

					private EStep m_Step = EStep.IDLE;
				}
				// タブベースタスク.
				
				// フレンドタブタスク.
				private class FriendTabTask : TabBaseTask
				{
					// 制御.
					private enum EStep
					{
						/// <summary>
						/// IDLE waits for the sort button. SORT waits for the window to close.
						/// FRAME_OUT and FRAME_IN animate the re-sort.
						/// </summary>
						IDLE,
						SORT,
						FRAME_OUT,
						FRAME_IN
					}
					
					private EStep m_Step = EStep.IDLE;
					// 制御.
					
					private MenuBaseTask.CommonSortButtonTask m_SortButtonTask = null;
					private SortWindowTask m_SortWindowTask = null;
					/// <summary>
					/// The number shown in the capacity label. SetData sets it to the whole list
					/// length, and TabTask.lateExec later replaces it with friends plus pending
					/// requests.
					/// </summary>
					private int m_iTotal = 0;
					private int m_iCapacity = 0;
					/// <summary>
					/// Only ACCEPT entries are added: SetData and AddUser both filter on that
					/// status.
					/// </summary>
					private List<Network.Friend.UserData> m_UserDataList = null;
					private MenuBaseTask.MenuPartTask m_CancelButtonTask = null;
					private MenuBaseTask.MenuPartTask m_BreakButtonTask = null;

					/// <summary>
					/// The sort button is placed under part 2 and hidden until active shows it.
					/// </summary>
					public void SetParts( MenuBaseTask.CommonSortButtonTask sortButtonTask, SortWindowTask sortWindowTask, MenuBaseTask.MenuPartTask cancelButtonTask, MenuBaseTask.MenuPartTask breakButtonTask )
					{
						m_SortButtonTask = sortButtonTask;
						m_SortButtonTask.SetParentGameObject( getPartGameObject( 2 ), Vector3.zero );
						m_SortButtonTask.SetActiveGameObject( false );
						m_SortWindowTask = sortWindowTask;
						m_CancelButtonTask = cancelButtonTask;
						m_BreakButtonTask = breakButtonTask;
					}
				
					/// <summary>
					/// Keeps only ACCEPT users. For example, a list of 5 with 3 friends and 2
					/// pending gives m_iTotal 5 and three rows.
					/// </summary>
					public void SetData( Network.Friend.SListInfo data )
					{
						m_iTotal = data.user_list.Length;
						m_iCapacity = data.max_num;
						m_UserDataList.Clear();
						foreach( Network.Friend.UserData userData in data.user_list )
						{
							if( (int)Network.Friend.UserData.ERequestStatus.ACCEPT == userData.req_status )
							{
								m_UserDataList.Add( userData );
							}
						}
					}

					/// <summary>
					/// Ignores users who are not ACCEPT. The new user goes to the front and every
					/// row is rebuilt, so creation numbers restart at 0 with the new user first.
					/// </summary>
					public void AddUser( Network.Friend.UserData userData )
					{
						if( (int)Network.Friend.UserData.ERequestStatus.ACCEPT != userData.req_status )
						{
							return;
						}

						m_UserDataList.Insert( 0, userData );

						CleanUp();
						createPanel();
						setCapacity();
					}

					/// <summary>
					/// Returns 0 before init has created the list.
					/// </summary>
					public int GetNumList()
					{
						if( null == m_UserDataList )
						{
							return( 0 );
						}
						return( m_UserDataList.Count );
					}

					/// <summary>
					/// Called by TabTask.lateExec with the shared friend-plus-pending total.
					/// </summary>
					public void SetTotal( int iTotal )
					{
						m_iTotal = iTotal;
						setCapacity();
					}

					/// <summary>
					/// Builds the rows from the filtered list and writes the capacity label.
					/// </summary>
					protected override void startUp()
					{
						createPanel();
						setCapacity();
						m_Step = EStep.IDLE;
					}
					
					protected override void show( bool bFlag )
					{
						m_SortButtonTask.SetActiveGameObject( bFlag );
					}

					protected override int getButtonPartNo()
					{
						return( 7 );
					}

					/// <summary>
					/// Re-sorts with the shared window's choice when the tab comes to the front, so
					/// a sort made on the request tab also applies here.
					/// </summary>
					protected override void active()
					{
						m_SortButtonTask.SetActiveGameObject( true );
						m_SortButtonTask.SetSortText( m_SortWindowTask.GetSortText() );
						sortPanel( m_SortWindowTask.GetSortType() );
						getPartGameObject( 3 ).SetActive( true );
					}

					protected override void idle()
					{
						m_SortButtonTask.SetActiveGameObject( false );
						getPartGameObject( 3 ).SetActive( false );
					}

					/// <summary>
					/// Only the data list and the label change; TabBaseTask.RemoveUser already
					/// handled the row.
					/// </summary>
					protected override void removeUser( string userId )
					{
						foreach( Network.Friend.UserData userData in m_UserDataList )
						{
							if( userData.user_id != userId )
							{
								continue;
							}
							m_UserDataList.Remove( userData );
							break;
						}

						setCapacity();
					}

					/// <summary>
					/// Runs inside TabBaseTask.initialize and dereferences m_SortButtonTask, so
					/// SetParts must have run before this task initializes.
					/// </summary>
					protected override void init()
					{
						m_SortButtonTask.SetText( getMessage( 121 ) );
						m_UserDataList = new List<Network.Friend.UserData>();
					}

					/// <summary>
					/// Drives the sort flow. It always returns true, so scrolling continues
					/// whenever controls are enabled.
					/// </summary>
					protected override bool update()
					{
						switch( m_Step )
						{
						// A sort-button tap opens the shared window and disables every button
						// through Control.
						case EStep.IDLE:
							if( true == m_SortButtonTask.IsTap() )
							{
								m_SortWindowTask.Active();
								Control.DisableButton();
								m_Step = EStep.SORT;
							}
							break;
						case EStep.SORT:
							if( true == m_SortWindowTask.IsClose() )
							{
								// Unchanged: the button is reset and controls are restored with no
								// animation.
								if( true == m_SortWindowTask.IsChange() )
								{ // 変更が入った場合のみパネルをいじる.
									frameOut();
								}
								else
								{
									m_SortButtonTask.Reset();
									Control.EnableButton();
									m_Step = EStep.IDLE;
								}
							}
							break;
						case EStep.FRAME_OUT:
							if( true == isPlayingPanel() )
							{
								break;
							}
							// Sorting happens between the fade-out and the fade-in, so the rows
							// never jump while visible.
							sortPanel( m_SortWindowTask.GetSortType() );
							m_SortButtonTask.SetSortText( m_SortWindowTask.GetSortText() );
							// A LEVEL sort shows levels on the icons and every other sort shows
							// rarity. The switch goes through Control, so all tabs and the user
							// panel change together.
							if( ESortType.LEVEL == m_SortWindowTask.GetSortType() )
							{
								Control.ShowIconLevel();
							}
							else
							{
								Control.ShowIconRarity();
							}
							// Stores the applied sort so that new icons and the next sort window
							// start from it.
							Control.SetSortType( m_SortWindowTask.GetSortType() );
							frameIn();
							break;
						case EStep.FRAME_IN:
							if( true == isPlayingPanel() )
							{
								break;
							}
							m_SortButtonTask.Reset();
							Control.EnableButton();
							m_Step = EStep.IDLE;
							break;
						}
						// Always true, so the base exec keeps scrolling enabled.
						return( true );
					}

					private void frameIn()
					{
						frameInPanel();

						m_Step = EStep.FRAME_IN;
					}

					private void frameOut()
					{
						frameOutPanel();
						
						m_Step = EStep.FRAME_OUT;
					}

					/// <summary>
					/// Creates a row for each stored user. SetData and AddUser keep only ACCEPT
					/// entries, so rows normally get the break button; the cancel branch handles
					/// any other status.
					/// </summary>
					private void createPanel()
					{
						foreach( Network.Friend.UserData data in m_UserDataList )
						{
							FriendPanelTask panel = addPanel( data, false, -1 );
							if( (int)Network.Friend.UserData.ERequestStatus.ACCEPT == data.req_status )
							{
								panel.EnableBreakButton( m_BreakButtonTask );
							}
							else
							{
								panel.EnableCancelButton( m_CancelButtonTask );
							}
						}
						setScrollArea();
					}

					/// <summary>
					/// Part 3 shows message 129 formatted with the total and the capacity.
					/// </summary>
					private void setCapacity()
					{
						setText(
							3,
							string.Format( getMessage( 129 ), m_iTotal, m_iCapacity ),
							0
						);
					}
				}
				// フレンドタブタスク.
			
				// 依頼済みタブタスク.
				private class RequestTabTask : TabBaseTask
				{
					// 制御.
					private enum EStep
					{
						/// <summary>
						/// Same sort flow as the friend tab, driven through its own copy of this
						/// enum.
						/// </summary>
						IDLE,
						SORT,
						FRAME_OUT,
						FRAME_IN
					}
					
					private EStep m_Step = EStep.IDLE;
					// 制御.
					
					private MenuBaseTask.CommonSortButtonTask m_SortButtonTask = null;
					private SortWindowTask m_SortWindowTask = null;
					/// <summary>
					/// Starts as the whole list length; TabTask.lateExec replaces it with the
					/// shared friend-plus-pending total.
					/// </summary>
					private int m_iTotal = 0;
					private int m_iCapacity = 0;
					private List<Network.Friend.UserData> m_UserDataList = null;
					private MenuBaseTask.MenuPartTask m_CancelButtonTask = null;
					
					/// <summary>
					/// The sort button is placed under part 3, unlike the friend tab's part 2; the
					/// list only takes cancel buttons.
					/// </summary>
					public void SetParts( MenuBaseTask.CommonSortButtonTask sortButtonTask, SortWindowTask sortWindowTask, MenuBaseTask.MenuPartTask cancelButtonTask )
					{
						m_SortButtonTask = sortButtonTask;
						m_SortButtonTask.SetParentGameObject( getPartGameObject( 3 ), Vector3.zero );
						m_SortButtonTask.SetActiveGameObject( false );
						m_SortWindowTask = sortWindowTask;
						m_CancelButtonTask = cancelButtonTask;
					}
				
					/// <summary>
					/// Keeps only PENDING users, the requests this player has sent.
					/// </summary>
					public void SetData( Network.Friend.SListInfo data )
					{
						m_iTotal = data.user_list.Length;
						m_iCapacity = data.max_num;
						m_UserDataList.Clear();
						foreach( Network.Friend.UserData userData in data.user_list )
						{
							if( (int)Network.Friend.UserData.ERequestStatus.PENDING == userData.req_status )
							{
								m_UserDataList.Add( userData );
							}
						}
					}

					/// <summary>
					/// Ignores users who are not PENDING. The new user goes to the front and all
					/// rows are rebuilt, each with a cancel button.
					/// </summary>
					public void AddUser( Network.Friend.UserData userData )
					{
						if( (int)Network.Friend.UserData.ERequestStatus.PENDING != userData.req_status )
						{
							return;
						}

						m_UserDataList.Insert( 0, userData );
						
						CleanUp();
						foreach( Network.Friend.UserData data in m_UserDataList )
						{
							FriendPanelTask panel = addPanel( data, false, -1 );
							panel.EnableCancelButton( m_CancelButtonTask );
						}
						setScrollArea();
						setCapacity();
					}

					/// <summary>
					/// Returns 0 before init has created the list; lateExec adds this to the friend
					/// count.
					/// </summary>
					public int GetNumList()
					{
						if( null == m_UserDataList )
						{
							return( 0 );
						}
						return( m_UserDataList.Count );
					}

					public void SetTotal( int iTotal )
					{
						m_iTotal = iTotal;
						setCapacity();
					}

					/// <summary>
					/// Every row gets a cancel button, since every stored entry is a pending
					/// request.
					/// </summary>
					protected override void startUp()
					{
						foreach( Network.Friend.UserData data in m_UserDataList )
						{
							FriendPanelTask panel = addPanel( data, false, -1 );
							panel.EnableCancelButton( m_CancelButtonTask );
						}
						setScrollArea();
						setCapacity();
						m_Step = EStep.IDLE;
					}
					
					protected override void show( bool bFlag )
					{
						m_SortButtonTask.SetActiveGameObject( bFlag );
					}

					/// <summary>
					/// The request tab's button is part 8; its capacity label and background part
					/// are part 4.
					/// </summary>
					protected override int getButtonPartNo()
					{
						return( 8 );
					}

					/// <summary>
					/// Shows the sort button and re-sorts with the shared window's choice, as the
					/// friend tab does.
					/// </summary>
					protected override void active()
					{
						m_SortButtonTask.SetActiveGameObject( true );
						m_SortButtonTask.SetSortText( m_SortWindowTask.GetSortText() );
						sortPanel( m_SortWindowTask.GetSortType() );
						getPartGameObject( 4 ).SetActive( true );
					}

					protected override void idle()
					{
						m_SortButtonTask.SetActiveGameObject( false );
						getPartGameObject( 4 ).SetActive( false );
					}

					/// <summary>
					/// Updates the data list and the label; the row is handled in the base class.
					/// </summary>
					protected override void removeUser( string userId )
					{
						foreach( Network.Friend.UserData userData in m_UserDataList )
						{
							if( userData.user_id != userId )
							{
								continue;
							}
							m_UserDataList.Remove( userData );
							break;
						}
						setCapacity();
					}

					/// <summary>
					/// As with the friend tab, this needs SetParts to have supplied the sort button
					/// first.
					/// </summary>
					protected override void init()
					{
						m_SortButtonTask.SetText( getMessage( 121 ) );
						m_UserDataList = new List<Network.Friend.UserData>();
					}

					/// <summary>
					/// Same flow as FriendTabTask.update; the icon switch and SetSortType through
					/// Control affect every tab.
					/// </summary>
					protected override bool update()
					{
						switch( m_Step )
						{
						case EStep.IDLE:
							if( true == m_SortButtonTask.IsTap() )
							{
								m_SortWindowTask.Active();
								Control.DisableButton();
								m_Step = EStep.SORT;
							}
							break;
						case EStep.SORT:
							if( true == m_SortWindowTask.IsClose() )
							{
								if( true == m_SortWindowTask.IsChange() )
								{ // 変更が入った場合のみパネルをいじる.
									frameOut();
								}
								else
								{
									m_SortButtonTask.Reset();
									Control.EnableButton();
									m_Step = EStep.IDLE;
								}
							}
							break;
						case EStep.FRAME_OUT:
							if( true == isPlayingPanel() )
							{
								break;
							}
							sortPanel( m_SortWindowTask.GetSortType() );
							m_SortButtonTask.SetSortText( m_SortWindowTask.GetSortText() );
							if( ESortType.LEVEL == m_SortWindowTask.GetSortType() )
							{
								Control.ShowIconLevel();
							}
							else
							{
								Control.ShowIconRarity();
							}
							Control.SetSortType( m_SortWindowTask.GetSortType() );
							frameIn();
							break;
						case EStep.FRAME_IN:
							if( true == isPlayingPanel() )
							{
								break;
							}
							m_SortButtonTask.Reset();
							Control.EnableButton();
							m_Step = EStep.IDLE;
							break;
						}
						return( true );
					}

					private void frameIn()
					{
						frameInPanel();
						
						m_Step = EStep.FRAME_IN;
					}
					
					private void frameOut()
					{
						frameOutPanel();
						
						m_Step = EStep.FRAME_OUT;
					}

					/// <summary>
					/// Part 4 shows message 129 formatted with the shared total and the capacity.
					/// </summary>
					private void setCapacity()
					{
						setText(
							4,
							string.Format( getMessage( 129 ), m_iTotal, m_iCapacity ),
							0
						);
					}
				}
				// 依頼済みタブタスク.
				
				// 受理中タブタスク.
				private class AcceptTabTask : TabBaseTask
				{
					/// <summary>
					/// max_num from the received list; the count shown next to it is always the
					/// live list size.
					/// </summary>
					private int m_iCapacity = 0;
					/// <summary>
					/// Holds every received request; nothing is filtered, and TabTask.AddUser never
					/// reaches this tab.
					/// </summary>
					private List<Network.Friend.UserData> m_UserDataList = null;
					private MenuBaseTask.MenuPartTask m_AcceptButtonTask = null;

					/// <summary>
					/// The accept-button template copied into each row.
					/// </summary>
					public void SetParts( MenuBaseTask.MenuPartTask acceptButtonTask )
					{
						m_AcceptButtonTask = acceptButtonTask;
					}
				
					/// <summary>
					/// Keeps all entries as received.
					/// </summary>
					public void SetData( Network.Friend.SListInfo data )
					{
						m_iCapacity = data.max_num;
						m_UserDataList.Clear();
						m_UserDataList.AddRange( data.user_list );
					}

					/// <summary>
					/// Every row gets an accept button, whose flow approves or rejects.
					/// </summary>
					protected override void startUp()
					{
						foreach( Network.Friend.UserData data in m_UserDataList )
						{
							FriendPanelTask panel = addPanel( data, false, -1 );
							panel.EnableAcceptButton( m_AcceptButtonTask );
						}
						setScrollArea();
						setCapacity();
					}
					
					protected override int getButtonPartNo()
					{
						return( 7 );
					}

					/// <summary>
					/// There is no sort button; part 3 is shown only while this tab is in front.
					/// </summary>
					protected override void active()
					{
						getPartGameObject( 3 ).SetActive( true );
					}

					protected override void idle()
					{
						getPartGameObject( 3 ).SetActive( false );
					}

					/// <summary>
					/// The label recounts from the list, so it drops by one after each removal.
					/// </summary>
					protected override void removeUser( string userId )
					{
						foreach( Network.Friend.UserData userData in m_UserDataList )
						{
							if( userData.user_id != userId )
							{
								continue;
							}
							m_UserDataList.Remove( userData );
							break;
						}
						setCapacity();
					}

					/// <summary>
					/// The base update stays in use, which returns true, so this tab always scrolls
					/// while enabled.
					/// </summary>
					protected override void init()
					{
						m_UserDataList = new List<Network.Friend.UserData>();
					}

					/// <summary>
					/// For example, 3 received requests with max_num 10 are formatted into message
					/// 129 as 3 and 10.
					/// </summary>
					private void setCapacity()
					{
						setText(
							3,
							string.Format( getMessage( 129 ), m_UserDataList.Count, m_iCapacity ),
							0
						);
					}
				}
				// 受理中タブタスク.
				
				// 検索タブタスク.
				private class SearchTabTask : TabBaseTask
				{
					/// <summary>
					/// Subclass of the friend-search request that hands the SSearchResult to a
					/// callback from successFunc.
					/// </summary>
					private class Communication : Network.Friend.ReqFriendSearch
					{
						public Communication( Action<Network.Friend.SSearchResult> callback, string searchId ) : base( searchId )
						{
							m_Callback = callback;
						}

						protected override void successFunc()
						{
							m_Callback.Invoke( this.GetResponseData<Network.Friend.SSearchResult>() );
						}
						
						private Action<Network.Friend.SSearchResult> m_Callback = null;
					}
					
					// 制御.
					private enum EStep
					{
						/// <summary>
						/// IDLE waits for input and EDIT has the number pad open. COMMUNICATION and
						/// WAIT have no case in update and only change through the search callback
						/// and closeWindow. FRAME_OUT and FRAME_IN swap the result row.
						/// </summary>
						IDLE,
						COMMUNICATION,
						EDIT,
						WAIT,
						FRAME_OUT,
						FRAME_IN
					}
					
					private EStep m_Step = EStep.IDLE;
					// 制御.

					private const int c_m_iMaxIDLength = 10;
					private MenuBaseTask.CommonButtonTask m_ButtonTask = null;
					private MenuBaseTask.MenuPartTask m_CancelButtonTask = null;
					private MenuBaseTask.MenuPartTask m_BreakButtonTask = null;
					private MenuBaseTask.MenuPartTask m_AcceptButtonTask = null;
					private MenuBaseTask.MenuPartTask m_RequestButtonTask = null;
					/// <summary>
					/// The open number pad; it is valid only in EDIT.
					/// </summary>
					private TouchScreenKeyboard m_Keyboard = null;
					/// <summary>
					/// The last found user; removeUser clears it when that user leaves a list.
					/// </summary>
					private Network.Friend.UserData m_UserData = null;
					/// <summary>
					/// The single result row built by addPanel.
					/// </summary>
					private FriendPanelTask m_Panel = null;
					/// <summary>
					/// Digits typed so far; an empty value blocks the search.
					/// </summary>
					private string m_SearchId = null;

					/// <summary>
					/// The search button sits under part 9; the four templates are copied into the
					/// result row according to its status.
					/// </summary>
					public void SetParts( MenuBaseTask.CommonButtonTask buttonTask, MenuBaseTask.MenuPartTask cancelButtonTask, MenuBaseTask.MenuPartTask breakButtonTask, MenuBaseTask.MenuPartTask acceptButtonTask, MenuBaseTask.MenuPartTask requestButtonTask )
					{
						m_ButtonTask = buttonTask;
						m_ButtonTask.SetParentGameObject( getPartGameObject( 9 ), Vector3.zero );
						m_CancelButtonTask = cancelButtonTask;
						m_BreakButtonTask = breakButtonTask;
						m_AcceptButtonTask = acceptButtonTask;
						m_RequestButtonTask = requestButtonTask;
					}

					protected override void startUp()
					{
						m_SearchId = string.Empty;
						m_Step = EStep.IDLE;
					}
					
					/// <summary>
					/// Null-guarded because show can be called before SetParts has run.
					/// </summary>
					protected override void show( bool bFlag )
					{
						if( null != m_ButtonTask )
						{
							m_ButtonTask.SetActiveGameObject( bFlag );
						}
					}
					
					protected override int getButtonPartNo()
					{
						return( 11 );
					}

					/// <summary>
					/// Bringing the tab to the front clears the previous input and result state and
					/// shows parts 3 and 8.
					/// </summary>
					protected override void active()
					{
						m_ButtonTask.SetActiveGameObject( true );
						getPartGameObject( 3 ).SetActive( true );
						getPartGameObject( 8 ).SetActive( true );
						setSearchId( string.Empty );
						m_ButtonTask.Reset();
						m_UserData = null;
						m_SearchId = string.Empty;
					}

					/// <summary>
					/// Leaving the tab hides its parts and removes the result row through CleanUp.
					/// </summary>
					protected override void idle()
					{
						m_ButtonTask.SetActiveGameObject( false );
						getPartGameObject( 3 ).SetActive( false );
						getPartGameObject( 8 ).SetActive( false );
						CleanUp();
					}

					/// <summary>
					/// Only forgets the stored result; TabBaseTask.RemoveUser already handles the
					/// row itself.
					/// </summary>
					protected override void removeUser( string userId )
					{
						if( null == m_UserData )
						{
							return;
						}
						if( m_UserData.user_id != userId )
						{
							return;
						}
						m_UserData = null;
					}

					/// <summary>
					/// Writes the fixed labels: message 130 on part 8 and message 131 on the
					/// button.
					/// </summary>
					protected override void init()
					{
						m_ButtonTask.SetActiveGameObject( false );
						getPartGameObject( 3 ).SetActive( false );
						setText( 8, getMessage( 130 ), 0 );
						m_ButtonTask.SetText( getMessage( 131 ) );
						setSearchId( string.Empty );
					}

					/// <summary>
					/// Drives input, search and result display; it always returns true, so
					/// scrolling stays enabled.
					/// </summary>
					protected override bool update()
					{
						switch( m_Step )
						{
						case EStep.IDLE:
							// Tapping part 12 opens a number pad with the current id and disables
							// buttons until editing ends.
							if( true == IsTapPart( 12 ) )
							{
								playSE( 101 );
								m_Keyboard = TouchScreenKeyboard.Open( m_SearchId, TouchScreenKeyboardType.NumberPad );
								m_Step = EStep.EDIT;
								Control.DisableButton();
							}
							else if( true == m_ButtonTask.IsTap() )
							{
								// An empty id opens the error window instead of sending a request.
								if( 0 == m_SearchId.Length )
								{ // 入力がない場合エラー.
									errorWindow();
								}
								else
								{
									// The search callback continues the flow; until it runs, the
									// step stays in COMMUNICATION, which update ignores.
									Control.RequestCommunication( new Communication(
										search,
										m_SearchId
									) );

									m_Step = EStep.COMMUNICATION;
								}
							}
							break;
						case EStep.EDIT:
							// Editing ends on done, on cancel, or when the keyboard is no longer
							// visible; only done keeps the typed text.
							if( true == m_Keyboard.done || true == m_Keyboard.wasCanceled || false == TouchScreenKeyboard.visible )
							{
								if( true == m_Keyboard.done )
								{
									m_SearchId = m_Keyboard.text;
									setSearchId( m_SearchId );
								}

								Control.EnableButton();

								m_Step = EStep.IDLE;
							}
							else if( c_m_iMaxIDLength < m_Keyboard.text.Length )
							{
								m_Keyboard.text = m_Keyboard.text.Substring( 0, c_m_iMaxIDLength );
							}
							break;
						// After the old row has faded out, the new row is built and fades in;
						// ForceUpdate is called on it right away.
						case EStep.FRAME_OUT:
							if( true == isPlayingPanel() )
							{
								break;
							}
							addPanel();
							frameInPanel();
							m_Panel.ForceUpdate();
							m_Step = EStep.FRAME_IN;
							break;
						case EStep.FRAME_IN:
							if( true == isPlayingPanel() )
							{
								break;
							}
							Control.EnableButton();
							m_Step = EStep.IDLE;
							break;
						}
						return( true );
					}

					private void setSearchId( string searchId )
					{
						setText( 7, searchId, 0 );
					}

					/// <summary>
					/// A non-null user_data disables buttons, keeps the user and fades out the
					/// current rows before FRAME_OUT builds the new one. A null result opens the
					/// error window.
					/// </summary>
					private void search( Network.Friend.SSearchResult result )
					{
						if( null != result.user_data )
						{
							Control.DisableButton();
							m_UserData = result.user_data;
							frameOutPanel();
							m_Step = EStep.FRAME_OUT;
						}
						else
						{
							errorWindow();
						}
					}

					/// <summary>
					/// Fades the screen and shows messages 147 and 148; the flow waits in WAIT
					/// until closeWindow.
					/// </summary>
					private void errorWindow()
					{
						Control.DisableButton();
						App.Control.SetFadeData( SpriteStudio.Define.TopLayer, -2.0f * SpriteStudio.Define.ObjectSpace, 0.6f, false );
						App.Control.FadeOut( Color.black, 0.2f );
						App.MenuCommonControl.OpenWindow( getMessage( 147 ), getMessage( 148 ), closeWindow );
						m_Step = EStep.WAIT;
					}

					/// <summary>
					/// Restores buttons, removes the fade and returns to IDLE after the error
					/// window.
					/// </summary>
					private void closeWindow()
					{
						Control.EnableButton();
						App.Control.FadeIn( Color.black, 0.2f );
						m_Step = EStep.IDLE;
					}

					/// <summary>
					/// Replaces the result row: CleanUp removes the old row, and the new one uses
					/// the near layer and this tab's layer, parented under part 10 instead of the
					/// scroll area.
					/// </summary>
					private void addPanel()
					{
						CleanUp();
						m_Panel = addPanel( m_UserData, true, getGameObject().layer );
						m_Panel.SetParentGameObject( getPartGameObject( 10 ), Vector3.zero );
						
						// The attached action follows the user's status: friends get break,
						// pending get cancel, received get accept, and AVAILABLE or any unknown
						// status gets request.
						switch( (Network.Friend.UserData.ERequestStatus)m_UserData.req_status )
						{
						case Network.Friend.UserData.ERequestStatus.ACCEPT:
							m_Panel.EnableBreakButton( m_BreakButtonTask );
							break;
						case Network.Friend.UserData.ERequestStatus.PENDING:
							m_Panel.EnableCancelButton( m_CancelButtonTask );
							break;
						case Network.Friend.UserData.ERequestStatus.RECEIVE:
							m_Panel.EnableAcceptButton( m_AcceptButtonTask );
							break;
						case Network.Friend.UserData.ERequestStatus.AVAILABLE:
						default:
							m_Panel.EnableRequestButton( m_RequestButtonTask );
							break;
						}
					}
				}
				// 検索タブタスク.

				// タブタスク.
				private class TabTask : Task
				{
					/// <summary>
					/// ACTIVE and IDLE are declared, but no member reads them.
					/// </summary>
					private enum EStep
					{
						ACTIVE,
						IDLE
					}
					
					/// <summary>
					/// Indexed by ETabType; allocated in initialize, so Add can only run after it.
					/// </summary>
					private TabBaseTask[] m_aTab = null;
					/// <summary>
					/// Front-to-back drawing order; index 0 is the active tab.
					/// </summary>
					private List<TabBaseTask> m_OrderList = null;
					/// <summary>
					/// Taken from the last tab in the InitPanel loop and used as the base position
					/// of every tab in setOrder.
					/// </summary>
					private Vector3 m_vDefaultPos = Vector3.zero;
					/// <summary>
					/// Set when users are added or removed; lateExec then recomputes the shared
					/// total once.
					/// </summary>
					private bool m_bUpdateCapacity = false;

					public void Add( int iTabNo, TabBaseTask tab )
					{
						m_aTab[iTabNo] = tab;
					}

					/// <summary>
					/// Builds the per-tab scroll setup from the background's parts 1–3 and the row
					/// template's bounds.
					/// </summary>
					public void InitPanel( MenuBaseTask.MenuPartTask bgTask, MenuBaseTask.MenuPartTask originalPanel )
					{
						// 外枠用.
						GameObject parentBg = bgTask.GetPartGameObject( 1 );
						GameObject parentPanel = bgTask.GetPartGameObject( 2 );
						Vector3[] avBounds = bgTask.GetBounds( 3 );
						// The row step is the offset from background part 1 to part 2.
						Vector3 vAddPanelPos = parentPanel.transform.localPosition - parentBg.transform.localPosition;
						Vector2[] avPanelBounds = originalPanel.GetBounds();
						// The visible height works out to bounds[3].y − background y − half the
						// row height. For example, bounds 300 and −300, background y 100 and row
						// height 80 give 600 + (−300 − 140) = 160.
						float fHeight = (avBounds[3].y - avBounds[0].y) +
										((avBounds[0].y - (parentBg.transform.localPosition.y + Mathf.Abs( avPanelBounds[3].y - avPanelBounds[0].y ) * 0.5f))); // 下枠との差.
						Vector3[] avWorldBounds = bgTask.GetWorldBounds( 3 );
						foreach( TabBaseTask tab in m_aTab )
						{
							// Each tab gets its own scroll area on the same parent, with local
							// touch bounds, while the rows get world bounds for their hit tests.
							ScrollArea scrollArea = new ScrollArea( parentBg );
							scrollArea.SetTouchArea( avBounds );
							tab.InitPanel( scrollArea, vAddPanelPos, fHeight, originalPanel, avWorldBounds );
							m_vDefaultPos = tab.GetPosition();
						}
					}
				
					/// <summary>
					/// Resets the order to ETabType order and then brings the chosen tab to the
					/// front, which activates it and idles the rest.
					/// </summary>
					public void StartUp( int iStartNo )
					{
						m_OrderList.Clear();
						m_OrderList.AddRange( m_aTab );

						tapTab( m_aTab[iStartNo] );

						m_bUpdateCapacity = false;
					}

					public void EnableButton()
					{
						foreach( TabBaseTask tab in m_aTab )
						{
							tab.EnableButton();
						}
					}

					public void DisableButton()
					{
						foreach( TabBaseTask tab in m_aTab )
						{
							tab.DisableButton();
						}
					}

					/// <summary>
					/// Every tab handles the removal, and the shared total is refreshed in
					/// lateExec.
					/// </summary>
					public void RemoveUser( string userId )
					{
						foreach( TabBaseTask tab in m_aTab )
						{
							tab.RemoveUser( userId );
						}
						m_bUpdateCapacity = true;
					}

					/// <summary>
					/// Only the friend and request tabs take additions; each ignores statuses it
					/// does not list.
					/// </summary>
					public void AddUser( Network.Friend.UserData userData )
					{
						((FriendTabTask)m_aTab[(int)ETabType.FRIEND]).AddUser( userData );
						((RequestTabTask)m_aTab[(int)ETabType.REQUEST]).AddUser( userData );
						m_bUpdateCapacity = true;
					}

					public void ShowIconLevel()
					{
						foreach( TabBaseTask tab in m_aTab )
						{
							tab.ShowIconLevel();
						}
					}

					public void ShowIconRarity()
					{
						foreach( TabBaseTask tab in m_aTab )
						{
							tab.ShowIconRarity();
						}
					}

					public void CleanUp()
					{
						foreach( TabBaseTask tab in m_aTab )
						{
							tab.CleanUp();
						}
					}

					/// <summary>
					/// Hides the base WakeUp; the tabs are woken before this task. Sleep mirrors it
					/// while the comment keyboard is open.
					/// </summary>
					public new void WakeUp()
					{
						foreach( TabBaseTask tab in m_aTab )
						{
							tab.WakeUp();
						}

						base.WakeUp();
					}

					public new void Sleep()
					{
						foreach( TabBaseTask tab in m_aTab )
						{
							tab.Sleep();
						}

						base.Sleep();
					}

					protected override void initialize()
					{
						m_aTab = new TabBaseTask[(int)ETabType.TOTAL];

						m_OrderList = new List<TabBaseTask>();
						
						m_bUpdateCapacity = false;
					}

					/// <summary>
					/// The first tapped tab is reset and brought to the front; the tab already in
					/// front goes through the same call.
					/// </summary>
					protected override void exec()
					{
						foreach( TabBaseTask tab in m_aTab )
						{
							if( true == tab.IsTap() )
							{
								tab.Reset();
								tapTab( tab );
								break;
							}
						}
					}

					/// <summary>
					/// Runs after exec so that several changes in one frame trigger a single
					/// recount.
					/// </summary>
					protected override void lateExec()
					{
						if( true == m_bUpdateCapacity )
						{ // キャパシティ更新.
							// The friend and request tabs show the same total; for example, 12
							// friends and 3 pending give 15 on both.
							int iTotal = 0;
							iTotal += ((FriendTabTask)m_aTab[(int)ETabType.FRIEND]).GetNumList();
							iTotal += ((RequestTabTask)m_aTab[(int)ETabType.REQUEST]).GetNumList();
							((FriendTabTask)m_aTab[(int)ETabType.FRIEND]).SetTotal( iTotal );
							((RequestTabTask)m_aTab[(int)ETabType.REQUEST]).SetTotal( iTotal );

							m_bUpdateCapacity = false;
						}
					}

					/// <summary>
					/// Moves the tab to the front of the order list and reapplies depth and state
					/// to every tab.
					/// </summary>
					private void tapTab( TabBaseTask tapTab )
					{
						m_OrderList.Remove( tapTab );
						m_OrderList.Insert( 0, tapTab );
						setOrder();
					}

					/// <summary>
					/// The front tab gets the largest depth offset, count − 1. With four tabs, the
					/// offsets are 3, 2, 1 and 0 times ObjectSpace. Only the first tab is made
					/// active; the rest go idle.
					/// </summary>
					private void setOrder()
					{
						int iDepth = m_OrderList.Count - 1;
						bool bActive = true;
						foreach( TabBaseTask tab in m_OrderList )
						{
							tab.SetPosition( new Vector3( 0.0f, 0.0f, SpriteStudio.Define.ObjectSpace * iDepth ) + m_vDefaultPos );
							iDepth--;
							if( true == bActive )
							{
								tab.Active();
							}
							else
							{
								tab.Idle();
							}
							bActive = false;
						}
					}
				}
				// タブタスク.
			}
			// フレームタスク.
		}
	}
}
