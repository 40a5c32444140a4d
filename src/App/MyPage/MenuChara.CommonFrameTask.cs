/*
 * Manages the character menu's owned-character lists and its party (corps) editing screen.
 * BelongChara keeps per-character flags on an original data list, sorts a working character list
 * by the chosen key and splits it into fixed-size pages. Command requests the party list when it
 * has no data and hands it to FrameTask. FrameTask keeps an editable copy and a deep-copied
 * original, and after each edit it compares the two to show or hide the decision button. On
 * decision it sends only the changed parties and copies the edits into the original when the
 * request succeeds; on back it copies the original over the edits.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using Network = App.MyPage.Network;

namespace App
{
    namespace MyPage
    {
        public partial class MenuChara : MenuBaseObj
        {
            private partial class CommonFrameTask : MenuTask
            {
                //==============================================================
                //	クラス：所属キャラ.
                //==============================================================
                partial class BelongChara
                {
                    //----------------------------------------------.
                    public void UpdateHomeCharaFlag(int iUniqueId)
                    {
                        // Exactly one home character is kept: entries whose chara_id matches get
                        // the flag and every other flagged entry is cleared. With ids 10, 20, 30
                        // and 20 flagged, calling with 30 clears 20 and sets 30. An id with no
                        // match leaves nothing flagged, and duplicate matching ids would all be
                        // flagged.
                        int iNum = m_OriginalDataList.Count;
                        for (int i = 0; i < iNum; i++)
                        {
                            // Entries are changed in place through the list indexer, so the list
                            // holds references and anything else sharing these entries sees the
                            // new flags.
                            if (m_OriginalDataList[i].chara_id == iUniqueId)
                            {
                                m_OriginalDataList[i].home_f = true;
                            }
                            else if (m_OriginalDataList[i].home_f)
                            {
                                m_OriginalDataList[i].home_f = false;
                            }
                        }
                    }
                    public void UpdateProfileCharaFlag(int iUniqueId)
                    {
                        // Same single-owner rule as the home flag, applied to main_f: the matched
                        // entry is set and any other set entry is cleared.
                        int iNum = m_OriginalDataList.Count;
                        for (int i = 0; i < iNum; i++)
                        {
                            if (m_OriginalDataList[i].chara_id == iUniqueId)
                            {
                                m_OriginalDataList[i].main_f = true;
                            }
                            else if (m_OriginalDataList[i].main_f)
                            {
                                m_OriginalDataList[i].main_f = false;
                            }
                        }
                    }

                    public void UpdateNewFlag(int iUniqueId)
                    {
                        // Clears new_f only on the first entry with the matching id and stops
                        // scanning; an unknown id changes nothing.
                        int iNum = m_OriginalDataList.Count;
                        for (int i = 0; i < iNum; i++)
                        {
							if(m_OriginalDataList[i].chara_id == iUniqueId)
							{
								m_OriginalDataList[i].new_f = false;
								break;
							}
                        }
                    }

                    //----------------------------------------------.
                    private void sort(ref List<CharaData> dataList, ESortType sortType)
                    {
                        // The list is sorted in place. Any value without a case, such as TOTAL,
                        // leaves the order unchanged.
                        switch (sortType)
                        {
                            // Acquisition order compares GetNo only, with no book_id tie-break, so
                            // entries with equal numbers may end up in either order because
                            // List.Sort is not stable.
                            case ESortType.GET: dataList.Sort((a, b) => compareGet(a, b)); break;
                            case ESortType.ATTRIBUTE: dataList.Sort((a, b) => compareAttribute(a, b)); break;
                            case ESortType.RARITY_U: dataList.Sort((a, b) => compareRarityU(a, b)); break;
                            case ESortType.RARITY_L: dataList.Sort((a, b) => compareRarityL(a, b)); break;
                            case ESortType.LEVEL: dataList.Sort((a, b) => compareLv(a, b)); break;
                            case ESortType.OVERLAP: dataList.Sort((a, b) => compareOverlap(a, b)); break;
                            case ESortType.HP: dataList.Sort((a, b) => compareHp(a, b)); break;
                            case ESortType.ATK: dataList.Sort((a, b) => compareAtk(a, b)); break;
                            case ESortType.AFFECTION: dataList.Sort((a, b) => compareAffection(a, b)); break;
                            case ESortType.FAVORITE: dataList.Sort((a, b) => compareFavorite(a, b)); break;
                        }
                    }
                    /// <summary>
                    /// Ascending by GetNo: a with 3 and b with 7 gives -4, so a comes first.
                    /// </summary>
                    private int compareGet(CharaData a, CharaData b)
                    {
                        return a.GetNo() - b.GetNo();
                    }
                    /// <summary>
                    /// Shared tie-breaker for every key except acquisition: ascending book_id, so
                    /// entries with equal keys still come out in a repeatable order.
                    /// </summary>
                    private int compareId(CharaData a, CharaData b)
                    {
                        return a.GetData().book_id - b.GetData().book_id;
                    }
                    /// <summary>
                    /// Attribute sorts ascending: the smaller attr_id comes first, then book_id
                    /// decides.
                    /// </summary>
                    private int compareAttribute(CharaData a, CharaData b)
                    {
                        if (a.GetData().attr_id != b.GetData().attr_id) return a.GetData().attr_id - b.GetData().attr_id;
                        return compareId(a, b);
                    }
                    /// <summary>
                    /// Descending rarity, with operands reversed: rarity 5 against 3 gives 3 - 5 =
                    /// -2, so the rarer character comes first.
                    /// </summary>
                    private int compareRarityU(CharaData a, CharaData b)
                    {
                        if (a.GetData().rarity != b.GetData().rarity) return b.GetData().rarity - a.GetData().rarity;
                        return compareId(a, b);
                    }
                    /// <summary>
                    /// Ascending rarity, the mirror of the descending comparer, with the same
                    /// book_id tie-break.
                    /// </summary>
                    private int compareRarityL(CharaData a, CharaData b)
                    {
                        if (a.GetData().rarity != b.GetData().rarity) return a.GetData().rarity - b.GetData().rarity;
                        return compareId(a, b);
                    }
                    /// <summary>
                    /// Level, awake_pt, hp, atk and love_pt all sort descending by subtracting a
                    /// from b, then fall back to book_id.
                    /// </summary>
                    private int compareLv(CharaData a, CharaData b)
                    {
                        if (a.GetData().lv != b.GetData().lv) return b.GetData().lv - a.GetData().lv;
                        return compareId(a, b);
                    }
                    private int compareOverlap(CharaData a, CharaData b)
                    {
                        if (a.GetData().awake_pt != b.GetData().awake_pt) return b.GetData().awake_pt - a.GetData().awake_pt;
                        return compareId(a, b);
                    }
                    private int compareHp(CharaData a, CharaData b)
                    {
                        if (a.GetData().hp != b.GetData().hp) return b.GetData().hp - a.GetData().hp;
                        return compareId(a, b);
                    }
                    private int compareAtk(CharaData a, CharaData b)
                    {
                        if (a.GetData().atk != b.GetData().atk) return b.GetData().atk - a.GetData().atk;
                        return compareId(a, b);
                    }
                    private int compareAffection(CharaData a, CharaData b)
                    {
                        if (a.GetData().love_pt != b.GetData().love_pt) return b.GetData().love_pt - a.GetData().love_pt;
                        return compareId(a, b);
                    }
                    /// <summary>
                    /// Favorites come first. When exactly one side has fav_f, that side is ordered
                    /// before the other; when both match, book_id decides.
                    /// </summary>
                    private int compareFavorite(CharaData a, CharaData b)
                    {
                        if (a.GetData().fav_f != b.GetData().fav_f)
                        {
                            if (a.GetData().fav_f) return -1;
                            return 1;
                        }
                        return compareId(a, b);
                    }
                    /// <summary>
                    /// The page list is rebuilt from scratch. Exactly m_iNumPage pages are created
                    /// and filled in order with up to c_m_iNumPageChara entries each. With 10 per
                    /// page, 3 pages and 23 characters the pages hold 10, 10 and 3.
                    /// </summary>
                    private void setPageData()
                    {
                        m_PageList.Clear();
                        int iCount = 0;
                        for (int i = 0; i < m_iNumPage; i++)
                        {
                            Page page = new Page();
                            m_PageList.Add(page);

                            // The shared counter iCount carries across pages, so each character is
                            // placed once. Pages created after the data runs out stay empty, and
                            // characters beyond m_iNumPage pages are not placed on any page.
                            for (int j = 0; j < c_m_iNumPageChara && iCount < m_CharaDataList.Count; j++, iCount++)
                            {
                                page.AddChara(m_CharaDataList[iCount]);
                            }
                        }
                    }

                    //==============================================================
                    //	クラス：ページ.
                    //==============================================================
                    class Page
                    {
                        /// <summary>
                        /// Characters shown on this page, in the order the sorted list supplied
                        /// them.
                        /// </summary>
                        List<CharaData> m_CharaDataList;

                        //----------------------------------------------.
                        public Page()
                        {
                            m_CharaDataList = new List<CharaData>();
                        }

                        //----------------------------------------------.
                        public void AddChara(CharaData data)
                        {
                            m_CharaDataList.Add(data);
                        }
                        /// <summary>
                        /// Returns the page's own list rather than a copy, so callers that change
                        /// it change the page.
                        /// </summary>
                        public List<CharaData> GetDataList()
                        {
                            return m_CharaDataList;
                        }
                        public void ClearDataList()
                        {
                            m_CharaDataList.Clear();
                        }
                    }
                }

                //--------------------------------------------------------------.
                //--------------------------------------------------------------.
                //--------------------------------------------------------------.
                enum ESortType : int
                {
                    /// <summary>
                    /// The order of these values is the order the sort cases are switched on; GET
                    /// is 0.
                    /// </summary>
                    GET,
                    ATTRIBUTE,
                    RARITY_U,
                    RARITY_L,
                    LEVEL,
                    OVERLAP,
                    HP,
                    ATK,
                    AFFECTION,
                    FAVORITE,
                    /// <summary>
                    /// TOTAL equals the number of sort keys before it (10) and has no sort case.
                    /// </summary>
                    TOTAL,
                }

                //==============================================================
                //	クラス：空タスク.
                //==============================================================
                partial class NullTask : MenuBaseTask.MenuPartTask
                {
                    //----------------------------------------------.
                    public NullTask()
                    {
                    }

                    //----------------------------------------------.
                    public bool IsContainsPoint(int iIndex)
                    {
                        // Tests whether the position of the current press falls inside the part at
                        // iIndex, in this task's local space.
                        return isContainsPoint(iIndex, getPushLocalPosition());
                    }
                }

                //==============================================================
                //	クラス：カーソルタスク.
                //==============================================================
                class CursorTask : MenuBaseTask.MenuPartTask
                {
                    /// <summary>
                    /// Character the cursor currently marks; null after Reset.
                    /// </summary>
                    CharaData m_CharaData;

                    //----------------------------------------------.
                    public CursorTask()
                    {

                    }

                    //----------------------------------------------.
                    public CharaData GetSelectCharaData()
                    {
                        return m_CharaData;
                    }
                    public void SetSelectCharaData(CharaData charaData)
                    {
                        m_CharaData = charaData;
                    }

                    //----------------------------------------------.
                    public void Reset()
                    {
                        // Clearing the data and hiding the object together leaves no stale
                        // selection behind a hidden cursor.
                        m_CharaData = null;
                        SetActiveGameObject(false);
                    }

                    //----------------------------------------------.
                    public new void SetParentGameObject(GameObject parentGameObject, Vector3 vPosition)
                    {
                        // Declared with new rather than override, so the draw-priority step runs
                        // only when the call is made through a CursorTask reference, not through
                        // the base type.
                        base.SetParentGameObject(parentGameObject,vPosition);
                        placeDrawPriority();
                    }

                    //----------------------------------------------.
                    protected override void initialize()
                    {
                        // The cursor animation loops and starts as soon as the task is
                        // initialized.
                        base.initialize();
                        setLoop(true);
                        play();
                    }
                }

                /// <summary>
                /// Wraps the character sell request. On success the update callback runs before the
                /// completion callback, so the completion step sees the data already refreshed.
                /// </summary>
                class Communication : App.MyPage.Network.Chara.ReqCharaSell
                {
                    Action m_UpdateCallback;
                    Action m_Callback;
                    public Communication(Action updateCallback, Action callback, App.MyPage.Network.Chara.ReqCharaSell.SellData data)
                        : base(data)
                    {
                        m_UpdateCallback = updateCallback;
                        m_Callback = callback;
                    }
                    protected override void successFunc()
                    {
                        m_UpdateCallback();
                        m_Callback();
                    }
                }

                /// <summary>
                /// Step values of the common frame task, starting at ACTIVE = 0.
                /// </summary>
                enum EStep : int
                {
                    ACTIVE = 0,
                    SORT,
                    ICON_FRAME_OUT,
                    ICON_FRAME_IN,
                    CHANGE_PAGE,
                    IDLE,
                }
            }

            /// <summary>
            /// Common base for character sub-menus. Subclasses must report which menu to move to
            /// and support forced frame-in and frame-out; icon taps and menu end are no-ops unless
            /// a subclass overrides them.
            /// </summary>
            private abstract class MenuCharaBase : MenuBaseObj
            {
                //--------------------------------------------------------------.
                protected MenuCharaBase() { }
                /// <summary>
                /// Public entry point that forwards to the protected menuShow.
                /// </summary>
                public void Show()
                {
                    menuShow();
                }
                public abstract EMenu GetTransitionMenu();
                public abstract void ForceFrameIn();
                public abstract void ForceFrameOut();
                public virtual void MenuEnd() { }
                /// <summary>
                /// Two tap overloads, one taking the tapped stock character and one taking a plain
                /// int; a subclass overrides whichever its screen uses.
                /// </summary>
                public virtual void TapIcon(Network.Chara.StockChara charaData) { }
                public virtual void TapIcon(int iData) { }

                protected class BaseTask : MenuTask
                {
                    /// <summary>
                    /// Count and display string both come from the shared Control object, so every
                    /// sub-menu shows the same owned-character count.
                    /// </summary>
                    protected int getNumChara()
                    {
                        return Control.GetNumChara();
                    }
                    protected string getNumCharaStr()
                    {
                        return Control.GetNumCharaStr();
                    }

                    /// <summary>
                    /// Builds the green decision button. It is registered as a button task, styled
                    /// from the common button on the given layer, parented at the slot's origin,
                    /// added to the task list and only then initialized, so initialize runs once
                    /// the button is styled and placed.
                    /// </summary>
                    protected DecisionButtonTask createDecisionButton(GameObject parentGameObject, int iLayer)
                    {
                        DecisionButtonTask buttonTask = addButtonTask<DecisionButtonTask>(new DecisionButtonTask());
                        App.MenuCommonControl.CopyButton(buttonTask, iLayer, ECommonButtonType.GREEN_L);
                        buttonTask.SetParentGameObject(parentGameObject, Vector3.zero);
                        addTask(buttonTask);
                        buttonTask.Initialize();
                        return buttonTask;
                    }
                    protected BackButtonTask createBackButton(GameObject parentGameObject, int iLayer)
                    {
                        // Same build sequence as the decision button but with the small red style,
                        // used for the back button.
                        BackButtonTask buttonTask = addButtonTask<BackButtonTask>(new BackButtonTask());
                        App.MenuCommonControl.CopyButton(buttonTask, iLayer, ECommonButtonType.RED_S);
                        buttonTask.SetParentGameObject(parentGameObject, Vector3.zero);
                        addTask(buttonTask);
                        buttonTask.Initialize();
                        return buttonTask;
                    }

                    protected class DecisionButtonTask : MenuBaseTask.CommonLoopAnimationButtonTask
                    {
                        public DecisionButtonTask() { }
                        protected override void initialize()
                        {
                            // The label is set after the base initialization, so the base setup
                            // cannot overwrite the text.
                            base.initialize();
                            SetText(getMessage((int)EAppendixMessage.MYPAGE_DECISION));
                        }
                    }
                    protected class BackButtonTask : MenuBaseTask.CommonBackButtonTask
                    {
                        public BackButtonTask() { }
                        protected override void initialize()
                        {
                            base.initialize();
                            SetText(getMessage((int)EAppendixMessage.MYPAGE_BACK));
                        }
                    }
                }
            }

            /// <summary>
            /// Character top request. On success the response is read as SCharaTop and passed to
            /// the update callback before the plain success callback runs.
            /// </summary>
            class CommunicationUpdate : Network.Chara.ReqCharaTop
            {
                Action<Network.Chara.SCharaTop> m_UpdateCallback;
                Action m_SuccessCallback;
                public CommunicationUpdate(Action<Network.Chara.SCharaTop> updateCallback, Action successCallback)
                {
                    m_UpdateCallback = updateCallback;
                    m_SuccessCallback = successCallback;
                }
                protected override void successFunc()
                {
                    m_UpdateCallback(GetResponseData<Network.Chara.SCharaTop>());
                    m_SuccessCallback();
                }
            }

            private partial class Command : MenuCharaBase
            {
                /// <summary>
                /// Party editing task; all frame, tap and transition calls are forwarded to it.
                /// </summary>
                FrameTask m_FrameTask;

                /// <summary>
                /// Null until the party list has arrived and again after cleanUp; getReady sends a
                /// request only while it is null.
                /// </summary>
                Network.Chara.SPartyList? m_Data;

                public Command() { }

                public override void FrameIn()
                {
                    m_FrameTask.FrameIn();
                }
                public override void FrameOut()
                {
                    m_FrameTask.FrameOut();
                }
                public override bool IsFrameIn()
                {
                    return m_FrameTask.IsFrameIn();
                }
                public override bool IsFrameOut()
                {
                    return m_FrameTask.IsFrameOut();
                }
                public override void MenuEnd()
                {
                    m_FrameTask.MenuEnd();
                }
                public override void TapIcon(Network.Chara.StockChara charaData)
                {
                    m_FrameTask.SetWaitingChara(charaData);
                }
                /// <summary>
                /// Moves to the top menu only once the frame task has reached its back step, which
                /// happens after a back tap or after a successful save.
                /// </summary>
                public override EMenu GetTransitionMenu()
                {
                    if (m_FrameTask.IsBack()) return EMenu.TOP;
                    return EMenu.NONE;
                }

                public override void ForceFrameIn()
                {
                    m_FrameTask.ForceFrameIn();
                }
                public override void ForceFrameOut()
                {
                    m_FrameTask.ForceFrameOut();
                }

                protected override string getObjName() { return "Command"; }

                //--------------------------------------------------------------.
                protected override void initialize()
                {
                    m_FrameTask = addMenuTask<FrameTask>(new FrameTask());
                }
				
                protected override bool isReady()
                {
                    return !m_Data.HasValue;
                }
                protected override void getReady()
                {
                    // The request is sent only while no data is held, so a second getReady after
                    // data arrived sends nothing.
                    if (!m_Data.HasValue)
                    {
                        requestCommunication<Communication>(new Communication(setData));
                    }
                }
                protected override void cleanUp()
                {
                    // The frame task may not exist yet if cleanUp comes before initialize.
                    // Clearing the data afterwards makes the next getReady request the party list
                    // again.
                    if (m_FrameTask != null) m_FrameTask.CleanUp();
                    m_Data = null;
                }

                //--------------------------------------------------------------.
                void setData(Network.Chara.SPartyList data)
                {
                    // The data is stored before the frame task copies it, so the null check in
                    // getReady already sees a value.
                    m_Data = data;
                    m_FrameTask.SetData(data);
                }

                //==============================================================
                //	クラス：部隊タスク.
                //==============================================================
                partial class FrameTask : BaseTask
                {
                    /// <summary>
                    /// Resource id of the background loaded through BgTask and released again in
                    /// CleanUp.
                    /// </summary>
                    private const int c_m_iBgId = 1003;
                    private const int c_m_iNumMember = 4;
                    /// <summary>
                    /// Preferences key that records whether the first-visit tutorial has been
                    /// shown: 0 means not yet, 1 means shown.
                    /// </summary>
                    private const string c_m_PrefsKey = "TutorialCharaCommand";

                    /// <summary>
                    /// Background task placed behind the frame; its id is needed to release the
                    /// resource.
                    /// </summary>
                    MenuChara.Command.FrameTask.BgTask m_BGTask;
                    CorpsTask m_CorpsTask;
                    DecisionButtonTask m_DecisionButtonTask;
                    BackButtonTask m_BackButtonTask;
                    EStep m_Step;

                    /// <summary>
                    /// Working party list that edits are written into.
                    /// </summary>
                    Network.Chara.SPartyList m_Data;
                    /// <summary>
                    /// Last saved party list, deep-copied so that edits to the working list do not
                    /// reach it; used for difference checks and for revert.
                    /// </summary>
                    Network.Chara.SPartyList m_OriginalData;
                    /// <summary>
                    /// True while the working data differs from the saved state, that is, while the
                    /// decision button is shown.
                    /// </summary>
                    bool m_bDifference;

                    //----------------------------------------------.
                    public FrameTask()
                    {
                        m_CorpsTask = null;
                        m_OriginalData = new Network.Chara.SPartyList();
                    }

                    //----------------------------------------------.
                    public bool IsBack()
                    {
                        return (m_Step == EStep.BACK);
                    }

                    public void SetData(Network.Chara.SPartyList data)
                    {
                        // The working list is kept as given while the original gets new arrays at
                        // every level. Without the deep copy both would share the same int arrays
                        // and every difference check would report no change.
                        m_Data = data;
                        // ディープコピー.
                        int iNum = m_Data.party_list.Length;
                        // Each original member array gets the same length as the working one, so
                        // differenceData, updateSuccess and revertCorps can copy and compare index
                        // by index.
                        m_OriginalData.party_list = new Network.Chara.SMemberIdList[iNum];
                        for (int i = 0; i < iNum; i++)
                        {
                            // 型は同じが配列初期化.
                            m_OriginalData.party_list[i].chara_id_list = new int[data.party_list[i].chara_id_list.Length];
                            // コピー.
                            m_Data.party_list[i].chara_id_list.CopyTo(m_OriginalData.party_list[i].chara_id_list, 0);
                        }
                        // A fresh data set starts with no pending change.
                        m_bDifference = false;
                    }

                    public void MenuEnd()
                    {
                        if (m_CorpsTask != null) m_CorpsTask.CleanUp();
                    }
                    public void SetWaitingChara(Network.Chara.StockChara charaData)
                    {
                        // Ignored before initialize has created the corps task. A null character
                        // is passed through as null; otherwise it is converted to SChara first.
                        if (m_CorpsTask != null)
                        {
                            if (charaData != null)
                            {
                                // Converts the network stock character into the display structure
                                // with the same field mapping that startUp uses.
                                SChara tmp = new SChara();
                                setCharaData(ref tmp, charaData);
                                m_CorpsTask.SetWaitingChara(tmp);
                            }
                            else
                            {
                                m_CorpsTask.SetWaitingChara(null);
                            }
                        }
                    }

                    public void ForceFrameIn()
                    {
                        // Plays the frame-in animation, jumps to its last frame and forces an
                        // update, so the frame shows its final pose at once without the animation
                        // playing.
                        MenuBaseTask.MenuPartTask task = getContentTask((int)EAnimation.FRAME);
                        task.PlayAnimation((int)EFrameTask.FRAME_IN);
                        task.SetAnimationFrame(task.GetAnimationEndFrame());
                        task.ForceUpdate();
                    }
                    public void ForceFrameOut()
                    {
                        MenuBaseTask.MenuPartTask task = getContentTask((int)EAnimation.FRAME);
                        task.PlayAnimation((int)EFrameTask.FRAME_OUT);
                        task.SetAnimationFrame(task.GetAnimationEndFrame());
                        task.ForceUpdate();
                    }

                    /// <summary>
                    /// Releases the corps task through MenuEnd and then the background resource. It
                    /// needs m_BGTask, so it assumes initialize has run.
                    /// </summary>
                    public void CleanUp()
                    {
                        MenuEnd();
                        Control.ReleaseResource(ResourceDefine.ECategory.BG, m_BGTask.GetId());
                    }

                    public override bool IsFrameIn()
                    {
                        // Reports whether the frame's animation is still running; frame-out gives
                        // the same answer.
                        return getContentTask((int)EAnimation.FRAME).IsPlaying();
                    }
                    public override bool IsFrameOut()
                    {
                        return getContentTask((int)EAnimation.FRAME).IsPlaying();
                    }

                    //----------------------------------------------.
                    protected override void initialize()
                    {
                        // 背景設置
                        NullTask nullTask = (NullTask)getContentTask((int)EAnimation.FRAME);
                        // Every created button takes the frame's layer, so the buttons draw in the
                        // same layer as the frame they sit in.
                        int iLayer = nullTask.GetGameObject().layer;

                        m_BackButtonTask = createBackButton(nullTask.GetPartGameObject((int)ESlot.BACK_BUTTON), iLayer);
                        m_DecisionButtonTask = createDecisionButton(nullTask.GetPartGameObject((int)ESlot.SAVE_BUTTON), iLayer);


                        // The background is parented to the size slot and pushed back along z by
                        // five object-space units, so it draws behind the frame parts.
                        m_BGTask = addTask(new BgTask(c_m_iBgId));
                        m_BGTask.SetParentGameObject(nullTask.GetPartGameObject((int)ESlot.SIZE_BG), new Vector3(0f, 0f, SpriteStudio.Define.ObjectSpace*5f*-1f));
                        m_BGTask.SetLayer(nullTask.GetPartGameObject((int)ESlot.SIZE_BG).layer);

                        // 部隊ボタン.
                        PartyButtonTask leftTask = (PartyButtonTask)getContentTask((int)EAnimation.LEFT_BUTTON);
                        // The left and right arrow content tasks are attached to their arrow slots
                        // at the slot origin.
                        leftTask.SetParentGameObject(nullTask.GetPartGameObject((int)ESlot.LEFT_ARROW_BUTTON), Vector3.zero);
                        PartyButtonTask rightTask = (PartyButtonTask)getContentTask((int)EAnimation.RIGHT_BUTTON);
                        rightTask.SetParentGameObject(nullTask.GetPartGameObject((int)ESlot.RIGHT_ARROW_BUTTON), Vector3.zero);

                        // 部隊選択カーソル.
                        MenuBaseTask.MenuPartTask cursorTask = getContentTask((int)EAnimation.CURSOR);

                        // 部隊編成.
                        m_CorpsTask = new CorpsTask(getGameObject(), nullTask, leftTask, rightTask, cursorTask,
                            changeParty, changePartyMember, updateParyMember);
                        // The corps task receives the frame, both arrows and the cursor, plus
                        // three callbacks: party switched, member replaced, and member list
                        // changed. Those callbacks drive the REPLACE step and the member update.
                        addTask(m_CorpsTask);

                        return;
                    }

                    //----------------------------------------------.
                    protected override void startUp()
                    {
                        // チャレコン取得前にここに来る予定はありません
                        int iNum = m_Data.party_list.Length;
                        // Requires that setData has already run; m_Data must hold the party list
                        // here.
                        List<Network.Chara.StockChara> belongCharaList = Control.GetBelongChara();

                        // 部隊数分取得、切り替えられるように
                        SParty[] aParty = new SParty[iNum];
                        // One SParty is built per party so the corps task can switch between all
                        // of them. HP and ATK totals start at zero and add up only the members
                        // that were found.
                        for (int i = 0; i < iNum; i++)
                        {
                            aParty[i] = new SParty();
                            aParty[i].iTotalHp = 0;
                            aParty[i].iTotalAtk = 0;
                            // 該当部隊の所持キャラ数もしくは1部隊の編成可能数
                            int iMemberNum = m_Data.party_list[i].chara_id_list.Length;
                            // The member array matches the party's slot count, so slot indexes
                            // line up with chara_id_list.
                            aParty[i].aChara = new SChara[iMemberNum];

                            for (int j = 0; j < iMemberNum; j++)
                            {
                                // 所持キャラに部隊所属キャラがあった場合
                                Network.Chara.StockChara findData = belongCharaList.Find((obj) =>
                                {
                                    // The lambda reads i and j while Find is running, so each
                                    // search uses the current slot. The scan is linear over the
                                    // owned list for each slot.
                                    return obj.chara_id == m_Data.party_list[i].chara_id_list[j];
                                });
                                // A slot whose id is not among the owned characters keeps its
                                // default SChara and adds nothing to the totals. Example: ids
                                // whose characters have HP 100 and 200 plus one id with no match
                                // give iTotalHp 300.
                                if (findData != null)
                                {
                                    setCharaData(ref aParty[i].aChara[j], findData);
                                    aParty[i].iTotalHp += aParty[i].aChara[j].iHp;
                                    aParty[i].iTotalAtk += aParty[i].aChara[j].iAtk;
                                }
                            }
                        }
                        // Once the corps task has its parties, the decision button starts hidden
                        // and the difference flag cleared, because nothing has been edited yet.
                        m_CorpsTask.StartUp(aParty);

                        m_DecisionButtonTask.Reset();
                        m_DecisionButtonTask.SetActiveGameObject(false);
                        m_bDifference = false;

                        m_BackButtonTask.Reset();

                        // IDLE is the normal start; it is replaced by TUTORIAL_WAIT while the
                        // tutorial key still reads 0, that is, before menuStart has written 1.
                        m_Step = EStep.IDLE;

                        // チュートリアルチェック.
                        if (App.Control.GetPrefs(c_m_PrefsKey, 0) == 0) m_Step = EStep.TUTORIAL_WAIT;
                        return;
                    }
                    protected override void menuStart()
                    {
                        // チュートリアルチェック.
                        if (App.Control.GetPrefs(c_m_PrefsKey, 0) == 0)
                        {
                            // The key is written before the windows open, so the tutorial is shown
                            // only once even if the menu is left partway through.
                            App.Control.SetPrefs(c_m_PrefsKey, 1);
                            // チュートリアル画面設定(ウィンドウをあげる).
                            App.Control.SetFadeData(SpriteStudio.Define.TopLayer, -2 * SpriteStudio.Define.ObjectSpace, 0.6f, false);
                            // The fade layer is set up first, then the screen darkens behind the
                            // tutorial window and all buttons are disabled until the second window
                            // closes.
                            App.Control.FadeOut(Color.black, 0.2f);
                            string titleStr = getMessage((int)EAppendixMessage.COMMON_INFO);
                            string bodyStr = getMessage((int)EAppendixMessage.MYPAGE_CHARA_COMMAND_TUTORIAL01);
                            // The first window's close callback opens the second window, and that
                            // window's callback restores the screen.
                            App.MenuCommonControl.OpenWindow(titleStr, bodyStr, tutorialWindow00);
                            Control.DisableButton();
                            m_Step = EStep.TUTORIAL;
                        }
                    }
                    //----------------------------------------------.
                    protected override void exec()
                    {
                        // exec handles IDLE taps and the WAIT step; REPLACE is handled in
                        // lateExec, after edits made this frame.
                        switch (m_Step)
                        {
                            case EStep.IDLE:
                                {
                                    // 戻る.
                                    if (m_BackButtonTask.IsTap())
                                    {
                                        // The step is set before the revert, so GetTransitionMenu
                                        // already returns TOP while the edits are undone and the
                                        // updated member list is reported.
                                        m_Step = EStep.BACK;
                                        revertCorps();
                                    }
                                    else if (m_DecisionButtonTask.IsTap())
                                    {
                                        // The decision button is reset before the request so it
                                        // does not stay in its pressed state while the request is
                                        // running.
                                        m_DecisionButtonTask.Reset();
                                        updateCorps();
                                    }
                                }
                                break;
                            case EStep.WAIT:
                                {
                                    // Stays in WAIT until the frame's button-on or button-off
                                    // animation finishes, and only then re-enables input.
                                    if (getContentTask((int)EAnimation.FRAME).IsPlaying()) break;
                                    Control.EnableButton();
                                    // On the OFF path the decision button is hidden only after the
                                    // slide-out animation has finished.
                                    if (!m_bDifference) m_DecisionButtonTask.SetActiveGameObject(false);
                                    m_Step = EStep.IDLE;
                                }
                                break;
                        }
                        return;
                    }
                    protected override void lateExec()
                    {
                        switch (m_Step)
                        {
                            case EStep.REPLACE:
                                {
                                    // Four cases: differs now but did not before, so play the
                                    // button-on animation, show the button and wait; differs and
                                    // already shown, so go to IDLE; no longer differs but the
                                    // button is shown, so play button-off and wait; no difference
                                    // and no button, so go to IDLE.
                                    if (differenceData())
                                    {
                                        if (!m_bDifference)
                                        {
                                            // ForceUpdate applies the first frame of the button-on
                                            // animation at once, before the decision button is
                                            // made visible.
                                            getContentTask((int)EAnimation.FRAME).PlayAnimation((int)EFrameTask.REPLACE_BUTTON_ON);
                                            getContentTask((int)EAnimation.FRAME).ForceUpdate();
                                            m_DecisionButtonTask.SetActiveGameObject(true);
                                            Control.DisableButton();
                                            m_Step = EStep.WAIT;
                                        }
                                        else
                                        {
                                            m_Step = EStep.IDLE;
                                        }
                                        // Records the new state so the next REPLACE can tell
                                        // whether the button is already up.
                                        m_bDifference = true;
                                    }
                                    else
                                    {
                                        if (m_bDifference)
                                        {
                                            getContentTask((int)EAnimation.FRAME).PlayAnimation((int)EFrameTask.REPLACE_BUTTON_OFF);
                                            Control.DisableButton();
                                            m_Step = EStep.WAIT;
                                        }
                                        else
                                        {
                                            m_Step = EStep.IDLE;
                                        }
                                        // Cleared here; the decision button itself is hidden later
                                        // in exec, once the off animation has finished.
                                        m_bDifference = false;
                                    }
                                }
                                break;
                        }
                        return;
                    }
                    protected override int getLoadDataIndex()
                    {
                        return (int)EAppendixAnimationPartContentCharaCommon.COMMAND;
                    }
                    protected override ContentTask createContentTask(int iAnimationIndex)
                    {
                        switch (iAnimationIndex)
                        {
                            // FRAME maps to the null container task that holds the slots, both
                            // arrow indexes map to PartyButtonTask registered as buttons, CURSOR
                            // maps to CursorTask, and any other index uses the base factory.
                            case (int)EAnimation.FRAME: return new NullTask();
                            case (int)EAnimation.LEFT_BUTTON:
                            case (int)EAnimation.RIGHT_BUTTON: return addButtonTask<PartyButtonTask>(new PartyButtonTask());
                            case (int)EAnimation.CURSOR: return new CursorTask();
                            default: return base.createContentTask(iAnimationIndex);
                        }
                    }

                    protected override void frameIn()
                    {
                        getContentTask((int)EAnimation.FRAME).PlayAnimation((int)EFrameTask.FRAME_IN);
                    }
                    protected override void frameOut()
                    {
                        getContentTask((int)EAnimation.FRAME).PlayAnimation((int)EFrameTask.FRAME_OUT);
                    }

                    /// <summary>
                    /// Enabling and disabling input is passed on to the corps task, so its member
                    /// icons and arrows follow the menu-wide button state.
                    /// </summary>
                    protected override void enableButton()
                    {
                        m_CorpsTask.EnableButton();
                    }
                    protected override void disableButton()
                    {
                        m_CorpsTask.DisableButton();
                    }

                    /// <summary>
                    /// A switch of the selected party counts as a possible change, because the
                    /// selected party is compared with the saved current party.
                    /// </summary>
                    void changeParty()
                    {
                        m_Step = EStep.REPLACE;
                    }
                    void changePartyMember(int iParty, int iMemberId, int iCharaId)
                    {
                        // Only the working list is written; the original stays as it was until a
                        // successful save or a revert.
                        m_Data.party_list[iParty].chara_id_list[iMemberId] = iCharaId;
                        m_Step = EStep.REPLACE;
                    }
                    void updateParyMember()
                    {
                        // Collects every member id from every party and removes duplicates before
                        // passing them to Control. Parties [5,7] and [7,9] give the ids 5, 7 and
                        // 9.
                        List<int> limitParam = new List<int>();
                        foreach (Network.Chara.SMemberIdList party in m_Data.party_list)
                        {
                            foreach (int id in party.chara_id_list)
                            {
                                limitParam.Add(id);
                            }
                        }
                        Control.UpdatePartyMember(limitParam.Distinct().ToList());
                    }

                    //----------------------------------------------.
                    bool differenceData()
                    {
                        // A different selected party alone counts as a change, even when no member
                        // was replaced.
                        if (m_CorpsTask.GetSelectParty() != getTemporaryData().CurrentParty) return true;
                        int iNum = m_Data.party_list.Length;
                        for (int i = 0; i < iNum; i++)
                        {
                            int iCharaNum = m_Data.party_list[i].chara_id_list.Length;
                            for (int j = 0; j < iCharaNum; j++)
                            {
                                // Compares slot by slot with the saved copy. Both lists have the
                                // same shape because SetData built the original from the working
                                // list.
                                if (m_Data.party_list[i].chara_id_list[j] != m_OriginalData.party_list[i].chara_id_list[j]) return true;
                            }
                        }
                        return false;
                    }

                    //----------------------------------------------.
                    void setCharaData(ref SChara dest, Network.Chara.StockChara src)
                    {
                        // The unique id is the network chara_id, while iId takes pic_id; the name
                        // is looked up in the message database by chara_id.
                        dest.iUniqueId = src.chara_id;
                        dest.iLv = src.lv;
                        dest.iId = src.pic_id;
                        dest.name = getDBMessage((int)ENetworkDBMessage.CHARA, src.chara_id);
                        // Rarity is converted from the network numbering to the app's numbering.
                        dest.iRarity = networkIdToAppId(src.rarity);
                        dest.iAttribute = src.attr_id;
                        dest.iHp = src.hp;
                        dest.iAtk = src.atk;
                        dest.fExpRate = src.exp_rate;
                    }

                    //----------------------------------------------.
                    void updateCorps()
                    {
                        int iNum = m_Data.party_list.Length;
                        Network.Chara.ReqChangeParty.ChangePartyData sendData = new Network.Chara.ReqChangeParty.ChangePartyData();
                        // The selected party index and each party index are converted to the
                        // network id scheme before sending.
                        sendData.sel_party_id = appIdToNetworkId(m_CorpsTask.GetSelectParty());
                        for (int i = 0; i < iNum; i++)
                        {
                            Network.Chara.ReqChangeParty.Party addParty = new Network.Chara.ReqChangeParty.Party();
                            addParty.party_id = appIdToNetworkId(i);

                            int iCharaNum = m_Data.party_list[i].chara_id_list.Length;
                            bool bDifference = false;
                            // Every member of a party is added to its entry, but the entry is sent
                            // only if at least one slot changed. If only party 1 changed,
                            // party_list holds one entry with all of party 1's ids.
                            for (int j = 0; j < iCharaNum; j++)
                            {
                                if (m_Data.party_list[i].chara_id_list[j] != m_OriginalData.party_list[i].chara_id_list[j])
                                {
                                    bDifference = true;
                                }
                                addParty.chara_id_list.Add(m_Data.party_list[i].chara_id_list[j]);
                            }

                            // 変化があるものだけ送信対象.
                            if (bDifference) sendData.party_list.Add(addParty);
                        }

                        // Input stays disabled and the step is COMMUNICATION until updateSuccess
                        // runs. On success the request calls updateSuccess, which re-enables
                        // input.
                        Control.RequestCommunication<Communication>(new Communication(updateSuccess, sendData));
                        Control.DisableButton();
                        m_Step = EStep.COMMUNICATION;
                    }

                    //----------------------------------------------.
                    void updateSuccess()
                    {
                        // After a successful save the edits become the new original, copied
                        // element by element into the existing arrays so the lengths still match.
                        int iNum = m_Data.party_list.Length;
                        for (int i = 0; i < iNum; i++)
                        {
                            m_Data.party_list[i].chara_id_list.CopyTo(m_OriginalData.party_list[i].chara_id_list, 0);
                        }
                        // The saved selected party is stored in the temporary data, so later
                        // difference checks compare against it.
                        getTemporaryData().CurrentParty = m_CorpsTask.GetSelectParty();
                        Control.EnableButton();
                        // The step after saving is BACK, so a successful save also leaves for the
                        // top menu.
                        m_Step = EStep.BACK;
                    }

                    //----------------------------------------------.
                    void revertCorps()
                    {
                        // Copies the saved ids back over the working arrays element by element,
                        // then reports the restored member list so Control no longer holds the
                        // unsaved edits.
                        int iNum = m_OriginalData.party_list.Length;
                        for (int i = 0; i < iNum; i++)
                        {
                            m_OriginalData.party_list[i].chara_id_list.CopyTo(m_Data.party_list[i].chara_id_list, 0);
                        }
                        updateParyMember();
                    }

                    //----------------------------------------------.
                    void tutorialWindow00()
                    {
                        // Second tutorial page; its close callback ends the tutorial.
                        string titleStr = getMessage((int)EAppendixMessage.COMMON_INFO);
                        string bodyStr = getMessage((int)EAppendixMessage.MYPAGE_CHARA_COMMAND_TUTORIAL02);
                        App.MenuCommonControl.OpenWindow(titleStr, bodyStr, tutorialWindow01);
                    }
                    //----------------------------------------------.
                    void tutorialWindow01()
                    {
                        // Undoes what menuStart set up: re-enables buttons, fades the dark overlay
                        // back out, and returns to normal input handling.
                        Control.EnableButton();
                        App.Control.FadeIn(Color.black, 0.2f);
                        m_Step = EStep.IDLE;
                    }

                    //--------------------------------------------------------------.
                    //--------------------------------------------------------------.
                    //--------------------------------------------------------------.
                    class PartyButtonTask : MenuBaseTask.ButtonBaseTask
                    {
                        /// <summary>
                        /// Arrow button for switching between parties.
                        /// </summary>
                        public PartyButtonTask() { }

                        /// <summary>
                        /// Looping stops when pressed, so the press plays out once instead of
                        /// repeating.
                        /// </summary>
                        protected override void press()
                        {
                            setLoop(false);
                        }
                        protected override int getPushAnimation()
                        {
                            // Push animation index 0 and button part 0 are returned as fixed
                            // values.
                            return 0;
                        }
                        protected override int getSEIndex()
                        {
                            // Sound effect index passed back as a fixed value.
                            return 103;
                        }

                        protected override void startUp()
                        {
                            // At start-up, reset and enable, animation 1 plays in a loop; disable
                            // pauses it where it is.
                            setLoop(true);
                            playAnimation(1);
                        }
                        protected override void reset()
                        {
                            setLoop(true);
                            playAnimation(1);
                        }
                        protected override void enable()
                        {
                            reset();
                        }
                        protected override void disable()
                        {
                            pause();
                        }
                        protected override int getButtonPartNo()
                        {
                            return 0;
                        }
                    }

                    //==============================================================
                    //	クラス：空クラス.
                    //==============================================================
                    partial class NullTask : MenuBaseTask.MenuPartTask
                    {
                        //----------------------------------------------.
                        public NullTask()
                        {
                        }
                    }
                }
            }
        }
    }
}
