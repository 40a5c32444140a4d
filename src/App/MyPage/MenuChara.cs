/*
 * Drives the character grid of the common frame: fills the icon slots for the current page,
 * handles paging, sorting and icon taps, and updates the list after an expulsion. setCharaIcon
 * reads the current page from m_BelongChara and loads each character into a slot. It picks the
 * value to print from the sort type in m_SortWindow and the overlay to show from m_CurrentMenu.
 * active routes one round of input: a sort-button tap opens the sort window, an icon tap goes to
 * tapIcon, and otherwise changePage looks for page buttons or flicks. In expulsion mode tapIcon
 * keeps m_ExpulsionList in pick order, renumbers it and passes the summed price to Control.
 * successExpulsion later removes those characters from the stored list and rebuilds the view.
 */
using System.Collections.Generic;
using static ResourceDefine;
using UnityEngine;

namespace App.MyPage
{
    public partial class MenuChara : MenuBaseObj
    {
        private partial class CommonFrameTask : MenuTask
        {
            private void setCharaIcon()
            {
                List<CharaData> aCharaDataList = m_BelongChara.GetCurrentPageDataList();
                int iCurrentPage = (m_BelongChara.GetCurrentPage() - 1);
                int iCount = aCharaDataList.Count;
                CommonFrameTask.ESortType nSortType = m_SortWindow.GetSortType();

                // Every slot is visited, including those past the page's data, so leftovers from
                // the previous page are cleared.
                for (int i = 0; i < c_m_iNumPageChara; i++)
                {
                    if (i >= iCount)
                    {
                        m_IconList[i].SetChara(null);

                        // Empty slots beyond the owned capacity are toned down. With 10 per page,
                        // slot 3 on the third page is position 3 + 2 * 10 = 23, so a capacity of
                        // 23 or less tones it down.
                        if (((i + (iCurrentPage * c_m_iNumPageChara)) >= m_BelongChara.GetUpperLimit()))
                        {
                            m_IconList[i].SetIconToneDown();
                        }
                        else
                        {
                            m_IconList[i].SetIconNormal();
                        }
                    }
                    else
                    {
                        m_IconList[i].SetChara(aCharaDataList[i]);
                        m_IconList[i].SetIconNormal();

                        // GET, ATTRIBUTE and LEVEL show the level; the other listed types show
                        // their own value as text. A sort type not listed here leaves the fresh
                        // icon with no label.
                        switch (nSortType)
                        {
                            case ESortType.GET:
                            case ESortType.ATTRIBUTE:
                            case ESortType.LEVEL:
                                m_IconList[i].SetLv(aCharaDataList[i].GetData().lv);
                                break;

                            case ESortType.RARITY_U:
                            case ESortType.RARITY_L:
                                // The rarity label is found by its offset from LABEL_RARITY_U, so
                                // those messages must follow the app's rarity order.
                                m_IconList[i].SetText(getMessage(EMessage.LABEL_RARITY_U + MenuObj.networkIdToAppId(aCharaDataList[i].GetData().rarity)));
                                break;

                            case ESortType.OVERLAP:
                                m_IconList[i].SetText(aCharaDataList[i].GetData().awake_pt.ToString());
                                break;

                            case ESortType.HP:
                                m_IconList[i].SetText(aCharaDataList[i].GetData().hp.ToString());
                                break;

                            case ESortType.ATK:
                                m_IconList[i].SetText(aCharaDataList[i].GetData().atk.ToString());
                                break;

                            case ESortType.AFFECTION:
                                m_IconList[i].SetText(aCharaDataList[i].GetData().love_pt.ToString());
                                break;

                            case ESortType.FAVORITE:
                                if (aCharaDataList[i].GetData().fav_f)
                                {
                                    m_IconList[i].SetText(getMessage(EMessage.LABEL_FAVORITE));
                                }
                                else
                                {
                                    m_IconList[i].SetText(string.Empty);
                                }
                                break;
                        }

                        // Overlays depend on the menu mode. In expulsion mode the pick state and
                        // number come from CharaData, so picks made on other pages show again.
                        switch (m_CurrentMenu)
                        {
                            case EMenu.EVOLUTION:
                                if(m_IconList[i].IsEvolution())
                                {
                                    m_IconList[i].SetEvolutionIcon(true);
                                }
                                else
                                {
                                    m_IconList[i].SetEvolutionIcon(false);
                                }
                                break;

                            case EMenu.EXPULSION:
                                if(m_IconList[i].IsExpulsion())
                                {
                                    m_IconList[i].SetExpulsionIcon(true);
                                    m_IconList[i].UpdateExpulsionNo();
                                }
                                else
                                {
                                    m_IconList[i].SetExpulsionIcon(false);
                                }
                                break;
                        }
                    }
                }
            }

            private void setPageText()
            {
                // Shown as current over total, for example "2/5".
                string strPage = m_BelongChara.GetCurrentPage() + "/" + m_BelongChara.GetTotalPage();
                getContentTask(EScreen.PAGE).SetText(1, strPage);
            }

