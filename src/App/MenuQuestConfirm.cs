/*
 * Runs a confirmation screen before a battle or an event, in one of two modes picked by the flag
 * in the temporary quest data. In quest mode the player picks one of several parties and a helper,
 * either a friend or a support guest, and then enters the game scene. In event mode one character
 * is shown over a background before the event scene starts. The outer menu sends a request for the
 * chosen mode, lets that task load its resources, shows only that task's game object, and later
 * cleans up the same task. Both tasks derive from BaseTask, which builds the start and back
 * buttons, fills the quest board and polls taps. At exit in quest mode, a party change request
 * goes out only when the chosen party differs from the stored current party.
 */
using UnityEngine;
using System.Collections.Generic;

namespace App
{
    namespace MyPage
    {
        public class MenuQuestConfirm : MenuBaseObj
        {
            private QuestTask m_QuestTask;
            private EventTask m_EventTask;
            /// <summary>
            /// Both tasks are created and registered up front. m_bEvent is copied from the quest
            /// data in getReady, and every later step uses it to pick which task it talks to.
            /// </summary>
            private bool m_bEvent;

            /// <summary>
            /// Holds the pending request. getReady stores the data request here; exit either clears
            /// it or replaces it with a party change request, and isExit waits on that.
            /// </summary>
            private Network.ObjBase m_NetworkObj = null;

            /// <summary>
            /// Handed to the quest task's back button in start. The event branch never receives it,
            /// so the event task's back button keeps its default target.
            /// </summary>
            private EMenu m_ReturnMenu = EMenu.QUEST;

            //! コンストラクタ
            public MenuQuestConfirm()
            {
                // Both tasks receive this menu's releaseResource and isLoading. Their releases and
                // loading checks therefore go through the menu that owns them.
                m_QuestTask = new QuestTask(releaseResource, isLoading);
                m_EventTask = new EventTask(releaseResource, isLoading);
            }
            //! 遷移するメニューを設定
            public void SetReturnMenu(EMenu menu)
            {
                // Takes effect only if set before start, because start is where the value is
                // passed to the quest task. Later calls change only this field.
                m_ReturnMenu = menu;
            }
            //! ログインボーナスを無効にするか
            public override bool IsDisableLoginBonus()
            {
                // Reads the return menu from temporary data, not m_ReturnMenu. The bonus stays
                // enabled only for the challenge battle menu; every other return menu disables it.
                if (getTemporaryData().GetReturnMenu() == EMenu.CHALLENGE_BATTLE)
                {
                    return false;
                }
                return true;
            }

            protected override string getObjName()
            {
                return "MenuQuestConfirm";
            }
            
            protected override void initialize()
            {
                // The quest task is registered before the event task. Both stay registered even
                // though only one is ever shown.
                addMenuTask( m_QuestTask );
                addMenuTask( m_EventTask );
            }
            protected override void start()
            {
                // Relies on getReady having set m_bEvent. The chosen task is switched on and given
                // the day data for its quest board, and the other task's object is switched off.
                // BaseTask.startUp returns early for any task whose object is not active in the
                // hierarchy.
                SQuestData data = getTemporaryData().GetQuestData();
                if(!m_bEvent)
                {
                    m_QuestTask.SetActiveGameObject( true );
                    m_QuestTask.SetDayData( data.dayData );
                    // Only the quest branch receives the return menu. The event task's back button
                    // keeps the default set in BackButtonTask.
                    m_QuestTask.SetReturnMenu( m_ReturnMenu );
                    m_EventTask.SetActiveGameObject( false );
                }
                else
                {
                    m_QuestTask.SetActiveGameObject( false );
                    m_EventTask.SetActiveGameObject( true );
                    m_EventTask.SetDayData( data.dayData );
                }
            }
            protected override bool isReady()
            {
                // Returns true while the data request sent in getReady has not ended, and false
                // once it has ended.
                return !m_NetworkObj.IsEnd();
            }
            protected override void getReady()
            {
                // The mode is read at the first step that needs it. start, preparation,
                // isPreparation, exit and cleanUp all branch on m_bEvent afterward, so getReady
                // must run before them.
                SQuestData data = getTemporaryData().GetQuestData();
                m_bEvent = data.bEvent;
                if( !m_bEvent )
                {
                    // Each task builds its own request, whose success callback stores the response
                    // inside that task. The menu keeps only the handle so it can poll it.
                    m_NetworkObj = requestCommunication(m_QuestTask.CreateNetworkObj());
                }
                else
                {
                    m_NetworkObj = requestCommunication(m_EventTask.CreateNetworkObj());
                }
            }
            protected override void preparation()
            {
                //クエストとイベントのLoadをBaseTaskの引数にすれば共通化できるがキモくなるので止めた
                if( !m_bEvent )
                {
                    // Quest preparation walks the first party and the friend list from the
                    // response. Event preparation uses the character and background ids taken from
                    // its response. Both therefore need the request from getReady to have
                    // finished.
                    m_QuestTask.Preparation();
                }
                else
                {
                    m_EventTask.Preparation();
                }
                // The same four message tables are loaded in both modes. The quest board, the
                // status boards and the friend board read names and descriptions from them.
                loadDBMessage( (int)ResourceDefine.EIndexDBMessage.CHARA_NAME );
                loadDBMessage( (int)ResourceDefine.EIndexDBMessage.QUEST );
                loadDBMessage( (int)ResourceDefine.EIndexDBMessage.SKILL_NAME );
                loadDBMessage( (int)ResourceDefine.EIndexDBMessage.SKILL_DESCRIPTION );
            }
            protected override bool isPreparation()
            {
                // Returns true while any message table is still loading, or while the active task
                // reports resources still loading. It returns false only when both have finished.
                if (isLoadingDBMessage())
                {
                    return true;
                }
                return !m_bEvent ? m_QuestTask.IsReady() : m_EventTask.IsReady();
            }
            protected override void exit()
            {
                // Drops the finished data request so that isExit does not wait on it. The field is
                // filled again only if a party change is sent below.
                m_NetworkObj = null;

                if( !m_bEvent )
                {
                    // Example: stored party 0 and party 2 selected on leaving sets CurrentParty to
                    // 2 and sends a change request. After the start button path, comeFriendOutWait
                    // has already copied the selection into CurrentParty, so no request is sent.
                    int iPartyId = m_QuestTask.GetSelectParty();
                    if( iPartyId != getTemporaryData().CurrentParty )
                    {
                        getTemporaryData().CurrentParty = iPartyId;
                        Network.Chara.ReqChangeParty.ChangePartyData changePartyData = new Network.Chara.ReqChangeParty.ChangePartyData();
                        // The in-app party index is converted with appIdToNetworkId before it goes
                        // into the request.
                        changePartyData.sel_party_id = appIdToNetworkId( iPartyId );
                        m_NetworkObj = requestCommunication(new Network.Chara.ReqChangeParty( changePartyData ));
                    }
                    // Clears the quest task's icon flag, so isTapSelectFriendIcon ignores any taps
                    // from here on.
                    m_QuestTask.Exit();
                }
            }
            protected override bool isExit()
            {
                // Returns false only while a sent party change request is still running. When
                // nothing was sent, exit completes at once.
                return ( (m_NetworkObj != null) && !m_NetworkObj.IsEnd() ) ? false : true;
            }
            protected override void cleanUp()
            {
                // Only the task that was active releases its resources. unloadAssets then runs in
                // both modes.
                if( !m_bEvent)
                {
                    m_QuestTask.CleanUp();
                }
                else
                {
                    m_EventTask.CleanUp();
                }

                unloadAssets();
            }

            //! ベースタスク
            private abstract class BaseTask : MenuTask
            {
                /// <summary>
                /// BaseTask is the shared base of both modes. ACTIVE polls the transition buttons
                /// and the start button. END stops that polling, so after one button has acted,
                /// further taps are ignored until startUp runs again.
                /// </summary>
                private enum EStep
                {
                    ACTIVE,
                    END,
                }

                /// <summary>
                /// Implemented by buttons placed in m_ButtonList. exec runs Transition on the first
                /// one in list order that reports a tap, and startUp calls Reset on all of them.
                /// </summary>
                protected interface ITransitionButton
                {
                    bool IsTap();
                    void Transition();
                    void Reset();
                };

                private EStep m_Step;

                /// <summary>
                /// Holds the back button and, in quest mode, the formation button. The start button
                /// is kept separately because its tap calls pushStartButton rather than a
                /// Transition.
                /// </summary>
                private List<ITransitionButton> m_ButtonList;

                /// <summary>
                /// The owning menu's release and loading-check functions, received by the
                /// constructor and wrapped by releaseFunction and isLoading.
                /// </summary>
                private System.Action<ResourceDefine.ECategory, int> m_ReleaseFunction;
                private System.Func<ResourceDefine.ECategory, bool> m_IsLoadingFunction;

                /// <summary>
                /// Every button built through createButton is recorded here so that show can toggle
                /// all of them along with the task.
                /// </summary>
                private List<MenuBaseTask.MenuPartTask> m_CopyTaskList;
                private MenuBaseTask.CommonButtonTask m_StartButton;
                private BackButtonTask m_BackButton;

                private EMenu m_ReturnMenu;

                /// <summary>
                /// Each mode supplies its request, the index of its null content holding the button
                /// anchors, the start and back anchor part numbers, and the action taken on start.
                /// </summary>
                public abstract Network.ObjBase CreateNetworkObj();
                protected abstract int getNullContentNo();
                protected abstract int getStartPartNo();
                protected abstract int getBackPartNo();
                protected abstract void pushStartButton();

                public BaseTask( System.Action<ResourceDefine.ECategory, int> releaseFunction, System.Func<ResourceDefine.ECategory, bool> isLoadingFunction )
                {
                    m_ButtonList = new List<ITransitionButton>();
                    m_ReleaseFunction = releaseFunction;
                    m_IsLoadingFunction = isLoadingFunction;
                }
                //! アクティブなゲームオブジェクトを設定
                public void SetActiveGameObject( bool bFlag )
                {
                    getGameObject().SetActive( bFlag );
                }
                //! クエストデータ設定
                public void SetDayData( SQuestDayData dayData )
                {
                    (getContentTask(5) as QuestBoardTask).SetDayData( dayData );
                }
                public void SetReturnMenu( EMenu menu )
                {
                    // m_BackButton exists only after initialize, so this call has to come after
                    // it. The stored copy is read back through getReturnMenu when the quest task
                    // finishes.
                    m_ReturnMenu = menu;
                    m_BackButton.SetTransitionMenu( menu );
                }
                public void CleanUp()
                {
                    cleanUp();
                }
                public virtual void Preparation()
                {

                }
                /// <summary>
                /// The default reports that nothing is loading. Both modes override it to return
                /// true while their resource categories are still loading.
                /// </summary>
                public virtual bool IsReady()
                {
                    return false;
                }

                protected void releaseFunction( ResourceDefine.ECategory category, int iIndex )
                {
                    m_ReleaseFunction( category, iIndex );                    
                }
                //! ロード中か
                protected bool isLoading( ResourceDefine.ECategory category )
                {
                    return m_IsLoadingFunction(category);
                }
                //! ボタン追加
                protected T addButtonList<T>( T task ) where T : SpriteStudio.CombineTask.ContentTask, ITransitionButton
                {
                    // Returns the same task it was given, so calls can be nested around
                    // createButton, as initialize does for the back button.
                    m_ButtonList.Add( task );
                    return task;
                }
                protected T createButton<T>( T task, GameObject parentGameObject, int iLayer, ECommonButtonType buttonType ) where T : MenuBaseTask.ButtonBaseTask
                {
                    // Builds a button in six steps. It registers the button as a button task,
                    // copies the shared look for the layer and button type, attaches it at the
                    // anchor's origin, adds it as a child task, initializes it, and records it for
                    // show.
                    T buttonTask = addButtonTask( task );
                    App.MenuCommonControl.CopyButton( buttonTask, iLayer, buttonType );
                    buttonTask.SetParentGameObject( parentGameObject, Vector3.zero );
                    addTask( buttonTask );
                    buttonTask.Initialize();
                    m_CopyTaskList.Add( buttonTask );
                    return buttonTask;
                }
                protected void enableStartButton()
                {
                    m_StartButton.Enable();
                }
                protected EMenu getReturnMenu()
                {
                    return m_ReturnMenu;
                }

                protected override void initialize()
                {
                    // Created before any createButton call, because createButton appends to this
                    // list.
                    m_CopyTaskList = new List<MenuBaseTask.MenuPartTask>();

                    // The null content provides the anchor parts. The subclass gives the start and
                    // back part numbers, and the null content's layer is reused for both buttons.
                    MenuBaseTask.MenuPartTask nullTask = getContentTask(getNullContentNo());
                    // The start button starts hidden, and show turns it on with the other copied
                    // buttons. It is not in m_ButtonList, so exec checks it on its own.
                    m_StartButton = createButton( new MenuBaseTask.CommonLoopAnimationButtonTask(), nullTask.GetPartGameObject( getStartPartNo() ), nullTask.GetGameObject().layer, ECommonButtonType.GREEN_L );
                    m_StartButton.SetText( getMessage(34) );
                    m_StartButton.SetActiveGameObject( false );

                    // The back button is both a copied button and a transition button. show
                    // toggles it, startUp resets it, and exec runs its Transition when it is
                    // tapped.
                    m_BackButton = addButtonList( createButton( new BackButtonTask(), nullTask.GetPartGameObject( getBackPartNo() ), nullTask.GetGameObject().layer, ECommonButtonType.RED_S ) );
                    m_BackButton.SetText( getMessage(36) );
                    m_BackButton.SetActiveGameObject( false );

                    // Contents 7 and 11 start hidden. Quest mode opens content 7 in frameOutWait
                    // and content 11 in pushStartButton.
                    getContentTask(7).SetActiveGameObject( false );
                    getContentTask(11).SetActiveGameObject( false );
                    
                    // The board is attached under part 23 of the null content. Contents 1, 2 and 3
                    // become its new, event and item icons, in that order.
                    QuestBoardTask boardTask = getContentTask(5) as QuestBoardTask;
                    boardTask.SetParentGameObject( nullTask.GetPartGameObject(23) );
                    boardTask.SetParts( getContentTask(1), getContentTask(2), getContentTask(3) );

                    // The subclass hook runs last, after both shared buttons and the board exist.
                    init();
                }
                protected override void startUp()
                {
                    // Only the task switched on by the menu's start continues. The other task
                    // leaves its buttons and its step unchanged.
                    if( !getGameObject().activeInHierarchy ) return;

                    // Buttons are reset before the subclass start hook runs and before polling
                    // resumes in ACTIVE.
                    for( int i = 0; i < m_ButtonList.Count; ++i)
                    {
                        m_ButtonList[i].Reset();
                    }
                    start();
                    m_Step = EStep.ACTIVE;
                }
                protected override void exec()
                {
                    switch( m_Step )
                    {
                    case EStep.ACTIVE:
                        //! 他のボタン押下チェック
                        for( int i = 0; i < m_ButtonList.Count; ++i)
                        {
                            // Only the first tapped button in list order runs its Transition, and
                            // the search stops there.
                            if( m_ButtonList[i].IsTap() )
                            {
                                m_ButtonList[i].Transition();
                                m_Step = EStep.END;
                                break;
                            }
                        }
                        //! 開始ボタン押下チェック
                        if( m_StartButton.IsTap() )
                        {
                            // pushStartButton decides what happens next. In END this base exec
                            // does nothing more.
                            pushStartButton();
                            m_Step = EStep.END;
                        }
                        break;
                    }
                }

