/*
 * Plays an event's timeline one frame per exec call, showing dialogue, tap waits, choices,
 * backgrounds, BGM and sound effects. initialize takes the resume frame and the chosen branch
 * groups from the comeback data. It then preloads the sound effects, creates one background task
 * per BG element, and adds the message window and choice window tasks. While in PLAY, exec calls
 * playFrame, which handles every element active at the current frame and either advances the frame
 * or stops in WAIT or SELECT. A tap or a choice then resumes play, and a choice is saved to the
 * comeback data. cleanUp stops any voice and releases the voice clips loaded during playback.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App.Event
{
	/// <summary>
	/// イベント再生メニュー.
	/// EventDataのタイムラインを1フレームずつ進め、台詞・タップ待ち・選択肢・背景・BGM・SEを処理する.
	/// Groupが0でない要素は、選択肢でそのグループが選ばれたときだけ再生する.
	/// </summary>
	public class Obj : MenuObj
	{
		/// <summary>
		/// PLAY advances one frame per exec. WAIT and SELECT hold the frame until a tap or a choice
		/// calls nextFrame. END is set once the frame reaches TotalFrame and is what IsEnd reports.
		/// </summary>
		private enum EStep
		{
			PLAY,
			WAIT,
			SELECT,
			END,
		}

		private EventData m_EventData;
		private WindowTask m_WindowTask;
		private SelectTask m_SelectTask;
		/// <summary>
		/// Groups whose elements are played. It is filled from the saved branches on resume and by
		/// select when a choice is made.
		/// </summary>
		private List<int> m_GroupList = new List<int>();
		/// <summary>
		/// Answers of the currently open choice, set by openSelect and indexed by exec in the
		/// SELECT step.
		/// </summary>
		private List<EventData.Element.SelectWordKey.SAnswer> m_AnswerList;
		/// <summary>
		/// Keyed by element instance and filled in initialize for every BG element, whatever its
		/// group, because playFrame indexes it directly.
		/// </summary>
		private Dictionary<EventData.Element, BGTask> m_BGTaskDic = new Dictionary<EventData.Element, BGTask>();
		/// <summary>
		/// Resource keys of voices loaded by showWord, released in cleanUp.
		/// </summary>
		private List<int> m_ResourceKeyList = new List<int>();
		/// <summary>
		/// A value of -1 means no voice is playing. The load callback sets it once the clip is
		/// ready.
		/// </summary>
		private int m_iVoiceKey = -1;
		/// <summary>
		/// 0 on a fresh start and the saved frame on resume. isStartFrame compares against it to
		/// restart BGM that was already running.
		/// </summary>
		private int m_iStartFrame;
		private int m_iFrame;
		private EStep m_Step = EStep.PLAY;

		// 文字はシーンのテキストマネージャ(同じフォント)で描くため、フォントデータは持たない.
		public Obj(EventData eventData, Object[] aFontData)
		{
			m_EventData = eventData;
		}

		public bool IsEnd()
		{
			return m_Step == EStep.END;
		}

		protected override void initialize()
		{
			// 戻るボタン終了からの再開は、保存したフレームと選んだグループから始める.
			if(getData().IsComeback())
			{
				m_iStartFrame = getData().GetComebackData().Frame;
				foreach(var branch in getData().GetComebackData().GetBranchList())
				{
					m_GroupList.Add(branch.iGroup);
				}
			}
			m_iFrame = m_iStartFrame;

			foreach(var element in m_EventData.GetElementList())
			{
				// Sound effects are preloaded and backgrounds get their tasks up front, so
				// playFrame only toggles them.
				if(element is EventData.SE)
				{
					loadResource(null, ResourceDefine.ECategory.SE, ((EventData.SE)element).ID);
				}
				else if(element is EventData.BG)
				{
					m_BGTaskDic[element] = addSpriteStudioTask(new BGTask(((EventData.BG)element).ID));
				}
			}

			m_WindowTask = addMenuTask(new WindowTask());
			m_SelectTask = addMenuTask(new SelectTask());
		}

		protected override bool isReady()
		{
			// Readiness looks only at the SE category. Background tasks and voices are not part of
			// it.
			return isLoading(ResourceDefine.ECategory.SE);
		}

		protected override void exec()
		{
			switch(m_Step)
			{
			case EStep.PLAY:
				playFrame();
				break;
			case EStep.WAIT:
				// The tap hides the next marker and moves past the wait frame, so the wait key is
				// not hit again.
				if(isPushKey(EInputKey.TAP))
				{
					m_WindowTask.ShowNext(false);
					nextFrame();
				}
				break;
			case EStep.SELECT:
				// Answers with iWord below 0 were given no text by openSelect and are skipped. The
				// first tapped choice wins.
				for(int i = 0; i < m_AnswerList.Count; i++)
				{
					if(m_AnswerList[i].iWord >= 0 && m_SelectTask.IsTapChoice(i))
					{
						select(i);
						break;
					}
				}
				break;
			}
		}

		protected override void cleanUp()
		{
			if(m_iVoiceKey >= 0)
			{
				App.Control.DeleteVoice(m_iVoiceKey);
			}
			foreach(int iKey in m_ResourceKeyList)
			{
				releaseResource(iKey);
			}
		}

		// 今のフレームの要素を処理する.
		private void playFrame()
		{
			// All elements are scanned each frame. If both a WAIT and a SELECT fire on one frame,
			// the later element in the list sets step.
			int iFrame = m_iFrame;
			bool bWindow = false;
			EStep step = EStep.PLAY;

			foreach(var element in m_EventData.GetElementList())
			{
				if(element.Group != 0 && !m_GroupList.Contains(element.Group))
				{
					continue;
				}

				switch(element.GetElementType())
				{
				case EventData.EElementType.WINDOW:
					// The window stays visible while any active window element covers this frame.
					bWindow |= (element.StartFrame <= iFrame && iFrame <= element.EndFrame);
					// getInt gives -1 on frames without a WORD key, so the text changes only at
					// keyed frames and otherwise stays as it was.
					int iWord = getInt(element, EventData.EKeyFrameType.WORD, iFrame);
					if(iWord >= 0)
					{
						showWord(getInt(element, EventData.EKeyFrameType.NAME, iFrame), iWord);
					}
					break;

				case EventData.EElementType.WAIT:
					if(getInt(element, EventData.EKeyFrameType.WAIT, iFrame) >= 0)
					{
						m_WindowTask.ShowNext(true);
						step = EStep.WAIT;
					}
					break;

				case EventData.EElementType.SELECT_WINDOW:
					object value = getKeyFrame(element, EventData.EKeyFrameType.SELECT_WORD).GetValue(iFrame);
					if(value is EventData.Element.SelectWordKey.SValue && ((EventData.Element.SelectWordKey.SValue)value).iWord >= 0)
					{
						openSelect((EventData.Element.SelectWordKey.SValue)value);
						step = EStep.SELECT;
					}
					break;

				case EventData.EElementType.BGM:
					// Plays at the element's start frame, or on the first frame after a resume
					// inside its range. Stops at its end frame.
					if(isStartFrame(element, iFrame))
					{
						AppSystem.Control.PlayBGM(((EventData.BGM)element).ID);
					}
					else if(iFrame == element.EndFrame)
					{
						AppSystem.Control.StopBGM();
					}
					break;

				case EventData.EElementType.BG:
					// Called every frame, so a background is shown exactly while the frame is
					// inside the element's range.
					m_BGTaskDic[element].Show(element.StartFrame <= iFrame && iFrame <= element.EndFrame);
					break;

				case EventData.EElementType.SE:
					// Only the exact start frame plays the effect, so resuming past it does not
					// replay it.
					if(iFrame == element.StartFrame)
					{
						playSE(((EventData.SE)element).ID, null, ((EventData.SE)element).Volume);
					}
					break;
				}
			}

			// Show ignores repeats, so calling it every frame does not restart the window
			// animation.
			m_WindowTask.Show(bWindow);
			m_Step = step;
			// Only a frame with no wait or choice advances by itself. The others keep m_iFrame
			// until exec resumes.
			if(step == EStep.PLAY)
			{
				nextFrame();
			}
		}

		private void nextFrame()
		{
			m_Step = EStep.PLAY;
			// For example, with TotalFrame 100, playing frame 99 makes m_iFrame 100 and the step
			// END, after which exec does nothing.
			if(++m_iFrame >= m_EventData.TotalFrame)
			{
				m_Step = EStep.END;
			}
		}

		// 再開時は、開始済みで終わっていないBGMも鳴らす.
		private bool isStartFrame(EventData.Element element, int iFrame)
		{
			if(iFrame == element.StartFrame)
			{
				return true;
			}
			// For example, with BGM spanning frames 10 to 50 and a resume at frame 30, 30 equals
			// m_iStartFrame and lies strictly inside the range, so the BGM starts.
			return iFrame == m_iStartFrame && element.StartFrame < iFrame && iFrame < element.EndFrame;
		}

		private void showWord(int iName, int iWord)
		{
			string name;
			// A name index missing from the dictionary leaves name null, and it is shown as an
			// empty string.
			m_EventData.GetNmaeDictionary().TryGetValue(iName, out name);
			m_WindowTask.SetWord(name ?? string.Empty, m_EventData.GetMessageList()[iWord]);

			// The previous line's voice is stopped before the new line's voice is looked up.
			if(m_iVoiceKey >= 0)
			{
				App.Control.DeleteVoice(m_iVoiceKey);
				m_iVoiceKey = -1;
			}
			// Only the first voice entry with this message index is loaded. Its key is kept so
			// cleanUp can release it.
			foreach(var voice in m_EventData.GetVoiceDataList())
			{
				if(voice.iMessageIndex == iWord)
				{
					m_ResourceKeyList.Add(loadResource(obj => m_iVoiceKey = App.Control.PlayVoice(obj as AudioClip, null), voice.path));
					break;
				}
			}
		}

		private void openSelect(EventData.Element.SelectWordKey.SValue value)
		{
			m_AnswerList = value.answerList;
			var textList = new List<string>();
			foreach(var answer in m_AnswerList)
			{
				// Answers without a message get null text, which SelectTask hides.
				textList.Add(answer.iWord >= 0 ? m_EventData.GetMessageList()[answer.iWord] : null);
			}
			m_WindowTask.SetWord(string.Empty, m_EventData.GetMessageList()[value.iWord]);
			m_SelectTask.Open(textList);
		}

		// 選んだ答えを記録し、そのグループへ分岐する. 次のフレームから再開できるよう保存する.
		private void select(int iIndex)
		{
			m_SelectTask.Close();
			int iGroup = m_AnswerList[iIndex].iGroup;
			m_GroupList.Add(iGroup);
			getData().AddAnswer(iIndex);

			var comebackData = getData().GetComebackData();
			// The branch keeps the group and the frame of the choice. Frame is set one past the
			// choice so that a resume does not reopen it.
			comebackData.AddBranchList(new SBranchData(iGroup, m_iFrame));
			comebackData.Frame = m_iFrame + 1;
			App.Event.Control.OutputData(comebackData);

			nextFrame();
		}

		private static EventData.Element.KeyFrame getKeyFrame(EventData.Element element, EventData.EKeyFrameType type)
		{
			return element.GetKeyFrameList().Find(keyFrame => keyFrame.GetKeyFrameType() == type);
		}

		// キーが無いフレームは-1.
		private static int getInt(EventData.Element element, EventData.EKeyFrameType type, int iFrame)
		{
			object value = getKeyFrame(element, type).GetValue(iFrame);
			// Anything other than an int, including frames with no key, becomes -1.
			return (value is int) ? (int)value : -1;
		}

		private static Data getData()
		{
			// The scene's temporary data must be this event's Data type for the cast to hold.
			return (Data)App.Data.GetSceneTemporaryData();
		}

		/// <summary>
		/// 背景(EVENTBG). 要素のフレーム範囲で表示する.
		/// </summary>
		private class BGTask : SsSpriteBaseTask
		{
			private int m_iId;
			private bool m_bShow;

			public BGTask(int iId)
			{
				m_iId = iId;
			}

			/// <summary>
			/// The flag is stored so that a Show made before the sprite's GameObject exists is
			/// applied in initialize.
			/// </summary>
			public void Show(bool bShow)
			{
				m_bShow = bShow;
				if(getGameObject() != null)
				{
					show(bShow);
				}
			}

			protected override void initialize()
			{
				show(m_bShow);
			}

			protected override ResourceDefine.ECategory getLoadDataCategory()
			{
				return ResourceDefine.ECategory.EVENTBG;
			}

			protected override int getLoadDataIndex()
			{
				return m_iId;
			}
		}

		/// <summary>
		/// メッセージウィンドウ(名前・台詞・タップ待ち表示).
		/// </summary>
		private class WindowTask : MenuBaseTask
		{
			private MenuPartTask m_WindowPartTask;
			private MenuPartTask m_NextTask;
			private bool m_bShow;

			public void Show(bool bShow)
			{
				// playFrame calls this every frame. Returning on no change keeps the frame-in or
				// frame-out animation from restarting.
				if(m_bShow == bShow)
				{
					return;
				}
				m_bShow = bShow;
				if(bShow)
				{
					// Only showing activates the window. Hiding just plays the frame-out animation
					// and leaves the object active.
					m_WindowPartTask.SetActiveGameObject(true);
				}
				m_WindowPartTask.PlayAnimation(bShow ? SpriteStudioEventWindowDefine.messege_window_anime_1_ssa.c_m_framein : SpriteStudioEventWindowDefine.messege_window_anime_1_ssa.c_m_frameout);
			}

			public void SetWord(string name, string word)
			{
				m_WindowPartTask.SetText(SpriteStudioEventWindowDefine.messege_window_anime_1_ssa.c_m_text_chara_name, name);
				m_WindowPartTask.SetText(SpriteStudioEventWindowDefine.messege_window_anime_1_ssa.c_m_text_messege, word);
			}

			public void ShowNext(bool bShow)
			{
				m_NextTask.SetActiveGameObject(bShow);
				if(bShow)
				{
					m_NextTask.PlayAnimation(SpriteStudioEventWindowDefine.button_tap_next_anime_1_ssa.c_m_loop);
					m_NextTask.SetAnimationLoop(true);
				}
			}

			protected override void initialize()
			{
				m_WindowPartTask = getContentTask(SpriteStudioEventWindowDefine.c_m_messege_window_anime_1_ssa);
				m_NextTask = getContentTask(SpriteStudioEventWindowDefine.c_m_button_tap_next_anime_1_ssa);
				// The tap-next marker is parented to the window's button part, so it follows the
				// window animation.
				m_NextTask.SetParentGameObject(m_WindowPartTask.GetPartGameObject(SpriteStudioEventWindowDefine.messege_window_anime_1_ssa.c_m_button_tap_next), Vector3.zero);
				m_WindowPartTask.SetActiveGameObject(false);
				m_NextTask.SetActiveGameObject(false);
			}

			protected override int getLoadDataIndex()
			{
				return (int)ResourceDefine.EIndexMenu.EVENT_WINDOW;
			}
		}

		/// <summary>
		/// 選択肢ウィンドウ. 選択肢のパーツにその文字を置き、タップを受ける.
		/// </summary>
		private class SelectTask : MenuBaseTask
		{
			// EVENT_SELECT_WINDOWのパーツ(Define無し:宣言順).
			private enum EPart
			{
				/// <summary>
				/// Part indices follow declaration order, so at most three choices can be shown.
				/// </summary>
				CHOICE_0,
				CHOICE_1,
				CHOICE_2,
			}

			private MenuPartTask m_WindowPartTask;

			public void Open(List<string> textList)
			{
				m_WindowPartTask.SetActiveGameObject(true);
				m_WindowPartTask.PlayAnimation(0);
				// All three parts are set on every open. Parts past the list or with null text are
				// hidden and cleared, so no text is left over from an earlier choice.
				for(int i = 0; i <= (int)EPart.CHOICE_2; i++)
				{
					bool bShow = i < textList.Count && textList[i] != null;
					m_WindowPartTask.ShowPart((int)EPart.CHOICE_0 + i, bShow);
					m_WindowPartTask.SetText((int)EPart.CHOICE_0 + i, bShow ? textList[i] : string.Empty);
				}
			}

			public void Close()
			{
				m_WindowPartTask.SetActiveGameObject(false);
			}

			public bool IsTapChoice(int iIndex)
			{
				// Indices past CHOICE_2 never count as tapped.
				return iIndex <= (int)EPart.CHOICE_2 && m_WindowPartTask.IsTapPart((int)EPart.CHOICE_0 + iIndex);
			}

			protected override void initialize()
			{
				m_WindowPartTask = getContentTask(0);
				m_WindowPartTask.SetActiveGameObject(false);
			}

			protected override int getLoadDataIndex()
			{
				return (int)ResourceDefine.EIndexMenu.EVENT_SELECT_WINDOW;
			}
		}
	}
}
