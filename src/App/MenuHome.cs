 /*
  * Drives the home screen: a menu object fetches home data from the server when it has none or is
  * told to refresh, loads message tables and banner textures, and swaps the displayed character
  * when the chosen one changes. It then hands the response to a frame task that owns the on-screen
  * buttons. The frame task runs a per-frame step machine covering idle input, an auto-hide view
  * mode after 16 seconds without a touch, the notice web view, the event list and tutorial
  * prompts. Nested tasks run a looping banner carousel, kept as a doubly linked chain of copies,
  * and a daily mission panel with a countdown. start reads the stored response, so it depends on
  * preparation having stored one first.
  */
 using UnityEngine;
using System;
using System.Collections.Generic;

using App.MyPage.Network;
using App.MyPage.Network.Home;

namespace App
{
    namespace MyPage
    {
        /// <summary>
        /// Menu object whose lifecycle overrides split the work into phases. getReady starts the
        /// request and the message loads, preparation consumes the response and queues banner
        /// loads, and start shows the character and passes the data to the frame. The two child
        /// tasks and the last home response are kept across visits, so a later visit reuses m_Data
        /// unless the refresh flag was raised.
        /// </summary>
        public class MenuHome : MenuBaseObj
        {
            /// <summary>
            /// Character shown on the home screen; replaced in preparation when the selected home
            /// character id differs from the one this task was built with.
            /// </summary>
            private CharaTask m_CharaTask;
            /// <summary>
            /// Frame holding the buttons, banners and mission panel; Lock, UnLock, IsFrameOut and
            /// isExit all tolerate it being null and fall back to neutral answers.
            /// </summary>
            private FrameTask m_FrameTask;
            /// <summary>
            /// Pending home request started in getReady, or null when the cached data is reused;
            /// isReady polls it and preparation reads the response only when it is non-null.
            /// </summary>
            private ObjBase m_NetworkObj;
            /// <summary>
            /// Last home response, null until the first request completes. Being nullable lets
            /// getReady tell a first visit from a revisit, and the value survives across visits as
            /// the cache.
            /// </summary>
            private SHomeData? m_Data;

            public MenuHome(){}

            //============================================================
            // 操作
            //------------------------------------------------------------
            public void Lock()
            {
                // Locking only pauses the frame's idle timer, so the frame does not slide into
                // view mode; taps on buttons are still handled while locked.
                if(m_FrameTask != null)
                {
                    //ロック.
                    m_FrameTask.Lock();
                }
            }

            //============================================================
            // 操作
            //------------------------------------------------------------
            public void UnLock()
            {
                // Clearing the lock lets the idle timer run again; the timer is not reset here, so
                // time counted before the lock resumes from where it stopped.
                if(m_FrameTask != null)
                {
                    //ロック解除.
                    m_FrameTask.UnLock();
                }
            }

            //============================================================
            // 終了確認
            //------------------------------------------------------------
            public override bool IsFrameOut()
            {
                // Before initialize creates the frame there is nothing that could have slid out,
                // so the answer is false.
                if(m_FrameTask == null)
                {
                    return false;
                }
                return m_FrameTask.IsFrameOut();
            }

            //============================================================
            // 名前を取得
            //------------------------------------------------------------
            protected override string getObjName()
            {
                return "MenuHome";
            }

            //============================================================
            // 1度だけ行われる初期化
            //------------------------------------------------------------
            protected override void initialize()
            {
                // The character id and animation are taken from temporary data at this moment;
                // preparation later compares this id with the current selection to detect a
                // change.
                m_CharaTask = addTask<CharaTask>(new CharaTask(getTemporaryData().HomeChara, getTemporaryData().HomeCharaAnimation));
                // Parented under the menu's own object so the character is shown, hidden and moved
                // together with the menu.
                m_CharaTask.SetParentGameObject(getGameObject());

                // The frame is created once here and reused on every visit; its own initialize
                // wires the content parts together.
                m_FrameTask = addMenuTask<FrameTask>(new FrameTask());
                // Null forces the first getReady to issue a home request.
                m_Data = null;
            }

            //============================================================
            // 開始
            //------------------------------------------------------------
            protected override void start()
            {
                // Re-shows the character that getReady hid during loading, then starts it;
                // CharaTask.startUp makes its sprite visible.
                m_CharaTask.SetActiveGameObject(true);
                m_CharaTask.StartUp();

                // m_Data.Value throws InvalidOperationException when no response was ever stored,
                // so start depends on preparation having consumed a completed request on some
                // visit. SetData also forwards the event list data, which FrameTask.startUp reads.
                m_FrameTask.SetData(m_Data.Value);
            }

            //============================================================
            // 毎フレーム呼ばれる
            //------------------------------------------------------------
            protected override void exec()
            {
            }

            //============================================================
            // 準備が終わっているか
            //------------------------------------------------------------
            protected override bool isReady()
            {
                // Returns true while work is still outstanding: message tables loading, or the
                // request still running. With no request and the messages loaded, it returns
                // false.
                if(isLoadingDBMessage())
                {
                    return true;
                }

                // A null request means the cached data is reused, so only the message loads are
                // waited on.
                if(m_NetworkObj == null)
                {
                    return false;
                }

                // Negated so that an unfinished request reports true, matching the loading case
                // above.
                return !m_NetworkObj.IsEnd();
            }

            //============================================================
            // 準備
            //------------------------------------------------------------
            protected override void getReady()
            {
                // A request is made on the first visit, when m_Data is still null, or when the
                // refresh flag is set, for example by DailyMissionTask.Clear after a mission was
                // cleared. The flag is cleared before the request, so the next visit reuses this
                // response unless the flag is raised again.
                if((m_Data == null) || getTemporaryData().IsUpdateHomeData())
                {
                    getTemporaryData().SetUpdateHomeData(false);
                    m_NetworkObj = requestCommunication<ReqHome>(new ReqHome());
                }
                else
                {
                    // Clearing the old request keeps preparation from reading a stale response a
                    // second time.
                    m_NetworkObj = null;
                }
                // Five message tables are loaded on every visit; table 12 supplies the event names
                // that the event list panels read by quest id.
                loadDBMessage(2);
                loadDBMessage(12);
                loadDBMessage(9);
                loadDBMessage(10);
                loadDBMessage(13);

                // The character stays hidden through loading and preparation until start activates
                // it again.
                if(m_CharaTask != null)
                {
                    m_CharaTask.SetActiveGameObject(false);
                }
            }

            //============================================================
            // 準備
            //------------------------------------------------------------
            protected override void preparation()
            {
                // Only a fresh response is copied into temporary data; with cached data the
                // present, friend and mission values keep their previous contents.
                if(m_NetworkObj != null)
                {
                    m_Data = m_NetworkObj.GetResponseData<SHomeData>();
                    getTemporaryData().Present = m_Data.Value.present_num;
                    getTemporaryData().FriendApplication = m_Data.Value.new_friend_req_num;
                    // The remaining seconds become a TimeSpan by adding them to the zero DateTime
                    // and subtracting it again; for remaining_time 3600 this stores one hour.
                    // DailyMissionTask reads this span for its countdown text.
                    DateTime timeLimit = new DateTime();
                    timeLimit = timeLimit.AddSeconds(m_Data.Value.mission.remaining_time);
                    getTemporaryData().DailyMissionLimit = timeLimit - new DateTime();
                    Control.ReStartMission();
                }

                // Tutorial runs skip banner textures; FrameTask.startUp also skips starting the
                // carousel then, so nothing asks for them.
                if(!getTemporaryData().IsTutorial())
                {
                    //バナーのロード.
                    SBannerData[] bannerList = getTemporaryData().GetMyPageData().banner_list;
                    // Every banner in the my-page list is loaded, including ones the carousel
                    // later filters out by start and end; BannerTask.startUp fetches the texture
                    // by the same category and id.
                    foreach(SBannerData banner in bannerList)
                    {
                        loadResource(null, ResourceDefine.ECategory.BANNER, banner.banner_id);
                    }
                }

                // When the selected home character changed since the task was built, the old
                // resource is released and the task replaced; the new task is parented the same
                // way as in initialize.
                if(m_CharaTask.GetId() != getTemporaryData().HomeChara)
                {
                    //キャラクターの入れ替え.
                    releaseResource(m_CharaTask.GetLoadDataCategory(), m_CharaTask.GetId());
                    removeTask(m_CharaTask);

                    m_CharaTask = addTask<CharaTask>(new CharaTask(getTemporaryData().HomeChara, getTemporaryData().HomeCharaAnimation));
                    m_CharaTask.SetParentGameObject(getGameObject());
                }
            }

            //============================================================
            // 準備が終わっているか
            //------------------------------------------------------------
            protected override bool isPreparation()
            {
                // Returns true while something is pending: the character task not yet active, or
                // banner resources still loading.
                if(!m_CharaTask.IsActive())
                {
                    return true;
                }

                return isLoading(ResourceDefine.ECategory.BANNER);
            }

            //============================================================
            // 終了
            //------------------------------------------------------------
            protected override void exit()
            {
                // Closes the event list if one exists; isExit then waits until the list reports
                // closed.
                m_FrameTask.FrameOutEventList();
            }

            //============================================================
            // 終了しているか
            //------------------------------------------------------------
            protected override bool isExit()
            {
                // Without a frame there is no list to wait for, so exit is complete at once.
                // Unlike isReady, true here means finished.
                if(m_FrameTask == null)
                {
                    return true;
                }

                return !m_FrameTask.IsOpenEventList();
            }

