/*
 * Shows a tutorial popup that waits for the player to press OK, and places a pointer cursor over
 * parts of the screen. The outer MenuTutorial forwards each public call to a nested FrameTask,
 * which owns the window, OK button, cursor and message objects. The outer initialize registers the
 * FrameTask and requests a message resource, and loadSuccess hands the loaded object on to it.
 * Each screen call picks a title and body message pair, dims the screen, plays the window's
 * opening animation and stores a close callback. lateExec then steps from opening, to waiting for
 * an OK tap, to closing, and finally reverses the dimming and invokes the callback.
 */
using UnityEngine;
using SpriteStudio;

namespace App
{
    namespace MyPage
    {
        //! チュートリアルメニュー
        public class MenuTutorial : MenuBaseObj
        {
            //! フレームタスク
            private FrameTask m_FrameTask;

            //! ホーム画面設定
            public void SetHome(System.Action closeCallback)
            {
                // Like every public method here, this only forwards to m_FrameTask, so it needs
                // initialize to have run first.
                m_FrameTask.SetHome(closeCallback);
            }

            //! クエスト画面設定
            public void SetQuest(System.Action closeCallback)
            {
                m_FrameTask.SetQuest(closeCallback);
            }

            //! クエスト確認画面設定
            public void SetQuestConfirm(System.Action closeCallback)
            {
                m_FrameTask.SetQuestConfirm(closeCallback);
            }

            //! クエスト結果画面設定
            public void SetQuestResult(System.Action closeCallback)
            {
                m_FrameTask.SetQuestResult(closeCallback);
            }

            //! イベント画面
            public void SetEvent(System.Action closeCallback)
            {
                m_FrameTask.SetEvent(closeCallback);
            }

            //! カテゴリカーソル表示
            public void SetCategoryCursor()
            {
                m_FrameTask.SetCategoryCursor();
            }

            //! クエストカーソル表示
            public void SetQuestCursor00()
            {
                m_FrameTask.SetQuestCursor00();
            }

            //! クエストカーソル表示
            public void SetQuestCursor01()
            {
                m_FrameTask.SetQuestCursor01();
            }

            //! クエストカーソル表示
            public void SetQuestCursor02()
            {
                m_FrameTask.SetQuestCursor02();
            }

            //! クエスト確認カーソル表示
            public void SetQuestConfirmCursor()
            {
                m_FrameTask.SetQuestConfirmCursor();
            }

            //! カーソル非表示
            public void HideCursor()
            {
                m_FrameTask.HideCursor();
            }

            //! イベントヘルプ表示
            public void ShowEventHelp()
            {
                m_FrameTask.ShowEventHelp();
            }

            //! イベントヘルプ非表示
            public void HideEventHelp()
            {
                m_FrameTask.HideEventHelp();
            }

            //! 初期化
            protected override void initialize()
            {
                // The FrameTask is created before the resource request because loadSuccess writes
                // the loaded messages into it.
                m_FrameTask = addMenuTask<FrameTask>(new FrameTask());

                // When the resource has loaded, loadSuccess receives it.
                loadResource(loadSuccess, ResourceDefine.ECategory.MESSAGE, 6);
            }

            //! 読み込み成功
            private void loadSuccess(Object obj)
            {
                // Gives FrameTask its message manager, which is the only condition its isReady
                // checks.
                m_FrameTask.SetMessage(obj);
            }

            //! フレームタスク
            protected class FrameTask : MenuTask
            {
                //! 状態
                private enum EStep
                {
                    /// <summary>
                    /// While the step is IDLE, lateExec does nothing; openWindow moves it to
                    /// WINDOW_FRAME_IN, and the end of the close animation returns it to IDLE.
                    /// </summary>
                    IDLE = 0,       //!< アイドル
                    WINDOW_FRAME_IN,//!< ウィンドウ枠が構築中
                    WINDOW_OPEN,    //!< ウィンドウオープン
                    WINDOW_FRAME_OUT,//!< ウィンドウ枠が消失中
                }

                //! ウィンドウタスク
                private MenuPartTask m_WindowTask;

                //! ボタンタスク
                private CommonButtonTask m_ButtonTask;

                //! カーソルタスク
                private MenuPartTask m_CursorTask;

                //! カーソルNULLタスク
                private MenuPartTask m_CusorNullTask;

                //! メッセージマネージャー
                private Message.Manager m_MessageManager;

                //! 終了コールバック
                private System.Action m_Callback;

                //! 状態
                private EStep m_Step;

                //! メッセージ
                public void SetMessage(Object obj)
                {
                    // A new manager replaces any earlier one. startUp later parents this manager's
                    // object, so SetMessage must run before startUp.
                    m_MessageManager = new Message.Manager();
                    m_MessageManager.CreateBehaviour();
                    m_MessageManager.SetMessageData(obj);
                }

