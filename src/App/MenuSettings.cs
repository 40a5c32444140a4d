/*
 * Builds a settings screen with three five-step volume sliders for BGM, sound effects and voice.
 * Each slider is a CursorTask copied from board content 2 and placed on one of five anchor parts
 * of background content 1, listed in its subclass's table. StartUp places a cursor from the stored
 * volume. Dragging moves the cursor one anchor at a time and writes the new level to user data and
 * the audio system through the subclass's setVolume.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App
{
	namespace MyPage
	{
		public class MenuSettings : MenuBaseObj
		{
			protected override string getObjName()
			{
				return "MenuSettings";
			}

			protected override void initialize()
			{
				this.addMenuTask(new FrameTask());
			}

			private class FrameTask : MenuTask
			{
				protected override void initialize()
				{
					// All three cursors share the board as template and layer source, and the
					// background supplies their anchor parts.
					m_CursorTaskList = new List<CursorTask>();

					MenuPartTask board = getContentTask(2);
					MenuPartTask bg = getContentTask(1);

					//====================================
					// BGM
					copyCursor(new BgmCursorTask(bg), board);
					copyCursor(new SeCursorTask(bg), board);
					copyCursor(new VoiceCursorTask(bg), board);
				}

				protected override void startUp()
				{
					// Cursors are placed here rather than in initialize, after the frame has
					// started.
					foreach (CursorTask task in m_CursorTaskList)
					{
						task.StartUp();
					}
				}

				protected override void exec()
				{

				}

				protected override int getLoadDataIndex()
				{
					return 32;
				}

				protected override SpriteStudio.CombineTask.ContentTask createContentTask(int iAnimationIndex)
				{
					switch (iAnimationIndex)
					{
						case 2:
							{
								return new OriginalPartTask();
							}
						default:
							{
								return base.createContentTask(iAnimationIndex);
							}
					}
				}

				protected override void show(bool bFlag)
				{
					foreach (CursorTask task in m_CursorTaskList)
					{
						task.SetActiveGameObject(bFlag);
					}
				}

				/// <summary>
				/// Copies the template, registers the task both with the frame and in the list,
				/// runs initialize so the part table is loaded, then hides it until show.
				/// </summary>
				private void copyCursor(CursorTask dest, MenuPartTask src)
				{
					dest.Copy(src, src.GetGameObject().layer);
					m_CursorTaskList.Add(this.addTask(dest));
					dest.Initialize();
					dest.SetActiveGameObject(false);
				}

				//================================================
				// カーソル
				private abstract class CursorTask : MenuPartTask
				{
					public CursorTask(MenuPartTask bgTask)
					{
						m_BgTask = bgTask;
					}

					//フレームより遅くして、なぜか無効になっている親オブジェクトをせっさす
					public override void StartUp()
					{
						// Maps a volume in 0..1 to an index 0..4 with rounding: 0.6 gives
						// 4*0.6+0.5 = 2.9, so index 2; 0.9 gives 4.1, so index 4. The clamps keep
						// out-of-range stored values inside the table.
						m_iCursor = (int)(((float)(c_m_iVolumeLength - 1) * getVolume()) + 0.5f);

						if (m_iCursor >= c_m_iVolumeLength)
						{
							m_iCursor = c_m_iVolumeLength - 1;
						}

						if (m_iCursor < 0)
						{
							m_iCursor = 0;
						}

						SetParentGameObject(m_BgTask.GetPartGameObject(m_aiNullPartNo[m_iCursor]));

						m_Step = EStep.IDLE;
					}

					protected override void initialize()
					{
						m_aiNullPartNo = getNullPartTable();

					}

					protected override void exec()
					{
						// IDLE lasts until a touch lands inside the bounding box, and HOLD lasts
						// until the touch is released. Each frame moves at most one step, right
						// when the touch x reaches the next anchor's x, otherwise left when it is
						// at or below the previous anchor's x.
						switch (m_Step)
						{
							case EStep.IDLE:
								if (IsTouchBoundingBox() == true)
								{
									m_Step = EStep.HOLD;
								}
								break;

							case EStep.HOLD:
								if(isReleaseKey(EInputKey.TOUCH))
								{
									m_Step = EStep.IDLE;
									break;
								}

								Vector2 vPosition = getTouchWorldPosition();

								if (m_iCursor < c_m_iVolumeLength - 1)
								{
									GameObject target2 = m_BgTask.GetPartGameObject(m_aiNullPartNo[m_iCursor + 1]);
									if (vPosition.x >= MenuObj.worldPositionToCameraLocalPosition(target2, target2.transform.position).x)
									{
										m_iCursor++;

										changeVolume();
										break;
									}
								}

								if (m_iCursor > 0)
								{
									GameObject target = m_BgTask.GetPartGameObject(m_aiNullPartNo[m_iCursor - 1]);
									if (vPosition.x <= MenuObj.worldPositionToCameraLocalPosition(target, target.transform.position).x)
									{
										m_iCursor--;
										changeVolume();
									}
								}

								break;
						}
					}

					private void changeVolume()
					{
						SetParentGameObject(m_BgTask.GetPartGameObject(m_aiNullPartNo[m_iCursor]));
						// The reverse of the StartUp mapping: index 3 gives 3/4 = 0.75, which maps
						// back to index 3.
						float fVolume = (float)m_iCursor / (float)(5 - 1);
						setVolume(fVolume);
					}

					protected abstract int[] getNullPartTable();
					protected abstract float getVolume();
					protected abstract void setVolume(float fVolume);

					private MenuPartTask m_BgTask;
					private int[] m_aiNullPartNo;
					private int m_iCursor;
					private EStep m_Step;
					/// <summary>
					/// Each part table must hold exactly this many anchor part numbers.
					/// </summary>
					protected const int c_m_iVolumeLength = 5;
					private enum EStep
					{
						IDLE,
						HOLD
					};
				}

				private class BgmCursorTask : CursorTask
				{
					public BgmCursorTask(MenuPartTask bgTask)
						: base(bgTask)
					{
					}

					protected override int[] getNullPartTable()
					{
						return s_m_aTable;
					}

					protected override float getVolume()
					{
						return App.Data.GetUserData().BGMVolume;
					}

					protected override void setVolume(float fVolume)
					{
						App.Data.GetUserData().BGMVolume = fVolume;
						AppSystem.Control.SetBaseBGMVolume(fVolume);
					}

					private readonly static int[] s_m_aTable = new int[]
					{
						11,
						12,
						13,
						14,
						15
					};
				}

				private class SeCursorTask : CursorTask
				{
					public SeCursorTask(MenuPartTask bgTask)
						: base(bgTask)
					{
					}

					protected override int[] getNullPartTable()
					{
						return s_m_aTable;
					}

					protected override float getVolume()
					{
						return App.Data.GetUserData().SEVolume;
					}

					protected override void setVolume(float fVolume)
					{
						App.Data.GetUserData().SEVolume = fVolume;
						AppSystem.Control.SetBaseSEVolume(fVolume);
						AppSystem.Control.SetBaseJingleVolume(fVolume);
						// Plays a sample effect at each step so the new level can be heard.
						playSE(101, null, 1.0f);
					}

					private readonly static int[] s_m_aTable = new int[]
					{
						16,
						17,
						18,
						19,
						20
					};
				}

				private class VoiceCursorTask : CursorTask
				{
					public VoiceCursorTask(MenuPartTask bgTask)
						: base(bgTask)
					{

					}

					protected override int[] getNullPartTable()
					{
						return s_m_aTable;
					}

					protected override float getVolume()
					{
						return App.Data.GetUserData().VoiceVolume;
					}

					protected override void setVolume(float fVolume)
					{
						App.Data.GetUserData().VoiceVolume = fVolume;
						AppSystem.Control.SetBaseVoiceVolume(fVolume);

						// Stops the previous sample voice before starting the next, so fast drags
						// do not stack voices; -1 means none has played yet.
						if (m_iKey != -1)
						{
							deleteVoice(m_iKey);
						}

						m_iKey = playVoice(14, null);
					}

					private int m_iKey = -1;
					private readonly static int[] s_m_aTable = new int[]
					{
						21,
						22,
						23,
						24,
						25
					};
				}

				private List<CursorTask> m_CursorTaskList;
			}
		}
	}
}