            //============================================================
            // 最後に呼び出される処理
            //------------------------------------------------------------
            protected override void cleanUp()
            {
                // In the tutorial the guide cursor is hidden when the home menu is left.
                if(getTemporaryData().IsTutorial())
                {
                    Control.TutorialHideCursor();
                }
            }

            //============================================================
            // キャラクター管理
            //------------------------------------------------------------
            private class CharaTask : MenuBaseObj.CharaBaseTask
            {
                /// <summary>
                /// Depth factor: initialize offsets the character along z by ObjectSpace times -5.
                /// </summary>
                private const float c_m_fPriority = -5.0f;

                /// <summary>
                /// Animation number applied once in initialize.
                /// </summary>
                private int m_iAnimationNo;

                //============================================================
                // コンストラクタ
                //------------------------------------------------------------
                public CharaTask(int iId, int iAnimationNo)
                    :base(iId)
                {
                    m_iAnimationNo = iAnimationNo;
                }

                //============================================================
                // 初期化
                //------------------------------------------------------------
                protected override void initialize()
                {
                    // The character is built hidden, given its animation and forced to update
                    // once, so it is already posed before startUp reveals it.
                    base.initialize();

                    show(false);
                    replaceAnimation(m_iAnimationNo);
                    forceUpdate();
                    hideUserFlagParts();
                    addPosition(new Vector3(0f, 0f, SpriteStudio.Define.ObjectSpace * c_m_fPriority));
                }

                //============================================================
                // 起動
                //------------------------------------------------------------
                protected override void startUp()
                {
                    // Only reveals the sprite; the pose was set in initialize.
                    show(true);
                }
            }

            /// <summary>
            /// Home frame content: it builds parts by animation index, wires them into button
            /// groups and runs its step machine each frame. m_bEnable gates all input in IDLE,
            /// m_bLock only pauses the view-mode timer, and m_Step is the single state shared by
            /// exec, frameIn, idle, openEventList, FrameOutEventList and the tutorial callbacks.
            /// </summary>
            private class FrameTask : MenuTask
            {
                /// <summary>
                /// Frame states. IDLE accepts taps and counts toward view mode; WAIT, WEBVIEW_WAIT
                /// and TUTORIAL_WAIT wait for the group animation. TUTORIAL, TUTORIAL_WINDOW and
                /// END_EVENT_LIST have no exec branch, so the frame stays inert until a callback or
                /// another call changes the step.
                /// </summary>
                private enum EStep
                {
                    IDLE,
                    EVENT_LIST,
                    VIEW,
                    WAIT,
                    WEBVIEW_WAIT,
                    WEBVIEW,
                    TUTORIAL_WAIT,
                    TUTORIAL,
                    TUTORIAL_WINDOW_WAIT,
                    TUTORIAL_WINDOW,

                    END_EVENT_LIST,
                }
                /// <summary>
                /// Seconds without a touch in IDLE before the frame slides out into view mode.
                /// </summary>
                private const float c_m_ViewModeTime = 16.0f;
                /// <summary>
                /// Player preference recording that the event list tutorial window was shown: 0
                /// means not yet, and it is set to 1 once shown.
                /// </summary>
                private const string c_m_PrefsKey = "TutorialHomeEventList";

                private EStep m_Step;
                /// <summary>
                /// True until the first startUp, so the slide-in from startUp runs only on the
                /// first start of this frame.
                /// </summary>
                private bool m_bFirst;
                /// <summary>
                /// Set by enableButton and disableButton; while false, IDLE ignores taps and does
                /// not advance the timer.
                /// </summary>
                private bool m_bEnable;
                private bool m_bLock;
                /// <summary>
                /// Seconds since the last touch in IDLE; reset by idle() and by any touch.
                /// </summary>
                private float m_fTime;
                /// <summary>
                /// Notice web view task, polled in WEBVIEW.
                /// </summary>
                private Task m_Task;
                private EventListTask m_EventListTask;
                private BannerTopTask m_BannerTopTask;
                private DailyMissionTask m_DailyMissionTask;
                /// <summary>
                /// Buttons registered by createContentTask, checked in order each IDLE frame; only
                /// the first tapped one runs per frame.
                /// </summary>
                private List<ButtonTask> m_ButtonTaskList = new List<ButtonTask>();
                /// <summary>
                /// Copy of the home response set by SetData; startUp, menuStart, show and the
                /// WEBVIEW step read the event count and mission status from it.
                /// </summary>
                private SHomeData m_Data;

                //============================================================
                // コンストラクタ
                //------------------------------------------------------------
                public FrameTask(){}

                //============================================================
                // データをセット
                //------------------------------------------------------------
                public void SetData(SHomeData data)
                {
                    m_Data = data;
                    // Needs initialize to have set m_EventListTask; the event data must arrive
                    // before startUp reads the event count.
                    m_EventListTask.SetData(m_Data.date_ev_info);
                }

                //============================================================
                // イベントリストを閉じる
                //------------------------------------------------------------
                public void FrameOutEventList()
                {
                    // Before initialize there is no list, so nothing changes.
                    if(m_EventListTask == null)
                    {
                        return;
                    }

                    m_EventListTask.FrameOut();
                    // END_EVENT_LIST has no branch in exec, so after this the frame ignores input
                    // until idle() runs again.
                    m_Step = EStep.END_EVENT_LIST;
                }

                //============================================================
                // イベントリストは開いているか判定
                //------------------------------------------------------------
                public bool IsOpenEventList()
                {
                    // No list yet counts as closed, which lets isExit finish.
                    if(m_EventListTask == null)
                    {
                        return false;
                    }

                    return m_EventListTask.IsOpen();
                }

                //============================================================
                // ロック
                //------------------------------------------------------------
                public void Lock()
                {
                    // Only stops the IDLE timer from advancing; button taps and touch resets still
                    // run in exec.
                    m_bLock = true;
                }

                //============================================================
                // ロック解除
                //------------------------------------------------------------
                public void UnLock()
                {
                    m_bLock = false;
                }

                //============================================================
                // 初期化
                //------------------------------------------------------------
                protected override void initialize()
                {
                    // Content indexes here match createContentTask: 4 is the event list, 3 and 5
                    // are the parts handed to it, and 7 and 9 are button groups made by the base.
                    m_EventListTask = (EventListTask)getContentTask(4);
                    m_EventListTask.SetParts((OriginalPartTask)getContentTask(3), (OriginalPartTask)getContentTask(5));
                    MenuPartTask buttonGroupTask = getContentTask(7);

                    // Index 0 is a ButtonClockTask; it is hidden here but stays in
                    // m_ButtonTaskList.
                    getContentTask(0).SetActiveGameObject(false);
                    // The event, friend and present buttons are attached to points inside button
                    // group 7, so group 7's slide animations carry them.
                    getContentTask(1).SetParentGameObject(buttonGroupTask.GetPartGameObject(4), Vector3.zero);
                    getContentTask(10).SetParentGameObject(buttonGroupTask.GetPartGameObject(1), Vector3.zero);
                    getContentTask(2).SetParentGameObject(buttonGroupTask.GetPartGameObject(3), Vector3.zero);
                    // The friend request effect sits inside the friend button and the present
                    // count icon inside the present button, so both follow those buttons.
                    getContentTask(11).SetParentGameObject(getContentTask(10).GetPartGameObject(1), Vector3.zero);
                    ((ButtonPresentTask)getContentTask(2)).SetIcon(getContentTask(6));
                    ((ButtonEventQuestTask)getContentTask(13)).SetParentGameObject(buttonGroupTask.GetPartGameObject(6), Vector3.zero);

                    // Group 9 hosts the banner carousel; part 8 is the template banner that
                    // BannerTopTask copies.
                    buttonGroupTask = getContentTask(9);
                    getContentTask(8).SetParentGameObject(buttonGroupTask.GetPartGameObject(0), Vector3.zero);
                    m_BannerTopTask = new BannerTopTask((OriginalPartTask)getContentTask(8), buttonGroupTask);
                    addTask(m_BannerTopTask);

                    // The mission panel at index 12 starts inactive; DailyMissionTask.StartUp
                    // shows it.
                    m_DailyMissionTask = new DailyMissionTask((DailyMissionPanelTask)getContentTask(12));
                    addTask(m_DailyMissionTask);

                    // Fresh state: first start pending, input enabled, not locked.
                    m_bFirst = true;
                    m_bEnable = true;
                    m_bLock = false;
                }