                protected override int getLoadDataIndex()
                {
                    return 11;
                }
                protected override SpriteStudio.CombineTask.ContentTask createContentTask( int iAnimationIndex )
                {
                    switch( iAnimationIndex )
                    {
                    // Content 5 is created as a QuestBoardTask so that SetDayData and initialize
                    // can cast it. Other indices fall through to the base factory; subclass
                    // factories that don't handle an index call this one.
                    case 5: return new QuestBoardTask();
                    }

                    return base.createContentTask( iAnimationIndex );
                }
                protected override void show( bool bFlag )
                {
                    // Toggles every button built by createButton, whether or not it is in
                    // m_ButtonList.
                    foreach(MenuBaseTask.MenuPartTask iter in m_CopyTaskList)
                    {
                        iter.SetActiveGameObject( bFlag );
                    }
                }

                /// <summary>
                /// Empty hooks: start runs from startUp, init runs at the end of initialize, and
                /// cleanUp runs from CleanUp.
                /// </summary>
                protected virtual void start()
                {

                }
                protected virtual void init()
                {

                }
                protected virtual void cleanUp()
                {

                }

                //! 各クエストで使われるパーツのやつ
                protected class QuestBoardTask : MenuBaseTask.MenuPartTask
                {
                    /// <summary>
                    /// The three icon contents given by SetParts. initialize dereferences all
                    /// three, so they must be set before it runs.
                    /// </summary>
                    private MenuBaseTask.MenuPartTask m_NewIcon;
                    private MenuBaseTask.MenuPartTask m_EventIcon;
                    private MenuBaseTask.MenuPartTask m_ItemIcon;

                    public QuestBoardTask()
                    {

                    }

                    public void SetParts( MenuBaseTask.MenuPartTask newIcon, MenuBaseTask.MenuPartTask eventIcon, MenuBaseTask.MenuPartTask itemIcon )
                    {
                        m_NewIcon = newIcon;
                        m_EventIcon = eventIcon;
                        m_ItemIcon = itemIcon;
                    }

                    public void SetDayData( SQuestDayData dayData )
                    {
                        // A non-empty stage name takes slot 7. Otherwise the slot shows the date
                        // and the day value separated by a space.
                        if( dayData.stageName != string.Empty )
                        {
                            setText( 7, dayData.stageName );
                        }
                        else
                        {
                            setText( 7, dayData.dateTime + " " + dayData.days );
                        }

                        // Slot 12 shows BP when bUseBp is set and AP otherwise. Slot 9 shows
                        // use_ap under either label.
                        setText( 12, !dayData.bUseBp ? "AP" : "BP" );
                        setText( 9, dayData.data.use_ap.ToString() );

                        // An empty questName falls back to the QUEST message table entry for
                        // quest_id, a table the menu loads during preparation.
                        if( dayData.questName != string.Empty )
                        {
                            setText( 8, dayData.questName );
                        }
                        else
                        {
                            setText( 8, getDBMessage( (int)ResourceDefine.EIndexDBMessage.QUEST, dayData.data.quest_id) );
                        }
                        

                        // genre_type chooses the event icon animation and whether the quest is
                        // date-type. Example: EVENT_DATE gives animation 3 with bDate set, and
                        // REWARD_BATTLE gives 6 with bDate clear. A value not listed keeps
                        // animation 0 with bDate clear.
                        int eventType = 0;
                        bool bDate = false;
                        switch( (EQuestIconType)dayData.data.genre_type )
                        {
                        case EQuestIconType.DATE:
                            eventType = 2;
                            bDate = true;
                            break;
                        case EQuestIconType.EVENT_DATE:
                            eventType = 3;
                            bDate = true;
                            break;
                        case EQuestIconType.BIRTHDAY:
                            eventType = 0;
                            bDate = true;
                            break;
                        case EQuestIconType.USER_BIRTHDAY:
                            eventType = 1;
                            bDate = true;
                            break;
                        case EQuestIconType.BATTLE:
                            eventType = 4;
                            break;
                        case EQuestIconType.REWARD_BATTLE:
                            eventType = 6;
                            break;
                        case EQuestIconType.EVENT_BATTLE:
                            eventType = 5;
                            break;
                        }
                        // bDate chooses between two message ids for slot 13. The same flag later
                        // picks the board's animation pair.
                        setText( 13, getMessage( bDate ? 260 : 259 ) );

                        // The event icon is shown for every genre, including unlisted ones, which
                        // play animation 0.
                        m_EventIcon.PlayAnimation( eventType );
                        m_EventIcon.SetActiveGameObject( true );

                        // The new icon is shown, and set to loop, only when new_flg is set.
                        m_NewIcon.SetActiveGameObject( dayData.data.new_flg );
                        if( dayData.data.new_flg )
                        {
                            m_NewIcon.PlayAnimation( 0 );
                            m_NewIcon.SetAnimationLoop( true );
                        }

                        // Example: an item value of 3 makes slot 10 show the object name followed
                        // by x3. A value of 1 or less shows the name alone.
                        if( dayData.data.item != null )
                        {
                            string strObjectName = getObjectName( dayData.data.item.obj_id );
                            if( dayData.data.item.value > 1 )
                            {
                                strObjectName += "x" + dayData.data.item.value.ToString();
                            }
                            setText( 10, strObjectName);

                            // Locked reward: slot 11 shows a count only for character objects,
                            // formatted into message 39 with getNumObject. The board plays 3 for
                            // date quests or 1 otherwise, and the item icon plays 1.
                            if( dayData.bLock )
                            {
                                if( Utility.ConvDBObjectType( dayData.data.item.obj_id ) == (int)Define.EObjectType.CHARA )
                                {
                                    setText( 11, string.Format( getMessage(39), getNumObject( dayData.data.item.obj_id ) ) );
                                }
                                else
                                {
                                    setText( 11, string.Empty );
                                }
                                
                                if( bDate)
                                {
                                    playAnimation( 3 );
                                }
                                else
                                {
                                    playAnimation( 1 );
                                }
                                m_ItemIcon.PlayAnimation(1);
                            }
                            else
                            {
                                // Unlocked reward: the board uses animation 2 for date quests or 0
                                // otherwise, and the item icon plays 0.
                                setText( 11, string.Empty );

                                if (bDate)
                                {
                                    playAnimation(2);
                                }
                                else
                                {
                                    playAnimation(0);
                                }
                                m_ItemIcon.PlayAnimation(0);
                            }
                            m_ItemIcon.SetActiveGameObject(true);
                        }
                        else
                        {
                            // No item: both reward text slots are cleared, the board takes the
                            // same animations as an unlocked reward, and the item icon is hidden.
                            setText( 10, string.Empty);
                            setText( 11, string.Empty);

                            if( bDate)
                            {
                                playAnimation( 2);
                            }
                            else
                            {
                                playAnimation( 0);
                            }
                            m_ItemIcon.SetActiveGameObject( false );
                        }
                    }

                    public void SetParentGameObject( GameObject parentGameObj )
                    {
                        // After attaching, the board is moved to the parent's origin and its draw
                        // priority is recomputed for the new place.
                        base.SetParentGameObject( parentGameObj );
                        setPosition( Vector3.zero );
                        placeDrawPriority();
                    }

                    protected override void initialize()
                    {
                        // Each icon is hidden and attached to its own board part: new to 6, event
                        // to 4, item to 5. SetDayData later shows the icons it needs. The board is
                        // paused with looping off until SetDayData picks an animation.
                        m_NewIcon.SetActiveGameObject( false );
                        m_NewIcon.SetParentGameObject( getPartGameObject(6), Vector3.zero );
                        m_EventIcon.SetActiveGameObject( false );
                        m_EventIcon.SetParentGameObject( getPartGameObject(4), Vector3.zero );
                        m_ItemIcon.SetActiveGameObject( false );
                        m_ItemIcon.SetParentGameObject( getPartGameObject(5), Vector3.zero );
                        pause();
                        setLoop( false );
                    }
                }
                //! バックボタン
                private class BackButtonTask : MenuBaseTask.CommonBackButtonTask, ITransitionButton
                {
                    /// <summary>
                    /// Defaults to QUEST. BaseTask.SetReturnMenu overwrites it; only quest mode
                    /// calls that.
                    /// </summary>
                    private EMenu m_TransitionMenu = EMenu.QUEST;

                    public BackButtonTask()
                    {
                    }
                    public void Transition()
                    {
                        // Called only from BaseTask.exec, after IsTap has reported a tap.
                        Control.ChangeMenu( m_TransitionMenu );
                    }

                    public void SetTransitionMenu( EMenu transitionMenu)
                    {
                        m_TransitionMenu = transitionMenu;
                    }

                    /// <summary>
                    /// Explicit interface implementation that forwards to the button's own Reset.
                    /// </summary>
                    void ITransitionButton.Reset()
                    {
                        Reset();
                    }
                };
            }
            // ! クエストタスク
            private class QuestTask : BaseTask
            {
                /// <summary>
                /// Seconds the helper board stays up in comeFriendWait unless the player taps
                /// first.
                /// </summary>
                private const float c_m_fComeFriendWaitTime = 3.0f;//絆閉じない時のこま受付時間
                private const int c_m_iBGId = 1001;       //背景ID
                private const float c_m_fDirectMoveTime = 0.3f; //指定移動の時間
                /// <summary>
                /// The first key is set to 1 when the first-visit window chain opens. The second
                /// key stores the helper choice: 1 for the guest, 0 for a friend.
                /// </summary>
                private const string c_m_PrefsKey = "TutorialQuestConfirm";
                private const string c_m_PrefsKey2 = "SelectGuest";
                /// <summary>
                /// Used both as the replacement picture id in Preparation and as the first of four
                /// consecutive status board parts in PartyTask.create.
                /// </summary>
                private const int c_m_iReplaceErrorIcon = 10; //昔のMenuQuestConfirmのUIパーツが見つからずUIパーツを差し替えた為に追加

                //! 編成
                private QuestTask.CorpsTask m_CorpsTask;
                //! アイコンリスト
                private List<IIcon> m_IconList;
                //! 友達用キャラアイコンリスト
                private List<CharaIconTask> m_CharaIconTaskList;
                //! サポートアイコン
                private GuestIconTask m_GuestIconTask;
                //! 挑戦者アイコン
                private SelectFriendIcon m_SelectFriendIcon;
                //! 選択中の友達ID
                private int m_iFriendId;
                //! 友達リストの選択インデックス
                private int m_iSelectFriendIndex;
                //! ボード
                private FriendBoardTask m_FriendBoardTask;
                /// <summary>
                /// Skill board for the friend status panel. FriendStatus slides it together with
                /// the status part.
                /// </summary>
                private MenuBaseObj.MenuTask.SkillBoardTask m_SkillBoardTask;
                //! アイコン増分位置
                private Vector3 m_vAddIconPos;
                //! アイコン増分X移動距離
                private float m_fAddIconMoveX;
                //! アイコン
                private FriendIcon m_FriendIcon;
                //! 詳細ステータス
                private FriendStatus m_FriendStatus;
                //! 背景
                private MenuBaseObj.BGTask m_BGTask;

                //! 選んでる段階
                private enum EStep
                {
                    /// <summary>
                    /// Quest-mode state. WAIT runs m_Action each frame, a continuation that
                    /// replaces itself as each animation ends. IDLE and TUTORIAL_WINDOW do nothing
                    /// until menuStart or a window callback changes the step. END stops all
                    /// handling after the scene transition.
                    /// </summary>
                    ACTIVE,
                    SELECT_FRIEND,  //友達選択中
                    WAIT,
                    TUTORIAL_WAIT,//チュートリアル表示待ち
                    TUTORIAL,     //チュートリアル中
                    IDLE,
                    END,
                    TUTORIAL_WINDOW_WAIT,   //チュートリアルウインドウウェイト中
                    TUTORIAL_WINDOW,        //チュートリアルウィンドウ表示中
                }

                private EStep m_Step;
                //! 選んでる中の段階
                private enum ESelectFriendStep
                {
                    /// <summary>
                    /// Sub-state while the friend list is open. IDLE polls taps and drags, MOVE
                    /// follows the scroll area until it settles, DIRECT_MOVE slides the list to a
                    /// tapped icon, and STATUS_MOVE waits for the status panel to finish sliding.
                    /// </summary>
                    IDLE,
                    MOVE,
                    DIRECT_MOVE,//指定移動中
                    STATUS_MOVE,//ステータス展開
                }
                private ESelectFriendStep m_SelectFriendStep;
                /// <summary>
                /// m_fAdd is the x speed per second used in DIRECT_MOVE, and m_fMoveTime is the
                /// time left for that move.
                /// </summary>
                private float m_fAdd;
                private float m_fMoveTime;
                /// <summary>
                /// Continuation that exec runs each frame while the step is WAIT.
                /// </summary>
                private System.Action m_Action;
                /// <summary>
                /// Countdown used by comeFriendWait, starting from c_m_fComeFriendWaitTime.
                /// </summary>
                private float m_fTime;
                private FriendAreaList m_ScrollArea;
                /// <summary>
                /// Response stored by setData. Preparation, start, cleanUp and comeFriendOutWait
                /// read it.
                /// </summary>
                private Network.QuestConfirm.SBattleConfirmData m_Data;
                private MenuBaseTask.CommonButtonTask m_FriendSelectButtonTask;
                private MenuBaseTask.CommonButtonTask m_FriendDecisionButtonTask;
                /// <summary>
                /// Gates isTapSelectFriendIcon. start and Exit set it to false, and menuStart sets
                /// it to true.
                /// </summary>
                private bool m_bEnableIcon;

                /// <summary>
                /// Whether the guest is the helper. init reads it from prefs, start uses it to
                /// preselect the guest, and friendListOutWait writes it back.
                /// </summary>
                private bool m_bSelectGuest;

                //! アイコンインターフェース
                private interface IIcon
                {
                    /// <summary>
                    /// Common face of the guest icon, each friend icon and the proxy, so m_IconList
                    /// can place, tint and query them alike. GetFriendId is the friend-list index
                    /// for a friend and -1 for the guest. Code identifies the guest by comparing
                    /// with m_GuestIconTask.GetFriendId().
                    /// </summary>
                    GameObject GetGameObject();
                    void SetParentGameObject( GameObject parentGameObject );
                    //! アイコンの有効化
                    void EnableIcon();
                    //! アイコンの無効化
                    void DisableIcon();
                    //! 取得
                    int GetFriendId();
                    //! 位置
                    void SetPosition(Vector3 vPosition);
                    //! 位置即反映
                    void ForceUpdate();
                    //! 友達ステータス
                    Network.QuestConfirm.Friend GetStatus();
                    //! 友達ステータス設定
                    void SetStatus( Network.QuestConfirm.Friend status );
                    //! 名前
                    string GetName();
                    //! キャラゲームオブジェクト
                    GameObject GetCharaGameObject();
                    //! サポートか
                    bool IsGuest();
                    //! リクエスト可能か
                    bool IsRequestPossible();
                    //! タップしたか
                    bool IsTap();
                };
                //! 選択中の挑戦者アイコン
                private class SelectFriendIcon : IIcon
                {
                    /// <summary>
                    /// Stands in for the current helper's icon. It draws a copied mesh of that icon
                    /// and forwards every query to it, so it can sit in slot 0 of the list while
                    /// the real icon stays in its own slot.
                    /// </summary>
                    private GameObject m_GameObject;
                    private MeshRenderer m_MeshRenderer;
                    private MeshFilter m_MeshFilter;

