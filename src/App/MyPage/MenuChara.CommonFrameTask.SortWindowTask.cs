/*
 * A pop-up where the player picks the sort order for the character grid. exec runs a small state
 * machine. Active wakes the window and plays its opening animation (FRAME_IN), and taps are read
 * once that animation stops (ACTIVE). After a tap the closing animation is waited out before the
 * window sleeps again (FRAME_OUT, then IDLE). The chosen sort type is stored in player prefs and
 * read back on initialize. A cursor part, which SetCursor must supply before initialize runs, is
 * reparented onto the selected entry. Callers poll IsClose and IsChange after Active to learn when
 * the window has shut and whether the choice differs from the one it opened with.
 */
using UnityEngine;

namespace App.MyPage
{
    public partial class MenuChara : MenuBaseObj
    {
        private partial class CommonFrameTask : MenuTask
        {
            private class SortWindowTask : MenuObj.MenuBaseTask.MenuPartTask
            {
                private const string c_m_PrefsKey = "SortType";

                private enum EStep
                {
                    IDLE = 0,
                    FRAME_IN,
                    ACTIVE,
                    FRAME_OUT
                }

                private EStep m_Step = EStep.IDLE;
                /// <summary>
                /// The ESortType value doubles as the index into m_aPartIndex.
                /// </summary>
                private ESortType m_Select;
                /// <summary>
                /// Snapshot taken by Active; IsChange compares against it.
                /// </summary>
                private ESortType m_OldSelect;
                private MenuObj.MenuBaseTask.MenuPartTask m_Cursor;
                /// <summary>
                /// The tap part for each sort type: 4, 6, 8 and so on. The labels sit on the odd
                /// parts just after them.
                /// </summary>
                private int[] m_aPartIndex;

                public SortWindowTask() { }

                private string getMessage(EMessage eIndex) { return getMessage((int)eIndex); }

                public void Active()
                {
                    WakeUp();
                    playAnimation((int)EAnimationNormal.NORMAL);
                    m_Step = EStep.FRAME_IN;
                    m_OldSelect = m_Select;
                }

                public bool IsClose()
                {
                    return m_Step == EStep.IDLE;
                }

                public bool IsChange()
                {
                    return m_Select != m_OldSelect;
                }

                public string GetSortText()
                {
                    // Sort messages lie consecutively from FILTER_GET in ESortType order, so the
                    // third type reads FILTER_GET + 2.
                    return getMessage((EMessage)((int)EMessage.FILTER_GET + (int)m_Select));
                }

                public ESortType GetSortType()
                {
                    return m_Select;
                }

                public void SetCursor(MenuObj.MenuBaseTask.MenuPartTask cursor)
                {
                    m_Cursor = cursor;
                    // Parents the cursor to part 5, the first entry's label, straight away;
                    // initialize later moves it to the stored selection's tap part.
                    setCursor(5);
                }

                protected override void initialize()
                {
                    base.initialize();

                    for (int i = 0; i < c_m_iNumPageChara; i++)
                    {
                        setText(5 + i * 2, getMessage((EMessage)((int)EMessage.FILTER_GET + i)), 0);
                    }

                    Sleep();
                    m_Step = EStep.IDLE;
                    // The stored value is used as an index into m_aPartIndex, so it must be below
                    // c_m_iNumPageChara. GET is used when no value is stored.
                    m_Select = (ESortType)App.Control.GetPrefs(c_m_PrefsKey, (int)ESortType.GET);

                    m_aPartIndex = new int[c_m_iNumPageChara];
                    for(int i = 0; i < c_m_iNumPageChara; i++)
                    {
                        m_aPartIndex[i] = 4 + i * 2;
                    }
                    setCursor(m_aPartIndex[(int)m_Select]);
                }

                protected override void exec()
                {
                    switch (m_Step)
                    {
                        case EStep.FRAME_IN:
                            if(isPlaying())
                            {
                                return;
                            }
                            m_Step = EStep.ACTIVE;
                            break;

                        // The first tapped entry wins and is saved at once. A tap anywhere else
                        // closes the window without changing the selection.
                        case EStep.ACTIVE:
                            bool bTap = false;
                            int iPartIndex;
                            int iLength = m_aPartIndex.Length;
                            for (int i = 0; i < iLength; i++ )
                            {
                                iPartIndex = m_aPartIndex[i];
                                if (IsTapPart(iPartIndex))
                                {
                                    m_Select = (ESortType)i;
                                    setCursor(iPartIndex);
                                    bTap = true;

                                    App.Control.SetPrefs(c_m_PrefsKey, i);
                                    break;
                                }
                            }

                            if (bTap == false)
                            {
                                if (isPushKey(EInputKey.TAP))
                                {
                                    bTap = true;
                                }
                            }

                            // Both ways of closing play the same sound and the END animation, then
                            // wait for it in FRAME_OUT.
                            if(bTap)
                            {
                                playSE(PartsDefine.EPartVoice.SYS_STAR_REVERSAL_1_L);
                                playAnimation((int)EAnimationNormal.END);
                                m_Step = EStep.FRAME_OUT;
                            }
                            break;

                        case EStep.FRAME_OUT:
                            if (isPlaying())
                            {
                                return;
                            }
                            Sleep();
                            m_Step = EStep.IDLE;
                            break;
                    }
                }

                /// <summary>
                /// Moves the cursor under the given part with zero offset.
                /// </summary>
                private void setCursor(int iIndex)
                {
                    m_Cursor.SetParentGameObject(getPartGameObject(iIndex), Vector3.zero);
                }
            }
        }
    }
}