                //============================================================
                // 起動
                //------------------------------------------------------------
                protected override void startUp()
                {
                    // idle() enables input and zeroes the timer before the first-start slide-in.
                    idle();

                    // Only the first startUp slides the frame in from here; later starts skip it.
                    if(m_bFirst)
                    {
                        FrameIn();
                        m_bFirst = false;
                    }

                    //イベントを受け取るまでリストはボタンで再表示出来ないように非表示にしとく
                    getContentTask(4).SetActiveGameObject(false);

                    // The event button appears only when there is at least one dated event, since
                    // an empty list has nothing to show.
                    if(0 < m_Data.date_ev_info.date_ev_list.Length)
                    {
                        getContentTask(1).SetActiveGameObject(true);
                    }
                    else
                    {
                        getContentTask(1).SetActiveGameObject(false);
                    }

                    //プレゼントアイコン.
                    MenuPartTask presentIconTask = getContentTask(6);
                    // A positive present count shows the badge with the number in text slot 3;
                    // zero or less hides it.
                    if(getTemporaryData().Present > 0)
                    {
                        presentIconTask.SetActiveGameObject(true);
                        presentIconTask.SetText(3, getTemporaryData().Present.ToString());
                    }
                    else
                    {
                        presentIconTask.SetActiveGameObject(false);
                    }

                    //フレンド申請受信エフェクト.
                    if(getTemporaryData().FriendApplication > 0)
                    {
                        // A positive count of new friend requests plays the effect on a loop; zero
                        // hides it.
                        MenuPartTask effectIconTask = getContentTask(11);
                        effectIconTask.SetActiveGameObject(true);
                        effectIconTask.PlayAnimation();
                        effectIconTask.SetAnimationLoop(true);
                    }
                    else
                    {
                        getContentTask(11).SetActiveGameObject(false);
                    }

                    // Tutorial runs leave the carousel in INIT, where its FrameIn and FrameOut
                    // return early, and do not fill in the mission panel.
                    if(!getTemporaryData().IsTutorial())
                    {
                        m_BannerTopTask.StartUp();
                        m_DailyMissionTask.StartUp(m_Data.mission);
                    }
                }

                //============================================================
                // メニュー開始
                //------------------------------------------------------------
                protected override void menuStart()
                {
                    // Only one branch applies, checked in order: tutorial, then a pending notice,
                    // then a cleared mission. The notice flag is consumed so the notice opens
                    // once.
                    if(getTemporaryData().IsTutorial())
                    {
                        Control.DisableButton();
                        m_Step = EStep.TUTORIAL_WAIT;
                    }
                    else if(getTemporaryData().OpenNotice)
                    {
                        getTemporaryData().OpenNotice = false;
                        m_Step = EStep.WEBVIEW_WAIT;
                    }
                    else if(m_Data.mission.status == 1)
                    {
                        // Status 1 plays the clear effect at once; when the notice opens instead,
                        // the WEBVIEW step does this after the web view ends.
                        m_DailyMissionTask.Clear();
                    }
                }

                //============================================================
                // 毎フレーム呼ばれる処理
                //------------------------------------------------------------
                protected override void exec()
                {
                    switch(m_Step)
                    {
                    case EStep.IDLE:
                        // With input disabled the whole idle branch is skipped, including the
                        // view-mode timer.
                        if(!m_bEnable)
                        {
                            break;
                        }
                        // break leaves only the loop, so at most one button callback runs per
                        // frame and the timer code below still runs.
                        foreach(ButtonTask buttonTask in m_ButtonTaskList)
                        {
                            if(buttonTask.IsTap())
                            {
                                buttonTask.Reset();
                                buttonTask.Execute();
                                break;
                            }
                        }

                        // Any touch restarts the idle countdown, even while locked.
                        if(isPressKey(EInputKey.TOUCH))
                        {
                            m_fTime = 0f;
                        }

                        if(m_bLock)
                        {
                            break;
                        }

                        m_fTime += Time.deltaTime;
                        // Example: after 16 seconds of accumulated deltaTime with no touch, the
                        // frame slides out and waits in VIEW for a tap to bring it back.
                        if(m_fTime >= c_m_ViewModeTime)
                        {
                            FrameOut();
                            Control.FrameOutFrame();
                            m_Step = EStep.VIEW;
                        }
                        break;
                    case EStep.EVENT_LIST:
                        // The list reports its end after closing, which returns the frame to IDLE
                        // with input back on.
                        if(m_EventListTask.IsEnd())
                        {
                            idle();
                        }
                        break;
                    case EStep.VIEW:
                        // A tap in view mode restores input, slides the frame back in and tells
                        // Control to bring its own frame back too.
                        if(isPushKey(EInputKey.TAP))
                        {
                            idle();
                            FrameIn();
                            Control.FrameInFrame();
                        }
                        break;
                    case EStep.WAIT:
                        // Waits until group 7's animation finishes before sliding in the banners
                        // and mission panel and accepting input.
                        if(getContentTask(7).IsPlaying())
                        {
                            break;
                        }

                        m_BannerTopTask.FrameIn();
                        m_DailyMissionTask.FrameIn();
                        idle();
                        break;
                    case EStep.WEBVIEW_WAIT:
                        // Same wait as WAIT, then the notice web view opens with the user id
                        // appended to the notice address.
                        if(getContentTask(7).IsPlaying())
                        {
                            break;
                        }

                        m_BannerTopTask.FrameIn();
                        m_DailyMissionTask.FrameIn();
                        m_Task = addTask<Task>(MenuCommonControl.CreateWebViewTask(Define.GetWebViewNoticeURI() + getWebViewUserId()));
                        m_Step = EStep.WEBVIEW;
                        break;
                    case EStep.WEBVIEW:
                        // Until the web view task ends, the frame stays in this step with input
                        // off.
                        if(!m_Task.IsEnd())
                        {
                            break;
                        }

                        idle();
                        // A mission cleared on this visit plays its clear effect only after the
                        // notice closes.
                        if(m_Data.mission.status == 1)
                        {
                            m_DailyMissionTask.Clear();
                        }
                        break;
                    case EStep.TUTORIAL_WAIT:
                        if(getContentTask(7).IsPlaying())
                        {
                            break;
                        }
                        // A first-time tutorial shows the home guidance and points the cursor once
                        // its window closes; otherwise the cursor is pointed right away. Either
                        // way TUTORIAL has no exec branch afterwards.
                        if(getTemporaryData().IsTutorialFirst())
                        {
                            Control.TutorialHome(closeTutorialWindow00);
                        }
                        else
                        {
                            Control.TutorialCategoryCursor();
                            Control.EnableTutorialCategoryButton();
                        }
                        m_Step = EStep.TUTORIAL;
                        break;
                    case EStep.TUTORIAL_WINDOW_WAIT:
                        // Reached from openEventList on the first opening; waits for the list's
                        // animation, then pauses the list behind a dimmed system window.
                        if(m_EventListTask.IsPlaying())
                        {
                            break;
                        }
                        m_EventListTask.Sleep();
                        // Writing 1 makes openEventList skip this window from now on.
                        App.Control.SetPrefs(c_m_PrefsKey, 1);
                        // The fade is set up on the top layer before fading to black, the same way
                        // BannerTopTask.taskStart does it.
                        App.Control.SetFadeData(SpriteStudio.Define.TopLayer, -2.0f * SpriteStudio.Define.ObjectSpace, 0.6f, false);
                        App.Control.FadeOut(Color.black, 0.2f);
                        string title = getMessage(256);
                        string text = getMessage(255);
                        App.MenuCommonControl.OpenSystemWindow(title, text, closeTutorialWindow01);
                        // Frame buttons stay off until closeTutorialWindow01 turns them back on
                        // and resumes the list.
                        Control.DisableFrameButton();
                        m_Step = EStep.TUTORIAL_WINDOW;
                        break;
                    }
                }

                //============================================================
                // 読み込むデータの番号
                //------------------------------------------------------------
                protected override int getLoadDataIndex()
                {
                    return 5;
                }

                //============================================================
                // コンテンツの作成
                //------------------------------------------------------------
                protected override ContentTask createContentTask(int iAnimationIndex)
                {
                    ContentTask contentTask;
                    // Each index maps to one part type; button indexes also register in
                    // m_ButtonTaskList so IDLE can poll them. Indexes with no case, such as 6, 7,
                    // 9 and 11, get the base part.
                    switch(iAnimationIndex)
                    {
                    case 0: contentTask = addButtonTask(new ButtonClockTask(openEventQuest)); m_ButtonTaskList.Add(contentTask as ButtonTask); break;
                    case 1: contentTask = addButtonTask(new ButtonEventTask(openEventList)); m_ButtonTaskList.Add(contentTask as ButtonTask); break;
                    case 10: contentTask = addButtonTask(new ButtonFriendTask(openFriendList)); m_ButtonTaskList.Add(contentTask as ButtonTask); break;
                    case 2: contentTask = addButtonTask(new ButtonPresentTask(openPresent)); m_ButtonTaskList.Add(contentTask as ButtonTask); break;
                    case 4: contentTask = new EventListTask(); break;
                    case 13: contentTask = addButtonTask(new ButtonEventQuestTask(openEventQuest)); m_ButtonTaskList.Add(contentTask as ButtonTask); break;
                    case 3:
                    case 5:
                    case 8: contentTask = new OriginalPartTask(); break;
                    case 12: contentTask = new DailyMissionPanelTask(); break;
                    default: contentTask = base.createContentTask(iAnimationIndex); break;
                    }
                    return contentTask;
                }

                //============================================================
                // フレームイン
                //------------------------------------------------------------
                protected override void frameIn()
                {
                    // Group 7's animation 0 slides the frame in; input is turned off and WAIT
                    // turns it back on when the animation ends.
                    getContentTask(7).PlayAnimation(0);
                    DisableButton();
                    m_Step = EStep.WAIT;
                }

                //============================================================
                // フレームアウト
                //------------------------------------------------------------
                protected override void frameOut()
                {
                    // Animation 1 slides the frame out, and the banner and mission panels follow.
                    getContentTask(7).PlayAnimation(1);
                    DisableButton();

                    m_BannerTopTask.FrameOut();
                    m_DailyMissionTask.FrameOut();
                }