                    private IIcon m_Icon;
                    private bool m_bHide;

                    public SelectFriendIcon()
                    {
                        // A bare object with mesh components and shadows turned off. m_bHide
                        // starts true, so EnableIcon cannot show the proxy until Reset is called.
                        m_GameObject = new GameObject( "select friend" );
                        m_MeshRenderer = m_GameObject.AddComponent<MeshRenderer>();
                        m_MeshRenderer.castShadows = false;
                        m_MeshRenderer.receiveShadows = false;
                        m_MeshFilter = m_GameObject.AddComponent<MeshFilter>();

                        m_bHide = true;
                    }
                    //! アイコン取得
                    public IIcon GetIcon()
                    {
                        return m_Icon;
                    }
                    //! アイコン設定
                    public void SetIcon( IIcon icon )
                    {
                        GameObject iconObj = icon.GetGameObject();
                        // Takes the icon's shared materials and an instanced copy of its shared
                        // mesh, destroying the mesh the filter held before. The copy shows the
                        // icon as it is at this moment; later tint changes appear only after
                        // another SetIcon.
                        m_MeshRenderer.sharedMaterials = iconObj.GetComponent<MeshRenderer>().sharedMaterials;
                        Object.Destroy(m_MeshFilter.mesh);
                        m_MeshFilter.mesh = Object.Instantiate(iconObj.GetComponent<MeshFilter>().sharedMesh) as Mesh;

                        m_Icon = icon;
                    }
                    //! ゲームオブジェクト取得
                    public GameObject GetGameObject()
                    {
                        return m_GameObject;
                    }
                    //! 親ゲームオブジェクト設定
                    public void SetParentGameObject( GameObject parentGameObject )
                    {
                        // Reparents the proxy at the parent's origin and unit scale, and gives it
                        // the parent's layer.
                        m_GameObject.transform.parent = parentGameObject.transform;
                        m_GameObject.transform.localPosition = Vector3.zero;
                        m_GameObject.transform.localScale = Vector3.one;
                        m_GameObject.layer = parentGameObject.layer;
                    }
                    //! アイコンの有効化
                    public void EnableIcon()
                    {
                        // Ignored while the proxy is hidden. DisableIcon, by contrast, always
                        // deactivates the object.
                        if( m_bHide )
                        {
                            return;
                        }
                        m_GameObject.SetActive( true );
                    }
                    //! アイコンの無効化
                    public void DisableIcon()
                    {
                        m_GameObject.SetActive( false );
                    }
                    //! 取得
                    public int GetFriendId()
                    {
                        // These getters forward to the proxied icon, so SetIcon must have run
                        // before any of them is called.
                        return m_Icon.GetFriendId();
                    }
                    //! 位置
                    public void SetPosition(Vector3 vPosition)
                    {
                        // Moves the proxy directly, which is why ForceUpdate has nothing to apply.
                        m_GameObject.transform.localPosition = vPosition;
                    }
                    //! 位置即反映
                    public void ForceUpdate()
                    {

                    }
                    //! 友達ステータス
                    public Network.QuestConfirm.Friend GetStatus()
                    {
                        return m_Icon.GetStatus();
                    }
                    //! 友達ステータス設定
                    public void SetStatus( Network.QuestConfirm.Friend status )
                    {
                        //!代理なので保持してません
                    }
                    //! 名前
                    public string GetName()
                    {
                        return m_Icon.GetName();
                    }
                    //! キャラゲームオブジェクト取得
                    public GameObject GetCharaGameObject()
                    {
                        return m_Icon.GetCharaGameObject();
                    }
                    //! サポートか
                    public bool IsGuest()
                    {
                        return m_Icon.IsGuest();
                    }
                    //! リクエスト可能か
                    public bool IsRequestPossible()
                    {
                        return m_Icon.IsRequestPossible();
                    }
                    //! タップしたか
                    public bool IsTap()
                    {
                        // Returns false on any frame without a tap. Otherwise the corners of the
                        // renderer's bounds, clockwise from top-left in x and y, go to
                        // getCameraWorldBounds. The result is tested against the push position
                        // converted to world space.
                        if( !App.Control.IsPushKey( EInputKey.TAP ) ) return false;

                        Vector2[] aVertices = new Vector2[4];
                        {
                            Bounds bounds = m_GameObject.renderer.bounds;
                            aVertices[ 0 ] = new Vector2( bounds.min.x, bounds.max.y );
                            aVertices[ 1 ] = new Vector2( bounds.max.x, bounds.max.y );
                            aVertices[ 2 ] = new Vector2( bounds.max.x, bounds.min.y );
                            aVertices[ 3 ] = new Vector2( bounds.min.x, bounds.min.y );
                        }
                        return MenuObj.isContainsPoint( MenuObj.getCameraWorldBounds(m_GameObject, aVertices), MenuObj.screenPositionToWorldPosition( m_GameObject, AppSystem.Control.GetPushPosition() ) );
                    }
                    //! リセットすると消えてるアイコンも出る
                    public void Reset()
                    {
                        // Clears only the hidden flag. The object becomes visible on the next
                        // EnableIcon.
                        m_bHide = false;
                    }
                    //! アイコンを見えなくする
                    public void Hide()
                    {
                        // Sets the flag and deactivates the object, so EnableIcon does nothing
                        // until Reset.
                        m_bHide = true;
                        DisableIcon();
                    }

                    public SGameCharaData GetCharaData()
                    {
                        // Builds the helper's game data from the proxied status. The third
                        // SCharaData value is fixed at 0, whereas party members in
                        // PartyTask.GetCharaData pass love_pt there.
                        Network.QuestConfirm.Friend status = GetStatus();
                        return new SGameCharaData(
                            new SCharaData(
                                status.chara.pic_id, 
                                status.chara.name, 
                                0 ), 
                            status.chara.chara_id,
                            status.chara.lv,
                            status.chara.hp,
                            status.chara.atk,
                            (Define.EAttribute)status.chara.attr_id,
                            createSkillData( status.chara.skill ) );
                    }
                }

                //! サポートアイコン
                private class GuestIconTask : MenuBaseTask.MenuPartTask, IIcon
                {
                    /// <summary>
                    /// Support guest icon. Its status is stored as a Guest, its nickname is swapped
                    /// for message text while the real name is kept for GetName, and a character
                    /// icon is created as its child.
                    /// </summary>
                    private Network.QuestConfirm.Guest m_Status;
                    private string m_OriginalName;

                    //! キャラアイコンタスク
                    private class CharaIconTask : MenuBaseObj.MenuTask.CharaIconBaseTask
                    {
                        /// <summary>
                        /// The guest's inner character icon, drawn on the layer and at the level
                        /// given to the constructor. It starts inactive, and its object is
                        /// destroyed on cleanUp.
                        /// </summary>
                        private int m_iLayer;
                        private int m_iLv;

                        public CharaIconTask(int iId, int iLayer, int iLv)
                            : base( iId )
                        {
                            m_iLayer = iLayer;
                            m_iLv = iLv;
                        }
                        //! ゲームオブジェクト取得
                        public GameObject GetGameObject()
                        {
                            return getGameObject();
                        }
                        public void CleanUp( System.Action<ResourceDefine.ECategory, int> releaseFunction )
                        {
                            // Releases the resource under this task's own load category and id.
                            releaseFunction(GetLoadDataCategory(),GetId());
                        }

                        protected override void initialize()
                        {
                            base.initialize();
                            // Hidden after base setup. FriendBoardTask.SetChara activates it when
                            // the guest is put on the board.
                            getGameObject().SetActive( false );
                            setLv( m_iLv );
                        }
                        protected override void cleanUp()
                        {
                            UnityEngine.Object.Destroy( getGameObject() );
                        }
                        //! レイヤーの設定
                        protected override void setLayer()
                        {
                            // Uses the layer passed in at construction instead of the base layer
                            // choice.
                            setLayer( m_iLayer );
                        }
                    }
                    private CharaIconTask m_CharaIconTask;

                    public GuestIconTask()
                    {
                    }

                    public void SetParentGameObject(GameObject parentGameObject)
                    {
                        // Resets the scale to one after attaching.
                        base.SetParentGameObject( parentGameObject );
                        setScale(Vector3.one);
                    }
                    //! アイコンの有効化
                    public void EnableIcon()
                    {
                        SetActiveGameObject( true );
                    }
                    //! アイコンの無効化
                    public void DisableIcon()
                    {
                        SetActiveGameObject( false );
                    }
                    //! 取得
                    public int GetFriendId()
                    {
                        // The guest's fixed id. Friend ids are list indices from 0 upward, so no
                        // friend shares it.
                        return -1;
                    }

                    public Network.QuestConfirm.Friend GetStatus()
                    {
                        return m_Status;
                    }
                    //! 友達ステータス設定
                    public void SetStatus( Network.QuestConfirm.Friend status )
                    {
                        // The cast expects a Guest; start passes m_Data.guest. The shared status's
                        // nickname is overwritten with message 32, so readers of status.nickname
                        // see that text while GetName returns the saved original. Each call adds a
                        // new child icon task; CleanUp removes it.
                        m_Status = (Network.QuestConfirm.Guest)status;
                        m_OriginalName = m_Status.nickname;
                        m_Status.nickname = getMessage( 32 );
                        m_CharaIconTask = addTask(new CharaIconTask(m_Status.chara.pic_id,SpriteStudio.Define.TopLayer,m_Status.chara.lv));
                        m_CharaIconTask.SetParentGameObject( getGameObject() );
                    }
                    //! 名前
                    public string GetName()
                    {
                        return m_OriginalName;
                    }
                    //! キャラゲームオブジェクト取得
                    public GameObject GetCharaGameObject()
                    {
                        return m_CharaIconTask.GetGameObject();
                    }
                    //! サポートか
                    public bool IsGuest()
                    {
                        return true;
                    }
                    //! リクエスト可能か
                    public bool IsRequestPossible()
                    {
                        // Passes req_friend_flg through; comeFriendOutWait hands it to
                        // SetGuestHelper.
                        return m_Status.req_friend_flg;
                    }
                    //! タップしたか
                    public bool IsTap()
                    {
                        return IsTapBoundingBox();
                    }
                    //! リソースの削除
                    public void CleanUp( System.Action<ResourceDefine.ECategory, int> releaseFunction )
                    {
                        // Does nothing if SetStatus never created the inner icon.
                        if( m_CharaIconTask != null )
                        {
                            m_CharaIconTask.CleanUp( releaseFunction );
                            removeTask( m_CharaIconTask );
                        }
                    }
                    /// <summary>
                    /// Explicit interface members that forward to the part task's own members.
                    /// </summary>
                    GameObject IIcon.GetGameObject()
                    {
                        return GetGameObject();
                    }
                    void IIcon.SetPosition( Vector3 vPosition )
                    {
                        SetPosition( vPosition );
                    }
                    void IIcon.ForceUpdate()
                    {
                        ForceUpdate();
                    }
                }
                //! キャラアイコンタスク
                private class CharaIconTask : MenuBaseObj.MenuTask.CharaIconBaseTask, IIcon
                {
                    /// <summary>
                    /// Friend icon. The friend id is the index in friend_list, and the base id is
                    /// the picture id used for the icon resource. The user id and unique id feed
                    /// the detail view on long tap.
                    /// </summary>
                    private string m_UserId;
                    private int m_iUniqueId;
                    private int m_iFriendId;
                    private Vector3 m_vPosition;

                    private Network.QuestConfirm.Friend m_Status;

                    public CharaIconTask(string userId, int iUniqueId, int iId, int iFriendId)
                        : base( iId )
                    {
                        m_UserId = userId;
                        m_iUniqueId = iUniqueId;
                        m_iFriendId = iFriendId;
                    }
                    //! ゲームオブジェクト取得
                    public GameObject GetGameObject()
                    {
                        return getGameObject();
                    }
                    //! 取得
                    public int GetFriendId()
                    {
                        return m_iFriendId;
                    }
                    //! 位置即反映
                    public void ForceUpdate()
                    {
                        forceUpdate();
                    }

                    public Network.QuestConfirm.Friend GetStatus()
                    {
                        return m_Status;
                    }
                    //! 友達ステータス設定
                    public void SetStatus( Network.QuestConfirm.Friend status )
                    {
                        m_Status = status;
                    }
                    //! 名前
                    public string GetName()
                    {
                        return m_Status.nickname;
                    }
                    //! キャラゲームオブジェクト取得
                    public GameObject GetCharaGameObject()
                    {
                        return getGameObject();
                    }
                    //! サポートか
                    public bool IsGuest()
                    {
                        return false;
                    }
                    //! リクエスト可能か
                    public bool IsRequestPossible()
                    {
                        return false;
                    }
                    //! タップしたか
                    public bool IsTap()
                    {
                        return IsTapBoundingBox();
                    }
                    //! リソースの削除
                    public void CleanUp( System.Action<ResourceDefine.ECategory, int> releaseFunction )
                    {
                        // Released under CHARAICON with the picture id, which is what Preparation
                        // loaded.
                        releaseFunction(ResourceDefine.ECategory.CHARAICON,GetId());
                    }
                    //! アイコンの有効化
                    public void EnableIcon()
                    {
                        // An enabled icon draws in white. A disabled one is tinted half grey
                        // rather than hidden, unlike the guest icon, which deactivates.
                        setColor( Color.white );
                    }
                    //! アイコンの無効化
                    public void DisableIcon()
                    {
                        setColor( new Color( 0.5f, 0.5f, 0.5f ) );
                    }

                    protected override void initialize()
                    {
                        base.initialize();
                        Enable();
                    }
                    protected override void cleanUp()
                    {
                        Object.Destroy( getGameObject() );
                    }
                    protected override System.Action getLongTapCallback()
                    {
                        // A long tap opens the character detail with this friend's user id, unique
                        // id and picture id.
                        return showDetail;
                    }
                    //! キャラ詳細表示
                    private void showDetail()
                    {
                        Control.ShowCharaDetail( m_UserId, m_iUniqueId, GetId() );
                    }
                    void IIcon.SetPosition( Vector3 vPosition )
                    {
                        SetPosition( vPosition );
                    }

                }

                //! NULLタスク
                private class NullTask : MenuObj.MenuBaseTask.MenuPartTask
                {
                    /// <summary>
                    /// Quest mode's null content, index 4. It adds a hit test of the current push
                    /// position, in local space, against one of its parts.
                    /// </summary>
                    public NullTask()
                    {
                    }
                    //! タッチ判定
                    public bool IsContainsPoint(int iIndex)
                    {
                        return isContainsPoint( iIndex, getPushLocalPosition() );
                    }
                }

                //! ボタンタスク
                private class PartyButtonTask : MenuBaseTask.ButtonBaseTask
                {
                    /// <summary>
                    /// Party arrow button. It loops animation 1 at start-up, on reset and when
                    /// enabled, stops looping when pressed, and pauses when disabled.
                    /// </summary>
                    public PartyButtonTask()
                    {
                    }

                    protected override void press()
                    {
                        setLoop( false );
                    }
                    protected override int getPushAnimation()
                    {
                        return 0;
                    }
                    protected override int getSEIndex()
                    {
                        return 103;
                    }

