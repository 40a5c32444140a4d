using System;
using System.Collections.Generic;
using UnityEngine;
using SpriteStudio;
using AppSystem;

namespace App.Prologue
{
	/// <summary>
	/// メニュー
	/// </summary>
	public class Menu : MenuObj
	{
		/// <summary>
		/// タスク
		/// </summary>
		private PrologueTask m_Task = null;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Menu()
		{ }

		/// <summary>
		/// 終了チェック
		/// </summary>
		public bool IsEnd()
		{
			// Until initialize adds the task, the menu reports that it has not ended.
			if(m_Task == null)
			{
				return false;
			}

			return m_Task.IsEnd();
		} // IsEnd()

		protected override string getObjName()
		{
			return "Menu";
		} // getObjName()

		protected override void initialize()
		{
			// タスクの追加
			m_Task = (PrologueTask)this.addMenuTask(new PrologueTask());
		} // initialize()

		/// <summary>
		/// プロローグシーンのタスク
		/// </summary>
		private class PrologueTask : MenuBaseTask
		{
			/// <summary>
			/// ボイス停止時間
			/// </summary>
			private const float c_m_fStopTime = 26.0f;

			/// <summary>
			/// シーンの長さ
			/// </summary>
			private const float c_m_fTotalTime = 31.0f;

			/// <summary>
			/// 待機時間
			/// </summary>
			private float m_fWaitTime = 0.0f;

			/// <summary>
			/// 停止状況
			/// </summary>
			private bool m_bStop	= false;

			/// <summary>
			/// フェイズ
			/// </summary>
			private enum EStep
			{
				IDLE,
				END
			}
			private EStep m_Step	= EStep.IDLE;

			/// <summary>
			/// コンストラクタ
			/// </summary>
			public PrologueTask()
			{ }

			/// <summary>
			/// 終了チェック
			/// </summary>
			public bool IsEnd()
			{
				return m_Step == EStep.END;
			} // IsEnd()

			protected override void startUp()
			{
				// Content task 0 starts animation 0. IDLE ends when that animation stops playing
				// or when the screen is tapped.
				this.getContentTask(0).PlayAnimation(0);
				m_fWaitTime = 0.0f;
				m_bStop		= false;
				m_Step 		= EStep.IDLE;
			} // startUp()

			protected override void exec()
			{
				switch(m_Step)
				{
				case EStep.IDLE:
					{
						// タップしたら、シーン終了
						if(this.isPushKey(EInputKey.TAP) == true)
						{
							// Tapping moves the wait time straight to the stop time, so the voice
							// stop below runs in this same frame.
							m_fWaitTime = c_m_fStopTime;
							m_Step = EStep.END;
						}
						// 元のSiSファイルが再生終了したらシーンが終わる
						else if(this.getContentTask(0).IsPlaying() == false)
						{
							m_Step = EStep.END;
						}
					}
					break;
				}

				// Counts elapsed seconds from startUp. At 26 seconds the voice is stopped, and
				// m_bStop ensures this happens only once.
				if(m_bStop == false)
				{
					m_fWaitTime += Time.deltaTime;
					if(m_fWaitTime >= c_m_fStopTime)
					{
						// ロードされた時点で再生されているボイスを停止する
						Control.StopBGM(5);
						m_bStop = true;
					}
				}
			} // exec()

			protected override int getLoadDataIndex()
			{
				return (int)Data.EFileKind.CHAP_1;
			} // getLoadDataIndex()

			protected override SpriteStudio.CombineTask.ContentTask createContentTask(int iAnimationIndex)
			{
				// The tutorial uses TutorialPartTask, which always picks the first row of the
				// voice table.
				if(((Data)App.Data.GetSceneTemporaryData()).IsTutorial() == true)
				{
					return new TutorialPartTask();
				}

				return new PartTask();
			} // createContentTask()

			private class PartTask : MenuBaseTask.MenuPartTask
			{
				/// <summary>
				/// ユーザフラグ
				/// </summary>
				private const int c_m_iUserFlag = 65536;

				private int m_iCharaNo = 0; 

				private int m_iIndex = 0; 

				/// <summary>
				/// キーを保持するリスト
				/// </summary>
				private List<int> m_iKeyList = null;

				/// <summary>
				/// 音声テーブル
				/// </summary>
				private static readonly int[,] s_m_aiVoiceTable = new int[,]
				{
					// ノア
					{
						9,	// p_prologue_01
						10,	// p_prologue_02
						11,	// p_prologue_03
						12,	// p_prologue_04
						13,	// p_prologue_05
					},
					// アン
					{
						15,	// p_prologue_06
						16,	// p_prologue_07
						17,	// p_prologue_08
						18,	// p_prologue_09
						19,	// p_prologue_10
					},
					// メイ
					{
						20,	// p_prologue_11
						21,	// p_prologue_12
						22,	// p_prologue_13
						23,	// p_prologue_14
						24,	// p_prologue_15
					}
				}; 

				protected override void initialize()
				{
					// The part starts paused and without looping.
					pause();
					this.setLoop(false);

					m_iCharaNo	= getCharaNo();
					m_iIndex 	= 0;
					m_iKeyList	= new List<int>();
				} // initialize()

				protected override void exec()
				{
					// ユーザ指定のフラグで、キーの変化を調べる
					int iUserFlagValue = this.getUserFlag(75);
					// Bit 65536 marks a voice cue, and the remaining bits hold its index. A voice
					// plays only when the index equals the next expected one, so each plays once
					// and in order. For example, 65536 + 2 plays entry 2 only after entries 0 and
					// 1 have played. An index above 4 would exceed the table's five columns.
					if((iUserFlagValue & c_m_iUserFlag) > 0 && (iUserFlagValue & (~ c_m_iUserFlag)) == m_iIndex)
					{
						// ボイスを再生
						m_iKeyList.Add(this.playVoice(s_m_aiVoiceTable[m_iCharaNo, m_iIndex]));
						m_iIndex++;
					}
				} // exec()

				protected override void cleanUp()
				{
					// 再生していたボイスを削除
					foreach(int iKey in m_iKeyList)
					{
						// Every voice started by this part is deleted on cleanup, using the keys
						// returned by playVoice.
						deleteVoice(iKey);
					}
				} // cleanUp()

				/// <summary>
				/// キャラクタ番号取得
				/// </summary>
				protected virtual int getCharaNo()
				{
					// The integer form of Random.Range excludes the maximum, so this yields 0, 1
					// or 2 for the three table rows.
					return UnityEngine.Random.Range(0, s_m_aiVoiceTable.GetLength(0));
				} // getCharaNo()
			}

			/// <summary>
			/// プロローグパートクラス
			/// 
			/// チュートリアルがプロローグの時専用のパートクラス
			/// </summary>
			private class TutorialPartTask : PartTask
			{
				/// <summary>
				/// キャラクタ番号取得
				/// 
				/// かならずノアのボイスだけを再生する
				/// </summary>
				protected override int getCharaNo()
				{
					// Always uses the first row of the voice table.
					return 0;
				} // getCharaNo()
			}
		}
	}
}