                //============================================================
                // 表示
                //------------------------------------------------------------
                protected override void show(bool bFlag)
                {
                    m_BannerTopTask.Show(bFlag);
                    // The banners always take bFlag, but the mission panel gets it only outside
                    // the tutorial and when the status is not 2.
                    if(!getTemporaryData().IsTutorial() && (m_Data.mission.status != 2))
                    {
                        m_DailyMissionTask.Show(bFlag);
                    }
                }

                //============================================================
                // ボタンを有効に
                //------------------------------------------------------------
                protected override void enableButton()
                {
                    // The frame's flag and the banner buttons change together, so the carousel is
                    // never tappable while the frame ignores input.
                    m_BannerTopTask.EnableButton();
                    m_bEnable = true;
                }

                //============================================================
                // ボタンを無効に
                //------------------------------------------------------------
                protected override void disableButton()
                {
                    m_BannerTopTask.DisableButton();
                    m_bEnable = false;
                }

                //============================================================
                // 待機
                //------------------------------------------------------------
                private void idle()
                {
                    // Shared return point to the idle state: input on, timer at zero.
                    EnableButton();
                    m_fTime = 0.0f;
                    m_Step = EStep.IDLE;
                }

                //============================================================
                // イベントリスト表示
                //------------------------------------------------------------
                private void openEventList()
                {
                    // Input stays off while the list is open; EVENT_LIST restores it when the list
                    // ends.
                    DisableButton();
                    m_EventListTask.StartUp();
                    m_EventListTask.FrameIn();
                    m_Step = EStep.EVENT_LIST;
                    // The default of 0 means the tutorial window has not been shown yet; the frame
                    // then waits for the list animation before showing it.
                    if(App.Control.GetPrefs(c_m_PrefsKey, 0) == 0)
                    {
                        m_Step = EStep.TUTORIAL_WINDOW_WAIT;
                    }
                }

                //============================================================
                // 友達一覧を表示
                //------------------------------------------------------------
                private void openFriendList()
                {
                    Control.ChangeMenu(EMenu.FRIEND);
                }

                //============================================================
                // プレゼントBOXを表示
                //------------------------------------------------------------
                private void openPresent()
                {
                    Control.ChangeMenu(EMenu.PRESENT);
                }

                //============================================================
                // クエスト選択画面へ移動
                //------------------------------------------------------------
                private void openEventQuest()
                {
                    Control.ChangeMenu(EMenu.EVENT_QUEST);
                }

                //============================================================
                // チュートリアルウインドウが閉じギミック終了
                //============================================================
                private void closeTutorialWindow00()
                {
                    // Callback from the first-time home tutorial; points the cursor at the
                    // category buttons after the window closes.
                    Control.TutorialCategoryCursor();
                    Control.EnableTutorialCategoryButton();
                }

                //============================================================
                // チュートリアルウインドウが閉じ、操作し終わった時に、呼ばれる。
                //============================================================
                private void closeTutorialWindow01()
                {
                    // Undoes TUTORIAL_WINDOW_WAIT: frame buttons on, fade back in, list awake, and
                    // the list's end once more returns the frame to IDLE.
                    Control.EnableFrameButton();
                    App.Control.FadeIn(Color.black, 0.2f);
                    m_EventListTask.WakeUp();
                    m_Step = EStep.EVENT_LIST;
                }

                //============================================================
                // ボタン管理
                //------------------------------------------------------------
                private abstract class ButtonTask : MenuBaseTask.ButtonBaseTask
                {
                    /// <summary>
                    /// Part and animation numbers shared by all home buttons: part 0 reacts to
                    /// touch, animation 0 plays on push and 1 on release.
                    /// </summary>
                    private const int c_m_iPartNo = 0;
                    private const int c_m_iPushAnimNo = 0;
                    private const int c_m_iReleaseAnimNo = 1;

                    /// <summary>
                    /// Action run when IDLE sees this button tapped.
                    /// </summary>
                    private Action m_Callback;

                    //============================================================
                    // コンストラクタ
                    //------------------------------------------------------------
                    public ButtonTask(Action callback)
                    {
                        m_Callback = callback;
                    }

                    //============================================================
                    // 実行
                    //------------------------------------------------------------
                    public void Execute()
                    {
                        // Requires a non-null callback; each construction in createContentTask
                        // supplies a method.
                        m_Callback.Invoke();
                    }

                    //============================================================
                    // 押し込みアニメーション番号取得
                    //------------------------------------------------------------
                    protected override int getPushAnimation()
                    {
                        return c_m_iPushAnimNo;
                    }

                    //============================================================
                    // 解放アニメーション番号取得
                    //------------------------------------------------------------
                    protected override int getReleaseAnimation()
                    {
                        return c_m_iReleaseAnimNo;
                    }

                    //============================================================
                    // ボタンのパーツNoを取得
                    //------------------------------------------------------------
                    protected override int getButtonPartNo()
                    {
                        return c_m_iPartNo;
                    }
                }

                //============================================================
                // スケジュールボタン管理
                //------------------------------------------------------------
                private class ButtonClockTask : ButtonTask
                {
                    /// <summary>
                    /// The clock, event and friend buttons differ only in the callback passed in.
                    /// </summary>
                    public ButtonClockTask(Action callback)
                        :base(callback)
                    {
                    }
                }

                //============================================================
                // イベントボタン管理
                //------------------------------------------------------------
                private class ButtonEventTask : ButtonTask
                {
                    public ButtonEventTask(Action callback)
                        :base(callback)
                    {
                    }
                }

                //============================================================
                // フレンドボタン管理
                //------------------------------------------------------------
                private class ButtonFriendTask : ButtonTask
                {
                    public ButtonFriendTask(Action callback)
                        :base(callback)
                    {
                    }
                }

                //============================================================
                // プレゼントボタン管理
                //------------------------------------------------------------
                private class ButtonPresentTask : ButtonTask
                {
                    public ButtonPresentTask(Action callback)
                        :base(callback)
                    {
                    }

                    //============================================================
                    // アイコンをセット(ここはあまりやらないので汎用化しない。)
                    //------------------------------------------------------------
                    public void SetIcon(MenuPartTask icon)
                    {
                        // Places the icon at the origin of this button's part 1, so the badge
                        // moves with the button.
                        icon.SetParentGameObject(GetPartGameObject(1));
                        icon.SetPosition(Vector3.zero);
                    }
                }

                //============================================================
                // イベントクエストボタン管理
                //------------------------------------------------------------
                private class ButtonEventQuestTask : ButtonTask
                {
                    public ButtonEventQuestTask(Action callback)
                        : base(callback)
                    {
                    }

                    /// <summary>
                    /// The event quest button plays loop animation 2 continuously; reset and
                    /// disable stop the loop.
                    /// </summary>
                    protected override bool isPlayLoopAnimation()
                    {
                        return true;
                    }

                    protected override int getLoopAnimation()
                    {
                        return 2;
                    }

                    protected override void reset()
                    {
                        setLoop(false);
                    }

                    protected override void disable()
                    {
                        setLoop(false);
                    }
                }

                //============================================================
                // 操作
                //------------------------------------------------------------
                private class BannerTopTask : Task
                {
                    /// <summary>
                    /// Carousel states. INIT lasts until StartUp; WAIT counts down to an automatic
                    /// move and watches for touches; HOLD decides between tap, flick and drag; LOCK
                    /// follows the finger; IDLE waits for input to return; TASK_WAIT and
                    /// WINDOW_WAIT wait on an opened screen.
                    /// </summary>
                    private enum EStep
                    {
                        INIT,
                        WAIT,
                        MOVE,
                        HOLD,
                        LOCK,
                        IDLE,
                        TASK_WAIT,
                        WINDOW_WAIT,
                    }
                    /// <summary>
                    /// Seconds between automatic moves, and the time one automatic move lasts.
                    /// </summary>
                    private const float c_m_fWaitTime = 4.5f;
                    private const float c_m_fMoveTime = 0.5f;

                    /// <summary>
                    /// Holder created in initialize for all banner copies, placed beside the
                    /// template.
                    /// </summary>
                    private GameObject m_GameObject;
                    private OriginalPartTask m_Original;
                    private MenuPartTask m_Parent;
                    /// <summary>
                    /// All banner copies in creation order; display order follows the prev and next
                    /// links instead.
                    /// </summary>
                    private List<BannerTask> m_BannerList;
                    /// <summary>
                    /// Ends of the linked chain. moveLeft walks next links from m_BannerLeft,
                    /// moveRight walks prev links from m_BannerRight, and the loop checks rotate
                    /// banners between the two ends.
                    /// </summary>
                    private BannerTask m_BannerLeft;
                    private BannerTask m_BannerRight;
                    /// <summary>
                    /// Banner first touched in WAIT; on release, HOLD taps it only if the finger is
                    /// still on it.
                    /// </summary>
                    private BannerTask m_HoldBanner;
                    /// <summary>
                    /// One slot width: the x of the template's part 1 offset.
                    /// </summary>
                    private float m_fLength;
                    private float m_fMoveSpeed;
                    /// <summary>
                    /// Fixed x of the leftmost and rightmost slots, read once in initialize; the
                    /// wrap and snap tests compare against them.
                    /// </summary>
                    private float m_fLeftPos;
                    private float m_fRightPos;
                    private EStep m_Step;
                    private float m_fTime;
                    /// <summary>
                    /// Last touch x in carousel space; move() applies the delta since this point
                    /// and then updates it.
                    /// </summary>
                    private Vector2 m_vTouchPosition;
                    /// <summary>
                    /// Mirrors the frame's input state; wait() goes to IDLE instead of WAIT while
                    /// it is false.
                    /// </summary>
                    private bool m_bEnable;
                    private Task m_Task;
                    /// <summary>
                    /// Item chosen for purchase, kept so updateItem knows which item to add.
                    /// </summary>
                    private SItemData m_ItemData;