            private void changePage()
            {
                // With a single page, no paging input is read at all.
                if(m_BelongChara.GetTotalPage() <= 1)
                {
                    return;
                }

                int iPage = 0;
                // A button tap disables the opposite button, while a flick or swipe over the page
                // area disables both. Flicking left moves forward and flicking right moves back.
                if (m_ButtonL.IsTap())
                {
                    m_ButtonR.Disable();
                    iPage = -1;
                }
                else if (m_ButtonR.IsTap())
                {
                    m_ButtonL.Disable();
                    iPage = 1;
                }
                else if (getContentTask(EScreen.PAGE).IsContainsPoint(EAppDefine.TOUCH_COMMON))
                {
                    if (isPushKey(EInputKey.FLICK_LEFT)
                     || isPushKey(EInputKey.SWIPE_LEFT))
                    {
                        m_ButtonL.Disable();
                        m_ButtonR.Disable();
                        iPage = 1;
                    }
                    else if (isPushKey(EInputKey.FLICK_RIGHT)
                          || isPushKey(EInputKey.SWIPE_RIGHT))
                    {
                        m_ButtonL.Disable();
                        m_ButtonR.Disable();
                        iPage = -1;
                    }
                }

                if (iPage == 0)
                {
                    return;
                }
                else if (iPage > 0)
                {
                    m_BelongChara.NextPage();
                }
                else
                {
                    m_BelongChara.PrevPage();
                }

                // After paging, the sort button stays disabled while the step is CHANGE_PAGE. In
                // COMMAND mode the selection cursor is reset as well.
                setPage();
                m_SortButton.Disable();
                m_Step = EStep.CHANGE_PAGE;

                switch(m_CurrentMenu)
                {
                    case EMenu.COMMAND:
                        ResetCursor();
                        break;
                }
            }

            private void active()
            {
                // Opening the sort window disables the menu's other buttons and moves to the SORT
                // step.
                if(m_SortButton.IsTap())
                {
                    m_SortWindow.Active();
                    MenuChara.Control.DisableButton();
                    m_Step = EStep.SORT;
                }
                else
                {
                    bool bTap = false;
                    // tapIcon always returns true, so at most one tapped icon is handled per call.
                    foreach (Icon eachIcon in m_IconList)
                    {
                        if(eachIcon.IsTap())
                        {
                            bTap = true;
                            if (tapIcon(eachIcon))
                            {
                                break;
                            }
                        }
                    }

                    // Paging is only checked when no icon was tapped.
                    if (bTap == false)
                    {
                        changePage();
                    }
                }
            }

            private bool tapIcon(Icon icon)
            {
                icon.Reset();

                // COMMAND selects the tapped character and reports it. EVOLUTION only reports it.
                switch (m_CurrentMenu)
                {
                    case EMenu.COMMAND:
                        CharaData cPrevSelect = m_Cursor.GetSelectCharaData();
                        if (cPrevSelect == null)
                        {
                            m_Cursor.SetSelectCharaData(icon.GetCharaData());
                            MenuChara.Control.TapIcon(icon.GetCharaData().GetData());
                        }
                        else
                        {
                            m_Cursor.SetSelectCharaData(icon.GetCharaData());
                            MenuChara.Control.TapIcon(icon.GetCharaData().GetData());
                        }
                        break;

                    case EMenu.EVOLUTION:
                        MenuChara.Control.TapIcon(icon.GetCharaData().GetData());
                        break;

                    case EMenu.EXPULSION:
                        // Membership is decided from the state before SwitchExpulsionIcon flips
                        // it.
                        if(icon.IsExpulsion())
                        {
                            m_ExpulsionList.Remove(icon.GetCharaData());
                        }
                        else
                        {
                            m_ExpulsionList.Add(icon.GetCharaData());
                        }

                        icon.SwitchExpulsionIcon();

                        // Numbers follow pick order. If A (100), B (50) and C (30) are picked and
                        // then B is unpicked, A becomes 1 and C becomes 2, and the total is 130.
                        int iNo = 1;
                        int iMoney = 0;
                        foreach (CharaData data in m_ExpulsionList)
                        {
                            data.SetExpulsionNo(iNo);
                            iMoney += data.GetData().price;
                            iNo++;
                        }

                        // Every visible slot is refreshed, since one removal can change the
                        // numbers of other picks.
                        foreach (Icon eachIcon in m_IconList)
                        {
                            eachIcon.UpdateExpulsionNo();
                        }

                        MenuChara.Control.TapIcon(iMoney);
                        break;
                }
                return true;
            }

            private void successExpulsion()
            {
                // Keeps every character whose chara_id is not in m_ExpulsionList, checking each
                // entry against the whole pick list.
                List<App.MyPage.Network.Chara.StockChara> dataList = m_BelongChara.GetCharaList();
                List<App.MyPage.Network.Chara.StockChara> newDataList = new List<Network.Chara.StockChara>();
                foreach (App.MyPage.Network.Chara.StockChara chara in dataList)
                {
                    CharaData findData = m_ExpulsionList.Find((obj) => obj.GetData().chara_id == chara.chara_id);
                    if (null == findData)
                    {
                        newDataList.Add(chara);
                    }
                }

                m_BelongChara.SetOriginalData(newDataList.ToArray());
                m_BelongChara.ExpulsionCharaList();
                // Sort also returns the view to page 0. The pick list is then emptied for the next
                // round.
                m_BelongChara.Sort(m_SortWindow.GetSortType());

                m_ExpulsionList.Clear();
            }

            /// <summary>
            /// Shows the cursor on the icon, records the selected character and reports it to
            /// Control.
            /// </summary>
            private void selectIcon(Icon icon)
            {
                m_Cursor.SetActiveGameObject(true);
                m_Cursor.SetParentGameObject(icon.GetGameObject(), Vector3.zero);
                m_Cursor.SetSelectCharaData(icon.GetCharaData());
                MenuChara.Control.TapIcon(icon.GetCharaData().GetData());
            }
        }
    }
}
