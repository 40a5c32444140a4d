/*
 * Runs one replacement menu over the current menu as a state machine that advances one step per
 * exec. The current menu is disabled and put to sleep, then a wipe covers it and it is parked off
 * screen. The replacement is prepared, started and wiped in. When the replacement reports IsEnd,
 * the same path runs in reverse and the current menu is woken. SetObj must supply both objects
 * before the first exec. Subclasses can override the virtual wipe and replace hooks.
 */
using UnityEngine;
using App;

namespace App.MyPage
{
	/**
	 * メニュー差し替え
	 */
	public class MenuReplaceTask : Task {
		//! ステップ
		private enum EStep {
			READY,			//!< 準備
			EXIT,			//!< 終了
			WIPE_OUT,		//!< ワイプアウト
			PREPARATION,	//!< 準備
			START_UP,		//!< ワイプ開始
			WIPE_IN,		//!< ワイプイン
			ACTIVE,			//!< 稼働中
			END_WIPE_OUT,	//!< 全体ワイプアウト
			END_WIPE_IN,	//!< 全体ワイプイン
			/// <summary>
			/// Terminal step. IsEnd reports true, and exec does nothing more.
			/// </summary>
			END,
		}

		/** 差し替えオブジェクト */
		private MenuReplaceBaseObj m_ReplaceObj;
		/** 現在のオブジェクト */
		private MenuBaseObj m_CurrentObj;
		/** 一時退避用位置情報 */
		private Vector3 m_vTmpPosition;
		/** ステップ */
		private EStep m_Step;
		
		/** コンストラクタ */
		public MenuReplaceTask( ) { }

		/**
		 * オブジェクトの登録
		 * @param	replaceObj		: 差し替えオブジェクト
		 * @param	currentObj		: 現在のオブジェクト
		 */
		public void SetObj( MenuReplaceBaseObj replaceObj, MenuBaseObj currentObj ) {
			m_ReplaceObj = replaceObj;
			m_CurrentObj = currentObj;
		}

		/** 差し替えオブジェクトの取得 */
		public MenuReplaceBaseObj GetReplaceObj( ) { return ( m_ReplaceObj ); }

		/** ボタンを有効化 */
		public void EnableButton( ) { m_ReplaceObj.EnableButton( ); }
		/** ボタンを無効化 */
		public void DisableButton( ) { m_ReplaceObj.DisableButton( ); }

		/**
		 * アクティブであるか
		 * @retval	true		: アクティブである
		 * @retval	false	: アクティブではない
		 */
		public bool IsActive( ) { return ( m_Step == EStep.ACTIVE ); }
		/**
		 * 終了しているか
		 * @retval	true		: 終了している
		 * @retval	false	: 終了していない
		 */
		public override bool IsEnd( ) { return ( m_Step == EStep.END ); }

		/** タスク */
		protected override void initialize( ) {
			// Starts at READY, so the first exec disables the current menu.
			m_Step = EStep.READY;
		}
		protected override void exec( ) {
			switch( m_Step ) {
			case EStep.READY:
				m_CurrentObj.DisableButton( );
				// Sleeps the current menu before the replacement is readied, so that IsExit can be
				// polled in EXIT.
				m_CurrentObj.SleepTask( );
				m_ReplaceObj.GetReady( );
				m_Step = EStep.EXIT;
				break;
			case EStep.EXIT:
				if( m_CurrentObj.IsExit( ) == false )	break;
				wipeOutFirst( );
				m_Step = EStep.WIPE_OUT;
				break;
			case EStep.WIPE_OUT:
				// Each check returns early while it holds. The step advances only after the first
				// wipe finishes, IsReady is false and no forced transition is pending.
				if( this.isPlayingWipeFirst( ) )		break;
				if( m_ReplaceObj.IsReady( ) )			break;
				if( Control.IsForceTransition( ) )		break;
				m_vTmpPosition = m_CurrentObj.GetGameObject( ).transform.localPosition;
				// Parks the current menu twice the base screen width to the right. For example, a
				// width of 640 puts it at x = 1280. Its position is saved first and restored in
				// END_WIPE_OUT.
				m_CurrentObj.GetGameObject( ).transform.localPosition = new Vector3( AppSystem.Define.ScreenBaseWidth * 2.0f, 0.0f, 0.0f );
				replaceStart( );
				m_ReplaceObj.Preparation( );
				m_Step = EStep.PREPARATION;
				break;
			case EStep.PREPARATION:
				// Waits while the replacement is still loading resources, or while a forced
				// transition is pending.
				if( m_ReplaceObj.IsPreparation( ) ) break;
				if( Control.IsForceTransition( ) )   break;
				m_ReplaceObj.StartUp( );
				m_Step = EStep.START_UP;
				break;
			case EStep.START_UP:
				// Keeps the replacement's buttons off during the wipe-in. They are enabled only
				// once the wipe has finished.
				m_ReplaceObj.DisableButton( );
				wipeInFirst( );
				m_Step = EStep.WIPE_IN;
				break;
			case EStep.WIPE_IN:
				if( this.isPlayingWipeFirst( ) ) break;
				this.disableWipe( );
				m_ReplaceObj.EnableButton( );
				m_ReplaceObj.MenuStart( );
				m_Step = EStep.ACTIVE;
				break;
			case EStep.ACTIVE:
				// Polls the replacement every frame until it reports that it has finished.
				if( m_ReplaceObj.IsEnd( ) == false ) break;
				m_ReplaceObj.DisableButton( );
				wipeOutSecond( );
				m_Step = EStep.END_WIPE_OUT;
				break;
			case EStep.END_WIPE_OUT:
				if( this.isPlayingWipeSecond( ) ) break;
				// Runs behind the full wipe: the replacement is cleaned up and hidden, and the
				// current menu returns to its saved position.
				m_ReplaceObj.CleanUp( );
				m_ReplaceObj.SetActiveGameObject( false );
				m_CurrentObj.GetGameObject( ).transform.localPosition = m_vTmpPosition;
				replaceEnd( );
				wipeInSecond( );
				m_Step = EStep.END_WIPE_IN;
				break;
			case EStep.END_WIPE_IN:
				if( this.isPlayingWipeSecond( ) ) break;
				disableWipe( );
				m_CurrentObj.EnableButton( );
				// Restores input and task updates for the current menu, which were disabled in
				// READY.
				m_CurrentObj.WakeUpTask( );
				m_Step = EStep.END;
				break;
			}
		}

		/** 終了演出 */
		protected virtual void wipeOutFirst( ) { wipeOut( ); }
		/** 終了演出実行中であるか */
		protected virtual bool isPlayingWipeFirst( ) { return ( this.isPlayingWipe( ) ); }
		/** 開始演出 */
		protected virtual void wipeInFirst( ) { wipeIn( ); }
		/** 終了演出 */
		protected virtual void wipeOutSecond( ) { wipeOut( ); }
		/** 終了演出実行中であるか */
		protected virtual bool isPlayingWipeSecond( ) { return ( this.isPlayingWipe( ) ); }
		/** 開始演出 */
		protected virtual void wipeInSecond( ) { wipeIn( ); }

		/** 遷移開始 */
		protected virtual void replaceStart( ) { }
		/** 遷移終了 */
		protected virtual void replaceEnd( ) { }
	}
}