                    //============================================================
                    // コンストラクタ
                    //------------------------------------------------------------
                    public BannerTopTask(OriginalPartTask original, MenuPartTask parent)
                    {
                        m_Original = original;
                        m_Parent = parent;
                    }

                    public void FrameIn()
                    {
                        // Before StartUp, which includes every tutorial run, the parent animation
                        // is left alone.
                        if(m_Step == EStep.INIT)
                        {
                            return;
                        }
                        m_Parent.PlayAnimation(0);
                    }

                    //============================================================
                    // フレームアウト
                    //------------------------------------------------------------
                    public void FrameOut()
                    {
                        if(m_Step == EStep.INIT)
                        {
                            return;
                        }
                        m_Parent.PlayAnimation(1);
                    }

                    //============================================================
                    // 表示
                    //------------------------------------------------------------
                    public void Show(bool bFlag)
                    {
                        // Requires initialize to have created the holder.
                        m_GameObject.SetActive(bFlag);
                    }

                    //============================================================
                    // ボタンを有効に
                    //------------------------------------------------------------
                    public void EnableButton()
                    {
                        foreach(BannerTask bannerTask in m_BannerList)
                        {
                            bannerTask.Enable();
                        }
                        m_bEnable = true;
                    }

                    //============================================================
                    // ボタンを無効に
                    //------------------------------------------------------------
                    public void DisableButton()
                    {
                        foreach(BannerTask bannerTask in m_BannerList)
                        {
                            bannerTask.Disable();
                        }
                        m_bEnable = false;
                    }

                    //============================================================
                    // 起動
                    //------------------------------------------------------------
                    public void StartUp()
                    {
                        foreach(BannerTask bannerTask in m_BannerList)
                        {
                            bannerTask.StartUp();
                        }

                        // Touch origin cleared; the first real value is taken when a banner is
                        // touched.
                        m_vTouchPosition = Vector3.zero;
                        m_bEnable = true;

                        if(getTemporaryData().IsTutorial())
                        {
                            m_GameObject.SetActive(false);
                        }

                        // Leaving INIT enables FrameIn, FrameOut and the exec steps.
                        m_Step = EStep.WAIT;
                    }

                    //============================================================
                    // 初期化
                    //------------------------------------------------------------
                    protected override void initialize()
                    {
                        // The holder is parented to the template's parent with identity local
                        // placement, so copies positioned inside it line up with the template.
                        m_GameObject = new GameObject("bannerTop");
                        m_GameObject.transform.parent = m_Original.GetGameObject().transform.parent;
                        m_GameObject.transform.localPosition = Vector3.zero;
                        m_GameObject.transform.localScale = Vector3.one;

                        m_BannerList = new List<BannerTask>();
                        SBannerData[] dataList = getTemporaryData().GetMyPageData().banner_list;
                        int iShowBannerNum = 0;
                        foreach(SBannerData data in dataList)
                        {
                            // A banner is shown when its start is not positive and its end is
                            // positive.
                            if((data.start <= 0) && (data.end > 0))
                            {
                                iShowBannerNum++;
                            }
                        }
                        // Two passes: the first counts to size the array, the second copies the
                        // banners in list order.
                        SBannerData[] sortDataList = new SBannerData[iShowBannerNum];
                        int iIndex = 0;
                        foreach(SBannerData data in dataList)
                        {
                            if((data.start <= 0) && (data.end > 0))
                            {
                                sortDataList[iIndex] = data;
                                iIndex++;
                            }
                        }

                        Vector3 vPosition = Vector3.zero;
                        // Slot spacing comes from the template's part 1 local position; each copy
                        // is placed one spacing further than the previous one.
                        Vector3 vDistance = m_Original.GetPartGameObject(1).transform.localPosition;

                        BannerTask prevBanner = null;
                        int iRepeatNum = 1;
                        // Two or three banners are repeated up to six copies, so the chain has
                        // enough members to wrap around the visible area: 2 x 3 = 6 and 3 x 2 = 6.
                        // Any other count uses one copy of each.
                        if(iShowBannerNum == 2) {
                            iRepeatNum = 3;
                        }
                        else if(iShowBannerNum == 3) {
                            iRepeatNum = 2;
                        }
                        for(int i=0; i<iRepeatNum; ++i) {
                            for(int j=0; j<iShowBannerNum; ++j)
                            {
                                // Each copy clones the template, is added as a child task, gets
                                // its data and is linked after the previous copy.
                                BannerTask bannerTask = new BannerTask(getResource);
                                bannerTask.Copy(m_Original);
                                bannerTask.SetParentGameObject(m_GameObject);
                                m_BannerList.Add(addTask<BannerTask>(bannerTask));
                                bannerTask.Initialize();
                                bannerTask.SetPosition(vPosition);
                                bannerTask.SetData(sortDataList[j]);
                                vPosition += vDistance;
                                if(prevBanner != null) {
                                    bannerTask.SetPrevBanner(prevBanner);
                                    prevBanner.SetNextBanner(bannerTask);
                                }
                                prevBanner = bannerTask;
                            }
                        }

                        // Total copy count from here on.
                        iShowBannerNum *= iRepeatNum;
                        BannerTask leftBanner;
                        BannerTask rightBanner;

                        // With no shown banners, the ends, speed and edge positions are left
                        // unset.
                        if(iShowBannerNum > 0) {
                            leftBanner = m_BannerList[0];
                            rightBanner = m_BannerList[0];

                            // With more than two copies, the last copy moves one slot left of the
                            // first and the second-to-last two slots left, and the chain is cut
                            // between them. Example, six copies B0 to B5 with spacing d: B4 at
                            // -2d, B5 at -d, B0 at 0 through B3 at 3d; the chain runs B4, B5, B0,
                            // B1, B2, B3. A single copy is both ends.
                            if(iShowBannerNum > 2) {
                                leftBanner = m_BannerList[iShowBannerNum - 1];
                                leftBanner.SetNextBanner(m_BannerList[0]);
                                leftBanner.SetPosition(-vDistance);
                                m_BannerList[0].SetPrevBanner(leftBanner);

                                leftBanner = m_BannerList[iShowBannerNum - 2];
                                leftBanner.SetPosition(-vDistance * 2f);
                                leftBanner.SetPrevBanner(null);
                                rightBanner = m_BannerList[iShowBannerNum - 3];
                                rightBanner.SetNextBanner(null);
                            }
                            //バナーのx位置.
                            m_fLength = vDistance.x;
                            //移動速度.
                            m_fMoveSpeed = m_fLength / c_m_fMoveTime * -1f;
                            //左端バナー.
                            m_BannerLeft = leftBanner;
                            //左端座標.
                            m_fLeftPos = leftBanner.GetPosition().x;
                            //右端バナー.
                            m_BannerRight = rightBanner;
                            //右端座標.
                            m_fRightPos = rightBanner.GetPosition().x;
                        }
                        // The first automatic move waits the full interval after StartUp; INIT
                        // blocks exec until then.
                        m_fTime = c_m_fWaitTime;
                        m_Step = EStep.INIT;
                    }

