/*
 * Holds the character list sent by the server and turns it into paged views for the character
 * menu. BelongChara keeps the raw StockChara entries in m_OriginalDataList and rebuilds
 * m_CharaDataList from it: the whole list, only characters with evo_num above zero, or only those
 * with none of the favourite, party, home or main flags. Each rebuild recomputes the page count
 * and calls setPageData, and Sort and the page methods then work on that view. CharaData wraps one
 * StockChara with its original index, a tone-down flag toggled when it is picked for expulsion,
 * and its place in the pick order. Flag updates write straight into the StockChara objects, which
 * the original list and every view share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.MyPage.Network.Chara;

namespace App.MyPage
{
    public partial class MenuChara : MenuBaseObj
    {
        private partial class CommonFrameTask : MenuTask
        {
            /// <summary>
            /// m_iNo is the index in m_OriginalDataList when the view was built, not the position
            /// after filtering or sorting.
            /// </summary>
            private class CharaData
            {
                private int m_iNo;
                /// <summary>
                /// Toggled by SwitchToneDown. BelongChara.ResetFlag clears it for every character
                /// in the current view.
                /// </summary>
                private bool m_bToneDown;
                /// <summary>
                /// 1-based pick order, rewritten by the menu each time the pick list changes. It
                /// keeps its last value after the character is unpicked, but the icon only shows it
                /// while IsToneDown is true.
                /// </summary>
                private int m_iExpulsionNo;
                private StockChara m_Data;

                public CharaData(StockChara data, int iNo)
                {
                    m_Data = data;
                    m_iNo = iNo;
                }

                public int GetNo()
                {
                    return m_iNo;
                }

                public int GetId()
                {
                    return m_Data.pic_id;
                }

                public StockChara GetData()
                {
                    return m_Data;
                }

                public bool IsToneDown()
                {
                    return m_bToneDown;
                }

                /// <summary>
                /// Flips the flag and returns the new value, so the first call on a fresh object
                /// returns true.
                /// </summary>
                public bool SwitchToneDown()
                {
                    m_bToneDown = (m_bToneDown == false);
                    return m_bToneDown;
                }

                public int GetExpulsionNo()
                {
                    return m_iExpulsionNo;
                }

                public void SetExpulsionNo(int iNo)
                {
                    m_iExpulsionNo = iNo;
                }

                /// <summary>
                /// Clears only the tone-down flag; the expulsion number is left as it is.
                /// </summary>
                public void ResetFlag()
                {
                    m_bToneDown = false;
                }
            }

            private partial class BelongChara
            {
                /// <summary>
                /// The SCharaTop last passed to SetChara; only its chara_list is read here.
                /// </summary>
                private SCharaTop m_Data;
                /// <summary>
                /// The current filtered and sorted view. Pages are built from it by setPageData,
                /// and it is emptied by CleanUp.
                /// </summary>
                private List<CharaData> m_CharaDataList = new List<CharaData>();
                private List<Page> m_PageList = new List<Page>();
                /// <summary>
                /// Zero-based, and GetCurrentPage adds one for display. Sort sets it back to 0, but
                /// the list rebuilds do not.
                /// </summary>
                private int m_iCurrentPage = 0;
                /// <summary>
                /// The full list as last supplied. Filters and Sort never change it; only
                /// SetOriginalData replaces it.
                /// </summary>
                private List<App.MyPage.Network.Chara.StockChara> m_OriginalDataList = new List<App.MyPage.Network.Chara.StockChara>();
                /// <summary>
                /// The page count for the current view, never below 1, computed just before
                /// setPageData runs.
                /// </summary>
                private int m_iNumPage;

                public List<App.MyPage.Network.Chara.StockChara> GetCharaList()
                {
                    return m_OriginalDataList;
                }

                public void SetChara(SCharaTop data)
                {
                    m_Data = data;
                    SetCharaList(m_Data.chara_list);
                }

                /// <summary>
                /// Replaces the source list and rebuilds the full, unfiltered view.
                /// </summary>
                public void SetCharaList(App.MyPage.Network.Chara.StockChara[] aChara)
                {
                    SetOriginalData(aChara);
                    ResetCharaList();
                }

                public void SetOriginalData(App.MyPage.Network.Chara.StockChara[] aChara)
                {
                    m_OriginalDataList.Clear();
                    m_OriginalDataList.AddRange(aChara);
                }

                public void ResetCharaList()
                {
                    m_CharaDataList.Clear();
                    int iLength = m_OriginalDataList.Count;
                    for (int i = 0; i < iLength; i++)
                    {
                        m_CharaDataList.Add(new CharaData(m_OriginalDataList[i], i));
                    }
                    // This is ceiling division with a floor of one page. With 25 characters and 10
                    // per page, 25/10 = 2, plus 1 for the remainder 5, gives 3 pages; an empty
                    // list still gets 1 page.
                    m_iNumPage = iLength / c_m_iNumPageChara;
                    if (iLength % c_m_iNumPageChara > 0)
                    {
                        m_iNumPage++;
                    }
                    if (m_iNumPage == 0)
                    {
                        m_iNumPage++;
                    }

                    setPageData();
                }

                /// <summary>
                /// Keeps only characters with evo_num above zero. Each keeps its original index i,
                /// so GetNo values can skip, for example 0, 3, 4.
                /// </summary>
                public void EvolutionCharaList()
                {
                    m_CharaDataList.Clear();
                    int iCount = m_OriginalDataList.Count;
                    int iNum = 0;
                    for (int i = 0; i < iCount; i++)
                    {
                        if (m_OriginalDataList[i].evo_num > 0)
                        {
                            m_CharaDataList.Add(new CharaData(m_OriginalDataList[i], i));
                            iNum++;
                        }
                    }
                    m_iNumPage = iNum / c_m_iNumPageChara;
                    if (iNum % c_m_iNumPageChara > 0)
                    {
                        m_iNumPage++;
                    }
                    if (m_iNumPage == 0)
                    {
                        m_iNumPage++;
                    }

                    setPageData();
                }

                /// <summary>
                /// Keeps only characters that are not favourite, not in a party, not home and not
                /// main, so those never appear in this view.
                /// </summary>
                public void ExpulsionCharaList()
                {
                    m_CharaDataList.Clear();
                    int iCount = m_OriginalDataList.Count;
                    int iNum = 0;
                    for (int i = 0; i < iCount; i++)
                    {
                        if(!m_OriginalDataList[i].fav_f && !m_OriginalDataList[i].party_f && !m_OriginalDataList[i].home_f && !m_OriginalDataList[i].main_f)
                        {
                            m_CharaDataList.Add(new CharaData(m_OriginalDataList[i], i));
                            iNum++;
                        }
                    }
                    m_iNumPage = iNum / c_m_iNumPageChara;
                    if (iNum % c_m_iNumPageChara > 0)
                    {
                        m_iNumPage++;
                    }
                    if (m_iNumPage == 0)
                    {
                        m_iNumPage++;
                    }

                    setPageData();
                }

                /// <summary>
                /// Matches by chara_id and sets or clears party_f on every character in the current
                /// view. Characters filtered out of the view keep their old flag.
                /// </summary>
                public void UpdatePartyMember(List<int> iMemberList)
                {
                    foreach( CharaData data in m_CharaDataList )
                    {
                        if (iMemberList.Contains(data.GetData().chara_id))
                        {
                            data.GetData().party_f = true;
                        }
                        else
                        {
                            data.GetData().party_f = false;
                        }
                    }
                }

                /// <summary>
                /// Wraps around: going forward from the last page gives page 0.
                /// </summary>
                public void NextPage()
                {
                    ++m_iCurrentPage;
                    if (m_iCurrentPage >= m_PageList.Count)
                    {
                        m_iCurrentPage = 0;
                    }
                }

                /// <summary>
                /// Wraps around: going back from page 0 gives the last page.
                /// </summary>
                public void PrevPage()
                {
                    --m_iCurrentPage;
                    if( m_iCurrentPage < 0 )
                    {
                        m_iCurrentPage = (m_PageList.Count - 1);
                    }
                }

                public int GetCurrentPage()
                {
                    return (m_iCurrentPage + 1);
                }

                public int GetTotalPage()
                {
                    return m_PageList.Count;
                }

                /// <summary>
                /// Needs at least one page built by setPageData and m_iCurrentPage within
                /// m_PageList.
                /// </summary>
                public List<CharaData> GetCurrentPageDataList()
                {
                    return m_PageList[m_iCurrentPage].GetDataList();
                }

                /// <summary>
                /// Counts the full list, not the filtered view.
                /// </summary>
                public int GetNumChara()
                {
                    return m_OriginalDataList.Count;
                }

                /// <summary>
                /// The capacity lives in the shared temporary data, so UpperLimitUp and anything
                /// else reading it see the same value.
                /// </summary>
                public int GetUpperLimit()
                {
                    return MenuBaseObj.getTemporaryData().CapacityPossesionChara;
                }
                public void UpperLimitUp()
                {
                    MenuBaseObj.getTemporaryData().CapacityPossesionChara += Control.GetAddUpperLimit();
                }

                /// <summary>
                /// Linear search of the full list by chara_id, not of the current view.
                /// </summary>
                public bool IsContainsChara(int iUniqueId)
                {
                    foreach (StockChara chara in m_OriginalDataList)
                    {
                        if (chara.chara_id == iUniqueId)
                        {
                            return true;
                        }
                    }
                    return false;
                }

                /// <summary>
                /// Party members are sorted among themselves and placed before all others, each
                /// group with the same sortType. The view then returns to page 0 and its pages are
                /// rebuilt.
                /// </summary>
                public void Sort(ESortType sortType)
                {
                    List<CharaData> partyList = new List<CharaData>();
                    List<CharaData> normalList = new List<CharaData>();

                    foreach (CharaData data in m_CharaDataList)
                    {
                        if (data.GetData().party_f)
                        {
                            partyList.Add(data);
                        }
                        else
                        {
                            normalList.Add(data);
                        }
                    }

                    sort(ref partyList, sortType);
                    sort(ref normalList, sortType);

                    m_CharaDataList.Clear();
                    m_CharaDataList.AddRange(partyList);
                    m_CharaDataList.AddRange(normalList);

                    m_iCurrentPage = 0;
                    setPageData();
                }

                /// <summary>
                /// Drops the view and its pages but keeps m_OriginalDataList, so ResetCharaList can
                /// rebuild them later.
                /// </summary>
                public void CleanUp()
                {
                    m_CharaDataList.Clear();
                    m_PageList.Clear();
                }

                /// <summary>
                /// Clears tone-down flags only for characters in the current view.
                /// </summary>
                public void ResetFlag()
                {
                    int iCount = m_CharaDataList.Count;
                    for (int i = 0; i < iCount; i++)
                    {
                        m_CharaDataList[i].ResetFlag();
                    }
                }

                /// <summary>
                /// Writes the full list back into data as a new array, so removals made through
                /// SetOriginalData carry over.
                /// </summary>
                public void ReflectionData(ref SCharaTop data)
                {
                    data.chara_list = m_OriginalDataList.ToArray();
                }

                /// <summary>
                /// Changes only the first entry whose chara_id matches, then stops. An unknown id
                /// changes nothing.
                /// </summary>
                public void UpdateFavoriteFlag(int iUniqueId, bool bFlag)
                {
                    int iLength = m_OriginalDataList.Count;
                    for (int i = 0; i < iLength; i++)
                    {
                        if (m_OriginalDataList[i].chara_id == iUniqueId)
                        {
                            m_OriginalDataList[i].fav_f = bFlag;
                            break;
                        }
                    }
                }
            }
        }
    }
}
