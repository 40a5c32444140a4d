/*
 * Gives my-page code a typed static entry point to operations handled by the scene. All but the
 * four BGM methods pass a fixed method name and their own arguments to Scene.Control.RunMethod,
 * then either ignore the result or cast it. The BGM methods call AppSystem.Control directly
 * instead. Query methods unbox the returned object to bool or cast it to Task, so the receiving
 * side must return a value of exactly that type. Because operations are named by plain strings, a
 * rename on either side still compiles, and the compiler cannot catch the mismatch.
 */
using UnityEngine;

//==============================================
//! ゲーム管理クラス
//==============================================
namespace App
{
    namespace MyPage
    {
        //!==============================================
        //! マイページシーンに対するコントロールクラス
        //!==============================================
        public static class Control
        {
            // タイトルシーン遷移
            public static void TransitionTitleScene()
            {
                // The string sent is always identical to the wrapper's own method name. Each
                // wrapper in this class keeps that pairing, so a renamed wrapper needs its string
                // renamed too.
                Scene.Control.RunMethod("TransitionTitleScene");
            }

            // ゲームシーン遷移
            public static void TransitionGameScene()
            {
                Scene.Control.RunMethod("TransitionGameScene");
            }

            // イベントシーン遷移
            public static void TransitionEventScene()
            {
                Scene.Control.RunMethod("TransitionEventScene");
            }

            //ユーザ名変更シーン遷移
            public static void TransitionCreateUserScene()
            {
                Scene.Control.RunMethod("TransitionCreateUserScene");
            }

            //ダウンロードシーンへの遷移
            public static void TransitionDownLoadScene()
            {
                Scene.Control.RunMethod("TransitionDownLoadScene");
            }

            //! メニューを変更
            public static void ChangeMenu(EMenu menu)
            {
                // The enum value is forwarded as an argument after the name. ChangeWipeInMenu
                // differs only in the name it sends.
                Scene.Control.RunMethod("ChangeMenu", menu);
            }

            //! ワイプ付きでメニューを変更
            public static void ChangeWipeInMenu(EMenu menu)
            {
                Scene.Control.RunMethod("ChangeWipeInMenu", menu);
            }

            //! 帰還コマンドのメニュー化
            public static void OpenCommandMenu()
            {
                // Takes no arguments and discards whatever RunMethod returns, like every void
                // wrapper here.
                Scene.Control.RunMethod("OpenCommandMenu");
            }

            //! お気に入りフラグのキャラの更新
            public static void UpdateFavoriteCharaFlag(int iUniqueId, bool bFlag)
            {
                // Forwards the id and then the flag, in declaration order. The other three
                // chara-flag wrappers send only the id.
                Scene.Control.RunMethod("UpdateFavoriteCharaFlag", iUniqueId, bFlag);
            }

            //! ホームフラグのキャラの更新
            public static void UpdateHomeCharaFlag(int iUniqueId)
            {
                Scene.Control.RunMethod("UpdateHomeCharaFlag", iUniqueId);
            }

            //! プロフィールフラグのキャラの更新
            public static void UpdateProfileCharaFlag(int iUniqueId)
            {
                Scene.Control.RunMethod("UpdateProfileCharaFlag", iUniqueId);
            }

            //! NEWフラグのキャラの更新
            public static void UpdateNewCharaFlag(int iUniqueId)
            {
                Scene.Control.RunMethod("UpdateNewCharaFlag", iUniqueId);
            }

            //! クエスト確認画面から帰ってくるメニューを設定
            public static void SetQuestConfirmReturnMenu(EMenu menu)
            {
                // Forwards an EMenu value, like ChangeMenu, under its own operation name.
                Scene.Control.RunMethod("SetQuestConfirmReturnMenu", menu);
            }

            //! フレーム表示
            public static void FrameInFrame()
            {
                // The plain and Force* frame and category wrappers send distinct names and take no
                // arguments. How the forced forms differ is decided by the receiver.
                Scene.Control.RunMethod("FrameInFrame");
            }