                    //============================================================
                    // 毎フレーム呼ばれる処理
                    //------------------------------------------------------------
                    protected override void exec()
                    {
                        switch(m_Step)
                        {
                        case EStep.WAIT:
                            // Disabled input pauses both touch detection and the countdown.
                            if(!m_bEnable)
                            {
                                break;
                            }
                            foreach(BannerTask banner in m_BannerList)
                            {
                                // A touched banner records the start point and moves to HOLD;
                                // break leaves only the loop, so the countdown below still runs
                                // this frame.
                                if(banner.IsTouch())
                                {
                                    m_vTouchPosition = getTouchWorldPosition();
                                    m_HoldBanner = banner;
                                    m_Step = EStep.HOLD;
                                    break;
                                }
                            }
                            m_fTime -= Time.deltaTime;
                            if(m_fTime <= 0f)
                            {
                                // The move lasts c_m_fMoveTime, and m_fMoveSpeed is one slot width
                                // divided by it, negated. Example: a 400-unit slot gives -800
                                // units per second, so half a second shifts the chain about one
                                // slot left.
                                m_fTime = c_m_fMoveTime;
                                m_Step = EStep.MOVE;
                            }
                            break;
                        case EStep.MOVE:
                            moveLeft(m_BannerLeft, m_fMoveSpeed * Time.deltaTime);
                            m_fTime -= Time.deltaTime;
                            if(m_fTime <= 0f)
                            {
                                // Frame times rarely add up to exactly half a second, so lineUp
                                // snaps every banner back onto its slot, starting from the left
                                // end.
                                wait();
                                lineUp(m_BannerLeft);
                            }
                            break;
                        case EStep.HOLD:
                            // A swipe starts a drag: positions follow the finger until release.
                            if(isPressKey(EInputKey.SWIPE_RIGHT) || isPressKey(EInputKey.SWIPE_LEFT))
                            {
                                move();
                                m_Step = EStep.LOCK;
                                break;
                            }
                            if(isPressKey(EInputKey.FLICK_RIGHT))
                            {
                                // A flick moves the whole chain one full slot in that direction at
                                // once.
                                moveRight(m_BannerRight, m_fLength);
                                wait();
                            }
                            else if(isPressKey(EInputKey.FLICK_LEFT))
                            {
                                moveLeft(m_BannerLeft, -m_fLength);
                                wait();
                            }
                            else
                            {
                                // A banner reporting a tap acts immediately, and exec returns at
                                // once with whatever step tap() set.
                                foreach(BannerTask banner in m_BannerList)
                                {
                                    if(banner.IsTap())
                                    {
                                        tap(banner.GetData());
                                        return;
                                    }
                                }
                                // On release, the held banner counts as tapped only if it is still
                                // touched, and then plays sound 101; otherwise the carousel just
                                // returns to waiting.
                                if(isReleaseKey(EInputKey.TOUCH))
                                {
                                    if(m_HoldBanner.IsTouch())
                                    {
                                        playSE(101, 1f);
                                        tap(m_HoldBanner.GetData());
                                    }
                                    else
                                    {
                                        wait();
                                    }
                                }
                            }
                            break;
                        case EStep.LOCK:
                            // Release ends the drag: the countdown restarts and adjust snaps the
                            // chain to the nearest slot.
                            if(isReleaseKey(EInputKey.TOUCH))
                            {
                                wait();
                                adjust();
                                break;
                            }
                            move();
                            break;
                        case EStep.IDLE:
                            // Once input is back on, WAIT resumes with the countdown that wait()
                            // set.
                            if(!m_bEnable)
                            {
                                break;
                            }
                            m_Step = EStep.WAIT;
                            break;
                        case EStep.TASK_WAIT:
                            // When the opened web view or purchase screen ends, the fade is
                            // reversed and input is restored.
                            if(!m_Task.IsEnd())
                            {
                                break;
                            }

                            App.Control.FadeIn(Color.black, 0.2f);
                            Control.EnableButton();
                            wait();
                            break;
                        default:break;
                        }
                    }

                    //============================================================
                    // バナーの移動を実行
                    //------------------------------------------------------------
                    private void move()
                    {
                        // The delta since the last sampled touch picks the direction, and zero
                        // goes through moveLeft. Example: going from x 100 to 130 moves the chain
                        // right by 30, starting at the right end.
                        Vector2 vMove = getTouchWorldPosition();
                        float fMove = vMove.x - m_vTouchPosition.x;
                        if(fMove > 0f)
                        {
                            moveRight(m_BannerRight, fMove);
                        }
                        else
                        {
                            moveLeft(m_BannerLeft, fMove);
                        }
                        m_vTouchPosition = vMove;
                    }

                    //============================================================
                    // バナーを左に移動
                    //------------------------------------------------------------
                    private void moveLeft(BannerTask banner, float fMove)
                    {
                        if(banner == null)
                        {
                            return;
                        }

                        // A single copy never moves or wraps.
                        if(m_BannerList.Count <= 1)
                        {
                            return;
                        }

                        BannerTask nextBanner = banner.GetNextBanner();
                        banner.AddPosition(new Vector3(fMove, 0f, 0f));
                        loopLeft(banner);
                        // The move walks the chain from the left end through the next links.
                        // loopLeft may relink the banner it was given, so its next banner is
                        // read before that happens.
                        moveLeft(nextBanner, fMove);
                    }

                    //============================================================
                    // バナーを右に移動
                    //------------------------------------------------------------
                    private void moveRight(BannerTask banner, float fMove)
                    {
                        if(banner == null)
                        {
                            return;
                        }

                        if(m_BannerList.Count <= 1)
                        {
                            return;
                        }

                        // Mirrors moveLeft along prev links from the right end; prev is read first
                        // because loopRight can clear it.
                        BannerTask prevBanner = banner.GetPrevBanner();
                        banner.AddPosition(new Vector3(fMove, 0f, 0f));
                        loopRight(banner);
                        moveRight(prevBanner, fMove);
                    }

                    //============================================================
                    // バナーを左ループ判定
                    //------------------------------------------------------------
                    private void loopLeft(BannerTask banner)
                    {
                        if(m_BannerList.Count <= 1)
                        {
                            return;
                        }

                        Vector3 position = banner.GetPosition();
                        // A banner that has moved a full slot past the left edge goes to the right
                        // end, one slot right of the current right banner, and is relinked there.
                        // Example: with m_fLeftPos -800 and slot 400, it wraps once its x is -1200
                        // or less.
                        if(position.x <= m_fLeftPos - m_fLength)
                        {
                            m_BannerLeft = banner.GetNextBanner();
                            m_BannerLeft.SetPrevBanner(null);
                            banner.SetPrevBanner(m_BannerRight);
                            banner.SetNextBanner(null);
                            m_BannerRight.SetNextBanner(banner);
                            position = m_BannerRight.GetPosition();
                            position.x = position.x + m_fLength;
                            banner.SetPosition(position);
                            m_BannerRight = banner;
                        }
                    }

                    //============================================================
                    // バナーを右ループ判定
                    //------------------------------------------------------------
                    private void loopRight(BannerTask banner)
                    {
                        if(m_BannerList.Count <= 1)
                        {
                            return;
                        }

                        Vector3 position = banner.GetPosition();
                        // Mirror of loopLeft: a banner a full slot past the right edge becomes the
                        // new left end, one slot left of the current left banner. With m_fRightPos
                        // 1200 and slot 400 it wraps at 1600 or more.
                        if(position.x >= m_fRightPos + m_fLength)
                        {
                            m_BannerRight = banner.GetPrevBanner();
                            m_BannerRight.SetNextBanner(null);
                            banner.SetPrevBanner(null);
                            banner.SetNextBanner(m_BannerLeft);
                            m_BannerLeft.SetPrevBanner(banner);
                            position = m_BannerLeft.GetPosition();
                            position.x = position.x - m_fLength;
                            banner.SetPosition(position);
                            m_BannerLeft = banner;
                        }
                    }

                    //============================================================
                    // バナー位置調整実行
                    //------------------------------------------------------------
                    private void adjust()
                    {
                        if(m_BannerList.Count <= 1)
                        {
                            return;
                        }

                        // The left end decides the snap. Example, left edge -800 and slot 400: x
                        // -1050 is at or below -1000, so the chain moves by -150 to -1200 and
                        // wraps; x -550 is at or above -600, so it moves right by 150; x -700 is
                        // moved by -100 back to -800.
                        Vector2 position = (Vector2)m_BannerLeft.GetPosition();
                        if(position.x <= m_fLeftPos - m_fLength * 0.5f)
                        {
                            float fMove = m_fLeftPos - m_fLength - position.x;
                            moveLeft(m_BannerLeft, fMove);
                        }
                        else if(position.x >= m_fLeftPos + m_fLength * 0.5f)
                        {
                            float fMove = m_fLeftPos + m_fLength - position.x;
                            moveRight(m_BannerRight, fMove);
                        }
                        else
                        {
                            float fMove = m_fLeftPos - position.x;
                            moveLeft(m_BannerLeft, fMove);
                        }
                        // lineUp then respaces every banner exactly one slot apart, starting from
                        // the left end.
                        lineUp(m_BannerLeft);
                    }

                    //============================================================
                    // バナーに隣接するバナーの並べ直し
                    //------------------------------------------------------------
                    private void lineUp(BannerTask banner)
                    {
                        if(banner == null)
                        {
                            return;
                        }

                        if(m_BannerList.Count <= 1)
                        {
                            return;
                        }

                        // Each banner is placed one slot right of its predecessor, keeping the
                        // predecessor's y and z; the left end goes to m_fLeftPos with y and z set
                        // to 0. The recursion follows next links to the right end.
                        BannerTask prevBanner = banner.GetPrevBanner();
                        if(prevBanner != null)
                        {
                            Vector3 prevPos = prevBanner.GetPosition();
                            prevPos.x = prevPos.x + m_fLength;
                            banner.SetPosition(prevPos);
                        }
                        else
                        {
                            banner.SetPosition(new Vector3(m_fLeftPos, 0f, 0f));
                        }

                        lineUp(banner.GetNextBanner());
                    }

                    //============================================================
                    // 停止状態に
                    //------------------------------------------------------------
                    private void wait()
                    {
                        // Banner button states are reset only while input is enabled.
                        if(m_bEnable)
                        {
                            foreach(BannerTask banner in m_BannerList)
                            {
                                banner.Reset();
                            }
                        }

                        m_fTime = c_m_fWaitTime;
                        // Restarts the countdown and returns to WAIT, or to IDLE while input is
                        // off.
                        m_Step = m_bEnable ? EStep.WAIT : EStep.IDLE;
                    }