                //! ホーム画面設定
                public void SetHome(System.Action closeCallback)
                {
                    // Each screen uses its own title and body pair of message indices. If this is
                    // called while a window is already open, it restarts the window at
                    // WINDOW_FRAME_IN and replaces the earlier callback.
                    openWindow(getMessage(0), getMessage(1));
                    m_Callback = closeCallback;
                }

                //! クエスト画面設定
                public void SetQuest(System.Action closeCallback)
                {
                    openWindow(getMessage(2), getMessage(3));
                    m_Callback = closeCallback;
                }

                //! クエスト確認画面設定
                public void SetQuestConfirm(System.Action closeCallback)
                {
                    openWindow(getMessage(4), getMessage(5));
                    m_Callback = closeCallback;
                }

                //! クエスト結果画面設定
                public void SetQuestResult(System.Action closeCallback)
                {
                    // The message indices for this screen are 14 and 15, so they do not follow on
                    // from the confirm screen's 4 and 5.
                    openWindow(getMessage(14), getMessage(15));
                    m_Callback = closeCallback;
                }

                //! イベント画面設定
                public void SetEvent(System.Action closeCallback)
                {
                    openWindow(getMessage(16), getMessage(17));
                    m_Callback = closeCallback;
                }

                //! カテゴリカーソル表示
                public void SetCategoryCursor()
                {
                    // Every cursor method follows the same pattern: show the anchor holder and the
                    // cursor, then reparent the cursor onto one anchor part at zero offset. This
                    // method uses anchor 0.
                    m_CusorNullTask.SetActiveGameObject(true);
                    m_CursorTask.SetActiveGameObject(true);
                    m_CursorTask.SetParentGameObject(m_CusorNullTask.GetPartGameObject(0), Vector3.zero);
                }

                //! クエストカーソル表示
                public void SetQuestCursor00()
                {
                    m_CusorNullTask.SetActiveGameObject(true);
                    m_CursorTask.SetActiveGameObject(true);
                    m_CursorTask.SetParentGameObject(m_CusorNullTask.GetPartGameObject(1), Vector3.zero);
                }

                //! クエストカーソル表示
                public void SetQuestCursor01()
                {
                    m_CusorNullTask.SetActiveGameObject(true);
                    m_CursorTask.SetActiveGameObject(true);
                    m_CursorTask.SetParentGameObject(m_CusorNullTask.GetPartGameObject(2), Vector3.zero);
                }

                //! クエストカーソル表示
                public void SetQuestCursor02()
                {
                    m_CusorNullTask.SetActiveGameObject(true);
                    m_CursorTask.SetActiveGameObject(true);
                    // This method uses anchor part 4, while the confirm cursor below uses part 3.
                    m_CursorTask.SetParentGameObject(m_CusorNullTask.GetPartGameObject(4), Vector3.zero);
                }

                //! クエスト確認カーソル表示
                public void SetQuestConfirmCursor()
                {
                    m_CusorNullTask.SetActiveGameObject(true);
                    m_CursorTask.SetActiveGameObject(true);
                    m_CursorTask.SetParentGameObject(m_CusorNullTask.GetPartGameObject(3), Vector3.zero);
                }

                //! カーソル非表示
                public void HideCursor()
                {
                    // Only visibility changes here; the cursor keeps its last parent until the
                    // next cursor call reparents it.
                    m_CusorNullTask.SetActiveGameObject(false);
                    m_CursorTask.SetActiveGameObject(false);
                }

                //! イベントヘルプ表示
                public void ShowEventHelp()
                {
                    // Animation 8 is played on the same window object, but m_Step is left
                    // unchanged, so no OK tap is waited for and no callback runs. ForceUpdate
                    // applies the animation frame immediately.
                    m_WindowTask.SetActiveGameObject(true);
                    m_WindowTask.PlayAnimation(8);
                    m_WindowTask.ForceUpdate();
                }

                //! イベントヘルプ非表示
                public void HideEventHelp()
                {
                    // Only deactivates the window; it does not change the step or the fade.
                    m_WindowTask.SetActiveGameObject(false);
                }

                //! 初期化
                protected override void initialize()
                {
                    // ウィンドウタスク
                    m_WindowTask = getContentTask(0);
                    // Text slot 5 is cleared once here, whereas slots 2 and 4 are filled on each
                    // openWindow call.
                    m_WindowTask.SetText(5, string.Empty);
                    m_ButtonTask = new CommonButtonTask();
                    // Builds the OK button on the window's layer and mounts it under window part
                    // 12. It is added as a child task before Initialize is called.
                    App.MenuCommonControl.CopyOkButton(m_ButtonTask, m_WindowTask.GetGameObject().layer);
                    m_ButtonTask.SetParentGameObject(m_WindowTask.GetPartGameObject(12), Vector3.zero);
                    addTask(m_ButtonTask);
                    m_ButtonTask.Initialize();

                    // アバターパーツ
                    getContentTask(1).SetParentGameObject(m_WindowTask.GetPartGameObject(13), Vector3.zero);

                    // キャラ
                    getContentTask(2).SetActiveGameObject(false);

                    // カーソルタスク
                    m_CursorTask = getContentTask(3);
                    // The cursor and its anchor holder start hidden until a cursor method is
                    // called.
                    m_CursorTask.SetActiveGameObject(false);

                    // This object's parts serve as the anchor positions that the cursor methods
                    // reparent the cursor onto.
                    m_CusorNullTask = getContentTask(4);
                    m_CusorNullTask.SetActiveGameObject(false);

                    m_Step = EStep.IDLE;
                }