                    protected override void startUp()
                    {
                        setLoop( true );
                        playAnimation( 1 );
                    }
                    protected override void reset()
                    {
                        setLoop( true );
                        playAnimation( 1 );
                    }
                    protected override void enable()
                    {
                        reset();
                    }
                    protected override void disable()
                    {
                        pause();
                    }
                    protected override int getButtonPartNo()
                    {
                        return 0;
                    }
                }
                //! 編成を開くためのボタンタスク
                private class FormationButtonTask : MenuBaseTask.CommonButtonTask, ITransitionButton
                {
                    /// <summary>
                    /// Formation button kept in m_ButtonList. Its Transition opens the command
                    /// menu.
                    /// </summary>
                    public FormationButtonTask()
                    {
                    }
                    public void Transition()
                    {
                        Control.OpenCommandMenu();
                    }

                    void ITransitionButton.Reset()
                    {
                        Reset();
                    }
                }
                //! 友達用アイコン
                private class FriendIcon : Task
                {
                    /// <summary>
                    /// Large copy of the highlighted icon. SetIcon copies the icon's layer,
                    /// materials and a mesh instance. exec opens the detail view on a long touch,
                    /// but only while enabled, active in the hierarchy and not showing the guest.
                    /// </summary>
                    private GameObject m_GameObject;
                    private MeshRenderer m_MeshRenderer;
                    private MeshFilter m_MeshFilter;

                    private IIcon m_Icon;
                    private bool m_bEnable;

                    public FriendIcon()
                    {
                        m_GameObject = new GameObject("friend icon");
                        m_MeshRenderer = m_GameObject.AddComponent<MeshRenderer>();
                        m_MeshRenderer.castShadows = false;
                        m_MeshRenderer.receiveShadows = false;
                        m_MeshFilter = m_GameObject.AddComponent<MeshFilter>();
                    }
                    //! ゲームオブジェクト取得
                    public GameObject GetGameObject()
                    {
                        return m_GameObject;
                    }
                    //! 親ゲームオブジェクト設定
                    public void SetParentGameObject( GameObject parentGameObject )
                    {
                        // Unlike SelectFriendIcon, this does not take the parent's layer. SetIcon
                        // sets the layer from the copied icon instead.
                        m_GameObject.transform.parent = parentGameObject.transform;
                        m_GameObject.transform.localPosition = Vector3.zero;
                        m_GameObject.transform.localScale = Vector3.one;
                    }
                    //! アイコン設定
                    public void SetIcon(GameObject gameObject, IIcon icon)
                    {
                        //! レイヤを合わしておきます
                        m_GameObject.layer = gameObject.layer;
                        m_MeshRenderer.sharedMaterials = gameObject.GetComponent<MeshRenderer>().sharedMaterials;
                        Object.Destroy(m_MeshFilter.mesh);
                        m_MeshFilter.mesh = Object.Instantiate(gameObject.GetComponent<MeshFilter>().sharedMesh) as Mesh;

                        m_Icon = icon;
                    }

                    //! 表示
                    public void Show( bool bFlag )
                    {
                        m_GameObject.SetActive( bFlag );
                    }
                    //! 有効化
                    public void Enable()
                    {
                        m_bEnable = true;
                    }
                    //! 無効化
                    public void Disable()
                    {
                        m_bEnable = false;
                    }

                    protected override void initialize()
                    {
                        // Starts disabled. start disables it again, and friendListOutWait enables
                        // it only when a friend is chosen as helper.
                        m_bEnable = false;
                    }
                    protected override void exec()
                    {
                        // The -1 test skips the guest. For a friend, the status supplies the user
                        // id, chara id and picture id for the detail view.
                        if( m_bEnable 
                            && m_GameObject.activeInHierarchy
                            && m_Icon.GetFriendId() != -1
                            && isLongTouch() )
                        {
                            Network.QuestConfirm.Friend status = m_Icon.GetStatus();
                            Control.ShowCharaDetail( status.user_id, status.chara.chara_id, status.chara.pic_id );
                        }
                    }
                    //! ロングタップしたか
                    private bool isLongTouch()
                    {
                        // Needs both the long-touch key and the global long-touch flag. The bounds
                        // test then matches SelectFriendIcon.IsTap but uses the touch position
                        // instead of the push position.
                        if( !App.Control.IsPressKey( EInputKey.LONG_TOUCH ) ) return false;
                        if( !MenuObj.getLongTouchValid() ) return false;

                        Vector2[] aVertices = new Vector2[4];
                        {
                            Bounds bounds = m_GameObject.renderer.bounds;
                            aVertices[ 0 ] = new Vector2( bounds.min.x, bounds.max.y );
                            aVertices[ 1 ] = new Vector2( bounds.max.x, bounds.max.y );
                            aVertices[ 2 ] = new Vector2( bounds.max.x, bounds.min.y );
                            aVertices[ 3 ] = new Vector2( bounds.min.x, bounds.min.y );
                        }
                        return MenuObj.isContainsPoint( MenuObj.getCameraWorldBounds(m_GameObject, aVertices), MenuObj.screenPositionToWorldPosition( m_GameObject, AppSystem.Control.GetTouchPosition() ) );
                    }
                }
                //! 編成
                private class CorpsTask : Task
                {
                    //! パーティータスク
                    private class PartyTask : Task
                    {
                        /// <summary>
                        /// A party shows four members. Show, create, EnableButton and GetCharaData
                        /// index chara_list 0 to 3, so each chara_list needs at least four entries.
                        /// GetHp and GetAtk sum every entry.
                        /// </summary>
                        private const int c_m_iNumMember = 4;

                        private GameObject m_GameObject;
                        private MenuBaseTask.MenuPartTask m_NullTask;
                        private Network.SParty m_Data;

                        //! キャラタスク
                        private class Chara : MenuBaseObj.CharaSBaseTask
                        {
                            /// <summary>
                            /// Small figure for one party slot. It attaches itself to the given
                            /// part at the given depth during initialize, and a long tap opens the
                            /// detail view with no user id.
                            /// </summary>
                            private int m_iUniqueId;

                            private GameObject m_ParentGameObject;
                            private float m_fPosZ;

                            public Chara(int iUniqueId, int iId, GameObject parentGameObject, float fPosZ )
                                : base(iId)
                            {
                                m_iUniqueId = iUniqueId;
                                m_ParentGameObject = parentGameObject;
                                m_fPosZ = fPosZ;
                            }

                            //! 表示
                            public void Show( bool bFlag )
                            {
                                // Ignored while IsActive reports false.
                                if( !IsActive() ) return;
                                getGameObject().SetActive( bFlag );
                            }

                            protected override void initialize()
                            {
                                base.initialize();
                                SetParentGameObject( m_ParentGameObject );
                                // Only z is set; create passes a different depth for each slot.
                                setPosition( new Vector3( 0.0f, 0.0f, m_fPosZ ) );
                            }
                            protected override void startUp()
                            {
                            }

                            protected override System.Action getLongTapCallback()
                            {
                                return showDetail;
                            }

                            //! キャラ詳細表示
                            private void showDetail()
                            {
                                // Passes null as the user id, the chara id as the unique id, and
                                // the picture id from GetId.
                                Control.ShowCharaDetail( null, m_iUniqueId, GetId() );
                            }

                        }
                        private Chara[] m_aCharaTask;

                        private MenuBaseObj.MenuTask.StatusBoardTask[] m_aStatusBoardTask;
                        private MenuBaseObj.MenuTask.SkillBoardTask m_SkillBoardTask;

                        private int m_iSelectNo;
                        /// <summary>
                        /// m_bCreate records that the boards and figures were built on the first
                        /// Show(true). m_bEnable gates tap polling in exec.
                        /// </summary>
                        private bool m_bCreate;
                        private bool m_bEnable = true;

                        public PartyTask( GameObject parentGameObject, MenuBaseTask.MenuPartTask nullTask, Network.SParty data )
                        {
                            // Each party owns a container under the corps object; cleanUp destroys
                            // it.
                            m_GameObject = new GameObject("party");
                            m_GameObject.transform.parent = parentGameObject.transform;
                            m_GameObject.transform.localPosition = Vector3.zero;
                            m_GameObject.transform.localScale = Vector3.one;

                            m_NullTask = nullTask;
                            m_Data = data;

                            m_bCreate = false;
                        }

                        //! 表示
                        public void Show( bool bFlag )
                        {
                            // The first show builds the boards. Hiding a party that was never
                            // shown only toggles its container and puts the task to sleep.
                            if( bFlag && !m_bCreate )
                            {
                                create();
                            }
                            
                            if( m_bCreate )
                            {
                                for( int i = 0; i < c_m_iNumMember; ++i )
                                {
                                    m_aStatusBoardTask[i].SetActiveGameObject( bFlag );
                                    m_aCharaTask[i].Show( bFlag );
                                }
                                m_SkillBoardTask.SetActiveGameObject( bFlag );
                            }

                            m_GameObject.SetActive( bFlag );

                            if( bFlag )
                            {
                                for( int i = 0; i < c_m_iNumMember; ++i )
                                {
                                    // Text parts 19 to 22 of the null task are shared by every
                                    // party. They are rewritten with the shown party's love_pt
                                    // values each time a party is shown.
                                    m_NullTask.SetText( 19 + i, m_Data.chara_list[ i ].love_pt.ToString() );
                                }
                                // Shown parties are woken and hidden ones put to sleep, matching
                                // the Sleep in initialize.
                                WakeUp();
                            }
                            else
                            {
                                Sleep();
                            }
                        }
                        public void EnableButton( bool bFlag )
                        {
                            // Before creation this returns without touching m_bEnable, so a party
                            // created later keeps the default of true.
                            if( !m_bCreate )
                            {
                                return;
                            }
                            for( int i = 0; i < c_m_iNumMember; ++i )
                            {
                                if( bFlag )
                                {
                                    m_aCharaTask[i].Enable();
                                }
                                else
                                {
                                    m_aCharaTask[i].Disable();
                                }
                            }
                            m_bEnable = bFlag;
                        }

                        /// <summary>
                        /// Sums hp over every chara_list entry. Example: members with 120, 80, 95
                        /// and 105 give 400.
                        /// </summary>
                        public int GetHp()
                        {
                            int iRet = 0;
                            foreach( Network.MemberChara iter in m_Data.chara_list )
                            {
                                iRet += iter.hp;
                            }
                            return iRet;
                        }
                        public int GetAtk()
                        {
                            int iRet = 0;
                            foreach(Network.MemberChara iter in m_Data.chara_list)
                            {
                                iRet += iter.atk;
                            }
                            return iRet;
                        }

                        public SGameCharaData[] GetCharaData()
                        {
                            // Converts the four shown members into game data, carrying love_pt,
                            // attribute and skill through.
                            SGameCharaData[] aData = new SGameCharaData[ c_m_iNumMember ];
                            for( int i = 0; i < c_m_iNumMember; ++i )
                            {
                                aData[i] = new SGameCharaData(
                                    new SCharaData(
                                        m_Data.chara_list[i].pic_id,
                                        m_Data.chara_list[i].name, 
                                        m_Data.chara_list[i].love_pt ),
                                    m_Data.chara_list[i].chara_id,
                                    m_Data.chara_list[i].lv,
                                    m_Data.chara_list[i].hp,
                                    m_Data.chara_list[i].atk,
                                    (Define.EAttribute)m_Data.chara_list[i].attr_id,
                                    createSkillData( m_Data.chara_list[i].skill ) );
                            }
                            return aData;
                        }

                        protected override void initialize()
                        {
                            // Selection starts at member 0, which create highlights.
                            m_iSelectNo = 0;
                            Sleep();
                        }
                        protected override void exec()
                        {
                            // A tapped status board takes the highlight. The old board returns to
                            // Normal, the index is stored, then selectChara highlights the new
                            // board and shows its skill. Tapping the board already selected
                            // repeats the same steps.
                            if( m_bEnable )
                            {
                                for( int i = 0; i < c_m_iNumMember; ++i)
                                {
                                    if( m_aStatusBoardTask[i].IsTapBoundingBox() )
                                    {
                                        m_aStatusBoardTask[ m_iSelectNo ].Normal();
                                        m_iSelectNo = i;

                                        selectChara();
                                        playSE( 103 );
                                        break;
                                    }
                                }
                            }
                        }
                        protected override void cleanUp()
                        {
                            // Child tasks exist only after create. The container object is
                            // destroyed in either case.
                            if( m_bCreate )
                            {
                                for( int i = 0; i < c_m_iNumMember; ++i)
                                {
                                    removeTask( m_aCharaTask[i] );
                                    removeTask( m_aStatusBoardTask[i] );
                                }
                                removeTask( m_SkillBoardTask );
                                m_aCharaTask = null;
                            }
                            Object.Destroy( m_GameObject );
                        }

                        //! 編成キャラ選択
                        private void selectChara()
                        {
                            // Highlights the board at m_iSelectNo and loads that member's skill
                            // into the party's skill board.
                            m_aStatusBoardTask[ m_iSelectNo ].Select();

                            Network.SSkill skill = m_Data.chara_list[m_iSelectNo].skill;
                            setSkillBoard( m_SkillBoardTask, skill );
                        }
                        //! 作成
                        private void create()
                        {
                            // Boards and figures share the null task's layer. Member i uses board
                            // part c_m_iReplaceErrorIcon + i and figure part 15 + i at z =
                            // -ObjectSpace * (i + 1). Example: member 2 uses board part 12 and
                            // figure part 17 at -3 * ObjectSpace.
                            int iLayer = m_NullTask.GetGameObject().layer;
                            m_aStatusBoardTask = new MenuBaseObj.MenuTask.StatusBoardTask[c_m_iNumMember];
                            m_aCharaTask = new Chara[ c_m_iNumMember ];

                            for( int i = 0; i < c_m_iNumMember; ++i )
                            {
                                m_aStatusBoardTask[i] = new MenuBaseObj.MenuTask.StatusBoardTask();
                                MenuCommonControl.CopyStatusBoard( m_aStatusBoardTask[i], iLayer );
                                m_aStatusBoardTask[i].SetParentGameObject( m_NullTask.GetPartGameObject( c_m_iReplaceErrorIcon + i ) );
                                addTask( m_aStatusBoardTask[i] );
                                m_aStatusBoardTask[i].Initialize();
                                m_aStatusBoardTask[i].SetData(
                                    getDBMessage( (int)ResourceDefine.EIndexDBMessage.CHARA_NAME, m_Data.chara_list[i].chara_id ),
                                    m_Data.chara_list[i].lv,
                                    m_Data.chara_list[i].hp,
                                    m_Data.chara_list[i].atk,
                                    m_Data.chara_list[i].attr_id
                                );
                                // exp_rate is a fraction, turned into a truncated percent.
                                // Example: 0.456 becomes 45.
                                m_aStatusBoardTask[i].SetExpRate( (int)(m_Data.chara_list[i].exp_rate * 100.0f) );

                                m_aCharaTask[i] = addTask(new Chara( 
                                    m_Data.chara_list[i].chara_id,
                                    m_Data.chara_list[i].pic_id,
                                    m_NullTask.GetPartGameObject( 15 + i ),
                                    SpriteStudio.Define.ObjectSpace * -1.0f * ( i + 1 ) ) );

                            }
                            m_SkillBoardTask = new MenuBaseObj.MenuTask.SkillBoardTask();
                            MenuCommonControl.CopySkillBoard( m_SkillBoardTask, iLayer );
                            m_SkillBoardTask.SetParentGameObject( m_NullTask.GetPartGameObject( 14 ) );
                            addTask( m_SkillBoardTask );
                            m_SkillBoardTask.Initialize();
                            // The skill board is shifted 10 units toward negative z after it is
                            // initialized.
                            m_SkillBoardTask.AddPosition(new Vector3(0.0f,0.0f,-10.0f) );

                            // Highlights member 0 and its skill before m_bCreate is set.
                            selectChara();

                            m_bCreate = true;
                        }
                    }