                    //============================================================
                    // バナーがタッチされた時の処理
                    //------------------------------------------------------------
                    private void tap(SBannerData data)
                    {
                        // The action code picks what the banner opens. Web view and item purchase
                        // go through taskStart and come back in TASK_WAIT; the browser waits for
                        // openUrl; shop and menu actions leave the step unchanged.
                        switch((SBannerData.EAction)data.action)
                        {
                        case SBannerData.EAction.WEBVIEW:
                            // The banner's url passes through Define.GetWebViewURI, and the user
                            // id is appended.
                            taskStart(MenuCommonControl.CreateWebViewTask(Define.GetWebViewURI(data.url) + getWebViewUserId()));
                            break;
                        case SBannerData.EAction.BROWSER:
                            m_Step = EStep.WINDOW_WAIT;
                            App.Control.OpenURL(data.url, openUrl);
                            break;
                        case SBannerData.EAction.GARO_SHOP:
                            Control.OpenCoinPurchase();
                            break;
                        case SBannerData.EAction.EXP_SHOP:
                            Control.OpenExpPurchase();
                            break;
                        case SBannerData.EAction.STONE_SHOP:
                            Control.OpenMagicStonePurchase();
                            break;
                        case SBannerData.EAction.ITEM_SHOP:
                            {
                                SMypageData mypageData = getTemporaryData().GetMyPageData();
                                SItemData? itemData = null;
                                // Linear search for the item whose id equals the banner's sub_id;
                                // a missing item sends the carousel back to waiting.
                                int iList = mypageData.item_list.Length;
                                for(int i=0; i<iList; ++i)
                                {
                                    if(mypageData.item_list[i].item_id == data.sub_id)
                                    {
                                        itemData = mypageData.item_list[i];
                                        break;
                                    }
                                }
                                if(itemData == null)
                                {
                                    wait();
                                    break;
                                }
                                m_ItemData = (SItemData)itemData;
                                taskStart(MenuCommonControl.CreatePurchaseItemTask(m_ItemData.item_id, m_ItemData.pic_id, updateItem));
                            }
                            break;
                        case SBannerData.EAction.GACHA:
                            // The gacha id is stored for the gacha menu before switching to it.
                            getTemporaryData().OpenGachaId = data.sub_id;
                            Control.ChangeMenu(EMenu.GACHA);
                            break;
                        case SBannerData.EAction.EVENT_QUEST:
                            Control.ChangeMenu(EMenu.EVENT_QUEST);
                            break;
                        case SBannerData.EAction.CHALLENGE_BATTLE:
                            Control.ChangeMenu(EMenu.CHALLENGE_BATTLE);
                            break;
                        // Unknown action codes return to waiting.
                        default:wait(); break;
                        }
                    }

                    //============================================================
                    // タッチ位置をワールド座標で取得
                    //------------------------------------------------------------
                    private Vector2 getTouchWorldPosition()
                    {
                        Vector2 vPosition = AppSystem.Control.GetTouchPosition();
                        // Converted relative to the holder, so x differences are in the same units
                        // as banner positions.
                        return screenPositionToWorldPosition(m_GameObject, vPosition);
                    }

                    //============================================================
                    // タスク起動
                    //------------------------------------------------------------
                    private void taskStart(Task task)
                    {
                        // Fades to black on the top layer behind the opened screen; TASK_WAIT
                        // fades back in when the task ends.
                        App.Control.SetFadeData(SpriteStudio.Define.TopLayer, -2.0f * SpriteStudio.Define.ObjectSpace, 0.6f, false);
                        App.Control.FadeOut(Color.black, 0.2f);
                        m_Task = addTask(task);
                        Control.DisableButton();
                        m_Step = EStep.TASK_WAIT;
                    }

                    //============================================================
                    // アイテム更新
                    //------------------------------------------------------------
                    private void updateItem(int iNumItem, int iNumStone)
                    {
                        // Purchase callback: adds iNumItem of the remembered item and replaces the
                        // stored magic stone count with iNumStone.
                        getTemporaryData().AddItem(m_ItemData.item_id, iNumItem);
                        getTemporaryData().MagicStone = iNumStone;
                        Control.UpdateMagicStone();
                    }

                    //============================================================
                    // Urlを開いた結果
                    //============================================================
                    private void openUrl(bool bSelect)
                    {
                        // The browser choice does not matter; the carousel resumes either way.
                        wait();
                    }

                    //============================================================
                    // バナー管理
                    //------------------------------------------------------------
                    private class BannerTask : MenuBaseTask.ButtonBaseTask
                    {
                        /// <summary>
                        /// Getter injected by BannerTopTask and used in startUp for the texture.
                        /// </summary>
                        private System.Func<ResourceDefine.ECategory, int, UnityEngine.Object> m_GetResourceFunction;
                        /// <summary>
                        /// Null until SetData is called; GetData and startUp cast it and throw
                        /// InvalidOperationException if it was never set.
                        /// </summary>
                        private SBannerData? m_Data;
                        /// <summary>
                        /// Neighbours in the carousel chain; null at the chain ends.
                        /// </summary>
                        private BannerTask m_PrevBanner;
                        private BannerTask m_NextBanner;

                        //============================================================
                        // コンストラクタ
                        //------------------------------------------------------------
                        public BannerTask(System.Func<ResourceDefine.ECategory, int, UnityEngine.Object> getResourceFunction)
                        {
                            m_GetResourceFunction = getResourceFunction;
                        }

                        //============================================================
                        // 前バナーを取得
                        //------------------------------------------------------------
                        public BannerTask GetPrevBanner()
                        {
                            return m_PrevBanner;
                        }

                        //============================================================
                        // 前バナーをセット
                        //------------------------------------------------------------
                        public void SetPrevBanner(BannerTask prevBanner)
                        {
                            m_PrevBanner = prevBanner;
                        }

                        //============================================================
                        // 次バナーを取得
                        //------------------------------------------------------------
                        public BannerTask GetNextBanner()
                        {
                            return m_NextBanner;
                        }

                        //============================================================
                        // 次バナーをセット
                        //------------------------------------------------------------
                        public void SetNextBanner(BannerTask nextBanner)
                        {
                            m_NextBanner = nextBanner;
                        }

                        //============================================================
                        // データを取得
                        //------------------------------------------------------------
                        public SBannerData GetData()
                        {
                            return (SBannerData)m_Data;
                        }

                        //============================================================
                        // データをセット
                        //------------------------------------------------------------
                        public void SetData(SBannerData data)
                        {
                            m_Data = data;
                        }

                        //============================================================
                        // 起動
                        //------------------------------------------------------------
                        protected override void startUp()
                        {
                            MeshRenderer meshRenderer = getGameObject().GetComponent<MeshRenderer>();
                            Material[] materials = meshRenderer.materials;
                            // Unity's Renderer.materials returns this renderer's own material
                            // instances, so setting the texture changes only this banner copy. The
                            // texture comes from the banner resources queued in
                            // MenuHome.preparation.
                            materials[0].mainTexture = (Texture)m_GetResourceFunction.Invoke(ResourceDefine.ECategory.BANNER, ((SBannerData)m_Data).banner_id);
                        }

                        //============================================================
                        // 押し込みアニメーション番号取得
                        //------------------------------------------------------------
                        protected override int getPushAnimation()
                        {
                            return 0;
                        }

                        //============================================================
                        // 解放アニメーション番号取得
                        //------------------------------------------------------------
                        protected override int getReleaseAnimation()
                        {
                            return 1;
                        }

                        //============================================================
                        // ボタンのパーツNoを取得
                        //------------------------------------------------------------
                        protected override int getButtonPartNo()
                        {
                            // Part 2 of the banner is the part used as the button.
                            return 2;
                        }
                    }
                }

                //============================================================
                // 操作
                //------------------------------------------------------------
                private class DailyMissionPanelTask : MenuPartTask
                {
                    //============================================================
                    // コンストラクタ
                    //------------------------------------------------------------
                    public DailyMissionPanelTask(){}

                    //============================================================
                    // 初期化
                    //------------------------------------------------------------
                    protected override void initialize()
                    {
                        base.initialize();
                        // Starts hidden; DailyMissionTask.StartUp shows it.
                        SetActiveGameObject(false);
                    }
                }

                //============================================================
                // 操作
                //------------------------------------------------------------
                private class DailyMissionTask : Task
                {
                    private DailyMissionPanelTask m_PartTask;
                    /// <summary>
                    /// True when the mission status is not 0.
                    /// </summary>
                    private bool m_bClear;
                    /// <summary>
                    /// True while the panel is out; starts true for status 2 and is set by FrameOut
                    /// and Clear.
                    /// </summary>
                    private bool m_bFrameOut;

                    //============================================================
                    // コンストラクタ
                    //------------------------------------------------------------
                    public DailyMissionTask(DailyMissionPanelTask partTask)
                    {
                        m_PartTask = partTask;
                    }

                    public void StartUp(SMissionData data)
                    {
                        Show(true);
                        setRemainingTime();
                        // Text slot 2 gets the reward line, message 216 formatted with the reward
                        // object's name and amount; slot 3 gets the condition text.
                        m_PartTask.SetText(2, String.Format(getMessage(216), getObjectName(data.reward_obj_id), data.reward_val));
                        m_PartTask.SetText(3, data.condition_text);
                        // Status 0 sets neither flag, status 1 sets m_bClear only, and status 2
                        // sets both, so FrameIn skips it.
                        m_bClear = data.status != 0;
                        m_bFrameOut = data.status == 2;
                    }

                    public void FrameIn()
                    {
                        // A cleared mission that is already out, from status 2 or after Clear,
                        // never slides back in.
                        if(m_bClear && m_bFrameOut)
                        {
                            return;
                        }
                        m_PartTask.PlayAnimation(0);
                        m_bFrameOut = false;
                    }

                    public void FrameOut()
                    {
                        // Keeps the out animation from playing twice.
                        if(m_bFrameOut)
                        {
                            return;
                        }
                        m_PartTask.PlayAnimation(1);
                        m_bFrameOut = true;
                    }