            //! フレーム非表示
            public static void FrameOutFrame()
            {
                Scene.Control.RunMethod("FrameOutFrame");
            }

            //! フレーム非表示(強制)
            public static void ForceFrameOutFrame()
            {
                Scene.Control.RunMethod("ForceFrameOutFrame");
            }

            //! カテゴリ表示
            public static void FrameInCategory()
            {
                Scene.Control.RunMethod("FrameInCategory");
            }

            //! カテゴリ非表示
            public static void FrameOutCategory()
            {
                Scene.Control.RunMethod("FrameOutCategory");
            }

            //! カテゴリ表示(強制)
            public static void ForceFrameInCategory()
            {
                Scene.Control.RunMethod("ForceFrameInCategory");
            }

            //! カテゴリ非表示(強制)
            public static void ForceFrameOutCategory()
            {
                Scene.Control.RunMethod("ForceFrameOutCategory");
            }

            //! カテゴリ表示
            public static void ShowCategory(bool bFlag)
            {
                // Unlike the FrameIn/FrameOut category wrappers, this forwards a bool flag.
                Scene.Control.RunMethod("ShowCategory", bFlag);
            }

            //! カテゴリ表示中か
            public static bool IsShowCategory()
            {
                // Unboxing the result throws NullReferenceException when it is null and
                // InvalidCastException when it is a boxed non-bool. The receiver must therefore
                // return a boxed bool.
                return (bool)Scene.Control.RunMethod("IsShowCategory");
            }

            //! ステータス表示
            public static void ShowStatus(bool bFlag)
            {
                Scene.Control.RunMethod("ShowStatus", bFlag);
            }

            //! ステータス表示中か
            public static bool IsShowStatus()
            {
                // Same unboxing rule as IsShowCategory.
                return (bool)Scene.Control.RunMethod("IsShowStatus");
            }

            //! フレームのボタンのタッチ処理を有効にする
            public static void EnableFrameButton()
            {
                // Shares its description with EnableButton but sends a different name, so the two
                // reach separate operations. The same holds for the two Disable wrappers.
                Scene.Control.RunMethod("EnableFrameButton");
            }

            //! フレームのボタンのタッチ処理を無効にする
            public static void DisableFrameButton()
            {
                Scene.Control.RunMethod("DisableFrameButton");
            }

            //! フレームのボタンのタッチ処理を有効にする
            public static void EnableButton()
            {
                Scene.Control.RunMethod("EnableButton");
            }

            //! フレームのボタンのタッチ処理を無効にする
            public static void DisableButton()
            {
                // MenuTutorial's openWindow calls this before it shows a tutorial window.
                Scene.Control.RunMethod("DisableButton");
            }

            //! キャラ操作画面表示
            public static void ShowCharaDetail(string friendId, int iUniqueId, int iCharaId)
            {
                // Forwards the friend id string first, then the unique id and chara id.
                Scene.Control.RunMethod("ShowCharaDetail", friendId, iUniqueId, iCharaId);
            }

            //! ガチャのキャラ操作画面表示
            public static void ShowGachaCharaDetail(int iUniqueId, int iCharaId, int iNo)
            {
                // Forwards unique id, chara id and number, in that order.
                Scene.Control.RunMethod("ShowGachaCharaDetail", iUniqueId, iCharaId, iNo);
            }
            //! キャラの取得演出
            public static void StartUpGetChara(MenuReplaceTask replaceTask)
            {
                // Forwards the replace task object as the single argument.
                Scene.Control.RunMethod("StartUpGetChara", replaceTask);
            }

            //! フレームの魔法石の個数更新
            public static void UpdateMagicStone()
            {
                // These four counter refreshers carry no values; only the operation name is sent.
                Scene.Control.RunMethod("UpdateMagicStone");
            }

            //! フレームのコインの個数更新
            public static void UpdateCoin()
            {
                Scene.Control.RunMethod("UpdateCoin");
            }