                    /// <summary>
                    /// Party carousel state. IDLE reads arrow taps and gestures; WAIT holds until
                    /// both arrow animations end, then resets the arrows.
                    /// </summary>
                    private enum EStep
                    {
                        IDLE,
                        WAIT,
                    }

                    /// <summary>
                    /// Container for every party's objects, placed under the quest task's object.
                    /// </summary>
                    private GameObject m_GameObject;
                    private NullTask m_NullTask;

                    private MenuBaseObj.MenuTask.PartyStatusTask m_PartyStatusTask;
                    private PartyTask[] m_aPartyTask;
                    private int m_iSelectNo;
                    private PartyButtonTask m_ButtonL;
                    private PartyButtonTask m_ButtonR;
                    /// <summary>
                    /// Set by EnableButton. It gates flick and swipe paging, but not arrow taps.
                    /// </summary>
                    private bool m_bEnable;

                    private EStep m_Step;

                    public CorpsTask(GameObject parentGameObject, NullTask nullTask, PartyButtonTask buttonL, PartyButtonTask buttonR)
                    {
                        m_GameObject = new GameObject("corps");
                        m_GameObject.transform.parent = parentGameObject.transform;
                        m_GameObject.transform.localPosition = Vector3.zero;
                        m_GameObject.transform.localScale = Vector3.one;

                        m_NullTask = nullTask;
                        m_ButtonL = buttonL;
                        m_ButtonR = buttonR;
                    }

                    public void StartUp( Network.SParty[] aParty )
                    {
                        // One PartyTask is built per entry in aParty on each start, and CleanUp
                        // removes them all.
                        int iSize = aParty.Length;
                        m_aPartyTask = new PartyTask[ iSize ];
                        for( int i = 0; i < iSize; ++i )
                        {
                            m_aPartyTask[ i ] = addTask(new PartyTask(m_GameObject, m_NullTask, aParty[i] ) );
                        }

                        // CurrentParty must be a valid index, because selectParty(0) hides index
                        // iBefore without checking it and then shows the same index. Example:
                        // CurrentParty 1 with three parties shows party 1 with status number 2.
                        m_iSelectNo = getTemporaryData().CurrentParty;
                        selectParty(0);
                        
                        m_ButtonR.Enable();
                        m_ButtonL.Enable();

                        m_Step = EStep.IDLE;
                    }
                    //! 表示
                    public void Show(bool bFlag)
                    {
                        // Toggles only the status panel; selectParty handles party visibility.
                        m_PartyStatusTask.SetActiveGameObject( bFlag );
                    }
                    public void EnableButton(bool bFlag)
                    {
                        if( bFlag )
                        {
                            m_ButtonR.Enable();
                            m_ButtonL.Enable();
                        }
                        else
                        {
                            m_ButtonR.Disable();
                            m_ButtonL.Disable();
                        }

                        // Only the shown party's boards follow the flag. Hidden parties keep their
                        // own setting.
                        if (m_aPartyTask != null)
                        {
                            m_aPartyTask[m_iSelectNo].EnableButton(bFlag);
                        }

                        m_bEnable = bFlag;
                    }

                    public SGameCharaData[] GetCharaData()
                    {
                        // Returns the party selected at call time; comeFriendOutWait reads it
                        // after the helper animation.
                        return m_aPartyTask[m_iSelectNo].GetCharaData();
                    }
                    //! 選択した番号取得
                    public int GetSelectParty()
                    {
                        return m_iSelectNo;
                    }

                    public void CleanUp()
                    {
                        // Removes every party task and leaves m_aPartyTask null, which
                        // EnableButton checks for.
                        for( int i = 0, iSize = m_aPartyTask.Length; i < iSize; ++i )
                        {
                            removeTask( m_aPartyTask[i] );
                        }
                        m_aPartyTask = null;
                    }
                    protected override void initialize()
                    {
                        // The shared party status panel is copied onto the null task's layer,
                        // attached under part 7, and hidden until Show turns it on.
                        m_PartyStatusTask = new MenuBaseObj.MenuTask.PartyStatusTask();
                        MenuCommonControl.CopyPartyStatus( m_PartyStatusTask, m_NullTask.GetGameObject().layer );
                        m_PartyStatusTask.SetParentGameObject( m_NullTask.GetPartGameObject(7) );
                        addTask( m_PartyStatusTask );
                        m_PartyStatusTask.Initialize();
                        m_PartyStatusTask.SetActiveGameObject( false );
                    }
                    protected override void exec()
                    {
                        switch( m_Step )
                        {
                        case EStep.IDLE:
                            int iAdd = 0;
                            // Arrow taps take priority over gestures. A tapped arrow disables the
                            // other so only the pressed one animates.
                            if( m_ButtonL.IsTap() )
                            {
                                m_ButtonR.Disable();
                                iAdd = -1;
                            }
                            else if( m_ButtonR.IsTap() )
                            {
                                m_ButtonL.Disable();
                                iAdd = 1;
                            }
                            else
                            {
                                // Gestures count only over part 34 and while m_bEnable is set, and
                                // they disable both arrows. A left flick or swipe moves to the
                                // next party (+1); a right one moves to the previous party (-1).
                                if( m_NullTask.IsContainsPoint(34) && m_bEnable )
                                {
                                    if( isPushKey( EInputKey.FLICK_LEFT ) || isPushKey( EInputKey.SWIPE_LEFT ) )
                                    {
                                        m_ButtonL.Disable();
                                        m_ButtonR.Disable();
                                        iAdd = 1;
                                    }
                                    else if( isPushKey( EInputKey.FLICK_RIGHT ) || isPushKey( EInputKey.SWIPE_RIGHT ) )
                                    {
                                        m_ButtonL.Disable();
                                        m_ButtonR.Disable();
                                        iAdd = -1;
                                    }
                                }
                            }

                            // Any change enters WAIT, so the next change has to wait for the arrow
                            // animation.
                            if( iAdd != 0 )
                            {
                                selectParty(iAdd);
                                m_Step = EStep.WAIT;
                            }
                            break;
                        case EStep.WAIT:
                            // Both arrows must stop playing before both are reset and IDLE
                            // resumes.
                            if( m_ButtonL.IsPlaying() ) break;
                            if( m_ButtonR.IsPlaying() ) break;
                            m_ButtonL.Reset();
                            m_ButtonR.Reset();
                            m_Step = EStep.IDLE;
                            break;
                        }
                    }
                    //! パーティ選択
                    private void selectParty(int iAdd)
                    {
                        // Wraps around at both ends. Example: with three parties, index 0 plus -1
                        // gives -1, which wraps to 2, and index 2 plus 1 gives 3, which wraps to
                        // 0. The panel receives the one-based number with the summed hp and atk.
                        int iBefore = m_iSelectNo;
                        m_iSelectNo += iAdd;
                        if( m_iSelectNo < 0 )
                        {
                            m_iSelectNo = m_aPartyTask.Length - 1;
                        }
                        else if( m_iSelectNo >= m_aPartyTask.Length )
                        {
                            m_iSelectNo = 0;
                        }

                        m_aPartyTask[ iBefore ].Show( false );
                        m_aPartyTask[ m_iSelectNo ].Show( true );
                        m_PartyStatusTask.SetStatus( m_iSelectNo + 1, m_aPartyTask[m_iSelectNo].GetHp(), m_aPartyTask[m_iSelectNo].GetAtk() );
                    }
                }

                //! 友達ボードタスク
                private class FriendBoardTask : MenuBaseTask.MenuPartTask
                {
                    public FriendBoardTask()
                    {
                    }

                    /// <summary>
                    /// Moves the icon's character object under board part 7 and activates it. For a
                    /// friend this is the list icon itself; for the guest it is the inner character
                    /// icon. A null object skips the move, but the texts are still filled.
                    /// </summary>
                    public void SetChara( IIcon icon )
                    {
                        GameObject charaObj = icon.GetCharaGameObject();
                        if( charaObj != null)
                        {
                            charaObj.SetActive( true );
                            GameObject partObj = getPartGameObject(7);
                            charaObj.transform.parent = partObj.transform;
                            charaObj.transform.localPosition = Vector3.zero;
                            charaObj.transform.localScale = Vector3.one;
                            charaObj.layer = partObj.layer;
                        }
                        Network.QuestConfirm.Friend status = icon.GetStatus();
                        // Slot 9 is cleared. Slots 10 to 14 take the comment, hp, atk, skill name
                        // and skill description.
                        setText( 9, string.Empty );
                        setText( 10, status.comment );
                        setText( 11, status.chara.hp.ToString() );
                        setText( 12, status.chara.atk.ToString() );
                        setText( 13, getDBMessage( (int)ResourceDefine.EIndexDBMessage.SKILL_NAME, status.chara.skill.skill_id ) );
                        setText( 14, getSkillDescription( status.chara.skill ) );
                        // The skill level is shown only when the skill's spd is positive.
                        if( status.chara.skill.spd > 0 )
                        {
                            setText( 15, "Lv" + status.chara.skill.lv.ToString() );
                        }
                        else
                        {
                            setText( 15, string.Empty );
                        }
                        if( icon.IsGuest() == true )
                        {
                            playAnimation( 1 );
                        }
                        else
                        {
                            playAnimation( 0 );
                        }
                        // Plays animation 1 for the guest or 0 for a friend, then advances the
                        // frame by skill spd and pauses. Example: if getFrame returns 0, spd 3
                        // leaves the board paused on frame 3.
                        setFrame( getFrame() + status.chara.skill.spd );
                        pause();
                    }
                }
                //! 友達スクロールエリア
                private class FriendAreaList : ScrollArea
                {
                    /// <summary>
                    /// Scroll area over the friend list object; it adds nothing to ScrollArea.
                    /// </summary>
                    public FriendAreaList( GameObject parentGameObject )
                        : base( parentGameObject )
                    {
                    }
                }

                //! 友達ステータス表示/非表示
                private class FriendStatus
                {
                    /// <summary>
                    /// Slides the status part and its skill board between the origin and m_vMove,
                    /// toggled by taps. The user name part only receives text.
                    /// </summary>
                    private enum EStep
                    {
                        IDLE,
                        MOVE,
                    }
                    /// <summary>
                    /// Seconds one slide takes.
                    /// </summary>
                    private const float c_m_fMoveTime = 0.2f;

                    private MenuBaseTask.MenuPartTask m_Status;
                    private MenuBaseObj.MenuTask.SkillBoardTask m_Skill;
                    private MenuBaseTask.MenuPartTask m_UserName;
                    /// <summary>
                    /// Offset of the open position. init passes the local position of part 4 of
                    /// content 7.
                    /// </summary>
                    private Vector2 m_vMove;
                    //! 表示中
                    private bool m_bMove;

                    private EStep m_Step;
                    private float m_fTime;
                    private Vector2 m_vAdd;
                    private Vector2 m_vTarget;

                    public FriendStatus( MenuBaseTask.MenuPartTask status, MenuBaseObj.MenuTask.SkillBoardTask skill, MenuBaseTask.MenuPartTask userName, Vector2 vMove )
                    {
                        m_Status = status;
                        m_Skill = skill;
                        m_UserName = userName;
                        m_vMove = vMove;
                        m_bMove = false;

                        m_Step = EStep.IDLE;
                    }

                    public void Reset()
                    {
                        // Snaps both parts to the origin and returns to closed, dropping any slide
                        // in progress.
                        m_Status.SetPosition( Vector2.zero );
                        m_Skill.SetPosition( Vector2.zero );
                        m_bMove = false;
                        m_Step = EStep.IDLE;
                    }

                    //! タップ判定
                    public bool IsTap()
                    {
                        if( m_Status.IsTapBoundingBox() )
                        {
                            return true;
                        }
                        if( m_Skill.IsTapBoundingBox() )
                        {
                            return true;
                        }
                        return false;
                    }
                    public void Move()
                    {
                        // Flips between open and closed. The speed is m_vMove / 0.2 per second
                        // toward the target. Example: opening with m_vMove (0, -100) gives (0,
                        // -500) per second toward (0, -100); closing reverses the sign and targets
                        // zero.
                        m_bMove = m_bMove ? false : true;

                        if( m_bMove )
                        {
                            m_vTarget = m_vMove;
                        }
                        else
                        {
                            m_vTarget = Vector2.zero;
                        }
                        m_vAdd = m_vMove / c_m_fMoveTime * ( m_bMove ? 1 : -1 );
                        m_fTime = 0.0f;

                        m_Step = EStep.MOVE;
                    }
                    public bool IsMove()
                    {
                        return m_Step == EStep.MOVE ? true : false;
                    }
                    public void Update()
                    {
                        switch( m_Step )
                        {
                        case EStep.MOVE:
                            // Adds speed times frame time on each frame. Once 0.2 seconds have
                            // passed, both parts snap to the target, so the resting position is
                            // exact whatever the frame times were.
                            m_fTime += Time.deltaTime;
                            if( m_fTime >= c_m_fMoveTime )
                            {
                                m_Status.SetPosition( m_vTarget );
                                m_Skill.SetPosition( m_vTarget );
                                m_Step = EStep.IDLE;
                            }
                            else
                            {
                                m_Status.AddPosition( m_vAdd * Time.deltaTime );
                                m_Skill.AddPosition( m_vAdd * Time.deltaTime );
                            }
                            break;
                        }
                    }
                    //! データ設定
                    public void SetData(Network.QuestConfirm.Friend data, string charaName )
                    {
                        // The nickname goes to text slot 38 of the user name part. The caller
                        // looks up charaName in the CHARA_NAME table.
                        m_UserName.SetText( 38, data.nickname );

                        Network.QuestConfirm.SFriendChara chara = data.chara;
                        m_Status.SetText( 1, charaName );
                        m_Status.SetText( 2, chara.hp.ToString() );
                        m_Status.SetText( 3, chara.atk.ToString() );
                        setSkillBoard( m_Skill, data.chara.skill );
                    }
                }

                public QuestTask( System.Action<ResourceDefine.ECategory, int> releaseFunction, System.Func<ResourceDefine.ECategory, bool> isLoadingFunction )
                    : base( releaseFunction, isLoadingFunction )
                {
                    m_IconList = new List<IIcon>();
                    m_CharaIconTaskList = new List<CharaIconTask>();
                }
                //! 選択したパーティ取得
                public int GetSelectParty()
                {
                    // Delegates to the corps task; valid once start has built the parties.
                    return m_CorpsTask.GetSelectParty();
                }
                public void Exit()
                {
                    m_bEnableIcon = false;
                }
                public override void Preparation()
                {
                    // Loads small character images for the first party only, plus one CHARAICON
                    // per friend. Any friend or guest pic_id of 0 or less is replaced in the
                    // response with c_m_iReplaceErrorIcon. The guest's picture is not loaded here.
                    foreach( Network.MemberChara iter in m_Data.party_list[0].chara_list )
                    {
                        loadResource( null, ResourceDefine.ECategory.CHARA_S, iter.pic_id );
                    }
                    for( int i = 0, iSize = m_Data.friend_list.Length; i < iSize; ++i )
                    {
                        if( m_Data.friend_list[i].chara.pic_id <= 0 )
                        {
                            m_Data.friend_list[i].chara.pic_id = c_m_iReplaceErrorIcon;
                        }
                        loadResource( null, ResourceDefine.ECategory.CHARAICON, m_Data.friend_list[i].chara.pic_id );
                    }
                    if( m_Data.guest.chara.pic_id <= 0 )
                    {
                        m_Data.guest.chara.pic_id = c_m_iReplaceErrorIcon;
                    }
                }
                public override bool IsReady()
                {
                    // Returns true while character icons or small character images are still
                    // loading.
                    if( isLoading( ResourceDefine.ECategory.CHARAICON ) )
                    {
                        return true;
                    }
                    return isLoading( ResourceDefine.ECategory.CHARA_S );
                }