                    public void Show(bool bFlag)
                    {
                        m_PartTask.SetActiveGameObject(bFlag);
                    }

                    public void Clear()
                    {
                        // Animation 2 plays the clear effect, and the home data is marked stale so
                        // the next MenuHome.getReady requests fresh data. With m_bClear already
                        // set by StartUp for status 1, marking it out also makes later FrameIn and
                        // FrameOut calls skip.
                        m_PartTask.PlayAnimation(2);
                        getTemporaryData().SetUpdateHomeData(true);
                        m_bFrameOut = true;
                        playSE(105, 1f);
                    }

                    protected override void exec()
                    {
                        // Refreshes the countdown text every frame from temporary data.
                        setRemainingTime();
                    }

                    private void setRemainingTime()
                    {
                        string text;
                        DateTime timeLimit = new DateTime();
                        // The stored span is cut to whole seconds by a round trip through the zero
                        // DateTime.
                        timeLimit = timeLimit.AddSeconds((int)getTemporaryData().DailyMissionLimit.TotalSeconds);
                        TimeSpan restTimeSpan = timeLimit - new DateTime();
                        // The largest unit that reaches one is shown, truncated. Example: 90000
                        // seconds is 25 hours, so it shows 1 with message 217; 5400 seconds shows
                        // 1 with message 218; 600 seconds shows 10 with message 219.
                        if(restTimeSpan.TotalDays >= 1)
                        {
                            text = String.Format(getMessage(217), (int)restTimeSpan.TotalDays);
                        }
                        else if(restTimeSpan.TotalHours >= 1)
                        {
                            text = String.Format(getMessage(218), (int)restTimeSpan.TotalHours);
                        }
                        else
                        {
                            text = String.Format(getMessage(219), (int)restTimeSpan.TotalMinutes);
                        }
                        m_PartTask.SetText(1, text);
                    }
                }

                //============================================================
                // イベントリストウインドウタスク
                //------------------------------------------------------------
                private class EventListTask : ScrollWindowBaseTask
                {
                    /// <summary>
                    /// Fixed height of each event panel in the scroll list.
                    /// </summary>
                    private const float c_m_fPanelHeight = 184f;

                    private SDateEventInfo m_Data;

                    //============================================================
                    // コンストラクタ
                    //------------------------------------------------------------
                    public EventListTask(){}

                    //============================================================
                    // データをセット
                    //------------------------------------------------------------
                    public void SetData(SDateEventInfo data)
                    {
                        m_Data = data;
                    }

                    //============================================================
                    // 初期化
                    //------------------------------------------------------------
                    protected override void init()
                    {
                        // Keeps the text object's world position while its local position is
                        // recomputed relative to the window object; the original local z is kept.
                        TextManager textManager = getTextManager();
                        GameObject baseGameObject = getGameObject();
                        GameObject textGameObject = textManager.GetGameObject();
                        Vector3 forPos = textGameObject.transform.localPosition;
                        Vector3 aftPos = worldToLocalMatrix(baseGameObject).MultiplyPoint3x4(textGameObject.transform.position);
                        aftPos.z = forPos.z;
                        textGameObject.transform.localPosition = aftPos;
                    }

                    //============================================================
                    // 表示領域を囲わない所のタップすると閉じるか取得
                    //------------------------------------------------------------
                    protected override bool isCloseTapOutside()
                    {
                        // Tapping outside the list closes it.
                        return true;
                    }

                    //============================================================
                    // 起動時のアニメーション番号
                    //------------------------------------------------------------
                    protected override int getActiveAnimationNo()
                    {
                        return 2;
                    }

                    //============================================================
                    // パネルの位置を決めるパーツ番号を取得
                    //------------------------------------------------------------
                    protected override int getPanelPositioinPartIndex()
                    {
                        return 3;
                    }

                    //============================================================
                    // パネルの数を取得
                    //------------------------------------------------------------
                    protected override int getNumPanel()
                    {
                        // One panel per dated event; the frame hides the event button when there
                        // are none.
                        return m_Data.date_ev_list.Length;
                    }

                    //============================================================
                    // パネルの高さを取得
                    //------------------------------------------------------------
                    protected override float getPanelHeight()
                    {
                        return c_m_fPanelHeight;
                    }

                    //============================================================
                    // パネル領域を決める枠パーツ番号を取得
                    //------------------------------------------------------------
                    protected override int getPanelAreaPartIndex()
                    {
                        return 1;
                    }

                    //============================================================
                    // スクロールバーの位置を決めるパーツ番号を取得
                    //------------------------------------------------------------
                    protected override int getScrollBarPositionPartIndex()
                    {
                        return 4;
                    }

                    //============================================================
                    // スクロールバー領域を決める枠パーツ番号を取得
                    //------------------------------------------------------------
                    protected override int getScrollBarAreaPartIndex()
                    {
                        return 2;
                    }

                    //============================================================
                    // フレームインする時のアニメーション番号を取得
                    //------------------------------------------------------------
                    protected override int getFrameInAnimationNo()
                    {
                        return 0;
                    }

                    //============================================================
                    // フレームアウトする時のアニメーション番号を取得
                    //------------------------------------------------------------
                    protected override int getFrameOutAnimationNo()
                    {
                        return 1;
                    }

                    //============================================================
                    // パネルタスクを作成
                    //------------------------------------------------------------
                    protected override PanelBaseTask createPanelTask(int iPanelNo)
                    {
                        // Panels are built by index into the event list, so a panel number is a
                        // list position.
                        return new PanelTask(m_Data.date_ev_list[iPanelNo]);
                    }

                    //============================================================
                    // パネルのタップした時の処理
                    //------------------------------------------------------------
                    protected override void tapPanelCallback(int iPanelNo)
                    {
                        // The tapped event's month, day and quest id are stored as the quest
                        // selection before switching to the quest menu.
                        getTemporaryData().SetSelectQuestData(new SSelectQuestData(m_Data.date_ev_list[iPanelNo].month, m_Data.date_ev_list[iPanelNo].day, m_Data.date_ev_list[iPanelNo].quest_id));
                        Control.ChangeMenu(EMenu.QUEST);
                    }

                    //============================================================
                    // イベントパネル操作タスク
                    //------------------------------------------------------------
                    private class PanelTask : PanelBaseTask
                    {
                        private SDateEvent m_Data;
                        private IconTask m_IconTask;

                        //============================================================
                        // コンストラクタ
                        //------------------------------------------------------------
                        public PanelTask(SDateEvent data)
                        {
                            m_Data = data;
                            // The icon gets the panel's setRenderQueue, which it applies to its
                            // own mesh after initializing.
                            m_IconTask = new IconTask(m_Data.pic_id, setRenderQueue);
                        }

                        //============================================================
                        // 初期化
                        //------------------------------------------------------------
                        protected override void initialize()
                        {
                            base.initialize();

                            //アイコン.
                            m_IconTask.SetParentGameObject(getPartGameObject(1));
                            // The icon is parented to part 1 before being added as a child task.
                            addTask(m_IconTask);

                            //イベント名.
                            setText(3, getDBMessage(12, m_Data.quest_id), 0);
                            // The date line formats message 8 with the month, the day and a
                            // day-type label whose message id is 232 plus the day type mapped by
                            // networkIdToAppId.
                            string dateText = String.Format(getMessage(8), m_Data.month, m_Data.day, getMessage(232 + networkIdToAppId(m_Data.day_type)));
                            setText(4, dateText, 0);

                            //その他.
                            if(m_Data.is_open)
                            {
                                // Open events use animation 0 and closed ones animation 2, then
                                // pause; push and release use the matching pairs 0/1 and 2/3.
                                playAnimation(0);
                            }
                            else
                            {
                                playAnimation(2);
                            }
                            pause();
                        }

                        //============================================================
                        // 押し込みアニメーション番号取得
                        //------------------------------------------------------------
                        protected override int getPushAnimation()
                        {
                            if(m_Data.is_open)
                            {
                                return 0;
                            }
                            else
                            {
                                return 2;
                            }
                        }

                        //============================================================
                        // 解放アニメーション番号取得
                        //------------------------------------------------------------
                        protected override int getReleaseAnimation()
                        {
                            if(m_Data.is_open)
                            {
                                return 1;
                            }
                            else
                            {
                                return 3;
                            }
                        }

                        //============================================================
                        // ボタンのパーツNoを取得
                        //------------------------------------------------------------
                        protected override int getButtonPartNo()
                        {
                            return 0;
                        }

                        //============================================================
                        // アイコン操作タスク
                        //------------------------------------------------------------
                        private class IconTask : CharaIconBaseTask
                        {
                            private Action<MeshRenderer> m_SetRenderQueue;

                            //============================================================
                            // コンストラクタ
                            //------------------------------------------------------------
                            public IconTask(int iId, Action<MeshRenderer> setRenderQueue)
                                : base(iId)
                            {
                                // Stored for initialize.
                                m_SetRenderQueue = setRenderQueue;
                            }

                            //============================================================
                            // 初期化
                            //------------------------------------------------------------
                            protected override void initialize()
                            {
                                base.initialize();
                                // Hands the icon's renderer to the panel's render queue setter
                                // after the base has set the icon up.
                                m_SetRenderQueue.Invoke(getGameObject().GetComponent<MeshRenderer>());
                            }
                        }
                    }
                }
            }
        }
    }
}
