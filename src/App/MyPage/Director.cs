/*
 * Runs the my-page scene. `preparation` loads four menu resource sets and sends the my-page
 * request, and `isPreparation` holds the scene until both finish. `initialize` then stores the
 * response in the scene's shared `Data`, picks the start menu (switching to the login-bonus menu
 * when a bonus is due) and starts a background task that counts down user timers. Most public
 * methods simply forward to the root `Menu`. The transition requests instead move a three-step
 * state machine from `ACTIVE` to `WAIT`, and the next `exec` moves it to `END`, so `IsEnd` reports
 * completion with the chosen scene kind. The nested `UserDataUpdateTask` keeps six counters in one
 * array: clock, AP, BP, login bonus, notices and daily missions. About once per second of wall
 * time it advances each by the elapsed seconds and writes the results into the same `Data` object.
 */
namespace App
{
    namespace MyPage
    {
        //-------------------------------------------------------------
        /// <summary>
        /// ディレクター
        /// </summary>
        //-------------------------------------------------------------
        public class Director : SceneBase
        {
            /// <summary>
            /// Does nothing; the loading work starts in `preparation`, and all fields get their
            /// values in `initialize` once loading is done.
            /// </summary>
            public Director()
            {
            }

            //-------------------------------------------------------------
            // 外部イベントリクエスト
            //-------------------------------------------------------------

            //-------------------------------------------------------------
            /// <summary>
            /// タイトルシーンへ遷移要求
            /// </summary>
            //-------------------------------------------------------------
            public void TransitionTitleScene()
            {
                // Transition requests are accepted only in `ACTIVE`. Once one request has moved
                // the step to `WAIT`, every later title, game, event, create-user or download
                // request returns here and is ignored; only `ForceTransition` can still override
                // it.
                if (m_Step != EStep.ACTIVE) return;
                m_TransitionScene = Define.ESceneKind.TITLE;
                // `WAIT` lasts one `exec` call, after which `exec` sets `END` and `IsEnd` returns
                // true, so the target scene has to be recorded before the step changes.
                m_Step = EStep.WAIT;
            }

            //-------------------------------------------------------------
            /// <summary>
            /// ゲームシーンへ遷移要求
            /// </summary>
            //-------------------------------------------------------------
            public void TransitionGameScene()
            {
                if (m_Step != EStep.ACTIVE) return;

                // The quest wipe is enabled only after the `ACTIVE` check passes, so a rejected
                // request leaves the fade settings untouched; it is set before the step moves so
                // it is already enabled when the scene ends.
                FadeControl.EnableQuestWipe();
                m_TransitionScene = Define.ESceneKind.GAME;
                m_Step = EStep.WAIT;
            }

            //-------------------------------------------------------------
            /// <summary>
            /// イベントシーンへ遷移要求
            /// </summary>
            //-------------------------------------------------------------
            public void TransitionEventScene()
            {
                if (m_Step != EStep.ACTIVE) return;

                // Same pattern as the game request but with the event wipe; apart from the target
                // scene kind, the wipe choice is the only difference between the two requests.
                FadeControl.EnableEventWipe();
                m_TransitionScene = Define.ESceneKind.EVENT;
                m_Step = EStep.WAIT;
            }

            //-------------------------------------------------------------
            /// <summary>
            /// ユーザー新規作成へ遷移要求
            /// </summary>
            //-------------------------------------------------------------
            public void TransitionCreateUserScene()
            {
                // No wipe is enabled for this request or for the title request; only the game and
                // event requests call `FadeControl`.
                if (m_Step != EStep.ACTIVE) return;
                m_TransitionScene = Define.ESceneKind.CREATE_USER;
                m_Step = EStep.WAIT;
            }

            //-------------------------------------------------------------
            /// <summary>
            /// ダウンロードシーンへ遷移要求
            /// </summary>
            //-------------------------------------------------------------
            public void TransitionDownLoadScene()
            {
                if (m_Step != EStep.ACTIVE) return;
                // The save state code is cleared before the step changes, the same call
                // `ClearComebackData` makes, and only when the request is accepted.
                clearSaveStateCode();
                m_TransitionScene = Define.ESceneKind.DOWNLOAD;
                m_Step = EStep.WAIT;
            }

            //-------------------------------------------------------------
            /// <summary>
            /// 表示メニューの切り替え
            /// </summary>
            //-------------------------------------------------------------
            public void ChangeMenu(EMenu menu)
            {
                // Delegates to the root `Menu`. Like the other forwarding methods in this class it
                // has no step guard, so it still acts during `WAIT` and `END`.
                getRootMenu().ChangeMenu(menu);
            }

            //-------------------------------------------------------------
            /// <summary>
            /// 表示メニューの切り替え(WIPE IN)
            /// </summary>
            //-------------------------------------------------------------
            public void ChangeWipeInMenu(EMenu menu)
            {
                // Forwards to the `Menu`'s wipe-in variant; choosing between this and `ChangeMenu`
                // is left to the caller.
                getRootMenu().ChangeWipeInMenu(menu);
            }