                /// <summary>
                /// Requests battle confirmation data and hands the parsed response to the callback
                /// when the request succeeds.
                /// </summary>
                private class Communication : Network.QuestConfirm.ReqGetBattleConfirmData
                {
                    private System.Action<Network.QuestConfirm.SBattleConfirmData> m_SuccessFunc;

                    //! 通信成功時に呼ばれる
                    protected override void successFunc()
                    {
                        m_SuccessFunc( GetResponseData<Network.QuestConfirm.SBattleConfirmData>() );
                    }

                    public Communication(System.Action<Network.QuestConfirm.SBattleConfirmData> successFunc)
                    {
                        m_SuccessFunc = successFunc;
                    }
                }
                public override Network.ObjBase CreateNetworkObj()
                {
                    // setData stores the response in m_Data, which Preparation and start then
                    // read.
                    return new Communication( setData );
                }
                protected override void init()
                {
                    // Builds the quest-mode parts on null content 4. These are the buttons, party
                    // arrows and corps task, the friend list scroll area and icons, the friend
                    // status panel, the background, and the saved guest choice.
                    NullTask nullTask = getContentTask(4) as NullTask;
                    int iLayer = nullTask.GetGameObject().layer;

                    // Only the formation button joins m_ButtonList. The friend select and decision
                    // buttons are polled directly by exec and selectFriend.
                    FormationButtonTask formationButtonTask = addButtonList( createButton( new FormationButtonTask(), nullTask.GetPartGameObject(26), iLayer, ECommonButtonType.PURPLE_S ) );
                    formationButtonTask.SetText( getMessage(35) );
                    m_FriendSelectButtonTask = createButton( new MenuBaseTask.CommonButtonTask(), nullTask.GetPartGameObject( 27 ), iLayer, ECommonButtonType.ORANGE_S );
                    m_FriendSelectButtonTask.SetText( getMessage( 37 ) );
                    m_FriendSelectButtonTask.SetActiveGameObject( false );
                    m_FriendDecisionButtonTask = createButton( new MenuBaseTask.CommonButtonTask(), nullTask.GetPartGameObject( 28 ), iLayer, ECommonButtonType.ORANGE_S );
                    m_FriendDecisionButtonTask.SetText( getMessage( 38 ) );
                    m_FriendDecisionButtonTask.SetActiveGameObject( false );

                    nullTask.SetText( 38, getMessage( 32 )  );
                    nullTask.SetText( 39, getMessage( 33 )  );

                    // Contents 13 and 14 were created as PartyButtonTask by createContentTask, so
                    // these casts hold.
                    PartyButtonTask ButtonL = getContentTask( 13 ) as PartyButtonTask;
                    ButtonL.SetParentGameObject( nullTask.GetPartGameObject( 8 ), Vector3.zero );
                    PartyButtonTask ButtonR = getContentTask( 14 ) as PartyButtonTask;
                    ButtonR.SetParentGameObject( nullTask.GetPartGameObject( 9 ), Vector3.zero );

                    m_CorpsTask = new CorpsTask( getGameObject(), nullTask, ButtonL, ButtonR );
                    addTask( m_CorpsTask );


                    // Content 6 is the event mode's null content and is hidden here.
                    getContentTask(6).SetActiveGameObject(false);

                    //! 友達関連初期化
                    nullTask.PlayAnimation( 3 );
                    // Part transforms are read while animation 3 is applied, then animation 1 is
                    // played and paused. m_vAddIconPos, the offset from part 30 to part 31, is the
                    // step between consecutive list icons.
                    nullTask.ForceUpdate();
                    GameObject friendListSetting = nullTask.GetPartGameObject( 29 );
                    GameObject friendListGameObject = nullTask.GetPartGameObject( 30 );
                    GameObject friendListSetting2 = nullTask.GetPartGameObject( 31 );
                    m_ScrollArea = new FriendAreaList( friendListGameObject );
                    m_ScrollArea.SetTouchArea( nullTask.GetBounds(35) );
                    m_FriendIcon = new FriendIcon();
                    m_FriendIcon.SetParentGameObject( friendListSetting );
                    addTask( m_FriendIcon );
                    m_vAddIconPos = friendListSetting2.transform.localPosition - friendListGameObject.transform.localPosition;

                    getContentTask(8).SetParentGameObject( nullTask.GetPartGameObject( 32 ), Vector3.zero );
                    // The x offset from part 29 to part 30, divided by part 30's x scale, minus
                    // one icon step. Index-to-x conversions add it. Example: part 30 at 300, part
                    // 29 at 100, scale 2 and step 100 give 200 * 0.5 - 100 = 0.
                    m_fAddIconMoveX = ( friendListGameObject.transform.localPosition.x - friendListSetting.transform.localPosition.x ) * ( 1.0f / friendListGameObject.transform.localScale.x );
                    m_fAddIconMoveX -= m_vAddIconPos.x;
                    nullTask.PlayAnimation( 1 );
                    nullTask.PauseAnimation();

                    //! サポートアイコンタスク
                    m_GuestIconTask = ( getContentTask( 10 ) as GuestIconTask );
                    // The guest icon stays at its parent's origin until createFriendList places
                    // it.
                    m_GuestIconTask.SetPosition( Vector3.zero );
                    //! 選択した友達アイコンタスク
                    m_SelectFriendIcon = new SelectFriendIcon();
                    // The proxy sits under the task's object until createFriendList moves it into
                    // the scroll area.
                    m_SelectFriendIcon.SetParentGameObject( getGameObject() );

                    MenuBaseTask.MenuPartTask friendStatusListTask = getContentTask(7);
                    // The friend panel's skill board is copied onto content 7's layer and attached
                    // to its part 2.
                    m_SkillBoardTask = new MenuBaseObj.MenuTask.SkillBoardTask();
                    MenuCommonControl.CopySkillBoard( m_SkillBoardTask, friendStatusListTask.GetGameObject().layer );
                    m_SkillBoardTask.SetParentGameObject( friendStatusListTask.GetPartGameObject(2) );
                    addTask( m_SkillBoardTask );
                    m_SkillBoardTask.Initialize();
                    //! 友達ステータス
                    MenuBaseTask.MenuPartTask friendStatusTask = getContentTask(12);
                    friendStatusTask.SetParentGameObject( friendStatusListTask.GetPartGameObject(1), Vector3.zero );

                    GameObject bgPos = getContentTask(7).GetPartGameObject(4);
                    // The status part is content 12, attached under part 1 of content 7. Part 4 of
                    // content 7 gives the open offset.
                    m_FriendStatus = new FriendStatus( friendStatusTask, m_SkillBoardTask, nullTask, bgPos.transform.localPosition);
                    //! 友達のコメントのボード
                    m_FriendBoardTask.SetParentGameObject( getContentTask(11).GetPartGameObject(0), Vector3.zero );

                    //! 背景
                    m_BGTask = addTask( new MenuBaseObj.BGTask( c_m_iBGId ) );
                    // The quest background starts hidden; show toggles it.
                    m_BGTask.SetParentGameObject( getGameObject() );
                    m_BGTask.SetActiveGameObject( false );

                    // On a first run the saved guest choice is reset to 0. Otherwise any positive
                    // saved value restores it.
                    if (getTemporaryData().FirstRun)
                    {
                        m_bSelectGuest = false;
                        App.Control.SetPrefs(c_m_PrefsKey2, 0);
                    }
                    else
                    {
                        m_bSelectGuest = (App.Control.GetPrefs(c_m_PrefsKey2, 0) > 0) ? true : false;
                    }

                }
                protected override void start()
                {
                    //! 編成
                    m_CorpsTask.StartUp( m_Data.party_list );
                    //! 友達キャラアイコンタスク
                    m_CharaIconTaskList.Clear();
                    // The decision button stays disabled until the list finishes opening. The
                    // guest icon is detached and activated here, and placed into the scroll area
                    // only after the friend loop.
                    m_FriendDecisionButtonTask.Disable();
                    m_GuestIconTask.GetGameObject().transform.parent = null;
                    m_GuestIconTask.GetGameObject().SetActive( true );

                    int iSize = m_Data.friend_list.Length;
                    for( int i = 0; i < iSize; ++i )
                    {
                        // The friend id is the loop index, so ids run from 0 to count - 1. The
                        // first friend becomes the default helper: the proxy, the big icon and the
                        // status panel all take it.
                        CharaIconTask task = new CharaIconTask( m_Data.friend_list[i].user_id, m_Data.friend_list[i].chara.chara_id, m_Data.friend_list[i].chara.pic_id, i );
                        addTask( task );
                        task.SetStatus( m_Data.friend_list[i] );
                        if( i == 0)
                        {
                            m_SelectFriendIcon.SetIcon( task );
                            m_FriendIcon.SetIcon( task.GetGameObject(), task );
                            Network.QuestConfirm.Friend friend = m_SelectFriendIcon.GetStatus();
                            m_FriendStatus.SetData( friend, getDBMessage( (int)ResourceDefine.EIndexDBMessage.CHARA_NAME, friend.chara.chara_id ) );
                        }
                        // Friend icons live in the scroll area but sleep until friendListInWait
                        // wakes them.
                        task.SetParentGameObject( m_ScrollArea.GetGameObject() );
                        task.Sleep();
                        m_CharaIconTaskList.Add(task);
                    }

                    //! 友達１人も居なかったらサポート 
                    if( iSize == 0 || m_bSelectGuest )
                    {
                        // Having no friends, or having chosen the guest last time, makes the guest
                        // the helper and overrides the first friend set above.
                        m_SelectFriendIcon.SetIcon( m_GuestIconTask );
                        m_FriendIcon.SetIcon( m_GuestIconTask.GetGameObject(), m_GuestIconTask );
                        getContentTask(4).SetText( 38,getMessage( 32 )  );
                    }
                    // The big icon's long-touch detail stays off until a friend is confirmed in
                    // friendListOutWait.
                    m_FriendIcon.Disable();
                    //友達からのコマをステータスのsetData()を呼んだ後に設定する為に
                    m_GuestIconTask.SetParentGameObject( m_ScrollArea.GetGameObject() );
                    // Creates the guest's inner character icon under the guest object, which is
                    // now inside the scroll area.
                    m_GuestIconTask.SetStatus( m_Data.guest );

                    //! スクロールエリア
                    m_ScrollArea.GetGameObject().SetActive( false );
                    // The list stays hidden and icon taps stay blocked until menuStart.
                    m_bEnableIcon = false;

                    //! こま選択へ
                    m_Step = EStep.ACTIVE;
                    //! チュートリアル
                    if (getTemporaryData().IsTutorialFirst())
                    {
                        // For the first tutorial, or when the first-visit window has never been
                        // shown outside a tutorial, input is disabled. exec then idles until
                        // menuStart picks the next step.
                        Control.DisableButton();
                        m_Step = EStep.IDLE;
                    }
                    else if( !getTemporaryData().IsTutorial() && App.Control.GetPrefs( c_m_PrefsKey, 0 ) == 0 )
                    {
                        Control.DisableButton();
                        m_Step = EStep.IDLE;
                    }
                }
                protected override void menuStart()
                {
                    // First tutorial: TUTORIAL_WAIT makes the next exec open the tutorial.
                    if( getTemporaryData().IsTutorialFirst() )
                    {
                        Control.DisableButton();
                        m_Step = EStep.TUTORIAL_WAIT;
                    }
                    //! 初回ではない場合に初回判定でウインドウを出す
                    else if( !getTemporaryData().IsTutorial() && getGameObject().activeInHierarchy && App.Control.GetPrefs( c_m_PrefsKey, 0 ) == 0 )
                    {
                        // The flag is saved before the window opens, so later visits skip it while
                        // the key stays 1. The two windows chain through closeTutorialWindow00 and
                        // closeTutorialWindow01, which restores input and ACTIVE.
                        App.Control.SetPrefs( c_m_PrefsKey, 1 );
                        App.Control.SetFadeData( SpriteStudio.Define.TopLayer, -2.0f * SpriteStudio.Define.ObjectSpace, 0.6f, false );
                        App.Control.FadeOut( Color.black, 0.2f );
                        
                        string message1 = getMessage(256);
                        string message2 = getMessage(250);
                        App.MenuCommonControl.OpenWindow(message1, message2, closeTutorialWindow00);
                        Control.DisableButton();
                        m_Step = EStep.TUTORIAL_WINDOW;
                    }

                    // Icon taps are allowed from here on, in every branch.
                    m_bEnableIcon = true;
                }
                protected override void exec()
                {
                    switch( m_Step )
                    {
                    case EStep.ACTIVE:
                        // In ACTIVE, a friend-select tap takes priority over the buttons and the
                        // start button handled by base.exec.
                        if( isTapFriendSelectButton() )
                        {
                            m_FriendSelectButtonTask.Reset();
                            transitionFriendList();
                        }
                        else
                        {
                            base.exec();
                        }
                        break;
                    case EStep.SELECT_FRIEND:
                        selectFriend();
                        break;
                    case EStep.WAIT:
                        // Each continuation either returns early while an animation is playing, or
                        // replaces m_Action or m_Step to move on.
                        m_Action();
                        break;
                    //! チュートリアルを開く前にウィンドウ表示
                    case EStep.TUTORIAL_WAIT:
                        // Opens the tutorial once; closeTutorialWindow later enables the start
                        // button.
                        Control.TutorialQuestConfirm( closeTutorialWindow );
                        m_Step = EStep.TUTORIAL;
                        break;
                    //! チュートリアル中
                    case EStep.TUTORIAL:
                        // During the tutorial only the shared buttons are polled, not friend
                        // selection.
                        base.exec();
                        break;
                    }
                }

