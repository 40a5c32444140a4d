/*
 * Base for app tasks. It wraps static Control calls for input, resources, messages, sound and
 * network requests, plus WipeControl calls, as protected helpers. It also seals the AppSystem.Task
 * lifecycle, so subclasses override initialize, exec and lateExec instead of init, update and
 * lateUpdate.
 */
using UnityEngine;
using AppSystem;

namespace App
{
	public class Task : AppSystem.Task
	{
		// キー入力が押されたか
		protected bool isPushKey(EInputKey key)
		{
			return Control.IsPushKey(key);
		}

		// キー入力を押しているか
		protected bool isPressKey(EInputKey key)
		{
			return Control.IsPressKey(key);
		}

		// キー入力が離されたか
		protected bool isReleaseKey(EInputKey key)
		{
			return Control.IsReleaseKey(key);
		}

		// リソース取得
		protected Object getResource(ResourceDefine.ECategory category, int iIndex)
		{
			return Control.GetResource(category, iIndex);
		}

		// リソース開放
		protected void releaseResource(ResourceDefine.ECategory category, int iIndex)
		{
			Control.ReleaseResource(category, iIndex);
		}
		
		// ロード中
		protected bool isLoading(ResourceDefine.ECategory category)
		{
			return Control.IsLoading(category);
		}

		// メッセージ取得
		protected string getMessage(int iMessageIndex)
		{
			return Control.GetMessage(iMessageIndex);
		}

		// DBメッセージ取得
		protected string getDBMessage(int iIndex, long lMessageId)
		{
			return Control.GetDBMessage(iIndex, lMessageId);
		}

		// ワイプイン
		protected void wipeIn()
		{
			// The wipe helpers go through WipeControl, so its instance must be set before a task
			// calls any of them.
			WipeControl.PanelWipeIn();
		}

		// ワイプアウト
		protected void wipeOut()
		{
			WipeControl.PanelWipeOut();
		}

		// ワイプ中
		protected bool isPlayingWipe()
		{
			return WipeControl.IsPlaying();
		}

		// バンナーワイプ無効
		protected void disableWipe()
		{
			WipeControl.PanelDisable();
		}

		// SE再生
		protected void playSE(int iId, float fVolume = 1.0f, System.Action playEndCallback = null)
		{
			// Plays with no parent object; the volume defaults to 1.0 and the end callback to
			// none.
			Control.PlaySE(iId, null, playEndCallback, fVolume);
		}

		// ジングル再生
		protected int playJingle(int iId, System.Action playEndCallback = null)
		{
			return Control.PlayJingle(iId, playEndCallback);
		}

		// ジングル削除
		protected void deleteJingle(int iKey)
		{
			Control.DeleteJingle(iKey);
		}

		// ボイス再生
		protected int playVoice(AudioClip audioClip, System.Action playEndCallback = null)
		{
			// Returns the key to pass to deleteVoice for this playback.
			return Control.PlayVoice(audioClip, playEndCallback);
		}

		// ボイス再生
		protected void playVoice(int iId, System.Action playEndCallback = null)
		{
			Control.PlayVoice(iId, playEndCallback);
		}

		// ボイス削除
		protected void deleteVoice(int iKey)
		{
			Control.DeleteVoice(iKey);
		}

		// リクエスト送信
		protected T requestNetwork<T>(T obj) where T : App.Network.Obj
		{
			return Control.RequestNetwork<T>(obj);
		}

		#region AppSystem.Task
		// 初期化
		protected sealed override void init()
		{
			// init, update and lateUpdate are sealed, so each subclass hook runs in the matching
			// engine phase and cannot be bypassed by an override.
			initialize();
		}
		// 実行
		protected sealed override void update()
		{
			exec();
		}
		// 実行後
		protected sealed override void lateUpdate()
		{
			lateExec();
		}
		// 初期化
		protected virtual void initialize()
		{
		}
		// 実行
		protected virtual void exec()
		{
		}
		// 実行後
		protected virtual void lateExec()
		{
		}
		#endregion // AppSystem.Task
	}
}