            //-------------------------------------------------------------
            /// <summary>
            /// 表示メニューをコマンドメニューに
            /// </summary>
            //-------------------------------------------------------------
            public void OpenCommandMenu()
            {
                // Like every forwarder here it goes through `getRootMenu`, which casts the base
                // root menu to `Menu`; that cast holds because `createRootMenu` always builds a
                // `Menu`.
                getRootMenu().OpenCommandMenu();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// お気に入りフラグの更新
            /// </summary>
            //-------------------------------------------------------------
            public void UpdateFavoriteCharaFlag(int iUniqueId, bool bFlag)
            {
                // Passes the character's unique id and the new favorite state straight through;
                // the `Director` keeps no copy of the flag.
                getRootMenu().UpdateFavoriteCharaFlag(iUniqueId, bFlag);
            }

            //-------------------------------------------------------------
            /// <summary>
            /// 自宅キャラフラグの更新
            /// </summary>
            //-------------------------------------------------------------
            public void UpdateHomeCharaFlag(int iUniqueId)
            {
                // Takes only the unique id and no flag, unlike `UpdateFavoriteCharaFlag`; the same
                // holds for the profile and NEW updates below.
                getRootMenu().UpdateHomeCharaFlag(iUniqueId);
            }

            //-------------------------------------------------------------
            /// <summary>
            /// プロフィールキャラフラグの更新
            /// </summary>
            //-------------------------------------------------------------
            public void UpdateProfileCharaFlag(int iUniqueId)
            {
                getRootMenu().UpdateProfileCharaFlag(iUniqueId);
            }

            //-------------------------------------------------------------
            /// <summary>
            /// NEWフラグの更新
            /// </summary>
            //-------------------------------------------------------------
            public void UpdateNewCharaFlag(int iUniqueId)
            {
                getRootMenu().UpdateNewCharaFlag(iUniqueId);
            }

            //-------------------------------------------------------------
            /// <summary>
            /// 編成画面CONFIRM時の戻る先の設定
            /// </summary>
            //-------------------------------------------------------------
            public void SetQuestConfirmReturnMenu(EMenu menu)
            {
                // The return target is stored in the `Menu`, not in the `Director`, so it survives
                // only as long as that `Menu` instance.
                getRootMenu().SetQuestConfirmReturnMenu(menu);
            }

            //-------------------------------------------------------------
            /// <summary>
            /// フレーム表示
            /// </summary>
            //-------------------------------------------------------------
            public void FrameInFrame()
            {
                // The frame and category calls below each map one-to-one to a `Menu` method of the
                // same name; the `Director` adds no checks or state of its own.
                getRootMenu().FrameInFrame();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// フレーム非表示
            /// </summary>
            //-------------------------------------------------------------
            public void FrameOutFrame()
            {
                getRootMenu().FrameOutFrame();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// フレーム非表示(強制)
            /// </summary>
            //-------------------------------------------------------------
            public void ForceFrameOutFrame()
            {
                // The `Force` variants are distinct `Menu` entry points from the plain in/out
                // calls; the `Director` does not choose between them.
                getRootMenu().ForceFrameOutFrame();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// カテゴリ表示
            /// </summary>
            //-------------------------------------------------------------
            public void FrameInCategory()
            {
                getRootMenu().FrameInCategory();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// カテゴリ非表示
            /// </summary>
            //-------------------------------------------------------------
            public void FrameOutCategory()
            {
                getRootMenu().FrameOutCategory();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// カテゴリ表示(強制)
            /// </summary>
            //-------------------------------------------------------------
            public void ForceFrameInCategory()
            {
                getRootMenu().ForceFrameInCategory();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// カテゴリ非表示(強制)
            /// </summary>
            //-------------------------------------------------------------
            public void ForceFrameOutCategory()
            {
                getRootMenu().ForceFrameOutCategory();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// カテゴリ表示切り替え
            /// </summary>
            //-------------------------------------------------------------
            public void ShowCategory(bool bFlag)
            {
                // `ShowCategory` and `ShowStatus` take the target visibility as a bool, unlike the
                // in/out pairs above, which are separate methods.
                getRootMenu().ShowCategory(bFlag);
            }

            //-------------------------------------------------------------
            /// <summary>
            /// カテゴリ表示中か
            /// </summary>
            //-------------------------------------------------------------
            public bool IsShowCategory()
            {
                // Returns the `Menu`'s current state directly; the `Director` keeps no copy, so
                // the answer always reflects the `Menu`.
                return getRootMenu().IsShowCategory();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// ステータス表示切り替え
            /// </summary>
            //-------------------------------------------------------------
            public void ShowStatus(bool bFlag)
            {
                getRootMenu().ShowStatus(bFlag);
            }

            //-------------------------------------------------------------
            /// <summary>
            /// ステータス表示中か
            /// </summary>
            //-------------------------------------------------------------
            public bool IsShowStatus()
            {
                return getRootMenu().IsShowStatus();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// フレームボタン操作許可
            /// </summary>
            //-------------------------------------------------------------
            public void EnableFrameButton()
            {
                // Frame buttons and the other buttons are toggled through separate pairs of calls
                // here; `EnableFrameButton` and `EnableButton` each reach their own `Menu` method.
                getRootMenu().EnableFrameButton();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// フレームボタン拒否
            /// </summary>
            //-------------------------------------------------------------
            public void DisableFrameButton()
            {
                getRootMenu().DisableFrameButton();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// ボタン操作許可
            /// </summary>
            //-------------------------------------------------------------
            public void EnableButton()
            {
                getRootMenu().EnableButton();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// ボタン操作拒否
            /// </summary>
            //-------------------------------------------------------------
            public void DisableButton()
            {
                getRootMenu().DisableButton();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// キャラ詳細表示
            /// </summary>
            //-------------------------------------------------------------
            public void ShowCharaDetail(string friendId, int iUniqueId, int iCharaId)
            {
                // The friend id comes first as a string, followed by the unique id and character
                // id, and all three are forwarded in that order.
                getRootMenu().ShowCharaDetail(friendId, iUniqueId, iCharaId);
            }

            //-------------------------------------------------------------
            /// <summary>
            /// ガチャキャラ詳細表示
            /// </summary>
            //-------------------------------------------------------------
            public void ShowGachaCharaDetail(int iUniqueId, int iCharaId, int iNo)
            {
                getRootMenu().ShowGachaCharaDetail(iUniqueId, iCharaId, iNo);
            }

            //-------------------------------------------------------------
            /// <summary>
            /// キャラ入手演出開始
            /// </summary>
            //-------------------------------------------------------------
            public void StartUpGetChara(MenuReplaceTask replaceTask)
            {
                // The replace task supplied by the caller is handed to the `Menu` unchanged.
                getRootMenu().StartUpGetChara(replaceTask);
            }

            //-------------------------------------------------------------
            /// <summary>
            /// 魔法石表示更新
            /// </summary>
            //-------------------------------------------------------------
            public void UpdateMagicStone()
            {
                // Takes no argument, so the `Menu` refreshes the display from values it already
                // holds; the coin, AP and BP refreshes below work the same way.
                getRootMenu().UpdateMagicStone();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// コイン表示更新
            /// </summary>
            //-------------------------------------------------------------
            public void UpdateCoin()
            {
                getRootMenu().UpdateCoin();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// AP表示の更新
            /// </summary>
            //-------------------------------------------------------------
            public void UpdateAp()
            {
                getRootMenu().UpdateAp();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// BP表示の更新
            /// </summary>
            //-------------------------------------------------------------
            public void UpdateBp()
            {
                getRootMenu().UpdateBp();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// ユーザーデータの更新
            /// </summary>
            //-------------------------------------------------------------
            public void SetUserData(int iLv, int iAp, int iMaxAp, int iBp, int iMaxBp)
            {
                // Sets level, current and maximum AP, and current and maximum BP in one call, in
                // that argument order.
                getRootMenu().SetUserData(iLv, iAp, iMaxAp, iBp, iMaxBp);
            }

            //-------------------------------------------------------------
            /// <summary>
            /// EXPゲージの更新
            /// </summary>
            //-------------------------------------------------------------
            public void SetExpGauge(int iRate)
            {
                getRootMenu().SetExpGauge(iRate);
            }

            //-------------------------------------------------------------
            /// <summary>
            /// レベルアップ後のデータに更新
            /// </summary>
            //-------------------------------------------------------------
            public void UserLvUp(int iLv, int iMaxAp, int iBp, int iMaxBp, bool bJingle)
            {
                // Unlike `SetUserData`, this takes no current AP, only the new maximum, plus the
                // `bJingle` flag, which is passed along unchanged.
                getRootMenu().UserLvUp(iLv, iMaxAp, iBp, iMaxBp, bJingle);
            }

            //-------------------------------------------------------------
            /// <summary>
            /// APの全回復
            /// </summary>
            //-------------------------------------------------------------
            public void FullRecoveryAp()
            {
                // Goes to the update task rather than the `Menu`. It restarts the AP counter,
                // which re-reads the recovery times from the stored my-page user data and
                // recomputes both countdowns against the task's current clock; it does not set AP
                // itself.
                m_UpdateTask.FullRecoveryAp();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// ログインボーナス抽選再開
            /// </summary>
            //-------------------------------------------------------------
            public void ReStartLoginBonus()
            {
                // Restarts the login-bonus watch, which recomputes the wait from the next login
                // bonus time and the task's clock; if that time has already passed, the watch
                // stays idle.
                m_UpdateTask.ReStartLoginBonus();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// ミッション更新定時間の再開
            /// </summary>
            //-------------------------------------------------------------
            public void ReStartMission()
            {
                // The mission counter is idle after initialization; this call is what sets it to
                // `ACTIVE` so the daily mission limit starts counting down.
                m_UpdateTask.ReStartMission();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// WIPE強制解除
            /// </summary>
            //-------------------------------------------------------------
            public void DisableWipe()
            {
                // Goes to the `Menu`, not through `FadeControl` or `WipeControl` as the transition
                // methods do.
                getRootMenu().DisableWipe();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// チュートリアル ホーム
            /// </summary>
            //-------------------------------------------------------------
            public void TutorialHome(System.Action closeCallback)
            {
                // Each tutorial menu step passes its close callback through to the `Menu`; the
                // `Director` never invokes it itself.
                getRootMenu().TutorialHome(closeCallback);
            }

            //-------------------------------------------------------------
            /// <summary>
            /// チュートリアル クエストメニュー
            /// </summary>
            //-------------------------------------------------------------
            public void TutorialQuest(System.Action closeCallback)
            {
                getRootMenu().TutorialQuest(closeCallback);
            }

            //-------------------------------------------------------------
            /// <summary>
            /// チュートリアル クエスト 確認メニュー
            /// </summary>
            //-------------------------------------------------------------
            public void TutorialQuestConfirm(System.Action closeCallback)
            {
                // As with the other tutorial steps, the callback is handed over untouched, so a
                // null callback reaches the `Menu` as null.
                getRootMenu().TutorialQuestConfirm(closeCallback);
            }

            //-------------------------------------------------------------
            /// <summary>
            /// チュートリアル クエストリザルト
            /// </summary>
            //-------------------------------------------------------------
            public void TutorialQuestResult(System.Action closeCallback)
            {
                getRootMenu().TutorialQuestResult(closeCallback);
            }

            //-------------------------------------------------------------
            /// <summary>
            /// チュートリアルイベントメニュー
            /// </summary>
            //-------------------------------------------------------------
            public void TutorialEvent(System.Action closeCallback)
            {
                getRootMenu().TutorialEvent(closeCallback);
            }

            //-------------------------------------------------------------
            /// <summary>
            /// チュートリアル カテゴリカーソル
            /// </summary>
            //-------------------------------------------------------------
            public void TutorialCategoryCursor()
            {
                getRootMenu().TutorialCategoryCursor();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// チュートリアル クエストカーソル 0
            /// </summary>
            //-------------------------------------------------------------
            public void TutorialQuestCursor00()
            {
                // The three quest cursor calls are separate `Menu` methods numbered 00 to 02, and
                // each is forwarded as is.
                getRootMenu().TutorialQuestCursor00();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// チュートリアル クエストカーソル 1
            /// </summary>
            //-------------------------------------------------------------
            public void TutorialQuestCursor01()
            {
                getRootMenu().TutorialQuestCursor01();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// チュートリアル クエストカーソル 2
            /// </summary>
            //-------------------------------------------------------------
            public void TutorialQuestCursor02()
            {
                getRootMenu().TutorialQuestCursor02();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// チュートリアル クエスト 確認カーソル
            /// </summary>
            //-------------------------------------------------------------
            public void TutorialQuestConfirmCursor()
            {
                getRootMenu().TutorialQuestConfirmCursor();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// チュートリアル カーソル非表示
            /// </summary>
            //-------------------------------------------------------------
            public void TutorialHideCursor()
            {
                // The cursor and event-help calls take no callback, unlike the tutorial menu steps
                // above.
                getRootMenu().TutorialHideCursor();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// チュートリアル イベントヘルプ表示
            /// </summary>
            //-------------------------------------------------------------
            public void TutorialShowEventHelp()
            {
                getRootMenu().TutorialShowEventHelp();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// チュートリアル イベントヘルプ非表示
            /// </summary>
            //-------------------------------------------------------------
            public void TutorialHideEventHelp()
            {
                getRootMenu().TutorialHideEventHelp();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// チュートリアル カテゴリボタン操作許可
            /// </summary>
            //-------------------------------------------------------------
            public void EnableTutorialCategoryButton()
            {
                // Only the category buttons get a tutorial-specific enable here; other buttons go
                // through `EnableButton` and `EnableFrameButton`.
                getRootMenu().EnableTutorialCategoryButton();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// 経験値購入メニュー表示
            /// </summary>
            //-------------------------------------------------------------
            public Task OpenExpPurchase()
            {
                // Returns the `Menu`'s `Task` so the caller can follow the purchase menu it
                // opened; the coin and magic stone variants below do the same.
                return getRootMenu().OpenExpPurchase();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// コイン購入メニュー表示
            /// </summary>
            //-------------------------------------------------------------
            public Task OpenCoinPurchase()
            {
                return getRootMenu().OpenCoinPurchase();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// 魔法石購入メニュー表示
            /// </summary>
            //-------------------------------------------------------------
            public Task OpenMagicStonePurchase()
            {
                return getRootMenu().OpenMagicStonePurchase();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// ゲーム復帰パラメータのクリア
            /// </summary>
            //-------------------------------------------------------------
            public void ClearComebackData()
            {
                // Shares `clearSaveStateCode` with `TransitionDownLoadScene`, but has no `ACTIVE`
                // check and leaves the step as it is.
                clearSaveStateCode();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// BGM再生
            /// </summary>
            //-------------------------------------------------------------
            public void BGMPlayStart()
            {
                // Sets the flag `IsPlayBGM` reports. `initialize` leaves it false when starting on
                // `EVENT_RESULT`, and this is the only other place that turns it on.
                m_bPlayBGM = true;
            }

            //-------------------------------------------------------------
            /// <summary>
            /// 強制遷移
            /// </summary>
            //-------------------------------------------------------------
            public void ForceTransition()
            {
                // Skips the `ACTIVE` check and the one-call `WAIT` step. It forces the wipe in,
                // targets the title scene and goes straight to `END`, so `IsEnd` is true at once,
                // and it overwrites any target chosen by an earlier request.
                m_bForceTransition = true;
                WipeControl.ForceWipeIn();
                m_TransitionScene = Define.ESceneKind.TITLE;
                m_Step = EStep.END;
            }

            //-------------------------------------------------------------
            /// <summary>
            /// 強制遷移時か
            /// </summary>
            //-------------------------------------------------------------
            public bool IsForceTransition()
            {
                // Only `ForceTransition` sets this flag, and nothing in this class clears it.
                return m_bForceTransition;
            }

            //-------------------------------------------------------------
            /// <summary>
            /// キャラクター追放リストの情報を更新
            /// </summary>
            //-------------------------------------------------------------
            public void UpdateExpulsionCharaList()
            {
                // Has no step check, like the other `Menu` forwarders, so it runs even after a
                // transition has been requested.
                getRootMenu().UpdateExpulsionCharaList();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// HOMEメニューのボタン操作をロック
            /// </summary>
            //-------------------------------------------------------------
            public void LockHomeMenu()
            {
                // The `Director` keeps no lock state of its own; locking and unlocking leave the
                // step and transition target untouched.
                getRootMenu().LockHomeMenu();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// HOMEメニューのボタン操作をアンロック
            /// </summary>
            //-------------------------------------------------------------
            public void UnLockHomeMenu()
            {
                getRootMenu().UnLockHomeMenu();
            }

            //-------------------------------------------------------------
            /// <summary>
            /// チャレンジバトルのファンファーレを非表示にする
            /// </summary>
            //-------------------------------------------------------------
            public void CloseChallengeBattle()
            {
                getRootMenu().CloseChallengeBattle();
            }

            //-------------------------------------------------------------
            // 実装
            //-------------------------------------------------------------
            public override bool IsEnd()
            {
                // True once `exec` has moved `WAIT` to `END`, or immediately after
                // `ForceTransition`.
                return (m_Step == EStep.END);
            }

            public override bool IsPlayBGM()
            {
                // Set in `initialize` from the start menu and later only by `BGMPlayStart`.
                return m_bPlayBGM;
            }

            protected override void initialize()
            {
                // By the time this runs, `isPreparation` has reported both the `MENU` loads and
                // the my-page request finished, so the response can be read without waiting.
                disableLoadIcon();

                // The response is parsed as `SMypageData` and stored in the scene's temporary
                // `Data` together with its `uc` value; every cast to `Data` holds because
                // `createTemporaryData` returns a `Data`.
                App.MyPage.Network.SMypageData mypageData = m_NetworkObj.GetResponseData<App.MyPage.Network.SMypageData>();
                ((Data)App.Data.GetSceneTemporaryData()).SetMyPageData(mypageData);
                ((Data)App.Data.GetSceneTemporaryData()).NetworkUniqueCode = mypageData.uc;

                // The start menu and the data just stored are read back from `Data`; later checks
                // work on these copies.
                EMenu startMenu = ((Data)App.Data.GetSceneTemporaryData()).GetStartMenu();
                App.MyPage.Network.SMypageData data = ((Data)App.Data.GetSceneTemporaryData()).GetMyPageData();
                // A bonus is due when its time is not later than the server time. For example,
                // `login_bonus_time` 1000 with `server_time` 1000 or 1200 counts as due, while
                // 1300 against 1200 does not.
                bool bGetLoginBonus = (data.login_bonus_time > data.server_time) ? false : true;

                // チュートリアル中の場合はボーナスは出さない
                if (((Data)App.Data.GetSceneTemporaryData()).IsTutorial())
                {
                    bGetLoginBonus = false;
                }
                // On a quest or event result screen the bonus is only flagged in `Data` and the
                // result menu is kept. On any other start menu the flag is set and the start menu
                // is replaced by `LOGIN_BONUS`.
                if (startMenu == EMenu.QUEST_RESULT || startMenu == EMenu.EVENT_RESULT)
                {
                    if (bGetLoginBonus)
                    {
                        ((Data)App.Data.GetSceneTemporaryData()).SetGetLoginBonus(true);
                    }
                }
                else
                {
                    if (bGetLoginBonus)
                    {
                        ((Data)App.Data.GetSceneTemporaryData()).SetGetLoginBonus(true);
                        startMenu = EMenu.LOGIN_BONUS;
                    }
                }
                // The menu chosen above, after any login-bonus override, is handed to the root
                // `Menu` here.
                getRootMenu().SetStartMenu(startMenu);


                // The update task reads the my-page data from `Data`, so it is added only after
                // `SetMyPageData` above. The returned reference is kept so `FullRecoveryAp`,
                // `ReStartLoginBonus` and `ReStartMission` can reach it.
                m_UpdateTask = this.addTask<UserDataUpdateTask>(new UserDataUpdateTask());

                // BGM starts off only for the event-result start menu; every other start menu
                // plays it at once.
                if (startMenu == EMenu.EVENT_RESULT)
                {
                    m_bPlayBGM = false;
                }
                else
                {
                    m_bPlayBGM = true;
                }

                // Transition requests are accepted from here on; `GAME` is the default target
                // until a request or `ForceTransition` changes it.
                m_Step = EStep.ACTIVE;
                m_TransitionScene = Define.ESceneKind.GAME;
            }

            protected override void exec()
            {
                // `ACTIVE` waits for a request, `WAIT` lasts exactly one `exec` call and then
                // becomes `END`, and `END` stays put; there is no path back to `ACTIVE`.
                switch (m_Step)
                {
                    case EStep.ACTIVE:
                        break;

                    case EStep.WAIT:
                        m_Step = EStep.END;
                        break;

                    case EStep.END:
                        break;
                }
            }

            /// <summary>
            /// The object built here is what `getRootMenu` casts to `Menu`, so the two must stay in
            /// step.
            /// </summary>
            protected override Scene.SpriteStudioMenu createRootMenu()
            {
                return new Menu();
            }

            /// <summary>
            /// Hides the base `getRootMenu` with a typed version so the forwarding methods can call
            /// `Menu` members directly.
            /// </summary>
            private new Menu getRootMenu()
            {
                return (Menu)base.getRootMenu();
            }

            protected override void preparation()
            {
                // Four sets from the `MENU` category are loaded with a null first argument;
                // `isPreparation` waits on the whole `MENU` category rather than on each set.
                loadResource(null, ResourceDefine.ECategory.MENU, 4);
                loadResource(null, ResourceDefine.ECategory.MENU, 5);
                loadResource(null, ResourceDefine.ECategory.MENU, 8);
                loadResource(null, ResourceDefine.ECategory.MENU, 33);

                // The my-page request is sent alongside the loads; its object is kept for
                // `isPreparation` and for reading the response in `initialize`.
                m_NetworkObj = requestNetwork<App.MyPage.Network.ReqGetMypage>(new App.MyPage.Network.ReqGetMypage());
            }

            protected override bool isPreparation()
            {
                // Returning true means the scene is still preparing. It stays so until both the
                // `MENU` loads and the network request have finished, checked in that order.
                if (isLoading(ResourceDefine.ECategory.MENU))
                {
                    // 読み込み中
                    return true;
                }

                if (!m_NetworkObj.IsEnd())
                {
                    // ネットワーク処理中
                    return true;
                }

                return false;
            }

            protected override Define.ESceneKind getTransitionScene()
            {
                // The target recorded by the last accepted request: `GAME` by default from
                // `initialize`, or `TITLE` after `ForceTransition`.
                return m_TransitionScene;
            }

            protected override TemporaryData createTemporaryData()
            {
                // Every cast of `GetSceneTemporaryData` to `Data` in this class depends on this
                // returning a `Data`.
                return new Data();
            }

            /// <summary>
            /// Keeps the my-page timers moving between server requests. It holds one counter per
            /// `EObj` slot, all sharing the scene's `Data`, and ticks them together.
            /// </summary>
            private class UserDataUpdateTask : Task
            {
                /// <summary>
                /// Each value is an index into `m_aObj` and `TOTAL` is the array length, so a new
                /// counter needs a value before `TOTAL` and a matching slot filled in `initialize`.
                /// </summary>
                private enum EObj
                {
                    CURRENT_TIME = 0,
                    AP = 1,
                    BP = 2,
                    LOGINBONUS = 3,
                    INFORMATION = 4,
                    MISSION = 5,

                    TOTAL = 6
                }

                /// <summary>
                /// `Initialize` runs once when the task starts, `Exec` on each tick with the
                /// elapsed seconds, and `ReStart` when the `Director` asks to reset a counter; all
                /// three do nothing by default.
                /// </summary>
                private class UpdateBase
                {
                    public UpdateBase() {}
                    public virtual void Initialize() {}
                    public virtual void Exec(double dDeltaTime) {}
                    public virtual void ReStart() {}
                }

                /// <summary>
                /// Keeps `Data.CurrentTime`, the clock that the AP, BP and login-bonus counters
                /// measure against.
                /// </summary>
                private class UpdateCurrentTimeTask : UpdateBase
                {
                    public UpdateCurrentTimeTask(Data data, System.DateTime currentTime)
                    {
                        m_Data = data;
                        m_CurrentTime = currentTime;
                    }

                    public override void Initialize()
                    {
                        // Sets the clock to the server time handed in by the task; this must run
                        // before the other counters' `Initialize`, which read it.
                        m_Data.CurrentTime = m_CurrentTime;
                    }

                    public override void Exec(double dDeltaTime)
                    {
                        // Advances the clock by the elapsed seconds, so a 1.5-second tick moves
                        // 10:00:00 to 10:00:01.5, then passes the result through `ToLocalTime`.
                        m_Data.CurrentTime = m_Data.CurrentTime.AddSeconds(dDeltaTime).ToLocalTime();
                    }

                    private Data m_Data;
                    private System.DateTime m_CurrentTime;
                }

                /// <summary>
                /// `RecoveryAp` is the time to the next point, `FullRecoveryAp` the time until AP
                /// is full, and `m_RecoveryTime` the interval between points after the next one.
                /// </summary>
                private class UpdateApTask : UpdateBase
                {
                    private enum EStep
                    {
                        IDLE,
                        RECOVERY
                    }

                    public UpdateApTask(Data data)
                    {
                        m_Data = data;
                    }

                    public override void Initialize()
                    {
                        init();
                    }

                    public override void Exec(double dDeltaTime)
                    {
                        switch (m_Step)
                        {
                            case EStep.IDLE:
                                break;

                            case EStep.RECOVERY:
                                {
                                    // Full recovery is checked first. Once its countdown reaches
                                    // zero, both timers are zeroed, `Ap` jumps to `MaxAp`, the
                                    // display is refreshed and the counter goes idle.
                                    System.TimeSpan UpdateTime = System.TimeSpan.FromSeconds(dDeltaTime);
                                    m_Data.FullRecoveryAp = m_Data.FullRecoveryAp.Subtract(UpdateTime);      // フル回復時間の更新
                                    if (m_Data.FullRecoveryAp.TotalSeconds <= 0)
                                    {   // 回復した
                                        m_Data.RecoveryAp = new System.TimeSpan(0, 0, 0);
                                        m_Data.FullRecoveryAp = new System.TimeSpan(0, 0, 0);
                                        m_Data.Ap = m_Data.MaxAp;
                                        Control.UpdateAp();
                                        m_Step = EStep.IDLE;
                                    }
                                    else
                                    {
                                        // Otherwise the next-point timer is advanced. When it runs
                                        // out, each pass of the loop credits one AP and adds one
                                        // interval, so a tick that overshoots several intervals
                                        // credits several points.
                                        m_Data.RecoveryAp = m_Data.RecoveryAp.Subtract(UpdateTime);      // 1AP回復時間の更新
                                        if (m_Data.RecoveryAp.TotalSeconds <= 0)
                                        {   // 次の処理へ
                                            // Example: with `RecoveryAp` at 10 s, `m_RecoveryTime`
                                            // 150 s and a 70 s tick, `RecoveryAp` becomes -60, and
                                            // one pass adds 150 to give 90 and raises `Ap` by one.
                                            while (m_Data.RecoveryAp.TotalSeconds <= 0)
                                            {
                                                m_Data.RecoveryAp = m_RecoveryTime.Add(m_Data.RecoveryAp);
                                                ++m_Data.Ap;
                                            }
                                            // The display is refreshed once after all points are
                                            // credited, not once per point.
                                            Control.UpdateAp();
                                        }
                                    }
                                }
                                break;
                        }
                    }

                    public override void ReStart()
                    {
                        init();
                    }

                    /// <summary>
                    /// Recomputes both countdowns from the `one_rec` and `full_rec` Unix times in
                    /// the stored user data, measured against `Data.CurrentTime`, and derives the
                    /// per-point interval from them.
                    /// </summary>
                    private void init()
                    {
                        App.MyPage.Network.SGameUserParam data = m_Data.GetMyPageData().user_data;
                        System.DateTime recoveryDateTime = Common.Utility.UnixTimeToDateTime(data.one_rec);
                        System.DateTime fullRecoveryDateTime = Common.Utility.UnixTimeToDateTime(data.full_rec);

                        
                        m_Data.RecoveryAp = recoveryDateTime - m_Data.CurrentTime;             // 次の回復時間
                        m_Data.FullRecoveryAp = fullRecoveryDateTime - m_Data.CurrentTime;     // フル回復時間

                        System.TimeSpan diffTime = m_Data.FullRecoveryAp - m_Data.RecoveryAp;
                        double dRecoveryMilliseconds = diffTime.TotalMilliseconds;

                        // The time between the next point and full recovery is spread over the
                        // points still missing after the next one. With `ap` 5, `max_ap` 10, next
                        // point in 60 s and full in 660 s, `diffTime` is 600 s, `iDiffAp` is 4 and
                        // the interval is 150 s.
                        int iDiffAp = data.max_ap - data.ap - 1;
                        if (iDiffAp > 0)
                        {
                            m_RecoveryTime = System.TimeSpan.FromMilliseconds(dRecoveryMilliseconds / (double)iDiffAp);
                        }
                        else
                        {
                            // When at most one point is missing there is nothing to spread, so the
                            // interval is zero.
                            m_RecoveryTime = new System.TimeSpan(0, 0, 0);
                        }

                        // More than one second to full recovery means AP is still filling;
                        // otherwise both timers are zeroed and the counter idles, leaving `Ap` as
                        // it is.
                        if (m_Data.FullRecoveryAp.TotalSeconds > 1)
                        {   // 回復中
                            m_Step = EStep.RECOVERY;
                        }
                        else
                        {
                            m_Data.RecoveryAp = new System.TimeSpan(0, 0, 0);
                            m_Data.FullRecoveryAp = new System.TimeSpan(0, 0, 0);
                            m_Step = EStep.IDLE;
                        }
                    }

                    private Data m_Data;
                    private System.TimeSpan m_RecoveryTime;
                    private EStep m_Step;
                }

                /// <summary>
                /// Mirrors the AP counter using `bp_one_rec`, `bp_full_rec`, `Bp` and `MaxBp`, with
                /// the same interval and catch-up rules.
                /// </summary>
                private class UpdateBpTask : UpdateBase
                {
                    private enum EStep
                    {
                        IDLE,
                        RECOVERY
                    }

                    public UpdateBpTask(Data data)
                    {
                        m_Data = data;
                    }

                    public override void Initialize()
                    {
                        init();
                    }

                    public override void Exec(double dDeltaTime)
                    {
                        switch (m_Step)
                        {
                            case EStep.IDLE:
                                break;

                            case EStep.RECOVERY:
                                {
                                    // Unlike the AP counter, a full-recovery timer already at zero
                                    // or below sends the counter to idle before any time is
                                    // subtracted.
                                    if (m_Data.FullRecoveryBp.TotalSeconds <= 0)
                                    {
                                        m_Step = EStep.IDLE;
                                        break;
                                    }

                                    System.TimeSpan UpdateTime = System.TimeSpan.FromSeconds(dDeltaTime);
                                    m_Data.FullRecoveryBp = m_Data.FullRecoveryBp.Subtract(UpdateTime);      // フル回復時間の更新
                                    if (m_Data.FullRecoveryBp.TotalSeconds <= 0)
                                    {   // 回復した
                                        m_Data.RecoveryBp = new System.TimeSpan(0, 0, 0);
                                        m_Data.FullRecoveryBp = new System.TimeSpan(0, 0, 0);
                                        m_Data.Bp = m_Data.MaxBp;
                                        Control.UpdateBp();
                                        m_Step = EStep.IDLE;
                                    }
                                    else
                                    {
                                        // As with AP, an expired next-point timer credits one BP
                                        // per interval in the loop below, and the display is
                                        // refreshed once afterwards.
                                        m_Data.RecoveryBp = m_Data.RecoveryBp.Subtract(UpdateTime);      // 1Bp回復時間の更新
                                        if (m_Data.RecoveryBp.TotalSeconds <= 0)
                                        {   // 次の処理へ
                                            while (m_Data.RecoveryBp.TotalSeconds <= 0)
                                            {
                                                m_Data.RecoveryBp = m_RecoveryTime.Add(m_Data.RecoveryBp);
                                                ++m_Data.Bp;
                                            }
                                            Control.UpdateBp();
                                        }
                                    }
                                }
                                break;
                        }
                    }

                    public override void ReStart()
                    {
                        init();
                    }

                    private void init()
                    {
                        App.MyPage.Network.SGameUserParam data = m_Data.GetMyPageData().user_data;
                        System.DateTime recoveryDateTime = Common.Utility.UnixTimeToDateTime(data.bp_one_rec);
                        System.DateTime fullRecoveryDateTime = Common.Utility.UnixTimeToDateTime(data.bp_full_rec);

                        
                        m_Data.RecoveryBp = recoveryDateTime - m_Data.CurrentTime;             // 次の回復時間
                        m_Data.FullRecoveryBp = fullRecoveryDateTime - m_Data.CurrentTime;     // フル回復時間

                        System.TimeSpan diffTime = m_Data.FullRecoveryBp - m_Data.RecoveryBp;
                        double dRecoveryMilliseconds = diffTime.TotalMilliseconds;

                        // Same interval rule as AP: for `bp` 2, `max_bp` 5, next point in 30 s and
                        // full in 270 s, `iDiffBp` is 2 and each later point takes 120 s.
                        int iDiffBp = data.max_bp - data.bp - 1;
                        if (iDiffBp > 0)
                        {
                            m_RecoveryTime = System.TimeSpan.FromMilliseconds(dRecoveryMilliseconds / (double)iDiffBp);
                        }
                        else
                        {
                            m_RecoveryTime = new System.TimeSpan(0, 0, 0);
                        }

                        if (m_Data.FullRecoveryBp.TotalSeconds > 1)
                        {   // 回復中
                            m_Step = EStep.RECOVERY;
                        }
                        else
                        {
                            m_Data.RecoveryBp = new System.TimeSpan(0, 0, 0);
                            m_Data.FullRecoveryBp = new System.TimeSpan(0, 0, 0);
                            m_Step = EStep.IDLE;
                        }
                    }

                    private Data m_Data;
                    private System.TimeSpan m_RecoveryTime;
                    private EStep m_Step;
                }

                /// <summary>
                /// Waits for the next login bonus time and flags a bonus in `Data` when it arrives;
                /// it does not change the menu itself.
                /// </summary>
                private class UpdateLoginBonusTask : UpdateBase
                {
                    private enum EStep
                    {
                        IDLE,
                        WATCH
                    }

                    public UpdateLoginBonusTask(Data data)
                    {
                        m_Data = data;
                    }

                    public override void Initialize()
                    {
                        initData();
                    }

                    public override void Exec(double dDeltaTime)
                    {
                        switch (m_Step)
                        {
                            case EStep.IDLE:
                                break;

                            case EStep.WATCH:
                                {
                                    System.TimeSpan UpdateTime = System.TimeSpan.FromSeconds(dDeltaTime);
                                    // The remaining wait is kept in `m_Time`, not in `Data`, and
                                    // is counted down by the tick length.
                                    m_Time = m_Time.Subtract(UpdateTime);      // ログインボーナスまでの時間の更新
                                    if (m_Time.TotalSeconds <= 0)
                                    {   // ログインボーナス時間
                                        // The flag is set once and the counter goes idle;
                                        // `ReStartLoginBonus` is needed to watch for the following
                                        // bonus.
                                        m_Data.SetGetLoginBonus(true);
                                        m_Step = EStep.IDLE;
                                    }
                                }
                                break;
                        }
                    }

                    public override void ReStart()
                    {
                        initData();
                    }

                    private void initData()
                    {
                        // The wait is `NextLoginBonusTime`, converted from Unix time, minus the
                        // current clock. A time at or before the clock leaves the counter idle
                        // without setting the flag.
                        System.DateTime dateTime = Common.Utility.UnixTimeToDateTime(m_Data.NextLoginBonusTime);
                        m_Time = dateTime - m_Data.CurrentTime;

                        if (m_Time.TotalSeconds <= 0)
                        {
                            m_Step = EStep.IDLE;
                        }
                        else
                        {
                            m_Step = EStep.WATCH;
                        }
                    }

                    private Data m_Data;
                    private System.TimeSpan m_Time;
                    private EStep m_Step;
                }


                /// <summary>
                /// Counts down the start and end seconds of each notice and writes them back into
                /// the notice data held in `Data`.
                /// </summary>
                private class UpdateInformationTask : UpdateBase
                {
                    public UpdateInformationTask(Data data)
                    {
                        m_Data = data;
                    }

                    public override void Initialize()
                    {
                        App.MyPage.Network.SNoticeData[] aData = m_Data.GetInfomationData();

                        // The values are copied to float arrays so fractions of a second carry
                        // over between ticks; the number of notices is fixed at this point.
                        m_iNum = aData.Length;
                        m_afStartTime = new float[m_iNum];
                        m_afEndTime = new float[m_iNum];
                        for (int i = 0; i < m_iNum; ++i)
                        {
                            m_afStartTime[i] = aData[i].start;
                            m_afEndTime[i] = aData[i].end;
                        }

                        // This counter has its own time base: it ignores the tick length passed to
                        // `Exec` and measures real time since startup between its own calls.
                        m_fOldTime = UnityEngine.Time.realtimeSinceStartup;
                    }

                    public override void Exec(double dDeltaTime)
                    {
                        float fCurrentTime = UnityEngine.Time.realtimeSinceStartup;
                        float fDiffTime = fCurrentTime - m_fOldTime;
                        m_fOldTime = UnityEngine.Time.realtimeSinceStartup;

                        bool bUpdateFlag = false;

                        for (int i = 0; i < m_iNum; ++i)
                        {
                            // Each positive value counts down and is clamped at zero; values
                            // already at zero or below are left alone and do not mark a change.
                            if (m_afStartTime[i] > 0f)
                            {
                                m_afStartTime[i] -= fDiffTime;
                                if (m_afStartTime[i] <= 0f)
                                {
                                    m_afStartTime[i] = 0f;
                                }
                                bUpdateFlag = true;
                            }
                            if (m_afEndTime[i] > 0f)
                            {
                                m_afEndTime[i] -= fDiffTime;
                                if (m_afEndTime[i] <= 0f)
                                {
                                    m_afEndTime[i] = 0f;
                                }
                                bUpdateFlag = true;
                            }
                        }
                        // Only when some value moved are the values truncated to whole seconds and
                        // written back; a start of 30 after a 1.2 s tick is kept as 28.8
                        // internally but stored as 28.
                        if (bUpdateFlag)
                        {
                            App.MyPage.Network.SNoticeData[] aData = m_Data.GetInfomationData();
                            for (int i = 0; i < m_iNum; ++i)
                            {
                                aData[i].start = (int)(m_afStartTime[i]);
                                aData[i].end = (int)(m_afEndTime[i]);
                            }
                            m_Data.SetInfomationData(aData);
                        }
                    }

                    private Data m_Data;
                    private float m_fOldTime;
                    private int m_iNum;
                    private float[] m_afStartTime;
                    private float[] m_afEndTime;
                }

                /// <summary>
                /// ミッション制限の更新
                /// </summary>
                private class UpdateMissionTask : UpdateBase
                {
                    private enum EStep
                    {
                        IDLE,
                        ACTIVE
                    }

                    public UpdateMissionTask(Data data)
                    {
                        m_Data = data;
                    }

                    public override void Initialize()
                    {
                        // Starts idle; only `ReStart`, reached through the `Director`'s
                        // `ReStartMission`, begins the countdown.
                        m_Step = EStep.IDLE;
                    }

                    public override void Exec(double dDeltaTime)
                    {
                        switch (m_Step)
                        {
                            case EStep.IDLE:
                                break;

                            case EStep.ACTIVE:
                                {
                                    // Counts `DailyMissionLimit` down while it is positive and
                                    // clamps it to zero on expiry. If it is already zero, the
                                    // counter stays `ACTIVE` but does nothing.
                                    if (m_Data.DailyMissionLimit.TotalSeconds > 0)
                                    {
                                        System.TimeSpan UpdateTime = System.TimeSpan.FromSeconds(dDeltaTime);
                                        m_Data.DailyMissionLimit = m_Data.DailyMissionLimit.Subtract(UpdateTime);      // ミッション制限時間の更新
                                        if (m_Data.DailyMissionLimit.TotalSeconds <= 0)
                                        {   // 制限時間終了
                                            m_Data.DailyMissionLimit = new System.TimeSpan(0, 0, 0);
                                            m_Step = EStep.IDLE;
                                        }
                                    }
                                }
                                break;
                        }
                    }

                    public override void ReStart()
                    {
                        m_Step = EStep.ACTIVE;
                    }

                    private Data m_Data;
                    private EStep m_Step;
                }

                /// <summary>
                /// These three entry points reach single counters by their `EObj` index; the other
                /// counters keep running untouched.
                /// </summary>
                public void FullRecoveryAp()
                {
                    m_aObj[(int)EObj.AP].ReStart();
                }

                public void ReStartLoginBonus()
                {
                    m_aObj[(int)EObj.LOGINBONUS].ReStart();
                }

                public void ReStartMission()
                {
                    m_aObj[(int)EObj.MISSION].ReStart();
                }

                public UserDataUpdateTask()
                {
                }

                protected override void initialize()
                {
                    // The clock counter is seeded from the response's `server_time`, while
                    // `m_OldTime` takes the device clock that `exec` measures tick lengths
                    // against.
                    Data data = (Data)App.Data.GetSceneTemporaryData();

                    System.DateTime CurrentTime = Common.Utility.UnixTimeToDateTime(data.GetMyPageData().server_time);
                    m_OldTime = System.DateTime.Now;

                    // Slots are filled in `EObj` order and initialized in array order, so the
                    // clock is set before the AP, BP and login-bonus counters read it.
                    m_aObj = new UpdateBase[(int)EObj.TOTAL];
                    m_aObj[(int)EObj.CURRENT_TIME] = new UpdateCurrentTimeTask(data, CurrentTime);
                    m_aObj[(int)EObj.AP] = new UpdateApTask(data);
                    m_aObj[(int)EObj.BP] = new UpdateBpTask(data);
                    m_aObj[(int)EObj.LOGINBONUS] = new UpdateLoginBonusTask(data);
                    m_aObj[(int)EObj.INFORMATION] = new UpdateInformationTask(data);
                    m_aObj[(int)EObj.MISSION] = new UpdateMissionTask(data);

                    foreach (UpdateBase Obj in m_aObj)
                    {
                        Obj.Initialize();
                    }
                }

                protected override void exec()
                {
                    // Ticks at most about once per second of device time. Shorter gaps return
                    // without touching `m_OldTime`, so time keeps accumulating, and a gap of, say,
                    // 1.3 s is passed to every counter as 1.3.
                    System.TimeSpan diff = System.DateTime.Now - m_OldTime;
                    double dDeltaTime = diff.TotalSeconds;
                    if (dDeltaTime < 1.0)
                    {
                        return;
                    }
                    m_OldTime = System.DateTime.Now;

                    // Counters run in array order, so each tick advances the clock before the
                    // countdowns that depend on it.
                    foreach (UpdateBase Obj in m_aObj)
                    {
                        Obj.Exec(dDeltaTime);
                    }
                }

                private UpdateBase[] m_aObj;
                private System.DateTime m_OldTime;
            }

            /// <summary>
            /// `ACTIVE` accepts transition requests, `WAIT` marks an accepted request for one
            /// `exec` call, and `END` is what `IsEnd` reports.
            /// </summary>
            private enum EStep
            {
                ACTIVE,
                WAIT,
                END
            }

            /// <summary>
            /// Kept so the `Director`'s AP, login-bonus and mission restart methods can reach the
            /// counters.
            /// </summary>
            private UserDataUpdateTask m_UpdateTask;

            private Define.ESceneKind m_TransitionScene;
            /// <summary>
            /// The my-page request started in `preparation`; its response is read once, in
            /// `initialize`.
            /// </summary>
            private App.Network.Obj m_NetworkObj;
            private bool m_bPlayBGM;
            private bool m_bForceTransition;
            private EStep m_Step;
        }
    }
}