                protected override void cleanUp()
                {
                    // Removes the parties first, then releases CHARA_S for the members of every
                    // party, then releases and removes the friend icons, and last the guest's
                    // inner icon.
                    m_CorpsTask.CleanUp();

                    foreach( Network.SParty iter in m_Data.party_list )
                    {
                        foreach( Network.MemberChara iter2 in iter.chara_list )
                        {
                            releaseFunction( ResourceDefine.ECategory.CHARA_S, iter2.pic_id );
                        }
                    }
                    foreach( CharaIconTask iter in m_CharaIconTaskList )
                    {
                        iter.CleanUp( releaseFunction);
                        removeTask( iter );
                    }
                    m_CharaIconTaskList.Clear();
                    m_GuestIconTask.CleanUp( releaseFunction );
                }
                protected override SpriteStudio.CombineTask.ContentTask createContentTask( int iAnimationIndex )
                {
                    switch( iAnimationIndex )
                    {
                    // Content 9 is also kept as m_FriendBoardTask, 10 is the guest icon, 13 and 14
                    // are the party arrows registered as button tasks, and 4 is the null task.
                    // Other indices go to BaseTask, which handles 5.
                    case 9: return m_FriendBoardTask = new FriendBoardTask();
                    case 10: return new GuestIconTask();
                    case 13:
                    case 14: return addButtonTask( new PartyButtonTask() );
                    case 4: return new NullTask();
                    }

                    return base.createContentTask(iAnimationIndex);
                }
                protected override int getNullContentNo()
                {
                    return 4;
                }
                protected override int getStartPartNo()
                {
                    return 24;
                }
                protected override int getBackPartNo()
                {
                    return 25;
                }
                protected override void pushStartButton ()
                {
                    // Enables the real helper icon first, undoing the grey tint or deactivation
                    // from disableIcon, before its character object moves to the board. Content 11
                    // plays animation 0 with the helper's name in slot 4, a jingle plays, the BGM
                    // stops and the screen fades; comeFriendInWait follows.
                    Control.DisableButton();
                    MenuBaseTask.MenuPartTask friend = getContentTask(11);
                    friend.SetActiveGameObject( true );
                    friend.PlayAnimation( 0 );
                    App.Control.SetFadeData( m_FriendBoardTask.GetGameObject().layer, -2.0f * SpriteStudio.Define.ObjectSpace, 0.6f, false );
                    m_SelectFriendIcon.GetIcon().EnableIcon();
                    m_FriendBoardTask.SetChara( m_SelectFriendIcon.GetIcon() );
                    friend.SetText( 4, m_SelectFriendIcon.GetName() );

                    playJingle( 4, null );
                    Control.StopBGM();
                    App.Control.FadeOut( Color.black, 0.2f );
                    m_Action = comeFriendInWait;
                    m_Step = EStep.WAIT;
                    //絆何とか押さないで続けた場合消さないとゲームシーンチュートリアルが動かない事があったんで
                    if (getTemporaryData().IsTutorial())
                    {
                        Control.TutorialHideCursor();
                    }
                }
                //! 表示
                protected override void show(bool bFlag)
                {
                    // Adds the corps status panel, the big friend icon, both friend buttons and
                    // the background to what BaseTask.show toggles.
                    base.show( bFlag );
                    m_CorpsTask.Show( bFlag );
                    m_FriendIcon.Show( bFlag );
                    m_FriendSelectButtonTask.SetActiveGameObject( bFlag );
                    m_FriendDecisionButtonTask.SetActiveGameObject( bFlag );
                    m_BGTask.SetActiveGameObject( bFlag );
                }

                //! ボタン無効化
                protected override void enableButton()
                {
                    // Enabling buttons here reaches the corps arrows and the shown party's boards.
                    m_CorpsTask.EnableButton( true );
                }
                protected override void disableButton()
                {
                    m_CorpsTask.EnableButton( false );
                }

                //! 友達選択ボタンを押したか
                private bool isTapFriendSelectButton()
                {
                    if(m_FriendSelectButtonTask.IsTap())
                    {
                        return true;
                    }

                    // A tap on the helper part also counts, with its own sound, but only once
                    // menuStart has set m_bEnableIcon.
                    if( isTapSelectFriendIcon() )
                    {
                        playSE(101);
                        return true;
                    }

                    return false;
                }
                //! 友達リストに遷移する
                private void transitionFriendList()
                {
                    // Disables buttons, plays null content animation 1, and waits for it in
                    // frameOutWait.
                    DisableButton();
                    getContentTask(4).PlayAnimation( 1 );
                    m_Action = frameOutWait;
                    m_Step = EStep.WAIT;
                }
                //! 画枠アウト待ち
                private void frameOutWait()
                {
                    MenuBaseTask.MenuPartTask nullTask = getContentTask(4);
                    if( nullTask.IsPlaying() )
                    {
                        return;
                    }

                    // Once the frame animation ends, the list is shown, the null content plays 2,
                    // and the status panel opens. Then the list is built and the scroll area is
                    // placed at minus one icon step.
                    m_ScrollArea.GetGameObject().SetActive( true );
                    nullTask.PlayAnimation( 2 );

                    MenuBaseTask.MenuPartTask statusTask = getContentTask(7);
                    statusTask.SetActiveGameObject( true );
                    statusTask.PlayAnimation( 0 );

                    m_Action = friendListInWait;
                    createFriendList();
                    m_ScrollArea.GetGameObject().transform.localPosition = m_vAddIconPos * -1.0f;
                    // Disables the real icon behind the proxy, since the proxy already occupies
                    // slot 0.
                    disableIcon();
                    //サポートの時はサポート友情ゲージ出さない
                    if( m_SelectFriendIcon.GetFriendId() == m_GuestIconTask.GetFriendId() )
                    {
                        statusTask.PauseAnimation();
                    }
                    
                    // Closes the status panel and disables the big icon's detail while the list is
                    // open.
                    m_FriendStatus.Reset();
                    m_FriendIcon.Disable();
                    nullTask.ForceUpdate();
                    // Part 36 is shown only when the list holds more than one icon; part 37 is
                    // hidden either way.
                    if( m_IconList.Count > 1 )
                    {
                        nullTask.ShowPart( 36, true );
                        nullTask.ShowPart( 37, false );
                    }
                    else
                    {
                        nullTask.ShowPart( 36, false );
                        nullTask.ShowPart( 37, false );
                    }
                }
                //! 友達リスト待ち
                private void friendListInWait()
                {
                    MenuBaseTask.MenuPartTask nullTask = getContentTask(4);
                    if( nullTask.IsPlaying() )
                    {
                        return;
                    }
                    // After the open animation, the decision button is enabled, the scroll state
                    // is reset, and the null content loops animation 4. The friend icons wake, and
                    // selection restarts at index 0 in SELECT_FRIEND.
                    m_FriendDecisionButtonTask.Enable();

                    m_SelectFriendStep = ESelectFriendStep.IDLE;
                    m_ScrollArea.ResetState();

                    nullTask.PlayAnimation( 4 );
                    nullTask.SetAnimationLoop( true );
                    nullTask.ForceUpdate();
                    if( m_IconList.Count > 1 )
                    {
                        nullTask.ShowPart( 36, true );
                        nullTask.ShowPart( 37, false );
                    }
                    else
                    {
                        nullTask.ShowPart( 36, false );
                        nullTask.ShowPart( 37, false );
                    }
                    foreach( CharaIconTask iter in m_CharaIconTaskList )
                    {
                        iter.WakeUp();
                    }
                    m_iSelectFriendIndex = 0;
                    m_Step = EStep.SELECT_FRIEND;
                }
                //! 友達リスト決定
                private void decisionFriend()
                {
                    // Closing: buttons off, animation 3 played once, and content 7 plays 1 unless
                    // the guest is highlighted. The friend icons sleep, and friendListOutWait
                    // continues after the animation.
                    DisableButton();
                    getContentTask(4).PlayAnimation(3);
                    getContentTask(4).SetAnimationLoop( false );
                    if( m_IconList[m_iSelectFriendIndex].GetFriendId() != m_GuestIconTask.GetFriendId() )
                    {
                        getContentTask(7).PlayAnimation( 1 );
                    }
                    foreach( CharaIconTask iter in m_CharaIconTaskList )
                    {
                        iter.Sleep();
                    }
                    m_Action = friendListOutWait;
                    m_Step = EStep.WAIT;
                }
                //! 画枠アウト待ち
                private void friendListOutWait()
                {
                    MenuBaseTask.MenuPartTask nullTask = getContentTask(4);
                    if( nullTask.IsPlaying() )
                    {
                        return;
                    }
                    // Every real icon is re-enabled, and the one whose id equals m_iFriendId
                    // becomes the proxy's source. If the proxy already held the guest and slot 0
                    // stayed highlighted, nothing matches -1 and the proxy keeps the guest.
                    foreach(IIcon iter in m_IconList)
                    {
                        if( iter != m_SelectFriendIcon )
                        {
                            iter.EnableIcon();

                            if( iter.GetFriendId() == m_iFriendId )
                            {
                                iter.ForceUpdate();
                                m_SelectFriendIcon.SetIcon( iter );
                            }
                        }
                    }
                    // Saves the helper choice to prefs, 1 for the guest and 0 for a friend, and
                    // enables the big icon's detail only for a friend.
                    if( m_SelectFriendIcon.GetFriendId() == m_GuestIconTask.GetFriendId() )
                    {
                        m_FriendIcon.Disable();
                        m_bSelectGuest = true;
                        App.Control.SetPrefs(c_m_PrefsKey2, 1);
                    }
                    else
                    {
                        m_FriendIcon.Enable();
                        m_bSelectGuest = false;
                        App.Control.SetPrefs(c_m_PrefsKey2, 0);
                    }
                    // Plays null content animation 0 and hides the status panel and list.
                    // frameInWait returns to ACTIVE when the animation ends.
                    nullTask.PlayAnimation(0);
                    getContentTask(7).SetActiveGameObject(false);
                    m_ScrollArea.GetGameObject().SetActive( false );
                    m_Action = frameInWait;
                }
                //! 画枠イン待ち
                private void frameInWait()
                {
                    MenuBaseTask.MenuPartTask nullTask = getContentTask(4);
                    if( nullTask.IsPlaying() )
                    {
                        return;
                    }
                    // Buttons come back, the decision button is disabled again, and ACTIVE
                    // resumes.
                    EnableButton();
                    m_FriendDecisionButtonTask.Disable();
                    m_Step = EStep.ACTIVE;
                }
                //! 絆ページを閉じた時
                private void comeFriendInWait()
                {
                    // Waits for the board's opening animation before the countdown starts.
                    if( getContentTask(11).IsPlaying() ) return;

                    m_fTime = c_m_fComeFriendWaitTime;
                    m_Action = comeFriendWait;
                }
                private void comeFriendWait()
                {
                    m_fTime -= Time.deltaTime;
                    // Continues after 3 seconds or at the first tap, whichever comes first. The
                    // board then closes and the screen fades back in. Example: at 60 frames per
                    // second with no tap, about 180 frames pass.
                    if( m_fTime > 0.0f && !isPushKey( EInputKey.TAP ) ) return;

                    getContentTask(11).PlayAnimation(1);
                    App.Control.FadeIn( Color.black, 0.2f );
                    m_Action = comeFriendOutWait;
                }
                //! こま受付待機
                private void comeFriendOutWait()
                {
                    // Once the board has closed, the four party members plus the helper, five
                    // entries in all, become the party list in temporary data.
                    if( getContentTask(11).IsPlaying() ) return;
                    List<SGameCharaData> partyMemberList = new List<SGameCharaData>();

                    //! パーティーデータ
                    SGameCharaData[] partyData = m_CorpsTask.GetCharaData();
                    foreach( SGameCharaData iter in partyData ) partyMemberList.Add( iter );
                    //! 助っ人
                    partyMemberList.Add( m_SelectFriendIcon.GetCharaData() );

                    getTemporaryData().SetPartyMember( partyMemberList );

                    //! 助っ人データ
                    SHelperData helperData = new SHelperData();
                    {
                        Network.QuestConfirm.Friend status = m_SelectFriendIcon.GetStatus();

                        // The nickname comes from GetName, so for the guest the original nickname
                        // is stored rather than the replacement text.
                        helperData.userId = status.user_id;
                        helperData.iUserLv = status.lv;
                        helperData.nickName = m_SelectFriendIcon.GetName();
                        helperData.comment = status.comment;
                        helperData.lastLogin = getLastLogin( status.time_ago );
                        helperData.iUniqueId = status.chara.chara_id;
                        helperData.iCharaId = status.chara.pic_id;
                        helperData.iCharaLv = status.chara.lv;
                        helperData.iHp = status.chara.hp;
                        helperData.iAtk = status.chara.atk;

                        helperData.iSkillId = status.chara.skill.skill_id;

                        getTemporaryData().SetHelperData( helperData );
                        // The selected party is saved here, so exit finds it unchanged and sends
                        // no party change.
                        getTemporaryData().CurrentParty = GetSelectParty();
                        // req_friend_flg is stored for every helper, and friends always report
                        // false. SetFriendHelper runs only for a friend. SetChallengeBattle runs
                        // only when this task's return menu is the challenge battle.
                        getTemporaryData().SetGuestHelper( m_SelectFriendIcon.IsRequestPossible() );
                        if( !m_SelectFriendIcon.IsGuest() )
                        {
                            getTemporaryData().SetFriendHelper();
                        }
                        if (getReturnMenu() == EMenu.CHALLENGE_BATTLE)
                        {
                            getTemporaryData().SetChallengeBattle();
                        }
                    }
                    // Step END stops all further exec handling.
                    Control.TransitionGameScene();
                    playSE(209);
                    m_Step = EStep.END;
                }
                //! 友達リスト選択
                private void selectFriend()
                {
                    switch( m_SelectFriendStep )
                    {
                    case ESelectFriendStep.IDLE:
                        // In IDLE, the decision button or a helper-part tap confirms the choice,
                        // and a status tap slides the panel. Otherwise the scroll area updates; a
                        // drag starts MOVE when there is more than one icon, and a tap on another
                        // icon starts DIRECT_MOVE.
                        if( m_FriendDecisionButtonTask.IsTap() )
                        {
                            m_FriendDecisionButtonTask.Reset();
                            decisionFriend();
                        }
                        else if( isTapSelectFriendIcon() )
                        {
                            playSE(101);
                            m_FriendDecisionButtonTask.Reset();
                            decisionFriend();
                        }
                        else if( m_FriendStatus.IsTap() )
                        {
                            playSE(101);
                            m_FriendStatus.Move();
                            m_SelectFriendStep = ESelectFriendStep.STATUS_MOVE;
                        }
                        else
                        {
                            m_ScrollArea.Update();
                            if( m_ScrollArea.IsMove() && m_IconList.Count > 1 )
                            {
                                startSelectFriend();
                                m_SelectFriendStep = ESelectFriendStep.MOVE;
                            }
                            //! 画面下を押して移動
                            float fCheckX;
                            int iSize = m_IconList.Count;
                            for( int i = 0; i < iSize; ++i )
                            {
                                if( m_IconList[i].IsTap() && i != m_iSelectFriendIndex )
                                {
                                    // The target x centers icon i. Example: step 100, offset 0 and
                                    // icon 2 give -300. Starting from x -100, the move is -200, at
                                    // -200 / 0.3 per second.
                                    fCheckX = ( i * m_vAddIconPos.x + m_vAddIconPos.x + m_fAddIconMoveX) * -1.0f;
                                    float fMove = fCheckX - m_ScrollArea.GetGameObject().transform.localPosition.x;
                                    m_fMoveTime = c_m_fDirectMoveTime;
                                    m_fAdd = fMove / m_fMoveTime;
                                    startSelectFriend();
                                    playSE(101);
                                    // The decision button is off during the direct move and is
                                    // re-enabled when it ends.
                                    m_FriendDecisionButtonTask.Disable();
                                    m_SelectFriendStep = ESelectFriendStep.DIRECT_MOVE;
                                    break;
                                }
                            }

                        }
                        break;
                    case ESelectFriendStep.MOVE:
                        m_ScrollArea.Update();
                        // MOVE ends when the scroll area stops; endSelectFriend then snaps to the
                        // nearest icon.
                        if( !m_ScrollArea.IsMove() )
                        {
                            endSelectFriend();
                            m_SelectFriendStep = ESelectFriendStep.IDLE;
                        }
                        break;
                    case ESelectFriendStep.DIRECT_MOVE:
                        // Each frame moves m_fAdd times the frame time. On the frame where the
                        // remaining time goes negative, that overshoot is removed, so the total
                        // matches the planned distance. Example: 0.3 seconds at 0.125-second
                        // frames moves for 0.125, 0.125 and then 0.05.
                        float fMoveTime = Time.deltaTime;
                        m_fMoveTime -= Time.deltaTime;
                        if( m_fMoveTime < 0.0f )
                        {
                            fMoveTime += m_fMoveTime;
                        }
                        GameObject scrollMoveGameObj = m_ScrollArea.GetGameObject();
                        Vector3 vMove = scrollMoveGameObj.transform.localPosition;
                        vMove.x += m_fAdd * fMoveTime;
                        scrollMoveGameObj.transform.localPosition = vMove;
                        if( m_fMoveTime <= 0.0f )
                        {
                            endSelectFriend();
                            m_FriendDecisionButtonTask.Enable();
                            m_SelectFriendStep = ESelectFriendStep.IDLE;
                        }
                        break;
                    //! ステータスの移動
                    case ESelectFriendStep.STATUS_MOVE:
                        m_FriendStatus.Update();
                        // Returns to IDLE once the status panel's slide ends.
                        if( !m_FriendStatus.IsMove() )
                        {
                            m_SelectFriendStep = ESelectFriendStep.IDLE;
                        }
                        break;
                    }
                }