                //! 初期化
                protected override void startUp()
                {
                    // メッセージマネージャー
                    m_MessageManager.SetParentGameObject(getGameObject());
                }

                //! 遅い更新
                protected override void lateExec()
                {
                    // This runs once per late update and advances at most one step per frame.
                    switch(m_Step)
                    {
                    case EStep.WINDOW_FRAME_IN:
                        // The button stays disabled while the opening animation plays, so taps
                        // during that animation are ignored.
                        if(m_WindowTask.IsPlaying() == true)
                        {
                            break;
                        }
                        // The button is enabled only after the opening animation has finished.
                        m_ButtonTask.Enable();
                        m_Step = EStep.WINDOW_OPEN;
                        break;

                    case EStep.WINDOW_OPEN:
                        // Animation 1 is the closing animation that WINDOW_FRAME_OUT waits on.
                        if(m_ButtonTask.IsTap() == false)
                        {
                            break;
                        }
                        m_WindowTask.PlayAnimation(1);
                        m_Step = EStep.WINDOW_FRAME_OUT;
                        break;

                    case EStep.WINDOW_FRAME_OUT:
                        if(m_WindowTask.IsPlaying() == true)
                        {
                            break;
                        }
                        // The window is hidden and the screen fade set up in openWindow is
                        // reversed before the callback runs, so a callback may open the next window.
                        m_WindowTask.SetActiveGameObject(false);
                        App.Control.FadeIn(Color.black, 0.2f);
                        // The step returns to IDLE before the callback runs. If a callback calls a
                        // screen method, that call sets WINDOW_FRAME_IN, and this order keeps that
                        // step from being overwritten back to IDLE.
                        m_Step = EStep.IDLE;
                        m_Callback();
                        break;
                    }
                }

                //! データ読み込みのインデックス
                protected override int getLoadDataIndex()
                {
                    // The base class loads its animation data from this index.
                    return 44;
                }

                //! コンテンツタスクの生成
                protected override ContentTask createContentTask(int iAnimationIndex)
                {
                    // Content 1 becomes a looping, scaled CharaTask and content 3 becomes a
                    // looping PartTask; every other index gets the base class's task.
                    switch(iAnimationIndex)
                    {
                    case 1: return new CharaTask();
                    case 3: return new PartTask();
                    }

                    return base.createContentTask(iAnimationIndex);
                }

                //! 準備が出来ているか
                protected override bool isReady()
                {
                    // This stays false until loadSuccess has supplied the message manager.
                    return (m_MessageManager != null);
                }

                //! ウィンドウオープン
                private void openWindow(string title, string body)
                {
                    // Other buttons are disabled and the screen is faded to black over 0.2
                    // seconds. The FadeIn in WINDOW_FRAME_OUT reverses this fade once the window
                    // closes.
                    Control.DisableButton();
                    App.Control.SetFadeData(SpriteStudio.Define.TopLayer, 0.0f, 0.6f, false);
                    App.Control.FadeOut(Color.black, 0.2f);

                    m_WindowTask.SetActiveGameObject(true);
                    // Animation 0 opens the window, and lateExec waits for it to stop playing.
                    m_WindowTask.PlayAnimation(0);

                    m_WindowTask.SetText(2, title);
                    m_WindowTask.SetText(4, body);
                    // Applies the new texts and the first animation frame immediately, so the
                    // window does not show the previous window's content.
                    m_WindowTask.ForceUpdate();
                    m_ButtonTask.Disable();

                    m_Step = EStep.WINDOW_FRAME_IN;
                }

                //! メッセージの取得
                private string getMessage(int iIndex)
                {
                    // This requires SetMessage to have run first, because m_MessageManager is null
                    // until then.
                    return m_MessageManager.GetMessage(iIndex);
                }

                //! キャラタスク
                private class CharaTask : MenuPartTask
                {
                    protected override void initialize()
                    {
                        // ループするように指定
                        setLoop(true);

                        // The looping animation is scaled by the rate that getInvalidScreenRate
                        // returns.
                        setScale(getInvalidScreenRate());
                    }
                }

                //! パーツタスク
                private class PartTask : MenuPartTask
                {
                    /// <summary>
                    /// This task only sets its animation to loop.
                    /// </summary>
                    protected override void initialize()
                    {
                        // ループするように指定
                        setLoop(true);
                    }
                }
            }
        }
    }
}
