/*
 * Runs one battle scene: it builds the UI, the scrolling background and an optional tutorial, then
 * loads the characters and spends stamina/items over the network before play starts. A step
 * machine checked every late update watches the characters for game over, clear or resign, waits
 * for the end to be confirmed and the UI to finish, then hands the result to Control. Private
 * methods without callers here are thin forwarders that pass requests to the UI, background or
 * character objects. The nested Chara class runs the player and enemy sides, skill cut-ins and
 * effects, and Effect spawns one short-lived task per visual effect.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace App.Game
{
	/// <summary>
	/// ゲームメニュー.
	/// メニューの確定結果で行う制御を記述
	/// </summary>
	public partial class Menu : MenuObj
	{
		/// <summary>
		/// Steps of initCoroutine, in order: WAIT00 waits for the UI and creates Chara, WAIT01
		/// waits for Chara, WAIT02 waits for the network request, END stops the coroutine.
		/// </summary>
		private enum EInitStep
		{
			WAIT00,
			WAIT01,
			WAIT02,
			END,
		}

		/// <summary>
		/// Main steps run by lateExec; END and COMEBACK have no case there, so lateExec does
		/// nothing while the menu is in either of them.
		/// </summary>
		private enum EStep
		{
			ACTIVE,
			WAIT,
			CLEAR,
			GAMEOVER,
			RESIGN,
			END,
			COMEBACK,
		}

		// 終了確認表示時間.
		private const float c_m_fWait = 0.5f;

		// 遠景スピード変化.
		private const float c_m_fBGAcceleration = 2f;

		// UI
		private UI				m_UI;

		// 遠景
		private BG				m_BG;

		// チュートリアル
		private Tutorial		m_Tutorial;

		// キャラクター.
		private Chara			m_Chara;

		// メインステップ
		private EStep			m_Step;

		// 終了確認表示時間カウント.
		private float			m_fWait;

		// 初期化ステップ.
		private EInitStep		m_InitStep;

		// ネットワーク通信.
		private App.Network.Obj		m_NetworkObj;

		// メニュー名取得
		protected override string getObjName()
		{
			return "Menu";
		}

		// 初期化.
		protected override void initialize()
		{
			// 制御用インスタンスセット.
			Control.SetInstance( this );

			// UI作成.
			// UIのインスタンスのみここで生成しておかないと他の処理からアクセスできなくなる
			m_UI = this.addMenu< UI >( new UI() );

			// 遠景追加.
			m_BG = this.addMenu< BG >( new BG() );

			// チュートリアル追加.
			if( ((Data)App.Data.GetSceneTemporaryData()).IsTutorial() )
			{
				// Only created for tutorial play; openTutorialWindow checks this field for null,
				// so it can be called in any mode.
				m_Tutorial = this.addMenu< Tutorial >( new Tutorial() );
			}

			// 初期化ステップ設定.
			m_InitStep = EInitStep.WAIT00;

			// Chara is not created here but inside initCoroutine, after the UI is prepared,
			// because Chara needs the UI's anchor positions.
			setCoroutine( initCoroutine() );
		}

		// 起動.
		protected override void startUp()
		{
			// 復帰チェック
			if( ((Data)App.Data.GetSceneTemporaryData()).IsComeback() )
			{
				// 復帰データ反映
				reflectComebackData();
			}

			// メニュー開始.
			m_Step = EStep.ACTIVE;
		}

		// 更新.
		protected override void exec()
		{
		}

		// 遅延更新.
		protected override void lateExec()
		{
			// ACTIVE waits for an end condition, WAIT gives a 0.5 second pause and then confirms
			// it, and CLEAR or GAMEOVER wait for the UI result display before handing off to
			// Control.
			switch( m_Step )
			{
			case EStep.ACTIVE:	// アクティブ.
				// Game over is tested before clear, so a frame where both hold counts as game
				// over; both paths go to the same WAIT step and are told apart again there by the
				// "Fix" checks.
				if( m_Chara.IsGameOver() )
				{
					// 待機
					m_fWait = c_m_fWait;

					// メニュー非表示.
					m_UI.Idle();

					// m_UI.Idle() disables the menu UI during the pause; WAIT later accepts either
					// an idle or an active UI.
					m_Step = EStep.WAIT;
				}
				else if( m_Chara.IsClear() )
				{
					// 待機
					m_fWait = c_m_fWait;

					// メニュー非表示.
					m_UI.Idle();

					m_Step = EStep.WAIT;
				}
				else if( m_UI.Resign() )
				{
					// 諦める.
					App.Game.Control.Resign();
					// Resigning reports Resign and then GameOver straight away, skipping WAIT and
					// GAMEOVER, so no result display is waited for.
					App.Game.Control.GameOver();

					// END has no case, so from here lateExec does nothing for the rest of the
					// scene.
					m_Step = EStep.END;

					// 復帰に必要なデータを削除
					App.Game.Control.ClearComebackData();
				}
				break;

			case EStep.WAIT:	// 待機
				// Example: m_fWait starts at 0.5; at 60 fps each frame subtracts about 0.0167, so
				// the checks below start after roughly 30 frames.
				m_fWait -= Time.deltaTime;
				if( m_fWait > 0f ){ break; }

 				// Continues only when the UI is idle or active; any other UI state keeps the menu
 				// in WAIT and checks again next frame.
 				if( !m_UI.IsIdle() &&
					!m_UI.IsActive() )
				{
					break;
				}

				// If neither confirmed check holds yet, the step stays WAIT and both are tested
				// again each frame until one does.
				if( m_Chara.IsFixGameOver() )
				{
					// GemeSet moves Chara out of its NORMAL step, so all four of Chara's end
					// checks return false from now on and this branch cannot fire twice.
					m_Chara.GemeSet();
					Control.StopBGM();
					m_UI.GameOver();

					m_Step = EStep.GAMEOVER;

					// 復帰に必要なデータを削除
					App.Game.Control.ClearComebackData();
				}
				else if( m_Chara.IsFixClear() )
				{
					m_Chara.GemeSet();
					Control.StopBGM();
					m_Chara.PlayClearAnimation();
					m_UI.Clear();

					// Clear keeps the comeback data and rewrites it from the current character
					// state, while game over above deletes it.
					m_Step = EStep.CLEAR;

					// 復帰に必要なデータを書き込む
					writeComebackData();
				}
				// A clear sets the step after the data write is requested; a game over clears
				// comeback data after setting its step.
				break;

			case EStep.CLEAR:	// クリアー.
				// Waits while the UI result display is still playing, so Control.Clear runs only
				// after it finishes.
				if( m_UI.IsPlaying() ){ break; }

				App.Game.Control.Clear();
				m_Step = EStep.END;
				break;

			case EStep.GAMEOVER:	// ゲームオーバー.
				if( m_UI.IsPlaying() ){ break; }

				App.Game.Control.GameOver();
				m_Step = EStep.END;
				break;
			}
		}

		// 準備中チェック.
		protected override bool isReady()
		{
			// Returns true while initialization is still running and false once initCoroutine
			// reaches END, so true means "still preparing" and not "ready".
			return	( ( m_InitStep	==	EInitStep.END ) ? false : true );
		}

		// 破棄.
		protected override void onDestroy()
		{
			// 制御用インスタンス破棄.
			Control.SetInstance( null );
		}

		// 初期化コルーチン.
		private IEnumerator initCoroutine()
		{
			// Runs one step per frame; the break after the switch leaves the loop once m_InitStep
			// is END.
			while( true )
			{
				switch( m_InitStep )
				{
				case EInitStep.WAIT00:
					// The UI's IsReady follows the same meaning as this class's isReady: true
					// means still preparing, so this step waits while it returns true.
					if( m_UI.IsReady() ){ break; }
					// The step is moved on before Chara is created, so Chara is created only once
					// even though this code runs inside a loop.
					m_InitStep = EInitStep.WAIT01;

					// キャラクター追加.
					m_Chara = this.addMenu<Chara>( new Chara() );

					// プレイヤー表示位置設定.
					m_Chara.SetPlayerPosition( m_UI.GetPlayerPosition() );
					// サブ用プレイヤー表示位置設定.
					m_Chara.SetSubstitutePlayerPosition( m_UI.GetSubstitutePlayerPosition() );
					// キャラボード枠表示位置設定.
					m_Chara.SetCharaBoardFramePosition( m_UI.GetCharaBoardFramePosition() );
					// 敵表示位置設定.
					m_Chara.SetEnemyPosition( m_UI.GetEnemyPosition() );
					// コイン加算位置設定.
					m_Chara.SetCoinPosition( m_UI.GetCoinPosition() );
					// ハート位置設定.
					m_Chara.SetHeartPosition( m_UI.GetHeartPosition() );

					break;

				// キャラクターの準備待ち
				case EInitStep.WAIT01:
					// Waits while Chara is still preparing; m_Chara was assigned in WAIT00, so it
					// is not null here.
					if( m_Chara.IsReady() ){ break; }

					// 画面表示に必要な情報を記録
					App.Game.Control.OutputData(((Data)App.Data.GetSceneTemporaryData()).GetComebackData());

					// 復帰データならここで終了
					if(((Data)App.Data.GetSceneTemporaryData()).GetComebackData().Start)
					{
						// A Start flag that is already true means the stamina and items were
						// already spent for this play, so the network request is skipped.
						m_InitStep = EInitStep.END;
					}
					else
					{
						// スタミナ消費アイテム消費手続きを行う
						App.Game.Network.ReqUseAPAndItem request = new App.Game.Network.ReqUseAPAndItem();
						// The request handle is kept in m_NetworkObj so WAIT02 can poll it each
						// frame until it ends.
						m_NetworkObj = requestNetwork<App.Game.Network.ReqUseAPAndItem>( request );

						m_InitStep = EInitStep.WAIT02;
					}
					break;

				// スタミナ消費アイテム手続き完了待ち
				case EInitStep.WAIT02:
					// Waits until the request ends; nothing here tells success from failure, and
					// the step moves on either way.
					if(!m_NetworkObj.IsEnd())
					{
						break;
					}

					// 復帰時に必要なデータを記録
					((Data)App.Data.GetSceneTemporaryData()).GetComebackData().Start = true;
					
					// 画面表示に必要な情報を記録
					App.Game.Control.OutputData(((Data)App.Data.GetSceneTemporaryData()).GetComebackData());
						
					// Start is set before OutputData, so the recorded data already marks the play
					// as started and a later resume from it skips the request in WAIT01.
					m_InitStep = EInitStep.END;

					break;
				}

				// Stops at END without yielding, so initialization ends on the same frame as the
				// last step.
				if( m_InitStep == EInitStep.END ){ break; }
				yield return null;
			}
		}

		// -------- Control用のメソッド -------- //
		// 再開.
		private void play()
		{
			m_Chara.Play();
		}

		// 停止.
		private void pause()
		{
			m_Chara.Pause();
		}

		// コンボカウントアップ.
		private void countUpCombo()
		{
			m_UI.CountUpCombo();
		}

		// コンボカウントクリア.
		private void clearCombo()
		{
			m_UI.ClearCombo();
		}

		// コンボ数取得.
		private int getComboCount()
		{
			return m_UI.GetComboCount();
		}

		// 特別コイン所持率取得.
		private float specialCoinRate()
		{
			return m_UI.SpecialCoinRate();
		}

		// スキルで獲得した素材をテキスト追加.
		private void addSkillText( int iSkill )
		{
			m_UI.AddSkillText( iSkill );
		}

		// コインアップ演出.
		private void coinUpEffect()
		{
			m_UI.CoinUpEffect();
		}
		
		// コインアップ演出停止.
		private void clearCoinUpEffect()
		{
			m_UI.ClearCoinUpEffect();
		}

		// 時計.
		private IClock showClock()
		{
			return m_UI.ShowClock();
		}

		// ポップアップ表示.
		private void popup( string str, Color color, Vector3 vWorldPosition, Vector3 vSize )
		{
			m_UI.Popup( str, color, vWorldPosition, vSize );
		}

		// UI有効化.
		private void enableUI()
		{
			m_UI.Active();
		}

		// UI無効化.
		private void disableUI()
		{
			m_UI.Idle();
		}


		// 遠景アニメーション制御.
		private void bgStop( bool bFlag )
		{
			m_BG.AnimationStop( bFlag );
		}

		// 復帰演出.
		private void comeBack()
		{
			// UI有効化
			m_UI.Active();

			// comeBackComplete is given to Chara as the callback, and it is the only code here
			// that returns the menu from COMEBACK to ACTIVE.
			m_Chara.Comeback( comeBackComplete );

			// COMEBACK has no lateExec case, so no game over, clear or resign is checked until the
			// comeback finishes.
			m_Step = EStep.COMEBACK;
		}

		// 復帰演出完了.
		private void comeBackComplete()
		{
			// 復帰に必要なデータを書き込む
			writeComebackData();

			// Comeback data is rewritten first, so the stored state matches the resumed play
			// before end checks start again.
			m_Step = EStep.ACTIVE;
		}

		// ボス開放.
		private void adventBoss()
		{
			// 遠景アニメーションを減速させ、色を変更
			setCoroutine( adventBossCoroutine() );

			// ボスBGMへ
			App.Game.Control.ChangeBossBGM();
		}

		private IEnumerator adventBossCoroutine()
		{
			// Slows the background at 2 speed units per second down to 0, reverses it, then speeds
			// it up to 5; example: from speed 1 it takes 0.5 s to stop and 2.5 s to reach 5.
			float fSpeed = m_BG.GetAnimationSpeed();
			float fMaxSpeed = 5f;

			// If the starting speed is already 0 or less, this loop is skipped and the direction
			// flips at once.
			while( fSpeed > 0f )
			{
				fSpeed -= c_m_fBGAcceleration * Time.deltaTime;
				if( fSpeed < 0f ){ fSpeed = 0f; }

				m_BG.SetAnimationSpeed( fSpeed );
				yield return null;
			}

			// 再生を逆転
			m_BG.SetAnimationPlayDirectionReverse();
			
			// The speed is clamped to fMaxSpeed on the last frame, so the final speed set is
			// exactly 5 and not a little above it.
			while( fSpeed < fMaxSpeed )
			{
				fSpeed += c_m_fBGAcceleration * Time.deltaTime;
				if( fSpeed > fMaxSpeed ){ fSpeed = fMaxSpeed; }

				m_BG.SetAnimationSpeed( fSpeed );
				yield return null;
			}
		}

		// ボス撤退.
		private void retreatBoss( Action callback )
		{
			// 遠景アニメーションを減速させ、色を変更
			setCoroutine( retreatBossCoroutine( callback ) );
		}

		// チュートリアルウィンドウ開く.
		private void openTutorialWindow( int iNo )
		{
			if( m_Tutorial == null ){ return; }

			m_Tutorial.OpenWindow( iNo );
		}

		private IEnumerator retreatBossCoroutine( Action callback )
		{
			// Same two-stage ramp as adventBossCoroutine but back to forward play with a top speed
			// of 1; example: from speed 5 it takes 2.5 s to stop and 0.5 s to reach 1.
			float fSpeed = m_BG.GetAnimationSpeed();
			float fMaxSpeed = 1f;

			while( fSpeed > 0f )
			{
				fSpeed -= c_m_fBGAcceleration * Time.deltaTime;
				if( fSpeed < 0f ){ fSpeed = 0f; }

				m_BG.SetAnimationSpeed( fSpeed );
				yield return null;
			}

			// 再生を元に戻す
			m_BG.SetAnimationPlayDirectionForward();

			while( fSpeed < fMaxSpeed )
			{
				fSpeed += c_m_fBGAcceleration * Time.deltaTime;
				if( fSpeed > fMaxSpeed ){ fSpeed = fMaxSpeed; }

				m_BG.SetAnimationSpeed( fSpeed );
				yield return null;
			}
			
			// The callback runs only after the background has reached its final speed, and not at
			// all if the coroutine is stopped before that.
			callback();	// 戻すの完了
		}
		
		// -------- 内部で使うメソッド -------- //
		// 復帰データを書き込み
		private void writeComebackData()
		{
			// The same ComebackData object from the scene's temporary data is filled in by Chara
			// and then passed to OutputData.
			ComebackData data = ((Data)App.Data.GetSceneTemporaryData()).GetComebackData();

			//  復帰データ作成依頼
			m_Chara.SetComebackData( data );

			// 画面表示に必要な情報を記録
			App.Game.Control.OutputData( data );
		}
		
		// 復帰データを反映
		private void reflectComebackData()
		{
			// Called from startUp only when the scene is a comeback, and it uses m_Chara, which
			// initCoroutine assigns.
			ComebackData data = ((Data)App.Data.GetSceneTemporaryData()).GetComebackData();

			// キャラクターへ復帰反映依頼
			m_Chara.ReflectComebackData( data );
		}
		
		// 全体攻撃.
		private void comboAttack()
		{
			m_Chara.ComboAttack();
		}

		// 左矢印タップ.
		private bool isTapLeftArrow()
		{
			return m_UI.IsTapLeftArrow();
		}

		// 右矢印タップ.
		private bool isTapRightArrow()
		{
			return m_UI.IsTapRightArrow();
		}

		// ----------------------------------------------------------------
		// 遠景
		public class BG : MenuObj
		{
			// タスク
			private Task m_Task;

			// アニメーション停止.
			public void AnimationStop( bool bFlag )
			{
				// true pauses the background animation and false resumes it.
				if( bFlag )
				{
					m_Task.Pause();
				}
				else
				{
					m_Task.Play();
				}
			}

			// アニメーション速度取得
			public float GetAnimationSpeed()
			{
				return m_Task.GetAnimationSpeed();
			}
			
			// アニメーション速度設定
			public void SetAnimationSpeed( float fSpeed )
			{
				m_Task.SetAnimationSpeed( fSpeed );
			}
			
			// アニメーション再生を正順
			public void SetAnimationPlayDirectionForward()
			{
				m_Task.SetAnimationPlayDirectionForward();
			}
			
			// アニメーション再生を逆転
			public void SetAnimationPlayDirectionReverse()
			{
				m_Task.SetAnimationPlayDirectionReverse();
			}

			// メニュー名取得
			protected override string getObjName()
			{
				return "BG";
			}

			// タスク追加
			protected override void awake()
			{
				// メイン部分作成.
				m_Task = this.addMenuTask<Task>( new Task() );	
			}

			// ----------------------------------------------------------------
			// タスク
			private class Task : SsSpriteBaseTask
			{
				// 再生.
				public void Play()
				{
					play();
				}

				// 停止.
				public void Pause()
				{
					pause();
				}
				
				// アニメーション速度取得
				public float GetAnimationSpeed()
				{
					return getSpeed();
				}
				
				// アニメーション速度設定
				public void SetAnimationSpeed( float fSpeed )
				{
					setSpeed( fSpeed );
				}
				
				// アニメーション再生を正順
				public void SetAnimationPlayDirectionForward()
				{
					// The current frame is saved and set again after the direction change, so the
					// background carries on from the same frame in the new direction.
					float fFrame = getFrame();
					setPlayDirectionForward();
					setFrame( fFrame );
				}
				
				// アニメーション再生を逆転
				public void SetAnimationPlayDirectionReverse()
				{
					float fFrame = getFrame();
					setPlayDirectionReverse();
					setFrame( fFrame );
				}
				
				// 初期化.
				protected override void initialize()
				{
					// 位置設定
					// 一番奥表示
					setFarLayer();
				}
				
				// ロードデータのカテゴリー
				protected override ResourceDefine.ECategory getLoadDataCategory()
				{
					return ResourceDefine.ECategory.STAGE;
				}
			
				// ロードデータのインデックス
				protected override int getLoadDataIndex()
				{
					// The background index is the scene data's bg_id after conversion by
					// Utility.NetworkIdToAppId; example: a converted id of 3 gives index 3, since
					// the base offset is 0.
					int iPlace	= Utility.NetworkIdToAppId( ((Data)App.Data.GetSceneTemporaryData()).GetData().bg_id );

					int iIndex = 0 + iPlace;

					return iIndex;
				}
			}
		}

		// ----------------------------------------------------------------
		// キャラクター管理
		private partial class Chara : MenuObj
		{
			// プレイヤー管理
			private PlayerChief		m_PlayerChief;
			// 敵管理
			private EnemyChief		m_EnemyChief;
			// 演出制御
			private Effect			m_Effect;
			// アイテム制御
			private Item			m_Item;

			// ステップ.
			private EStep			m_Step;

			// スキルカットイン
			private CutinTask		m_CutinTask;

			// コイン目標位置.
			private Vector3			m_vCoinTarget;

			// ハート用.
			private GameObject		m_HeartPosition;

			// 演出タスク.
			private IntroductionTask	m_IntroTask;

			// 演出開始までの時間.
			private float			m_fIntroductionTime;

			// クリティカル表示.
			private static readonly SCriticalData[] s_m_aCriticalData = new SCriticalData[]
			{
				// NONE
				new SCriticalData( Define.EAttribute.NONE, Define.EAttribute.NONE ),

				// WIND
				new SCriticalData( Define.EAttribute.WIND, Define.EAttribute.WATER ),
				// FIRE
				new SCriticalData( Define.EAttribute.FIRE, Define.EAttribute.WIND ),
				// WATER
				new SCriticalData( Define.EAttribute.WATER, Define.EAttribute.FIRE ),
				// DARK
				new SCriticalData( Define.EAttribute.DARK, Define.EAttribute.DARK ),
				// HOLY
				new SCriticalData( Define.EAttribute.HOLY, Define.EAttribute.HOLY ),
			};

			// プレイヤー表示位置設定.
			public void SetPlayerPosition( GameObject[] aPosition )
			{
				m_PlayerChief.SetPosition( aPosition );
			}

			// サブ用プレイヤー表示位置設定.
			public void SetSubstitutePlayerPosition( GameObject position )
			{
				m_PlayerChief.SetSubstitutePosition( position );
			}
			
			// キャラボード枠表示位置設定.
			public void SetCharaBoardFramePosition( GameObject position )
			{
				m_PlayerChief.SetCharaBoardFramePosition( position );
			}

			// 敵表示位置設定.
			public void SetEnemyPosition( GameObject[] aPosition )
			{
				m_EnemyChief.SetPosition( aPosition );
			}
			
			// コイン表示位置設定.
			public void SetCoinPosition( Vector3 vPosition )
			{
				m_vCoinTarget = vPosition;
			}

			// ハート用.
			public void SetHeartPosition( GameObject position )
			{
				m_HeartPosition = position;
			}


			// -------- Control用のメソッド -------- //
			// クリア判定.
			public bool IsClear()
			{
				// Every end check returns false outside NORMAL, during the intro, a skill cut-in
				// or after GemeSet.
				if( m_Step != EStep.NORMAL ){ return false; }
				return m_EnemyChief.IsDefeat();
			}
			// 確定クリア判定.
			public bool IsFixClear()
			{
				if( m_Step != EStep.NORMAL ){ return false; }

				// Confirmed clear needs the enemies to have fainted while the player side is not
				// defeated, so a frame where both sides fall goes to game over.
				if( m_PlayerChief.IsDefeat() ){ return false; }

				return m_EnemyChief.IsFaint();
			}

			// ゲームオーバー判定.
			public bool IsGameOver()
			{
				if( m_Step != EStep.NORMAL ){ return false; }
				return m_PlayerChief.IsDefeat();
			}
			// 確定ゲームオーバー判定.
			public bool IsFixGameOver()
			{
				if( m_Step != EStep.NORMAL ){ return false; }
				return m_PlayerChief.IsFaint();
			}

			// ゲームセット.
			public void GemeSet()
			{
				m_PlayerChief.GemeSet();
				// Leaving NORMAL here turns off IsClear, IsFixClear, IsGameOver and IsFixGameOver,
				// and stops new skill checks in lateExec.
				m_Step = EStep.GAME_SET;
			}

			// 復帰.
			public void Comeback( Action callback )
			{
				// The callback is passed on before the restart, and the step goes back to NORMAL
				// at once, so end checks run again while the comeback plays.
				m_PlayerChief.Comeback( callback );
				m_PlayerChief.ComebackReStart();

				m_Step = EStep.NORMAL;
			}

			// クリア演出.
			public void PlayClearAnimation()
			{
				m_PlayerChief.PlayClearAnimation();
			}

			// 再開.
			public void Play()
			{
				m_PlayerChief.Play();
			}
			
			// 停止.
			public void Pause()
			{
				m_PlayerChief.Pause();
			}

			// 復帰データ作成依頼.
			public void SetComebackData( ComebackData data )
			{
				// プレイヤー製造依頼
				m_PlayerChief.SetComebackData( data.GetPlayerData() );

				// 敵製造依頼
				m_EnemyChief.SetComebackData( data.GetEnemyData() );
			}

			// 復帰データを反映
			public void ReflectComebackData( ComebackData data )
			{
				// プレイヤー製造依頼
				m_PlayerChief.ReflectComebackData( data.GetPlayerData() );

				// 敵製造依頼
				m_EnemyChief.ReflectComebackData( data.GetEnemyData() );
				
				// ハート作成
				List<int> rescueCharaList = data.GetPlayData().GetRescueCharaList();
				// One heart is dropped per entry in the rescue list, using that entry's grade; an
				// empty list drops none; m_HeartPosition has to be set by SetHeartPosition first.
				foreach( int iGrade in rescueCharaList )
				{
					m_Item.DropHeart( m_HeartPosition, iGrade );
				}
			}

			// 全体攻撃.
			public void ComboAttack()
			{
				m_PlayerChief.ComboAttack();
			}

			// -------- -------- //
			// メニュー名取得
			protected override string getObjName()
			{
				return "Chara";
			}

			// 初期化.
			protected override void awake()
			{
				// 制御用インスタンスセット.
				Control.SetInstance( this );

				// プレイヤー生成.
				m_PlayerChief = new PlayerChief();
				// The chief is kept in a field and also added as a child menu, so it can be called
				// directly and is still updated as a child.
				this.addMenu<PlayerChief>( m_PlayerChief );

				// 敵生成.
				m_EnemyChief = new EnemyChief();
				this.addMenu<EnemyChief>( m_EnemyChief );

				// 敵とプレイヤーが戦いあう相手を指定
				m_PlayerChief.SetOpponent(m_EnemyChief);
				// Each side is linked to the other after both exist, so neither link is made
				// before its target is created.
				m_EnemyChief.SetOpponent(m_PlayerChief);

				// 演出制御部分作成.
				m_Effect = this.addMenu< Effect >( new Effect() );

				// アイテム制御部分作成.
				m_Item = this.addMenu< Item >( new Item() );

				// 演出開始までの時間設定
				m_fIntroductionTime = 1f;

				// 初期ステップ設定.
				m_Step = EStep.INTRODUCTION_WAIT;
			}

			// 起動.
			protected override void startUp()
			{
				// UI無効化.
				Menu.Control.DisableUI();
			}

			// 更新.
			protected override void lateExec()
			{
				// Moves from a 1 second wait to the intro (or straight to play), then NORMAL; a
				// skill goes through SKILL_WAIT and SKILL and back to NORMAL.
				switch( m_Step )
				{
				case EStep.INTRODUCTION_WAIT:	// 演出開始待ち
					// Example: m_fIntroductionTime starts at 1, so the intro check runs after
					// about one second; comeback and tutorial play skip IntroductionTask and start
					// both sides at once.
					m_fIntroductionTime -= Time.deltaTime;
					
					// 時間が来たら演出スキップチェック
					if( m_fIntroductionTime <= 0f )
					{
						// 復帰か、チュートリアルが演出をスキップ
						if( ((Data)App.Data.GetSceneTemporaryData()).IsComeback() ||
							((Data)App.Data.GetSceneTemporaryData()).IsTutorial() )
						{
							// 再開
							m_PlayerChief.Start();
							m_EnemyChief.Start();

							// UI有効化.
							Menu.Control.EnableUI();

							m_Step = EStep.NORMAL;
						}
						else
						{
							// 演出タスク起動
							m_IntroTask = this.addMenuTask<IntroductionTask>( new IntroductionTask(loadResource) );
							// NORMAL is reached only after this task reports IsEnd.
							m_Step = EStep.INTRODUCTION;
						}
					}
					break;

				case EStep.INTRODUCTION:	// 演出
					// Both sides start and the UI is enabled in the same order as in the skip
					// branch above.
					if( !m_IntroTask.IsEnd() ){ break; }

					// 再開
					m_PlayerChief.Start();
					m_EnemyChief.Start();

					// UI有効化.
					Menu.Control.EnableUI();

					m_Step = EStep.NORMAL;

					break;

				case EStep.NORMAL:	// 通常処理.

					//スキル発動チェック
					if( m_PlayerChief.IsInvocationSkill() )
					{
						// invocationSkill switches the step to SKILL_WAIT, so only one skill is
						// handled until its cut-in ends.
						invocationSkill( m_PlayerChief.GetInvocationSkillCharaId() );
					}
					break;

				case EStep.SKILL_WAIT:	// スキル発動演出待ち.
					// Waits while IsReadySkill returns true, the same "still preparing" meaning as
					// the menu's isReady.
					if( m_PlayerChief.IsReadySkill() ){ break; }
					
					// カットイン起動.
					m_CutinTask = this.addMenuTask< CutinTask >( new CutinTask( m_PlayerChief.GetInvocationSkillCharaId(), loadResource ) );

					m_Step = EStep.SKILL;

					break;

				case EStep.SKILL:	// スキル発動演出
					// Reverses invocationSkill: time restarts, the UI is enabled and the screen
					// fades back in, then the skill takes effect and is closed.
					if( !m_CutinTask.IsEnd() ){ break; }

					// 時間再開
					Menu.Control.TimeStart();

					// UI有効化.
					Menu.Control.EnableUI();

					// フェードイン(カットインから見れるように)
					App.Control.FadeIn( Color.black, 0.2f );

					// スキル発動.
					m_PlayerChief.InvocationSkill();
					// InvocationSkill runs before EndSkill, so the effect is applied before the
					// skill state is cleared.
					m_PlayerChief.EndSkill();

					m_Step = EStep.NORMAL;
					break;
				}
			}

			// 破棄.
			protected override void onDestroy()
			{
				// 制御用インスタンス破棄.
				Control.SetInstance( null );
			}

			// 演出実行処理.
			private void normalShot( Unit attacker, SShotData data, List<Member> targetList, bool bPenetrate )
			{
				// 発射位置
				Vector3 vStart = attacker.GetWorldPosition();

				// 目標位置
				Vector3 vLast = targetList[0].GetUnit().GetWorldPosition();

				// Y軸が移動しているか判定で弾の向きを決める
				float fY = vLast.y - vStart.y;
				// Only the first target sets the direction, and a Y difference of exactly 0 counts
				// as upward; an empty targetList throws at targetList[0].
				float fDirection = ( fY < 0 ) ? -1f : 1f;

				// Example: attacker at y=100 and target at y=-200 give fY=-300 and direction -1,
				// so the shot starts 150 units below the attacker and moves at (0, -fSpeed).
				m_Effect.NormalShot( attacker, worldToLocalPosition( vStart ) + new Vector3(0f,150f * fDirection, 0f), data, new Vector2( 0f, data.fSpeed * fDirection ), targetList, bPenetrate );
			}

			// 近接.
			private void melee(  Unit attacker, SShotData data, List<Member> targetList )
			{
				// 発射位置
				Vector3 vStart = attacker.GetWorldPosition();

				// 目標位置
				Vector3 vLast = targetList[0].GetUnit().GetWorldPosition();

				// Y軸が移動しているか判定で弾の向きを決める
				float fY = vLast.y - vStart.y;
				float fDirection = ( fY < 0 ) ? -1f : 1f;
				
				// Same direction rule as normalShot, but the effect starts at the attacker's own
				// position with no 150 unit offset.
				m_Effect.Melee( attacker, worldToLocalPosition( vStart ), data, new Vector2( 0f, data.fSpeed * fDirection ), targetList );
			}

			// 発射.
			private void shot( Unit attacker, SShotData data, Vector3 vWorldPosition, float fWaitTime, Action<int, SShotData> hitCallback, int iLineNo )
			{
				m_Effect.Shot( attacker, data, worldToLocalPosition( vWorldPosition ), fWaitTime, hitCallback, iLineNo );
			}

			// 爆発.
			private void explosion( Unit attacker, Vector3 vWorldPosition, Member target, bool bCritical )
			{
				// 爆発エフェクト.
				if( bCritical )
				{
					// Only the hit effect differs for a critical; the damage below is the same
					// call either way.
					criticalHitEffect( vWorldPosition );
				}
				else
				{
					normalHitEffect( vWorldPosition );
				}

				// ダメージ.
				target.SetDamageCallback( attacker, attacker.GetAtk(), attacker.GetAttribute(), 0f );
			}

			// 全体攻撃時エフェクト.
			private MenuObj.SsaListBaseTask allAttackEffect( Define.EAttribute attribute, bool bUpdateFrame )
			{
				return m_Effect.AllAttackEffect( attribute, bUpdateFrame );
			}

			// 攻撃当たり(通常).
			private void normalHitEffect( Vector3 vWorldPosition )
			{
				m_Effect.NormalHitEffect( worldToLocalPosition( vWorldPosition ) );
			}

			// 攻撃当たり(クリティカル).
			private void criticalHitEffect( Vector3 vWorldPosition )
			{
				m_Effect.CriticalHitEffect( worldToLocalPosition( vWorldPosition ) );
			}

			// 攻撃当たり(貫通).
			private void penetrateHitEffect( Vector3 vWorldPosition )
			{
				m_Effect.PenetrateHitEffect( worldToLocalPosition( vWorldPosition ) );
			}

			// コイン落とす.
			private void dropCoin( Vector3 vWorldPosition, int iAmount )
			{
				// Coins fly from the converted drop position to the coin target set by
				// SetCoinPosition.
				m_Item.DropCoin( worldToLocalPosition( vWorldPosition ), m_vCoinTarget, iAmount );
			}
			
			// 星落とす.
			private void dropStar( Unit parentUnit, Vector3 vWorldPosition, Vector3 vTarget, Vector2 vSpeed, int iAmount, Define.EAttribute attribute, int iLineNo )
			{
				m_Item.DropStar( parentUnit, worldToLocalPosition( vWorldPosition ), vTarget, vSpeed, iAmount, attribute, iLineNo );
			}
			
			// ハート落とす.
			private void dropHeart( Vector3 vWorldPosition, int iGrade )
			{
				// Uses the three-argument DropHeart with the drop point and the heart target,
				// while ReflectComebackData uses the two-argument form with only the heart target.
				m_Item.DropHeart( vWorldPosition, m_HeartPosition, iGrade );
			}
			
			// エフェクト(キャラボタッチ時).
			private void twinkleEffect( Vector3 vWorldPosition )
			{
				m_Effect.TwinkleEffect( worldToLocalPosition( vWorldPosition ) );
			}

			// スキル発動.
			private void invocationSkill( int iCharaId )
			{
				// フェードアウト
				App.Control.SetFadeData( SpriteStudio.Define.TopLayer, -1f * SpriteStudio.Define.ObjectSpace, 0.3f, true );		// カットインより上に来るようにレイヤーを調整
				// SetFadeData puts the fade layer above the cut-in before the fade-out starts.
				App.Control.FadeOut( Color.black, 0.2f );

				// UI無効化.
				Menu.Control.DisableUI();

				// ポーズ中にカットインが表示されてしまうので、
				// カットインが中だけポーズを無効化する
				Menu.Control.TimeStop();
				// TimeStop is called while the skill waits, and the SKILL step calls TimeStart
				// when the cut-in ends.
				m_Step = EStep.SKILL_WAIT;
			}

			// ワールド座標からローカル座標に変換
			private Vector3 worldToLocalPosition( Vector3 vWorldPosition )
			{
				// Returns its argument unchanged, so cureEffect and dropHeart, which skip this
				// call, end up with the same positions.
				return vWorldPosition;
			}

			// 星取得.
			private void addStar( int iLineNo, int iAmount, Define.EAttribute attribute )
			{
				m_PlayerChief.AddStar( iLineNo, iAmount, attribute );
			}

			// スタートエフェクト(毒付与時)
			private void startEffect( Vector3 vWorldPosition )
			{
				m_Effect.StartEffect( worldToLocalPosition( vWorldPosition ) );
			}

			// アイテム獲得エフェクト.
			private void getItemEffect( Vector3 vWorldPosition )
			{
				m_Effect.GetItemEffect( worldToLocalPosition( vWorldPosition ) );
			}
			
			// 回復獲得エフェクト.
			private void cureEffect( Vector3 vWorldPosition, Vector3 vScale )
			{
				// Passes vScale to CureEffectTask, which applies it after the base initialize.
				m_Effect.CureEffect( vWorldPosition, vScale );
			}

			// 各スキル数値収得.
			private GameObject getBonusEffectParentGameObject( int iCharaNo )
			{
				return m_PlayerChief.GetBonusEffectParentGameObject( iCharaNo );
			}

			// 各スキル数値収得.
			private Unit getBonusUnit( int iCharaNo )
			{
				return m_PlayerChief.GetBonusUnit( iCharaNo );
			}

			// SKILLボタン更新
			private void updateSkillGauge( int iCharaNo )
			{
				m_PlayerChief.UpdateSkillGauge( iCharaNo );
			}

			// 全体攻撃開始
			private void startAllAttack()
			{
				m_PlayerChief.StartAllAttack();
			}

			// 全体攻撃終了
			private void endAllAttack()
			{
				m_PlayerChief.EndAllAttack();
			}

			// ----------------------------------------------------------------
			// 演出管理
			private partial class Effect : MenuObj
			{
				// ツンツン.
				public void TwinkleEffect( Vector3 vPosition )
				{
					this.addMenuTask<TwinkleTask>( new TwinkleTask( vPosition ) );
				}

				// スタートエフェクト.
				public void StartEffect( Vector3 vPosition )
				{
					this.addMenuTask<StartEffectTask>( new StartEffectTask( vPosition ) );
				}

				// アイテム獲得.
				public void GetItemEffect( Vector3 vPosition )
				{
					// Animation 1 is played through the general EffectTask on the middle layer.
					effect( vPosition, 1 );
				}

				// 体力回復.
				public void CureEffect( Vector3 vPosition , Vector3 vScale)
				{
					this.addMenuTask<CureEffectTask>( new CureEffectTask( vPosition, vScale ) );
				}

				// メニュー名取得
				protected override string getObjName()
				{
					return "EffectTop";
				}

				// エフェクトの再生
				private void effect( Vector3 vPosition, int iEffectID )
				{
					// 再生
					this.addMenuTask< EffectTask >( new EffectTask( vPosition, iEffectID ) );
				}

				// 発射.
				public void NormalShot( Unit attacker, Vector3 vStartPosition, SShotData data, Vector3 vSpeed, List< Member > targetList, bool bPenetrate )
				{
					// Chooses the task type by bPenetrate; both get the same start point, speed
					// and targets.
					if( bPenetrate )
					{
						// 貫通弾
						this.addMenuTask<PenetrateShotTask>( new PenetrateShotTask( attacker, vStartPosition, data, vSpeed, targetList ) );
					}
					else
					{
						// 通常弾
						this.addMenuTask<NormalShotTask>( new NormalShotTask( attacker, vStartPosition, data, vSpeed, targetList ) );
					}
				}

				// 近接
				public void Melee( Unit attacker, Vector3 vStartPosition, SShotData data, Vector3 vSpeed, List< Member > targetList )
				{
					this.addMenuTask<MeleeTask>( new MeleeTask( attacker, vStartPosition, data, vSpeed, targetList ) );
				}

				// 発射.
				public void Shot( Unit attacker, SShotData data, Vector3 vPosition, float fWaitTime, Action<int, SShotData> hitCallback, int iLineNo )
				{
					this.addMenuTask<ShotTimerTask>( new ShotTimerTask( attacker, data, vPosition, fWaitTime, hitCallback, iLineNo ) );
				}

				// 全体攻撃時エフェクト.
				public MenuObj.SsaListBaseTask AllAttackEffect( Define.EAttribute attribute, bool bUpdateFrame )
				{
					return this.addMenuTask<AllAttackTask>( new AllAttackTask( attribute, bUpdateFrame ) );
				}

				// 攻撃当たり(通常).
				public void NormalHitEffect( Vector3 vPosition )
				{
					// The three hit effects differ only by animation number: 4 normal, 5 critical,
					// 6 penetrate.
					this.attackEffect( vPosition, 4 );
				}

				// 攻撃当たり(クリティカル).
				public void CriticalHitEffect( Vector3 vPosition )
				{
					this.attackEffect( vPosition, 5 );
				}

				// 攻撃当たり(貫通).
				public void PenetrateHitEffect( Vector3 vPosition )
				{
					this.attackEffect( vPosition, 6 );
				}

				// 攻撃当たり.
				private void attackEffect( Vector3 vPosition, int iEffectID )
				{
					// 再生
					this.addMenuTask< AttackEffectTask >( new AttackEffectTask( vPosition, iEffectID ) );
				}

				/// <summary>
				/// Base for every effect task: effect category resources, and the task's GameObject
				/// is destroyed in cleanUp.
				/// </summary>
				private abstract class BaseTask : SsaListBaseTask
				{
					// 破棄処理
					protected override void cleanUp()
					{
						// Destroying the GameObject on clean-up removes the spawned effect from
						// the scene when the task ends.
						UnityEngine.Object.Destroy( getGameObject() );
					}
					
					// ロードデータのカテゴリー
					protected override ResourceDefine.ECategory getLoadDataCategory()
					{
						return ResourceDefine.ECategory.EFFECT;
					}
				}

				private class EffectTask : BaseTask
				{
					// 位置.
					private Vector3		m_vPosition;

					// エフェクトID.
					private int			m_iEffectID;
					
					// 終了判定.
					private bool		m_bEnd;
					
					// コンストラクタ.
					public EffectTask( Vector3 vPosition, int iEffectID )
					{
						m_vPosition = vPosition;
						// z is forced to 0, so effects are placed only by x and y whatever depth
						// the caller passes.
						m_vPosition.z = 0f;
						m_iEffectID = iEffectID;
						m_bEnd = false;
					}

					// 終了判定.
					public override bool IsEnd()
					{
						return m_bEnd;
					}

					// 初期化.
					protected override void initialize()
					{
						// 位置設定.
						setPosition( m_vPosition );

						// アニメーション切り替え.
						replaceAnimation( m_iEffectID );

						// レイヤー設定.
						setLayer();

						// ループ無効化.
						setLoop( false );

						// 終了フラグ初期化.
						m_bEnd = false;
					}

					// 再生中.
					protected override void exec()
					{
						// The task reports finished once its non-looping animation stops playing.
						if( !isPlaying() )
						{
							// 再生が終了していたら終了する
							m_bEnd = true;
						}
					}

					// テクスチャインデックスを返す
					protected override int getLoadDataIndex()
					{
						return 0;
					}

					// レイヤー設定
					protected virtual void setLayer()
					{
						// Virtual so subclasses can change only the layer and keep the rest of
						// initialize.
						setMidLayer();
					}
				}

				// ゲーム開始時の演出
				private class StartEffectTask : EffectTask
				{
					// コンストラクタ.
					public StartEffectTask( Vector3 vPosition ) : base( vPosition, 0 )
					{
					}
					
					// レイヤー設定
					protected override void setLayer()
					{
						// Uses animation 0 on the far layer, behind mid-layer effects.
						setFarLayer();
					}
				}
			
				// ツンツン演出
				private class TwinkleTask : EffectTask
				{
					// 再生回数.
					private const int c_m_iPlayCount = 2;
					
					// コンストラクタ.
					public TwinkleTask( Vector3 vPosition ) : base( vPosition, 2 )
					{
					}

					// 初期化.
					protected override void initialize()
					{
						// base.initialize turns looping off first, then the play count of 2 is
						// applied on top of it.
						base.initialize();
						
						// ループカウント変更.
						setPlayCount( c_m_iPlayCount );
					}
				}
			
				// 体力回復演出
				private class CureEffectTask : EffectTask
				{
					// 大きさ.
					private Vector3 m_vScale;

					// コンストラクタ.
					public CureEffectTask( Vector3 vPosition, Vector3 vScale ) : base( vPosition, 7 )
					{
						m_vScale = vScale;
					}
					
					// 初期化.
					protected override void initialize()
					{
						// Scale is set after base.initialize, so it applies to the effect once its
						// position and animation are set.
						base.initialize();
						
						// 大きさ変更.
						setScale( m_vScale );						
					}
				}
				
				// 攻撃演出.
				public class Interface
				{
					/// <summary>
					/// The flags are protected so derived types can act on them: Launch and Cancel
					/// only raise flags, and IsEnd only reads m_bEnd.
					/// </summary>
					protected bool m_bLaunch;
					protected bool m_bCancel;
					protected bool m_bEnd;

					public Interface()
					{
						m_bLaunch = false;
						m_bCancel = false;
						m_bEnd = false;
					}

					// 起動.
					public void Launch()
					{
						m_bLaunch = true;
					}

					// 中止.
					public void Cancel()
					{
						m_bCancel = true;
					}

					// 終了判定.
					public bool IsEnd()
					{
						return m_bEnd;
					}
				}
			
				// ヒット演出.
				private partial class Hit : BaseTask
				{
					// アニメーション番号.
					private int				m_iAnimationNo;
				
					// 終了フラグ.
					private bool			m_bEnd;
				
					// コンストラクタ.
					public Hit( int iAnimationNo )
					{
						m_iAnimationNo = iAnimationNo;

						// 終了フラグ初期化.
						m_bEnd = false;
					}

					// ポジション設定.
					public void SetPosition( Vector3 vPosition )
					{
						// initialize adds 2 × ObjectSpace to the z of the current position, so a
						// position set here before initialize is kept with that depth added.
						setPosition( vPosition );
					}
					
					// 終了判定.
					public override bool IsEnd()
					{
						return m_bEnd;
					}
				
					// 初期化.
					protected override void initialize()
					{
						// 中間にレイヤーをセット.
						setMidLayer();

						// アニメーション切り替え.
						replaceAnimation( m_iAnimationNo );
						
						// ループ無効化.
						setLoop( false );

						// 前面に表示させるため、奥行き調整.
						setPosition( getPosition() + new Vector3( 0f, 0f, 2f * SpriteStudio.Define.ObjectSpace ) );
					}
				}
			}
		}
	}
}