            //! フレームのAPの個数更新
            public static void UpdateAp()
            {
                Scene.Control.RunMethod("UpdateAp");
            }

            //! フレームのBPの個数更新
            public static void UpdateBp()
            {
                Scene.Control.RunMethod("UpdateBp");
            }

            //! フレームのユーザーデータセット
            public static void SetUserData(int iLv, int iAp, int iMaxAp, int iBp, int iMaxBp)
            {
                // Sends level, AP, max AP, BP and max BP in that order, and the receiver must read
                // them in the same order.
                Scene.Control.RunMethod("SetUserData", iLv, iAp, iMaxAp, iBp, iMaxBp);
            }

            //! 経験値ゲージセット
            public static void SetExpGauge(int iRate)
            {
                Scene.Control.RunMethod("SetExpGauge", iRate);
            }

            //! LVアップ処理
            public static void UserLvUp(int iLv, int iMaxAp, int iBp, int iMaxBp, bool bJingle)
            {
                // Sends level, max AP, BP, max BP and the jingle flag. Unlike SetUserData, it
                // carries no current AP value.
                Scene.Control.RunMethod("UserLvUp", iLv, iMaxAp, iBp, iMaxBp, bJingle);
            }

            //! APの全回復処理
            public static void FullRecoveryAp()
            {
                Scene.Control.RunMethod("FullRecoveryAp");
            }

            //! ログインボーナスの再開
            public static void ReStartLoginBonus()
            {
                Scene.Control.RunMethod("ReStartLoginBonus");
            }

            //! ミッションの再開
            public static void ReStartMission()
            {
                Scene.Control.RunMethod("ReStartMission");
            }

            //! ワイプ消失ボタンを無効にする
            public static void DisableWipe()
            {
                Scene.Control.RunMethod("DisableWipe");
            }

            //! 停止
            public static void StopBGM()
            {
                // Unlike the rest of the class, the BGM wrappers call AppSystem.Control directly
                // rather than going through the scene.
                AppSystem.Control.StopBGM();
            }

            //! 停止
            public static void StopBGM(float fStopTime)
            {
                // The overload passes a stop time through.
                AppSystem.Control.StopBGM(fStopTime);
            }

            //! 再開
            public static void PlayBGM()
            {
                AppSystem.Control.PlayBGM();
            }

            //! 再生中か
            public static bool IsPlayBGM()
            {
                // Returns AppSystem's result directly, with no cast.
                return AppSystem.Control.IsPlayBGM();
            }

            //! ホーム画面説明
            public static void TutorialHome(System.Action closeCallback)
            {
                // Takes the same System.Action close callback as MenuTutorial.SetHome. The
                // delegate is only passed along as an argument and is not invoked here.
                Scene.Control.RunMethod("TutorialHome", closeCallback);
            }

            //! クエスト画面説明
            public static void TutorialQuest(System.Action closeCallback)
            {
                // The Tutorial wrappers from here on follow MenuTutorial's public methods one for
                // one, by name and signature.
                Scene.Control.RunMethod("TutorialQuest", closeCallback);
            }

            //! クエスト確認画面説明
            public static void TutorialQuestConfirm(System.Action closeCallback)
            {
                Scene.Control.RunMethod("TutorialQuestConfirm", closeCallback);
            }

            //! クエスト結果画面説明
            public static void TutorialQuestResult(System.Action closeCallback)
            {
                Scene.Control.RunMethod("TutorialQuestResult", closeCallback);
            }

            //! イベント画面説明
            public static void TutorialEvent(System.Action closeCallback)
            {
                Scene.Control.RunMethod("TutorialEvent", closeCallback);
            }

            //! チュートリアルのカテゴリカーソル表示
            public static void TutorialCategoryCursor()
            {
                // The cursor and event-help wrappers take no arguments, matching MenuTutorial's
                // parameterless cursor and help methods.
                Scene.Control.RunMethod("TutorialCategoryCursor");
            }