                //! アイコンを有効化
                private void enableIcon()
                {
                    foreach( IIcon iter in m_IconList )
                    {
                        iter.EnableIcon();
                    }
                }
                //! アイコンを無効化
                private void disableIcon()
                {
                    //! 指定アイコンのエリア内になった為無効化
                    m_SelectFriendIcon.GetIcon().DisableIcon();
                }
                //! 友達アイコン設定
                private void setFriendIcon( int iIndex )
                {
                    // An index past the end of the list is ignored, leaving the current highlight.
                    if( iIndex >= m_IconList.Count )
                    {
                        return;
                    }

                    // m_iFriendId becomes the highlighted icon's id; friendListOutWait uses it to
                    // pick the new helper.
                    m_iFriendId = m_IconList[iIndex].GetFriendId();
                    bool bEnableCheck = false;
                    // bEnableCheck marks the real icon at an index above 0 that the proxy mirrors
                    // and that frameOutWait disabled. That icon is enabled and updated just long
                    // enough for the big icon to copy its undimmed look, then disabled again.
                    if( iIndex > 0 )
                    {
                        if( m_SelectFriendIcon.GetFriendId() == m_iFriendId )
                        {
                            bEnableCheck = true;
                        }
                    }

                    //! 選択中のアイコンと同じ場合はアイコンを強制的に有効化する
                    if( bEnableCheck )
                    {
                        m_IconList[iIndex].EnableIcon();
                        m_IconList[iIndex].ForceUpdate();
                        
                    }
                    m_FriendIcon.SetIcon( m_IconList[iIndex].GetGameObject(), m_IconList[iIndex] );
                    m_iSelectFriendIndex = iIndex;
                    //! こちらも強制有効化した時の為に
                    if( bEnableCheck )
                    {
                        m_IconList[iIndex].DisableIcon();
                    }

                    // A friend highlight fills the status panel. The guest only rewrites text slot
                    // 38 of null content 4.
                    if( m_IconList[iIndex].GetFriendId() != m_GuestIconTask.GetFriendId() )
                    {
                        Network.QuestConfirm.Friend status = m_IconList[iIndex].GetStatus();
                        m_FriendStatus.SetData( status, getDBMessage( (int)ResourceDefine.EIndexDBMessage.CHARA_NAME, status.chara.chara_id ) );
                    }
                    else
                    {
                        getContentTask(4).SetText( 38, getMessage( 32 ) );
                    }
                }
                //! 友達リスト作成
                private void createFriendList()
                {
                    // Order: the proxy at 0, then the guest unless the proxy already holds it,
                    // then every friend. Example: a proxy on friend 2 with three friends gives
                    // proxy, guest, friend 0, friend 1, friend 2, five icons in all.
                    m_IconList.Clear();
                    m_IconList.Add( m_SelectFriendIcon );
                    {
                        //! 選択アイコンが助っ人表示だったり助っ人未表示だったり
                        if( m_SelectFriendIcon.GetFriendId() != m_GuestIconTask.GetFriendId() )
                        {
                            m_IconList.Add( m_GuestIconTask );
                            m_GuestIconTask.EnableIcon();
                        }
                        foreach( CharaIconTask iter in m_CharaIconTaskList )
                        {
                            m_IconList.Add( iter );
                        }
                    }
                    //! 作成後アイコン設定
                    int iAddIndex = m_IconList.Count;
                    // Icon k sits at k steps. The scroll limits below run from -(step * count +
                    // offset) to -(step + offset), the x values that center the last icon and the
                    // first. Example: step 100, offset 0 and five icons give -500 to -100.
                    Vector3 vPos = Vector3.zero;
                    foreach(IIcon iter in m_IconList)
                    {
                        iter.SetParentGameObject( m_ScrollArea.GetGameObject() );
                        iter.SetPosition(vPos);
                        vPos += m_vAddIconPos;
                    }

                    //! エリア設定
                    m_ScrollArea.SetScrollArea(
                        new Vector2[]{
                        new Vector2( (m_vAddIconPos.x *iAddIndex + m_fAddIconMoveX ) * -1.0f, 0.0f ),
                        new Vector2( (m_vAddIconPos.x + m_fAddIconMoveX ) * -1.0f, 0.0f )
                    });
                    //! 選択中のゲームオブジェクトの設定を最初は有効
                    m_SelectFriendIcon.Reset();
                    // The proxy is unhidden but deactivated. It shows only while scrolling, when
                    // startSelectFriend enables it and hides the big icon.
                    m_SelectFriendIcon.DisableIcon();
                    m_iFriendId = m_SelectFriendIcon.GetFriendId();
                }

                //! 友達リスト選択
                private void startSelectFriend()
                {
                    // Scrolling hides the big icon and both arrow parts and shows the proxy in
                    // slot 0.
                    m_FriendIcon.GetGameObject().SetActive( false );
                    MenuBaseTask.MenuPartTask nullTask = getContentTask(4);
                    nullTask.ShowPart(36,false);
                    nullTask.ShowPart(37,false);
                    m_SelectFriendIcon.EnableIcon();
                }
                //! アイコンの表示、無効化
                private void endSelectFriend()
                {
                    m_FriendIcon.GetGameObject().SetActive(true);

                    int iIndex = m_iSelectFriendIndex;

                    GameObject scrollMoveGameObj = m_ScrollArea.GetGameObject();
                    // Adding half a step before truncating picks the icon nearest the center.
                    // Example: step 100 and offset 0 turn x -320 into 2.7, index 2, and x -370
                    // into 3.2, index 3. Within the scroll limits the index runs from 0 to count -
                    // 1.
                    int iAddIndex = (int)((scrollMoveGameObj.transform.localPosition.x + m_vAddIconPos.x * 0.5f + m_fAddIconMoveX ) * -1.0f / m_vAddIconPos.x );
                    setFriendIcon( iAddIndex );
                    //! 中央になるように移動
                    scrollMoveGameObj.transform.localPosition = new Vector3( ( iAddIndex * m_vAddIconPos.x + m_vAddIconPos.x + m_fAddIconMoveX ) * -1.0f, 0.0f, 0.0f );

                    //! サポート友情ゲージ表示非表示
                    if( m_iSelectFriendIndex != iIndex )
                    {
                        // Content 7 plays 0 when the highlight moves off the guest and 1 when it
                        // moves onto the guest.
                        if( m_IconList[iIndex].GetFriendId() == m_GuestIconTask.GetFriendId() )
                        {
                            getContentTask(7).PlayAnimation(0);
                        }
                        else if( m_IconList[m_iSelectFriendIndex].GetFriendId() == m_GuestIconTask.GetFriendId() )
                        {
                            getContentTask(7).PlayAnimation(1);
                        }
                    }

                    //! 矢印アニメ
                    int iArrayNum = m_IconList.Count;
                    // The last index shows only part 37 and the first index only part 36. A middle
                    // index leaves both hidden, as startSelectFriend left them.
                    if( iArrayNum > 1)
                    {
                        MenuBaseTask.MenuPartTask nullTask = getContentTask(4);
                        if( iAddIndex == iArrayNum - 1 )
                        {
                            nullTask.ShowPart(36,false);
                            nullTask.ShowPart(37,true);
                        }
                        else if( iAddIndex == 0 )
                        {
                            nullTask.ShowPart(36,true);
                            nullTask.ShowPart(37,false);
                        }
                    }
                }

                //! データ設定
                private void setData(Network.QuestConfirm.SBattleConfirmData data)
                {
                    m_Data = data;
                }

                //! タップしたか
                private bool isTapSelectFriendIcon()
                {
                    // Blocked before menuStart and after Exit. Otherwise it checks for a tap on
                    // part 40 of the null content.
                    if( !m_bEnableIcon ) return false;

                    if( getContentTask(getNullContentNo()).IsTapPart( 40) ) return true;
                    return false;
                }

                //! チュートリアルを閉じた時
                private void closeTutorialWindow()
                {
                    Control.TutorialQuestConfirmCursor();
                    enableStartButton();
                }
                private void closeTutorialWindow00()
                {
                    string message1 = getMessage(256);
                    string message2 = getMessage(251);
                    App.MenuCommonControl.OpenWindow(message1, message2, closeTutorialWindow01);
                }
                private void closeTutorialWindow01()
                {
                    // End of the first-visit windows: input and the fade are restored, and ACTIVE
                    // resumes.
                    Control.EnableButton();
                    App.Control.FadeIn( Color.black, 0.2f );
                    m_Step = EStep.ACTIVE;
                }
            }

            //! イベント
            private class EventTask : BaseTask
            {
                //! キャラタスク
                private class CharaTask : MenuBaseObj.CharaBaseTask
                {
                    /// <summary>
                    /// Full-size event character. During initialize it attaches under part 4 of
                    /// content 6, pauses, and hides its user flag parts.
                    /// </summary>
                    private GameObject m_ParentGameObject;

                    public CharaTask(int iId, GameObject parentGameObject)
                        : base(iId)
                    {
                        m_ParentGameObject = parentGameObject;
                    }

                    protected override void initialize()
                    {
                        base.initialize();
                        SetParentGameObject( m_ParentGameObject );
                        Vector3 vPos = m_ParentGameObject.transform.position;
                        // Local z is derived from the parent's world z. Example: FarLayerPositionZ
                        // 1000 and a parent at z 200 give local z 750. With an unscaled, unrotated
                        // parent that puts the character at world z 950.
                        setPosition( new Vector3( 0.0f, 0.0f, SpriteStudio.Define.FarLayerPositionZ - vPos.z - 50.0f ) );
                        forceUpdate();
                        pause();

                        hideUserFlagParts();
                    }
                }

                private CharaTask m_Chara;
                private MenuBaseObj.BGTask m_BGTask;

                /// <summary>
                /// Set from the response by setData. They must be set before Preparation and start,
                /// which use them.
                /// </summary>
                private int m_iCharaId;
                private int m_iBgId;

                public EventTask( System.Action<ResourceDefine.ECategory, int> releaseFunction, System.Func<ResourceDefine.ECategory, bool> isLoadingFunction )
                    : base( releaseFunction, isLoadingFunction )
                {
                }
                public override void Preparation()
                {
                    loadResource( null, ResourceDefine.ECategory.CHARA, m_iCharaId );
                    loadResource( null, ResourceDefine.ECategory.BG, m_iBgId );
                }
                public override bool IsReady()
                {
                    // Returns true while either characters or backgrounds are still loading.
                    return isLoading( ResourceDefine.ECategory.CHARA ) ? true : isLoading( ResourceDefine.ECategory.BG );
                }

                /// <summary>
                /// Requests date event confirmation data for one quest id and hands the parsed
                /// response to the callback.
                /// </summary>
                private class Communication : Network.QuestConfirm.ReqGetDateEventConfirmData
                {
                    private System.Action<Network.QuestConfirm.SDateEvConfirmData> m_SuccessFunc;

                    //! 通信成功時に呼ばれる
                    protected override void successFunc()
                    {
                        m_SuccessFunc( GetResponseData<Network.QuestConfirm.SDateEvConfirmData>() );
                    }

                    public Communication( long lQuestId, System.Action<Network.QuestConfirm.SDateEvConfirmData> successFunc)
                        : base( lQuestId )
                    {
                        m_SuccessFunc = successFunc;
                    }
                }
                public override Network.ObjBase CreateNetworkObj()
                {
                    SQuestData data = getTemporaryData().GetQuestData();
                    // The quest id comes from the day data in the temporary quest data.
                    return new Communication( data.dayData.data.quest_id, setData );
                }
                protected override void init()
                {
                    // Reattaches the board to part 3 of null content 6 and hides the contents that
                    // only quest mode uses.
                    MenuBaseTask.MenuPartTask nullTask = getContentTask(6);

                    QuestBoardTask boardTask = getContentTask(5) as QuestBoardTask;
                    boardTask.SetParentGameObject( nullTask.GetPartGameObject(3) );
                    boardTask.SetParts( getContentTask(1), getContentTask(2), getContentTask(3) );

                    getContentTask(4).SetActiveGameObject( false );
                    getContentTask(10).SetActiveGameObject( false );
                    getContentTask(9).SetActiveGameObject( false );
                    getContentTask(8).SetActiveGameObject( false );

                    getContentTask(12).SetActiveGameObject( false );
                    getContentTask(13).SetActiveGameObject( false );
                    getContentTask(14).SetActiveGameObject( false );
                }
                protected override void start()
                {
                    MenuBaseTask.MenuPartTask nullTask = getContentTask(6);
                    // The character and background tasks are created at each start and removed in
                    // cleanUp.
                    m_Chara = addTask( new CharaTask( m_iCharaId, nullTask.GetPartGameObject(4) ) );
                    m_BGTask = addTask( new MenuBaseObj.BGTask( m_iBgId ) );
                    m_BGTask.SetParentGameObject( getGameObject() );

                }
                protected override void menuStart()
                {
                    // In the second tutorial, the cursor points at the start button, the other
                    // buttons are disabled, and only the start button is enabled.
                    if( getTemporaryData().IsTutorialSecond() )
                    {
                        Control.TutorialQuestConfirmCursor();
                        Control.DisableButton();
                        enableStartButton();
                    }
                }
                protected override void cleanUp()
                {
                    // Releases by the ids the tasks report, then drops both tasks; start must have
                    // created them.
                    releaseFunction( ResourceDefine.ECategory.CHARA, m_Chara.GetId() );
                    removeTask( m_Chara );
                    m_Chara = null;

                    releaseFunction( ResourceDefine.ECategory.BG, m_BGTask.GetId() );
                    removeTask( m_BGTask );
                    m_BGTask = null;
                }

                protected override int getNullContentNo()
                {
                    return 6;
                }
                protected override int getStartPartNo()
                {
                    return 5;
                }
                protected override int getBackPartNo()
                {
                    return 6;
                }

                protected override void pushStartButton()
                {
                    // Passes the picture id and background id to the event scene, with an empty
                    // name and a zero third value.
                    Control.DisableButton();
                    Control.StopBGM();
                    playSE(209);
                    getTemporaryData().SetEventChara( new SEventCharaData( new SCharaData( m_iCharaId, string.Empty, 0 ), m_iBgId ) );
                    Control.TransitionEventScene();
                }

                //! データ設定
                private void setData(Network.QuestConfirm.SDateEvConfirmData data)
                {
                    m_iCharaId = data.pic_id;
                    m_iBgId = data.bg_id;
                }
            }
        }
    }
}