            //! チュートリアルのクエストカーソル表示
            public static void TutorialQuestCursor00()
            {
                Scene.Control.RunMethod("TutorialQuestCursor00");
            }

            //! チュートリアルのクエストカーソル表示
            public static void TutorialQuestCursor01()
            {
                Scene.Control.RunMethod("TutorialQuestCursor01");
            }

            //! チュートリアルのクエストカーソル表示
            public static void TutorialQuestCursor02()
            {
                Scene.Control.RunMethod("TutorialQuestCursor02");
            }

            //! チュートリアルのクエスト確認カーソル表示
            public static void TutorialQuestConfirmCursor()
            {
                Scene.Control.RunMethod("TutorialQuestConfirmCursor");
            }

            //! チュートリアルのカーソル非表示
            public static void TutorialHideCursor()
            {
                Scene.Control.RunMethod("TutorialHideCursor");
            }

            //! チュートリアルのイベントヘルプ表示
            public static void TutorialShowEventHelp()
            {
                Scene.Control.RunMethod("TutorialShowEventHelp");
            }

            //! チュートリアルのイベントヘルプ非表示
            public static void TutorialHideEventHelp()
            {
                Scene.Control.RunMethod("TutorialHideEventHelp");
            }

            //! メニューのカテゴリボタンを有効にする
            public static void EnableTutorialCategoryButton()
            {
                // Has no matching method on MenuTutorial.
                Scene.Control.RunMethod("EnableTutorialCategoryButton");
            }

            //! 経験値購入画面表示
            public static Task OpenExpPurchase()
            {
                // A reference cast: a null result is returned as null, and a result of any other
                // type throws InvalidCastException.
                return (Task)Scene.Control.RunMethod("OpenExpPurchase");
            }

            //! コイン購入画面表示
            public static Task OpenCoinPurchase()
            {
                // Same cast rule as OpenExpPurchase.
                return (Task)Scene.Control.RunMethod("OpenCoinPurchase");
            }

            //! 魔法石購入メニュー表示
            public static Task OpenMagicStonePurchase()
            {
                // Same cast rule as OpenExpPurchase.
                return (Task)Scene.Control.RunMethod("OpenMagicStonePurchase");
            }

            //! キャラ取得時に必要なデータを引数に取る
            public static void OutputData(OutputBase data)
            {
                // Forwards the OutputBase object unchanged as the single argument.
                Scene.Control.RunMethod("OutputData", data);
            }

            //! クエスト開始時のパーティキャラIDのスタックをクリアする
            public static void ClearComebackData()
            {
                Scene.Control.RunMethod("ClearComebackData");
            }

            //! BGM再生開始
            public static void BGMPlayStart()
            {
                // Sent through the scene, whereas the BGM wrappers above call AppSystem directly.
                Scene.Control.RunMethod("BGMPlayStart");
            }

            //! 強制的にトランジションする
            public static void ForceTransition()
            {
                Scene.Control.RunMethod("ForceTransition");
            }

            //! 強制的にトランジションするか
            public static bool IsForceTransition()
            {
                // Same unboxing rule as IsShowCategory. It pairs by name with ForceTransition.
                return (bool)Scene.Control.RunMethod("IsForceTransition");
            }

            //! スカウトした際の追放キャラリストを更新を行う
            public static void UpdateExpulsionCharaList()
            {
                Scene.Control.RunMethod("UpdateExpulsionCharaList");
            }

            //! 追放履歴からキャラ詳細に移行した際ホームボタンをロックする
            public static void LockHomeMenu()
            {
                // Pairs with UnLockHomeMenu; each sends only its own name.
                Scene.Control.RunMethod("LockHomeMenu");
            }

            //! ロックを解除する
            public static void UnLockHomeMenu()
            {
                Scene.Control.RunMethod("UnLockHomeMenu");
            }

            //! バトル中断ボタン
            public static void CloseChallengeBattle()
            {
                Scene.Control.RunMethod("CloseChallengeBattle");
            }
        }
    }
}
