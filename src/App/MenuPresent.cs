/*
 * Builds and runs a tabbed present box screen. MenuPresent requests the present list and three
 * message tables, then hands the list response to FrameTask. FrameTask wires four tab tasks (all,
 * item, chara, history) under TabTask. TabTask sorts present items into tabs with a bitmask on
 * each item's object type, keeps one tab in front and switches tabs on tap. Each TabBaseTask owns
 * a scrolling panel list and a step machine: it sends a receive request for one panel or for every
 * listed panel, shows the result, updates cached coin, stone and item counts, and may run a
 * character acquisition scene. It then plays the panels out, refetches the list and plays them
 * back in. Nested tasks reach the live MenuPresent through the static Control class, which holds
 * the instance from initialize until onDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace App
{
    namespace MyPage
    {
        public partial class MenuPresent : MenuBaseObj
        {
            /// <summary>
            /// Present list request started in getReady. isReady polls it and preparation reads its
            /// response, so both rely on getReady having run first.
            /// </summary>
            private Network.ObjBase m_NetworkObj = null;
            /// <summary>
            /// Root task of the screen, created in initialize. Every public forwarding method below
            /// dereferences it, so they only work after initialize.
            /// </summary>
            private FrameTask       m_FrameTask   = null;

            public MenuPresent()
            {
            }

            //========.========.========.========.========.========.========.========//
            // 通信.
            //========.========.========.========.========.========.========.========//
            public T RequestCommunication<T>(T obj)
                where T : Network.ObjBase
            {
                // Lets nested tasks, which reach this object through Control, start network
                // requests through the base helper and get back what that helper returns.
                return requestCommunication<T>(obj);
            }

            /// <summary>
            /// Used after a receive to push a freshly fetched present list into the all, item and
            /// chara tabs. The history tab is not touched by this path.
            /// </summary>
            public void EntryData(Network.Present.SPresentBoxData data)
            {
                m_FrameTask.EntryData(data);
            }

            /// <summary>
            /// Returns the box limit from the list response stored by preparation. Every caller
            /// shown here displays it plus one.
            /// </summary>
            public int GetUpeerLimit()
            {
                return m_FrameTask.GetUpeerLimit();
            }

            /// <summary>
            /// Clears the history tab's cached response, so the next tap on that tab fetches
            /// history again. Runs after every result window closes and during cleanup.
            /// </summary>
            public void UpdateHistory()
            {
                m_FrameTask.UpdateHistory();
            }

            protected override string getObjName()
            {
                return "MenuPresent";
            }

            /** @note ゲーム固有実装関数. */
            protected override void initialize()
            {
                // Registers this instance for the static Control forwarders before any child task
                // can call them. onDestroy clears the registration.
                Control.SetInstance(this);
                m_FrameTask = addMenuTask(new FrameTask());
            }

            /** @note ゲーム固有実装関数. */
            protected override void onDestroy()
            {
                // After this, any Control call would dereference null, so child tasks must not
                // reach Control once the menu is destroyed.
                Control.SetInstance(null);
            }

            protected override bool isReady()
            {
                // Returns true while the message tables are still loading. Otherwise it returns
                // true while the list request has not ended. It returns false only when both are
                // done.
                if (isLoadingDBMessage() == true)
                {
                    return true;
                }

                return !m_NetworkObj.IsEnd() ? true : false;
            }

            /** @note ゲーム固有実装関数. */
            protected override void getReady()
            {
                // Starts the present list request whose response preparation later reads. The
                // three message table loads run alongside it, and isReady waits for all of them.
                m_NetworkObj = requestCommunication(new Network.Present.ReqGetPresentList());
                loadDBMessage(9);
                loadDBMessage(2);
                loadDBMessage(11);
            }

            protected override void preparation()
            {
                // Stores the list response on FrameTask. FrameTask.startUp later hands it to
                // TabTask, which builds the panels from it.
                m_FrameTask.SetData(m_NetworkObj.GetResponseData<Network.Present.SPresentBoxData>());
            }

            /** @note ゲーム固有実装関数. */
            protected override void cleanUp()
            {
                // Drops the cached history first, then removes every tab's panels. Clearing the
                // cache makes a later visit to this screen refetch the history.
                UpdateHistory();
                m_FrameTask.CleanUp();
            }

            /// <summary>
            /// Root menu task. It creates the tab content tasks, the shared accept-all button and
            /// TabTask, and forwards enable, disable and show calls to them.
            /// </summary>
            private class FrameTask : MenuBaseObj.MenuTask
            {
                private const ulong c_m_ulTypeMask = 0xFF00000000000000UL;

                private TabTask m_TabTask;
                /// <summary>
                /// Present list response set by SetData. startUp passes it to TabTask and
                /// GetUpeerLimit reads its max_num, so SetData must run before either.
                /// </summary>
                private Network.Present.SPresentBoxData m_Data;
                /// <summary>
                /// Accept-all button shared by every tab. Each tab reads its taps in exec and sets
                /// its visibility in Active.
                /// </summary>
                private MenuBaseTask.CommonButtonTask m_ButtonTask;

                public FrameTask()
                {
                }

                public void SetData(Network.Present.SPresentBoxData data)
                {
                    m_Data = data;
                }

                public void EntryData(Network.Present.SPresentBoxData data)
                {
                    // Goes through TabTask, which refilters the items into the all, item and chara
                    // tabs and rebuilds their panels.
                    m_TabTask.EntryData(data);
                }

                public int GetUpeerLimit()
                {
                    return m_Data.max_num;
                }

                public void UpdateHistory()
                {
                    m_TabTask.UpdateHistory();
                }

                public void CleanUp()
                {
                    m_TabTask.CleanUp();
                }

                /** @note ゲーム固有実装関数. */
                protected override void initialize()
                {
                    // These casts rely on createContentTask building these exact tab types for
                    // indices 2 to 5. Changing either side alone breaks the cast.
                    AllTabTask     allTask     = (AllTabTask)this.getContentTask(2);
                    ItemTabTask    itemTask    = (ItemTabTask)this.getContentTask(3);
                    CharaTabTask   charaTask   = (CharaTabTask)this.getContentTask(4);
                    HistoryTabTask historyTask = (HistoryTabTask)this.getContentTask(5);
                    // Content task 0 is handed to the tabs as the background task. It holds their
                    // texts, the touch area bounds, the top and bottom markers and the button
                    // anchor part.
                    MenuBaseTask.MenuPartTask contentTask = getContentTask(0);
                    m_ButtonTask = new MenuBaseTask.CommonButtonTask();
                    // Builds the shared button from the common green template on the content
                    // task's layer. It is parented to part 8 and offset four object spaces in z.
                    App.MenuCommonControl.CopyButton(m_ButtonTask, contentTask.GetGameObject().layer, ECommonButtonType.GREEN);
                    m_ButtonTask.SetParentGameObject(contentTask.GetPartGameObject(8), new Vector3(0, 0, SpriteStudio.Define.ObjectSpace * 4));
                    m_ButtonTask.SetText(getMessage((int)MyPageDefine.MessageId.USER_PRESENT_BUTTON));

                    // The button is registered, initialized and hidden before the tabs are set up.
                    // show reveals it later and each tab's Active decides its visibility.
                    addTask(m_ButtonTask);
                    m_ButtonTask.Initialize();
                    m_ButtonTask.SetActiveGameObject(false);
                    addButtonTask(m_ButtonTask);

                    // Content task 8 comes from the base content creation and becomes the one
                    // scroll bar shared by every tab.
                    m_TabTask = addTask(new TabTask(getContentTask(8)));
                    // Add writes into the array TabTask allocates in its initialize. Every
                    // ETabType slot must be filled before InitPanel walks the array.
                    m_TabTask.Add((int)ETabType.ALL, allTask);
                    m_TabTask.Add((int)ETabType.ITEM, itemTask);
                    m_TabTask.Add((int)ETabType.CHARA, charaTask);
                    m_TabTask.Add((int)ETabType.HISTORY, historyTask);
                    // Content 7 is the panel template and content 6 the per-panel button template.
                    // Both come from the OriginalPartTask cases in createContentTask.
                    m_TabTask.InitPanel(contentTask, getContentTask(7), getContentTask(6), m_ButtonTask);
                }

                /** @note ゲーム固有実装関数. */
                protected override void startUp()
                {
                    // Needs m_Data from SetData. TabTask sets the limits, fills the three box tabs
                    // and brings the all tab to the front.
                    m_TabTask.StartUp(m_Data);
                }

                protected override void show(bool bFlag)
                {
                    // The tabs themselves are not shown or hidden here. Only the shared button
                    // follows the flag.
                    m_ButtonTask.SetActiveGameObject(bFlag);
                }

                /** @note ゲーム固有実装関数. */
                protected override int getLoadDataIndex()
                {
                    return 30;
                }

                /** @note ゲーム固有実装関数. コンテンツタスク生成. */
                protected override SpriteStudio.CombineTask.ContentTask createContentTask(int iAnimationIndex)
                {
                    // Indices 2 to 5 become tab tasks and are registered as button tasks so their
                    // taps are tracked. Indices 6 and 7 become plain template parts. Any other
                    // index falls back to the base creation.
                    switch (iAnimationIndex)
                    {
                        case 2: return addButtonTask(new AllTabTask());
                        case 3: return addButtonTask(new ItemTabTask());
                        case 4: return addButtonTask(new CharaTabTask());
                        case 5: return addButtonTask(new HistoryTabTask());
                        case 6: return new MenuBaseTask.OriginalPartTask();
                        case 7: return new MenuBaseTask.OriginalPartTask();
                        default: return base.createContentTask(iAnimationIndex);
                    }
                }

                /** @note ゲーム固有実装関数. */
                protected override void enableButton()
                {
                    // Enabling fans out through TabTask to every panel of every tab. Rows without
                    // a button ignore it.
                    m_TabTask.EnableButton();
                }

                /** @note ゲーム固有実装関数. */
                protected override void disableButton()
                {
                    m_TabTask.DisableButton();
                }

                /// <summary>
                /// Wraps one present list item so a tab can hold it behind IData.
                /// TabBaseTask.createPanel casts it back to the item type.
                /// </summary>
                private class PresentData : IData
                {
                    private Network.Present.SPresentItem m_Data;

                    public PresentData(Network.Present.SPresentItem data)
                    {
                        m_Data = data;
                    }

                    public object GetData()
                    {
                        return m_Data;
                    }
                }

                /// <summary>
                /// Common behaviour for one tab. It holds the filtered entries, builds one panel
                /// per entry inside its ScrollArea, moves the shared scroll bar with the scroll
                /// offset, and runs the receive flow through EStep.
                /// </summary>
                private abstract class TabBaseTask : MenuBaseTask.ButtonBaseTask
                {
                    /// <summary>
                    /// ACTIVE, FRAME_OUT, FRAME_IN, GET_CHARA and GET_CHARA_END are handled in
                    /// exec. IDLE, COMMUNICATION_WAIT, WINDOW_WAIT and GET_CHARA_WAIT only move on
                    /// when Active, a network callback, a window callback or replaceEnd changes the
                    /// step.
                    /// </summary>
                    private enum EStep
                    {
                        ACTIVE,
                        IDLE,
                        COMMUNICATION_WAIT,
                        WINDOW_WAIT,
                        FRAME_OUT,
                        FRAME_IN,
                        GET_CHARA,
                        GET_CHARA_WAIT,
                        GET_CHARA_END,
                    }

                    private MenuBaseTask.MenuPartTask m_ScrollBarTask  = null;
                    /// <summary>
                    /// Per-tab scroll area created by TabTask.InitPanel. Panels are parented to its
                    /// game object, so scrolling moves them together and hiding it hides them all.
                    /// </summary>
                    private ScrollArea                m_ScrollArea     = null;
                    /// <summary>
                    /// Offset from one panel to the next, taken from the background's top and
                    /// bottom markers. Panel i sits at i times its y.
                    /// </summary>
                    private Vector3                   m_vAddPanelPos   = new Vector3();
                    /// <summary>
                    /// Visible list height: the touch area height plus the top gap correction
                    /// computed in TabTask.InitPanel.
                    /// </summary>
                    private float                     m_fPanelDrawHeight;
                    /// <summary>
                    /// Local z for every panel. It is chosen from the template's layer and made
                    /// relative to the scroll area in InitPanel.
                    /// </summary>
                    private float                     m_fTextPosition;
                    /// <summary>
                    /// Maximum scroll offset computed by setPanel. It is zero when all panels fit,
                    /// which stops exec from moving the bar.
                    /// </summary>
                    private float                     m_fBottom;
                    /// <summary>
                    /// Distance the bar can travel inside its track: track height minus bar height.
                    /// </summary>
                    private float                     m_fScrollBottom;
                    /// <summary>
                    /// Bar height as a fraction of the track: visible height over total list
                    /// length, or 1 when everything fits.
                    /// </summary>
                    private float                     m_fBarScale;
                    private MenuBaseTask.MenuPartTask m_OriginalPanelTask  = null;
                    private MenuBaseTask.MenuPartTask m_OriginalButtonTask = null;
                    /// <summary>
                    /// World-space corners of the list touch area. Panel buttons ignore touches
                    /// outside them.
                    /// </summary>
                    private Vector3[]                m_avBounds          = null;
                    private List<PanelBaseTask>      m_PanelList           = null;
                    private MenuBaseTask.CommonButtonTask m_ButtonTask = null;
                    private List<IData>              m_DataList         = null;
                    private MenuBaseTask.MenuPartTask m_BgTask          = null;
                    /// <summary>
                    /// Set when the accept-all flow has already faded out before its confirm
                    /// window, so success does not start a second fade.
                    /// </summary>
                    private bool                     m_bFade            = false;

                    /// <summary>
                    /// Receive response kept from success until closeWindow applies it.
                    /// </summary>
                    private Network.Present.SGetPresentData m_Data;

                    private EStep m_Step;

                    /// <summary>
                    /// Bit mask that TabTask.convDataList tests against each item's object type.
                    /// </summary>
                    public abstract int GetFilterType();

                    /// <summary>
                    /// Called when the tab is tapped. TabTask then polls IsReady; the base tab
                    /// needs no preparation.
                    /// </summary>
                    public virtual void Ready()
                    {
                    }

                    /// <summary>
                    /// TabTask waits while this returns true. The base returns false, so a box tab
                    /// switches on the next frame.
                    /// </summary>
                    public virtual bool IsReady()
                    {
                        return false;
                    }

                    public virtual void SetUpperLimit(int iUpperLimit)
                    {
                    }
                 
                    public void SetScrollBar(MenuBaseTask.MenuPartTask scrollBarTask)
                    {
                        m_ScrollBarTask = scrollBarTask;
                    }

                    /// <summary>
                    /// Replaces the entries and rebuilds every panel through setPanel, which
                    /// ignores a null list.
                    /// </summary>
                    public void SetData(List<IData> dataList)
                    {
                        m_DataList = dataList;
                        setPanel();
                    }

                    /// <summary>
                    /// Stores the shared layout and templates. TabTask calls this once per tab,
                    /// each time with a fresh ScrollArea.
                    /// </summary>
                    public void InitPanel(MenuBaseTask.MenuPartTask bgTask, ScrollArea scrollArea, Vector3 vAddPanelPos, float fPanelDrawHeight, MenuBaseTask.MenuPartTask originalPanelTask, MenuBaseTask.MenuPartTask originalButtonTask, Vector3[] avBounds, MenuBaseTask.CommonButtonTask buttonTask)
                    {
                        m_BgTask = bgTask;
                        m_ScrollArea = scrollArea;
                        m_vAddPanelPos   = vAddPanelPos;
                        m_fPanelDrawHeight = fPanelDrawHeight;
                        m_OriginalPanelTask = originalPanelTask;
                        m_OriginalButtonTask = originalButtonTask;
                        m_avBounds       = avBounds;
                        m_ButtonTask     = buttonTask;

                        // Picks the text z for the template's layer. Any layer other than near,
                        // mid and far falls back to the top value.
                        int iLayer = m_OriginalPanelTask.GetGameObject().layer;
                        if(iLayer == SpriteStudio.Define.NearLayer)
                        {
                            m_fTextPosition = SpriteStudio.Define.NearTextLayerPositionZ;
                        }
                        else if(iLayer == SpriteStudio.Define.MidLayer)
                        {
                            m_fTextPosition = SpriteStudio.Define.MidTextLayerPositionZ;
                        }
                        else if(iLayer == SpriteStudio.Define.FarLayer)
                        {
                            m_fTextPosition = SpriteStudio.Define.FarTextLayerPositionZ;
                        }
                        else
                        {
                            m_fTextPosition = SpriteStudio.Define.TopTextLayerPositionZ;
                        }
                        // Turns the chosen world z into a z local to the scroll area, moved back
                        // by four object spaces. setPanel gives every panel this z.
                        m_fTextPosition = m_fTextPosition - m_ScrollArea.GetGameObject().transform.position.z - (SpriteStudio.Define.ObjectSpace * 4.0f);
                    }

                    public void Active()
                    {
                        // Shows this tab's scroll area with its offset reset. It then fills the
                        // capacity and empty-list texts and sets the accept button's visibility
                        // for this tab.
                        m_ScrollArea.GetGameObject().SetActive(true);
                        m_ScrollArea.Reset();
                        // The limit is shown plus one, so a max_num of 99 displays 100.
                        m_BgTask.SetText(6, string.Format(getMessage((int)MyPageDefine.MessageId.USER_PRESENT_CAPACITY), getUpperLimit() + 1));
                        m_BgTask.SetText(7, getBgText());
                        m_ButtonTask.SetActiveGameObject(isActiveAcceptanceButton());

                        // m_DataList must already be set by SetData. Animation 1 is held when
                        // there are entries and 3 when the list is empty. updatePanel later plays
                        // 0 or 2 when that state flips.
                        if(m_DataList.Count > 0)
                        {
                            m_BgTask.PlayAnimation(1);
                        }
                        else
                        {
                            m_BgTask.PlayAnimation(3);
                        }
                        m_BgTask.PauseAnimation();

                        // The step is set before active() runs, so subclasses run it with the tab
                        // already ACTIVE.
                        m_Step = EStep.ACTIVE;
                        active();
                    }

                    public void Idle()
                    {
                        // Hiding the scroll area also hides every panel of this tab, since they
                        // are its children.
                        m_ScrollArea.GetGameObject().SetActive(false);

                        m_Step = EStep.IDLE;
                        idle();
                    }

                    public void EnableButton()
                    {
                        // PanelBaseTask's default does nothing, so only receivable panels react.
                        foreach(PanelBaseTask panel in m_PanelList)
                        {
                            panel.EnableButton();
                        }
                    }

                    public void DisableButton()
                    {
                        foreach(PanelBaseTask panel in m_PanelList)
                        {
                            panel.DisableButton();
                        }
                    }

                    /// <summary>
                    /// Removes every panel task and empties the list. setPanel calls this before
                    /// rebuilding, and each panel's own cleanUp destroys its game object.
                    /// </summary>
                    public void CleanUp()
                    {
                        foreach(PanelBaseTask panel in m_PanelList)
                        {
                            removeTask(panel);
                        }
                        m_PanelList.Clear();
                    }

                    /// <summary>
                    /// Moves the shared scroll bar under this tab's part. It resets the bar to the
                    /// track top, applies this tab's bar scale and plays the tab's bar animation.
                    /// Subclasses call it from active().
                    /// </summary>
                    protected void settScrollBar(GameObject parentGameObject, int iAnimationNo)
                    {
                        m_ScrollBarTask.SetParentGameObject(parentGameObject, new Vector3(0, 0, 0));
                        m_ScrollBarTask.SetPosition(new Vector3(0, 0, 0));
                        m_ScrollBarTask.SetScale(new Vector3(1.0f, m_fBarScale, 1.0f));
                        m_ScrollBarTask.PlayAnimation(iAnimationNo);
                    }

                    /** @note ゲーム固有実装関数. */
                    protected sealed override void initialize()
                    {
                        base.initialize();

                        // The panel list exists from here on. Entries stay null until SetData, so
                        // Active must not run on a tab before SetData.
                        m_PanelList = new List<PanelBaseTask>();
                        m_DataList  = null;
                        m_Step      = EStep.IDLE;
                    }

                    /// <summary>
                    /// Sealed and empty. Tabs are filled and shown by TabTask through SetData and
                    /// Active, not through this hook.
                    /// </summary>
                    protected sealed override void startUp()
                    {
                    }

                    protected sealed override void exec()
                    {
                        base.exec();

                        switch(m_Step)
                        {
                            case EStep.ACTIVE:
                            {
                                // The bar position follows scroll progress. With 160 of track
                                // travel and the area halfway to m_fBottom, y becomes -80. The
                                // guard avoids dividing by an m_fBottom of zero.
                                m_ScrollArea.Update();
                                if(m_fBottom > 0.0f)
                                {
                                    Vector2 vPos = m_ScrollBarTask.GetPosition();
                                    vPos.y = (m_fScrollBottom * (m_ScrollArea.GetGameObject().transform.localPosition.y / m_fBottom)) * -1;
                                    m_ScrollBarTask.SetPosition(vPos);
                                }

                                // Only the first tapped panel is handled per frame. Its id alone
                                // is sent, and the step waits in COMMUNICATION_WAIT for the
                                // response.
                                foreach(PanelBaseTask panel in m_PanelList)
                                {
                                    if(panel.IsTap() == true)
                                    {
                                        panel.ResetButton();
                                        long[] aId = new long[1] {panel.GetId()};
                                        // The confirm text built from the panel's name rides in
                                        // Communication through to success, where it becomes the
                                        // result message.
                                        MenuPresent.Control.RequestCommunication(new Communication(aId, string.Format(getMessage((int)MyPageDefine.MessageId.USER_PRESENT_TAKE_CONFIRM), panel.GetPresentText()), success));
                                        m_Step = EStep.COMMUNICATION_WAIT;

                                        return;
                                    }
                                }

                                // Accept-all path. It fades out and locks the page before opening
                                // the confirm window, and records the fade in m_bFade so success
                                // skips its own fade.
                                if(m_ButtonTask.IsTap() == true)
                                {
                                    App.Control.SetFadeData(SpriteStudio.Define.TopLayer, -2.0f * SpriteStudio.Define.ObjectSpace, 0.6f);
                                    App.Control.FadeOut(Color.black, 0.2f);

                                    App.MyPage.Control.DisableButton();

                                    App.MenuCommonControl.OpenSelectWindow(getMessage((int)MyPageDefine.MessageId.USER_PRESENT_TAKE_CONFIRM_TITLE), getMessage((int)MyPageDefine.MessageId.USER_PRESENT_TAKE_CONFIRM_ALL), closeSelectWindow);
                                    m_bFade = true;
                                    m_Step = EStep.WINDOW_WAIT;

                                    return;
                                }
                            }
                            break;

                            // Waits until every panel finishes its out animation, then requests a
                            // fresh list through updatePanel.
                            case EStep.FRAME_OUT:
                            {
                                foreach(PanelBaseTask panel in m_PanelList)
                                {
                                    if(panel.IsPlaying() == true)
                                    {
                                        return;
                                    }
                                }

                                updatePanel();
                            }
                            break;

                            // Returns to ACTIVE only after every rebuilt panel finishes its in
                            // animation.
                            case EStep.FRAME_IN:
                            {
                                foreach(PanelBaseTask panel in m_PanelList)
                                {
                                    if(panel.IsPlaying() == true)
                                    {
                                        return;
                                    }
                                }

                                m_Step = EStep.ACTIVE;
                            }
                            break;

                            // Waits for the fade started by success to settle before starting the
                            // character acquisition scene. replaceEnd later sets GET_CHARA_END.
                            case EStep.GET_CHARA:
                            {
                                if(App.Control.IsFade() == true)
                                {
                                    break;
                                }
                                App.MyPage.Control.StartUpGetChara(new ReplaceTask(replaceStart, replaceEnd));
                                m_Step = EStep.GET_CHARA_WAIT;
                            }
                            break;

                            // After the acquisition scene, continues with the same out, refetch
                            // and in sequence as the path without characters.
                            case EStep.GET_CHARA_END:
                            {
                                frameOut();
                            }
                            break;
                        }
                    }

                    protected override int getPushAnimation()
                    {
                        return 0;
                    }

                    protected virtual void active()
                    {
                    }

                    protected virtual void idle()
                    {
                    }

                    protected virtual bool isActiveAcceptanceButton()
                    {
                        return true;
                    }

                    /// <summary>
                    /// The history tab overrides this. The cast here expects entries that wrap
                    /// present list items.
                    /// </summary>
                    protected virtual PanelBaseTask createPanel(IData data, MenuBaseTask.MenuPartTask originalButtonTask)
                    {
                        return new PanelTask((Network.Present.SPresentItem)data.GetData(), originalButtonTask, m_avBounds);
                    }

                    protected virtual string getBgText()
                    {
                        return getMessage((int)MyPageDefine.MessageId.USER_PRESENT_EMPTY);
                    }

                    protected abstract int getScrollBarSpacePartId();

                    protected abstract int getUpperLimit();

                    /// <summary>
                    /// Puts the bar back at the track top with the current scale. It is used when
                    /// the list changes while this tab is in front.
                    /// </summary>
                    private void updateScrollBar()
                    {
                        m_ScrollBarTask.SetPosition(new Vector3(0, 0, 0));
                        m_ScrollBarTask.SetScale(new Vector3(1.0f, m_fBarScale, 1.0f));
                    }

                    /// <summary>
                    /// Rebuilds every panel from m_DataList and recomputes the scroll limit, bar
                    /// scale and bar travel.
                    /// </summary>
                    private void setPanel()
                    {
                        if(m_DataList == null)
                        {
                            return;
                        }

                        // Old panels are destroyed and the scroll offset reset before the new ones
                        // are laid out.
                        CleanUp();
                        m_ScrollArea.Reset();

                        int iLayer = m_OriginalPanelTask.GetGameObject().layer;
                        int iCount = m_DataList.Count;
                        for(int i = 0; i < iCount; i++)
                        {
                            PanelBaseTask panel = createPanel(m_DataList[i], m_OriginalButtonTask);
                            panel.Copy(m_OriginalPanelTask, iLayer);
                            addTask(panel);
                            panel.Initialize();
                            // Panel i is placed i steps from the scroll area origin, at the
                            // layer-derived text z.
                            panel.SetParentGameObject(m_ScrollArea.GetGameObject(), new Vector3(0, m_vAddPanelPos.y * i, m_fTextPosition));
                            m_PanelList.Add(panel);
                        }

                        // Example with step -100 and draw height -300. Five panels give a length
                        // of -500, a bottom of 200 and a bar scale of 0.6. Two panels give a
                        // bottom of -100, which is clamped to 0, so the scale stays 1.
                        float fLength = m_vAddPanelPos.y * iCount;
                        m_fBottom = (fLength - m_fPanelDrawHeight) * -1;
                        if(m_fBottom < 0)
                        {
                            m_fBottom = 0;
                        }
                        // Scroll limits run along y from 0 to m_fBottom. exec uses the same range
                        // to place the bar.
                        m_ScrollArea.SetScrollArea(new Vector2[]{ new Vector2(0, 0), new Vector2(0, m_fBottom) });

                        m_fBarScale = 1.0f;
                        if(m_fBottom > 0)
                        {
                             m_fBarScale = m_fPanelDrawHeight / fLength;
                        }

                        // The bar is only touched when this tab is in front. A hidden tab gets its
                        // scale the next time active() calls settScrollBar.
                        if(m_Step == EStep.ACTIVE)
                        {
                            updateScrollBar();
                        }

                        // Track height comes from corners 3 and 0 of the tab's bar space part.
                        // With a height of 400 and a scale of 0.6, the bar can travel 160.
                        Vector3[] wbounds = GetWorldBounds(getScrollBarSpacePartId());
                        float height = Mathf.Abs(wbounds[3].y - wbounds[0].y);

                        m_fScrollBottom = height - (height * m_fBarScale);
                    }

                    /// <summary>
                    /// Handles a receive response on either path. It fades out unless the
                    /// accept-all path already did, picks the result title and message, plays a
                    /// sound, locks the page and waits in WINDOW_WAIT for closeWindow.
                    /// </summary>
                    private void success(Network.Present.SGetPresentData data, string text)
                    {
                        m_Data = data;
                        if(m_bFade == false)
                        {
                            App.Control.SetFadeData(SpriteStudio.Define.TopLayer, -2.0f * SpriteStudio.Define.ObjectSpace, 0.6f);
                            App.Control.FadeOut(Color.black, 0.2f);
                        }
                        m_bFade = false;

                        MyPageDefine.MessageId eTitleMessageId = MyPageDefine.MessageId.USER_PRESENT_RESULT_TITLE;
                        string             strMessage = text;
                        // With more than one present involved, the original text stays and a
                        // warning is added unless is_expiration is set. With one present, the
                        // whole message is replaced. Example: received 2, failed 1, not expired
                        // gives the text plus the warning. Received 0, failed 1, expired gives the
                        // deadline title and expiration text.
                        if(m_Data.failed_num > 0)
                        {
                            int iSum = m_Data.received_num + data.failed_num;
                            if(iSum > 1)
                            {
                                // 複数.
                                if(m_Data.is_expiration == false)
                                {
                                    strMessage += getMessage((int)MyPageDefine.MessageId.USER_PRESENT_WARNING);
                                }
                            }
                            else
                            {
                                // 同一.
                                if(m_Data.is_expiration == true)
                                {
                                    eTitleMessageId = MyPageDefine.MessageId.USER_PRESENT_DEADLINE;
                                    strMessage      = getMessage((int)MyPageDefine.MessageId.USER_PRESENT_EXPIRATION);
                                }
                                else
                                {
                                    eTitleMessageId = MyPageDefine.MessageId.USER_PRESENT_NOT_FOUND;
                                    strMessage      = getMessage((int)MyPageDefine.MessageId.USER_PRESENT_NO_PRESENT);
                                }
                            }
                        }

                        App.MenuCommonControl.OpenWindow(getMessage((int)eTitleMessageId), strMessage, closeWindow);

                        playSE(105);

                        // Page buttons stay locked until closeWindow or the accept-all cancel
                        // re-enables them.
                        App.MyPage.Control.DisableButton();
                        m_Step = EStep.WINDOW_WAIT;
                    }

                    /// <summary>
                    /// Restores input and fade, then applies the received rewards to the cached
                    /// user data. Finally it enters GET_CHARA or starts the panel out animation.
                    /// </summary>
                    private void closeWindow()
                    {
                        App.MyPage.Control.EnableButton();
                        App.Control.FadeIn(Color.black, 0.2f);

                        // History is invalidated here because a receive changes it.
                        MenuPresent.Control.UpdateHistory();
                        if(m_Data.garo > 0)
                        {
                            MenuBaseObj.getTemporaryData().Coin += m_Data.garo;
                            MyPage.Control.UpdateCoin();
                        }
                        if(m_Data.stone > 0)
                        {
                            MenuBaseObj.getTemporaryData().MagicStone += m_Data.stone;
                            MyPage.Control.UpdateMagicStone();

                        }
                        // Counts are only added to item ids already present in the cached list. A
                        // received item with an id that is not there leaves the list unchanged.
                        if(m_Data.item_list.Length > 0)
                        {
                            Network.SMypageData myPageData = MenuBaseObj.getTemporaryData().GetMyPageData();
                            int iCount = myPageData.item_list.Length;
                            foreach(Network.Present.SItem stItem in m_Data.item_list)
                            {
                                for(int i = 0; i < iCount; i++)
                                {
                                    if(myPageData.item_list[i].item_id == stItem.item_id)
                                    {
                                        myPageData.item_list[i].num += stItem.num;
                                    }
                                }
                            }
                        }
                        // Characters are handed to the temporary data, which is flagged for a
                        // chara list refresh. exec then starts the acquisition scene once the fade
                        // has finished.
                        if(m_Data.chara_list.Length > 0)
                        {
                            MenuBaseObj.getTemporaryData().SetUpdateCharaList(true);
                            MenuBaseObj.getTemporaryData().SetAcquisitionChara(m_Data.chara_list);
                            m_Step = EStep.GET_CHARA;
                        }
                        else
                        {
                            frameOut();
                        }
                    }

                    /// <summary>
                    /// Result of the accept-all confirm. Yes sends the ids of every panel in this
                    /// tab only, with the count in the message, so three panels send three ids and
                    /// show 3. No undoes the lock and fade from exec and returns to ACTIVE.
                    /// </summary>
                    private void closeSelectWindow(bool bSelect)
                    {
                        m_ButtonTask.Reset();

                        if(bSelect == true)
                        {
                            int iCount = m_PanelList.Count;
                            long[] alId = new long[iCount];
                            for(int i = 0; i < iCount; i++)
                            {
                                alId[i] = m_PanelList[i].GetId();
                            }
                            MenuPresent.Control.RequestCommunication(new Communication(alId, string.Format(getMessage((int)MyPageDefine.MessageId.USER_PRESENT_TAKE_CONFIRM_COUNT), iCount), success));
                            m_Step = EStep.COMMUNICATION_WAIT;
                        }
                        else
                        {
                            App.MyPage.Control.EnableButton();
                            App.Control.FadeIn(Color.black, 0.2f);
                            m_Step = EStep.ACTIVE;
                        }
                    }

                    /// <summary>
                    /// First half of the refresh: requests the present list and waits. The overload
                    /// below receives the response.
                    /// </summary>
                    private void updatePanel()
                    {
                        MenuPresent.Control.RequestCommunication(new CommunicationUpdate(updatePanel));
                        m_Step = EStep.COMMUNICATION_WAIT;
                    }

                    /// <summary>
                    /// Second half of the refresh. It pushes the new list into the box tabs,
                    /// rebuilding this tab's panels, and plays the background transition only when
                    /// emptiness flips. It then plays the new panels in and stores the new present
                    /// count.
                    /// </summary>
                    private void updatePanel(Network.Present.SPresentBoxData data)
                    {
                        // Taken before EntryData, because EntryData replaces m_DataList.
                        bool bEmpty = (m_DataList.Count > 0) ? false : true;
                        MenuPresent.Control.EntryData(data);
                        updateScrollBar();
                        if(bEmpty == true)
                        {
                            if(m_DataList.Count > 0)
                            {
                                m_BgTask.PlayAnimation(0);
                            }
                        }
                        else
                        {
                            if(m_DataList.Count <= 0)
                            {
                                m_BgTask.PlayAnimation(2);
                            }
                        }

                        // m_PanelList now holds the panels just built by EntryData, so these are
                        // the new rows.
                        foreach(PanelTask panel in m_PanelList)
                        {
                            panel.FrameIn();
                        }
                        // The cached present count is the length of the whole list, not this tab's
                        // filtered count.
                        MenuBaseObj.getTemporaryData().Present = data.items.Length;
                        m_Step = EStep.FRAME_IN;
                    }

                    /// <summary>
                    /// Starts every panel's out animation. exec's FRAME_OUT branch then waits for
                    /// them and refetches.
                    /// </summary>
                    private void frameOut()
                    {
                        foreach(PanelTask panel in m_PanelList)
                        {
                            panel.FrameOut();
                        }
                        m_Step = EStep.FRAME_OUT;
                    }

                    /// <summary>
                    /// Hides this tab and shows the status area while the acquisition scene runs.
                    /// replaceEnd reverses both and moves the step on.
                    /// </summary>
                    private void replaceStart()
                    {
                        getGameObject().SetActive(false);
                        App.MyPage.Control.ShowStatus(true);
                        App.MyPage.Control.ShowCategory(false);
                    }

                    private void replaceEnd()
                    {
                        getGameObject().SetActive(true);
                        App.MyPage.Control.ShowStatus(false);
                        App.MyPage.Control.ShowCategory(true);
                        m_Step = EStep.GET_CHARA_END;
                    }

                    /// <summary>
                    /// One row in a tab. It builds an icon and texts from an item and remembers
                    /// whether the object type is CHARA to pick the matching animation set. Its
                    /// button hooks do nothing unless a subclass overrides them.
                    /// </summary>
                    protected class PanelBaseTask : MenuBaseTask.MenuPartTask
                    {
                        private bool   m_bChara = false;
                        private string m_Text   = string.Empty;

                        public string GetPresentText()
                        {
                            return m_Text;
                        }

                        /// <summary>
                        /// Rows that are not CHARA use animations 0 and 1 for in and out; CHARA
                        /// rows use 2 and 3.
                        /// </summary>
                        public override void FrameIn()
                        {
                            playAnimation((!m_bChara) ? 0: 2);
                        }

                        public override void FrameOut()
                        {
                            playAnimation((!m_bChara) ? 1: 3);
                        }

                        /// <summary>
                        /// Rows without a receivable present report id 0.
                        /// </summary>
                        public virtual long GetId()
                        {
                            return 0;
                        }

                        public virtual void EnableButton()
                        {
                        }

                        public virtual void DisableButton()
                        {
                        }

                        public virtual bool IsTap()
                        {
                            return false;
                        }

                        public virtual void ResetButton()
                        {
                        }

                        /// <summary>
                        /// Places an item icon on part 1 and fills parts 3 to 5 with the name,
                        /// description and time. It then holds the first frame of the idle
                        /// animation, 4 or 5, without looping.
                        /// </summary>
                        protected void createPanel(int iImageId, long lObjId, int iNum, string description, string timeText)
                        {
                            GameObject parentGameObject = getPartGameObject(1);
                            MenuTask.ItemIconTask itemIconTask = new MenuTask.ItemIconTask();
                            MenuCommonControl.CopyItemIcon(itemIconTask, parentGameObject.layer);
                            addTask(itemIconTask);
                            itemIconTask.Initialize();
                            itemIconTask.SetParentGameObject(parentGameObject, new Vector3(0, 0, 0));
                            itemIconTask.SetIcon(iImageId);
                            string strName = MenuTask.getObjectName(lObjId);
                            int iType = Utility.ConvDBObjectType(lObjId);
                            m_bChara = false;

                            Color32 textColor = new Color32(144, 255, 0, 255);
                            if(iType == (int)App.Define.EObjectType.CHARA)
                            {
                                textColor = new Color32(255, 255, 0, 255);
                                m_bChara = true;
                            }

                            // Coin amounts go before the name. Other types add x and the count
                            // only when the count is above one. Three of an item read as the name
                            // then x3, a single one reads as just the name, and 500 coins read 500
                            // then the name.
                            if(iType != (int)App.Define.EObjectType.COIN)
                            {
                                if(iNum > 1)
                                {
                                    strName = strName + "x" + iNum.ToString();
                                }
                            }
                            else
                            {
                                strName = iNum.ToString() + strName;
                            }
                            m_Text = strName;

                            setText(3, m_Text);
                            setTextColor(3, textColor);
                            setText(4, description);
                            setText(5, timeText);

                            playAnimation((!m_bChara) ? 4: 5);
                            pause();
                            setLoop(false);
                        }

                        /// <summary>
                        /// Destroys the row's game object when the task is cleaned up, so removing
                        /// it in TabBaseTask.CleanUp also removes it from the scene.
                        /// </summary>
                        protected override void cleanUp()
                        {
                            UnityEngine.Object.Destroy(getGameObject());
                        }
                    }

                    /// <summary>
                    /// Receivable present row. It adds its own button under part 2 and reports the
                    /// present id for the receive request.
                    /// </summary>
                    private class PanelTask : PanelBaseTask
                    {
                        private Network.Present.SPresentItem m_Data;
                        private MenuBaseTask.MenuPartTask    m_OriginalButtonTask;
                        private Vector3[]                    m_avBounds;
                        private ButtonTask                   m_ButtonTask = null;

                        public PanelTask(Network.Present.SPresentItem data, MenuBaseTask.MenuPartTask originalButtonTask, Vector3[] avBounds)
                        {
                            m_Data = data;
                            m_OriginalButtonTask = originalButtonTask;
                            m_avBounds = avBounds;
                        }

                        public override long GetId()
                        {
                            return m_Data.id;
                        }

                        public override void EnableButton()
                        {
                            m_ButtonTask.Enable();
                        }

                        public override void DisableButton()
                        {
                            m_ButtonTask.Disable();
                        }

                        public override bool IsTap()
                        {
                            return m_ButtonTask.IsTap();
                        }

                        public override void ResetButton()
                        {
                            m_ButtonTask.Reset();
                        }

                        /** @note ゲーム固有実装関数. */
                        protected override void initialize()
                        {
                            // The button is copied from the shared template and limited to the
                            // list touch area. The reason text comes from the message table when
                            // reason_type is positive, otherwise from the item's own text.
                            GameObject parentGameObject = getPartGameObject(2);
                            m_ButtonTask = new ButtonTask(m_avBounds);
                            m_ButtonTask.Copy(m_OriginalButtonTask, parentGameObject.layer);
                            addTask(m_ButtonTask);
                            m_ButtonTask.Initialize();
                            m_ButtonTask.SetParentGameObject(parentGameObject, new Vector3(0, 0, 0));
                            string reason;
                            if (m_Data.reason_type > 0) {
                                reason = getDBMessage((int)MyPageDefine.DBMessageType.PRESENT_TYPE, m_Data.reason_type);
                            } else {
                                reason = m_Data.reason_msg;
                            }
                            // The remaining time is formatted by Utility before it goes into part
                            // 5.
                            createPanel(m_Data.pic_id, m_Data.obj_id, m_Data.num, reason, Utility.GetRemainingTimeString(m_Data.remaining_time));
                        }

                        /// <summary>
                        /// Counts a touch only inside both the list touch area and its own part, so
                        /// rows scrolled out of view cannot be pressed.
                        /// </summary>
                        private class ButtonTask : MenuBaseTask.CommonButtonTask
                        {
                            private Vector3[] m_avBounds;

                            public ButtonTask(Vector3[] avBounds)
                            {
                                m_avBounds = avBounds;
                            }

                            protected override bool isTouchPart(int iIndex)
                            {
                                if(false == isPressKey(EInputKey.TOUCH))
                                {
                                    return false;
                                }
                                Vector2 vTouchPosition = getPushWorldPosition();
                                if(false == isContainsPoint(m_avBounds, vTouchPosition))
                                {
                                    return false;
                                }
                                return isContainsPoint(GetWorldBounds(iIndex), vTouchPosition);
                            }
                        }
                    }

                    /// <summary>
                    /// Receive request that carries the confirm text and a callback. On success it
                    /// passes the response and the text to TabBaseTask.success.
                    /// </summary>
                    private class Communication : Network.Present.ReqGetPresent
                    {
                        private string                                  m_Text;
                        private Action<Network.Present.SGetPresentData, string> m_Callback = null;

                        public Communication(long[] alId, string text, Action<Network.Present.SGetPresentData, string> callback) : base(alId)
                        {
                            m_Text      = text;
                            m_Callback  = callback;
                        }

                        protected override void successFunc()
                        {
                            m_Callback(GetResponseData<Network.Present.SGetPresentData>(), m_Text);
                        }
                    }

                    /// <summary>
                    /// List request used by the refresh. On success it passes the new box data to
                    /// the updatePanel overload.
                    /// </summary>
                    private class CommunicationUpdate : Network.Present.ReqGetPresentList
                    {
                        private Action<Network.Present.SPresentBoxData> m_Callback = null;

                        public CommunicationUpdate(Action<Network.Present.SPresentBoxData> callback)
                        {
                            m_Callback = callback;
                        }

                        protected override void successFunc()
                        {
                            m_Callback(GetResponseData<Network.Present.SPresentBoxData>());
                        }
                    }

                    /// <summary>
                    /// Adapter that lets the acquisition scene call back into this tab at its start
                    /// and end.
                    /// </summary>
                    private class ReplaceTask : MenuReplaceTask
                    {
                        private Action m_ReplaceStartCallback = null;
                        private Action m_ReplaceEndCallback = null;

                        public ReplaceTask(Action replaceStartCallback, Action replaceEndCallback)
                        {
                            m_ReplaceStartCallback = replaceStartCallback;
                            m_ReplaceEndCallback = replaceEndCallback;
                        }

                        protected override void replaceStart()
                        {
                            m_ReplaceStartCallback();
                        }

                        protected override void replaceEnd()
                        {
                            m_ReplaceEndCallback();
                        }
                    }
                }

                /// <summary>
                /// Tabs fed from the present list. Their upper limit comes from the list response
                /// through TabTask.StartUp.
                /// </summary>
                private abstract class BoxBaseTask : TabBaseTask
                {
                    private int m_iUpperLimit = 0;

                    protected BoxBaseTask() : base()
                    {
                    }

                    public override void SetUpperLimit(int iUpperLimit)
                    {
                        m_iUpperLimit = iUpperLimit;
                    }

                    protected override int getUpperLimit()
                    {
                        return m_iUpperLimit;
                    }
                }

                /// <summary>
                /// convDataList tests bit (type - 1). Mask 255 sets bits 0 to 7, so items of any
                /// object type from 1 to 8 pass.
                /// </summary>
                private class AllTabTask : BoxBaseTask
                {
                    private const int c_m_iFilterType = 255;

                    public AllTabTask() : base()
                    {
                    }

                    public override int GetFilterType()
                    {
                        return c_m_iFilterType;
                    }

                    protected override int getButtonPartNo()
                    {
                        return 1;
                    }

                    protected override void active()
                    {
                        // The all tab puts the bar under part 8 and measures its track on part 9.
                        // The other tabs use parts 9 and 10.
                        settScrollBar(getPartGameObject(8), (int)Page.Parts.EAnimation.CONTENT_0);
                    }

                    protected override int getScrollBarSpacePartId()
                    {
                        return 9;
                    }
                }

                private class ItemTabTask : BoxBaseTask
                {
                    /// <summary>
                    /// 254 clears bit 0, so type 1 is dropped and types 2 to 8 pass.
                    /// </summary>
                    private const int c_m_iFilterType = 254;

                    public ItemTabTask() : base()
                    {
                    }

                    public override int GetFilterType()
                    {
                        return c_m_iFilterType;
                    }

                    protected override int getButtonPartNo()
                    {
                        return 2;
                    }

                    protected override void active()
                    {
                        settScrollBar(getPartGameObject(9), (int)Page.Parts.EAnimation.CONTENT_1);
                    }

                    protected override int getScrollBarSpacePartId()
                    {
                        return 10;
                    }
                }

                private class CharaTabTask : BoxBaseTask
                {
                    /// <summary>
                    /// Mask 1 admits only object type 1.
                    /// </summary>
                    private const int c_m_iFilterType = 1;

                    public CharaTabTask() : base()
                    {
                    }

                    public override int GetFilterType()
                    {
                        return c_m_iFilterType;
                    }

                    protected override int getButtonPartNo()
                    {
                        return 2;
                    }

                    protected override void active()
                    {
                        settScrollBar(getPartGameObject(9), (int)Page.Parts.EAnimation.CONTENT_2);
                    }

                    protected override int getScrollBarSpacePartId()
                    {
                        return 10;
                    }
                }

                /// <summary>
                /// Tab fed by its own history request instead of the present list. It caches the
                /// response until UpdateData clears it, its rows cannot be received, and the
                /// accept-all button is hidden.
                /// </summary>
                private class HistoryTabTask : TabBaseTask
                {
                    private const int c_m_iFilterType = 255;

                    /// <summary>
                    /// Nullable so that null marks no cached history. IsReady and getUpperLimit
                    /// both test for it.
                    /// </summary>
                    private Network.Present.SPresentHistoryData? m_Data = null;

                    public HistoryTabTask() : base()
                    {
                    }

                    public void UpdateData()
                    {
                        m_Data = null;
                    }

                    /// <summary>
                    /// Requests history only when nothing is cached. TabTask keeps polling IsReady
                    /// until success stores the data.
                    /// </summary>
                    public override void Ready()
                    {
                        if(m_Data == null)
                        {
                            MenuPresent.Control.RequestCommunication(new Communication(success));
                        }
                    }

                    /// <summary>
                    /// True while history is still awaited, which is what TabTask's READY step
                    /// waits on.
                    /// </summary>
                    public override bool IsReady()
                    {
                        return m_Data == null;
                    }

                    public override int GetFilterType()
                    {
                        return c_m_iFilterType;
                    }

                    protected override int getButtonPartNo()
                    {
                        return 2;
                    }

                    protected override void active()
                    {
                        settScrollBar(getPartGameObject(9), (int)Page.Parts.EAnimation.CONTENT_3);
                    }

                    protected override PanelBaseTask createPanel(IData data, MenuBaseTask.MenuPartTask originalButtonTask)
                    {
                        return new HistoryPanelTask((Network.Present.SPresentHistoryItem)data.GetData());
                    }

                    protected override string getBgText()
                    {
                        return getMessage((int)MyPageDefine.MessageId.USER_PRESENT_HISTORY_EMPTY);
                    }

                    protected override int getScrollBarSpacePartId()
                    {
                        return 10;
                    }

                    /// <summary>
                    /// Before any history arrives the limit is 0, so Active shows a capacity of 1.
                    /// </summary>
                    protected override int getUpperLimit()
                    {
                        if(m_Data == null)
                        {
                            return 0;
                        }

                        return m_Data.Value.max_num;
                    }

                    /// <summary>
                    /// Hides the shared accept button whenever this tab is brought to the front.
                    /// </summary>
                    protected override bool isActiveAcceptanceButton()
                    {
                        return false;
                    }

                    /// <summary>
                    /// Caches the response, wraps each history item and rebuilds the panels through
                    /// SetData.
                    /// </summary>
                    private void success(Network.Present.SPresentHistoryData data)
                    {
                        m_Data = data;

                        List<IData> dataList = new List<IData>();
                        foreach(Network.Present.SPresentHistoryItem itemData in data.items)
                        {
                            dataList.Add(new HistoryData(itemData));
                        }
                        SetData(dataList);
                    }

                    private class HistoryData : IData
                    {
                        private Network.Present.SPresentHistoryItem m_Data;

                        public HistoryData(Network.Present.SPresentHistoryItem data)
                        {
                            m_Data = data;
                        }

                        public object GetData()
                        {
                            return m_Data;
                        }
                    }

                    /// <summary>
                    /// Read-only history row. With no button overrides, IsTap stays false and GetId
                    /// stays 0.
                    /// </summary>
                    private class HistoryPanelTask : PanelBaseTask
                    {
                        private Network.Present.SPresentHistoryItem m_Data;

                        public HistoryPanelTask(Network.Present.SPresentHistoryItem data)
                        {
                            m_Data = data;
                        }

                        /** @note ゲーム固有実装関数. */
                        protected override void initialize()
                        {
                            string reason;
                            if (m_Data.reason_type > 0) {
                                reason = getDBMessage((int)MyPageDefine.DBMessageType.PRESENT_TYPE, m_Data.reason_type);
                            } else {
                                reason = m_Data.reason_msg;
                            }
                            string strTakeTime;
                            // LIMITED rows show the box capacity, the present list limit plus one.
                            // RECEIVED rows and every other type show received_at with a receive
                            // or a delete message.
                            if(m_Data.history_type == (int)Network.Present.SPresentHistoryItem.EType.LIMITED)
                            {
                                strTakeTime = string.Format(getMessage((int)MyPageDefine.MessageId.USER_PRESENT_FREE_CAPACITY), MenuPresent.Control.GetUpeerLimit() + 1);
                            }
                            else if(m_Data.history_type == (int)Network.Present.SPresentHistoryItem.EType.RECEIVED)
                            {
                                // Cuts received_at at its last colon, so 12:34:56 becomes 12:34.
                                // received_at must contain a colon, since LastIndexOf returns -1
                                // otherwise and Substring then throws.
                                strTakeTime = string.Format(getMessage((int)MyPageDefine.MessageId.USER_PRESENT_TAKE_TIME), m_Data.received_at.Substring(0, m_Data.received_at.LastIndexOf(":")));
                            }
                            else
                            {
                                strTakeTime = string.Format(getMessage((int)MyPageDefine.MessageId.USER_PRESENT_DELETE_TIME), m_Data.received_at.Substring(0, m_Data.received_at.LastIndexOf(":")));
                            }
                            // Every variant is wrapped in the same [000000] and [-] bracket tags.
                            strTakeTime = "[000000]" + strTakeTime + "[-]";
                            createPanel(m_Data.pic_id, m_Data.obj_id, m_Data.num, reason, strTakeTime);
                        }
                    }

                    /// <summary>
                    /// History request whose success hands the parsed response to
                    /// HistoryTabTask.success.
                    /// </summary>
                    private class Communication : Network.Present.ReqGetPresentHistory
                    {
                        private Action<Network.Present.SPresentHistoryData> m_Callback = null;

                        public Communication(Action<Network.Present.SPresentHistoryData> callback)
                        {
                            m_Callback  = callback;
                        }

                        protected override void successFunc()
                        {
                            m_Callback(GetResponseData<Network.Present.SPresentHistoryData>());
                        }
                    }
                }

                /// <summary>
                /// Owns the four tabs indexed by ETabType and keeps a front-to-back order list. It
                /// switches tabs on tap once the tab reports ready, and routes list data and button
                /// state to the tabs.
                /// </summary>
                private class TabTask : Task
                {
                    private enum EStep
                    {
                        ACTIVE,
                        READY,
                    }

                    /// <summary>
                    /// Single scroll bar handed to every tab through SetScrollBar.
                    /// </summary>
                    private MenuBaseTask.MenuPartTask m_ScrollBarTask = null;
                    private TabBaseTask[]             m_aTab          = null;
                    /// <summary>
                    /// Tabs ordered front first. setOrder activates the first entry and idles the
                    /// rest.
                    /// </summary>
                    private List<TabBaseTask>         m_OrderList     = null;
                    /// <summary>
                    /// Tab tapped in ACTIVE and awaited in READY.
                    /// </summary>
                    private TabBaseTask               m_TmpTab        = null;
                    /// <summary>
                    /// Base position every tab is offset from in setOrder. InitPanel leaves it as
                    /// the position of the last tab in the array.
                    /// </summary>
                    private Vector3                   m_vDefaultPos   = new Vector3();

                    private EStep m_Step = EStep.ACTIVE;

                    public TabTask(MenuBaseTask.MenuPartTask scrollBarTask)
                    {
                        m_ScrollBarTask = scrollBarTask;
                    }

                    /// <summary>
                    /// Precondition: initialize has allocated m_aTab, and iTabNo is below
                    /// ETabType.TOTAL.
                    /// </summary>
                    public void Add(int iTabNo, TabBaseTask tab)
                    {
                        m_aTab[iTabNo] = tab;
                        m_aTab[iTabNo].SetScrollBar(m_ScrollBarTask);
                    }

                    /// <summary>
                    /// Derives the layout from the background. The panel step comes from parts 3
                    /// and 4, and the visible height from touch area 5 corrected by the gap to the
                    /// first panel's centre. Each tab then gets its own ScrollArea with these
                    /// values.
                    /// </summary>
                    public void InitPanel(MenuBaseTask.MenuPartTask bgTask, MenuBaseTask.MenuPartTask originalPanelTask, MenuBaseTask.MenuPartTask originalButtonTask, MenuBaseTask.CommonButtonTask buttonTask)
                    {
                        GameObject topObj    = bgTask.GetPartGameObject(3);
                        GameObject bottomObj = bgTask.GetPartGameObject(4);

                        Vector3[] vTouchAreaPos = bgTask.GetBounds(5);
                        float fPanelDrawHeight  = vTouchAreaPos[3].y - vTouchAreaPos[0].y;
                        Vector3 vAddPanelPos    = bottomObj.transform.localPosition - topObj.transform.localPosition;

                        // Puts the template on animation 4 and updates it, so GetBounds reports
                        // the panel size for that animation.
                        originalPanelTask.PlayAnimation(4);
                        originalPanelTask.ForceUpdate();
                        Vector2[] vPanelSize = originalPanelTask.GetBounds();
                        // Example: area corner 0 at y 200, top marker at 150 and a panel height of
                        // 60 give 200 - (150 + 30) = 20 added to the draw height.
                        float fAddHeight = (vTouchAreaPos[0].y - (topObj.transform.localPosition.y + (Mathf.Abs(vPanelSize[3].y - vPanelSize[0].y) * 0.5f)));
                        fPanelDrawHeight += fAddHeight;

                        Vector3[] vTouchWorldAreaPos = bgTask.GetWorldBounds(5);
                        // Each tab gets its own ScrollArea rooted at the top marker. All tabs
                        // share the bounds, the templates and the accept button.
                        foreach(TabBaseTask tab in m_aTab)
                        {
                            ScrollArea scrollArea = new ScrollArea(topObj);
                            scrollArea.SetTouchArea(vTouchAreaPos);
                            tab.InitPanel(bgTask, scrollArea, vAddPanelPos, fPanelDrawHeight, originalPanelTask, originalButtonTask, vTouchWorldAreaPos, buttonTask);
                            m_vDefaultPos = tab.GetPosition();
                        }
                    }

                    /// <summary>
                    /// Refilters the same item array for each box tab. The history tab keeps its
                    /// own data.
                    /// </summary>
                    public void EntryData(Network.Present.SPresentBoxData data)
                    {
                        entryData((int)ETabType.ALL, data.items);
                        entryData((int)ETabType.ITEM, data.items);
                        entryData((int)ETabType.CHARA, data.items);
                    }

                    /// <summary>
                    /// Resets the order to array order, sets the list limit on the box tabs, fills
                    /// them and brings the all tab to the front. The history tab's limit comes from
                    /// its own response.
                    /// </summary>
                    public void StartUp(Network.Present.SPresentBoxData data)
                    {
                        m_OrderList.Clear();
                        m_OrderList.AddRange(m_aTab);
                        m_aTab[(int)ETabType.ALL].SetUpperLimit(data.max_num);
                        m_aTab[(int)ETabType.ITEM].SetUpperLimit(data.max_num);
                        m_aTab[(int)ETabType.CHARA].SetUpperLimit(data.max_num);

                        EntryData(data);
                        tapTab(m_aTab[(int)ETabType.ALL]);

                        m_Step      = EStep.ACTIVE;
                    }

                    public void EnableButton()
                    {
                        foreach(TabBaseTask tab in m_aTab)
                        {
                            tab.EnableButton();
                        }
                    }

                    public void DisableButton()
                    {
                        foreach(TabBaseTask tab in m_aTab)
                        {
                            tab.DisableButton();
                        }
                    }

                    /// <summary>
                    /// The cast relies on the HISTORY slot holding a HistoryTabTask, as
                    /// FrameTask.initialize sets it up.
                    /// </summary>
                    public void UpdateHistory()
                    {
                        ((HistoryTabTask)m_aTab[(int)ETabType.HISTORY]).UpdateData();
                    }

                    public void CleanUp()
                    {
                        foreach(TabBaseTask tab in m_aTab)
                        {
                            tab.CleanUp();
                        }
                    }

                    /** @note ゲーム固有実装関数. */
                    protected override void initialize()
                    {
                        // Sized by TOTAL, so each ETabType value before it indexes exactly one
                        // tab.
                        m_aTab = new TabBaseTask[(int)ETabType.TOTAL];
                        m_OrderList           = new List<TabBaseTask>();
                    }

                    /// <summary>
                    /// In ACTIVE, a tab tap calls Ready, locks the page and moves to READY; the
                    /// break only leaves the foreach. In READY, once the tab stops reporting
                    /// IsReady, it is reset, brought to the front and the page is unlocked. Box
                    /// tabs switch on the next frame. The history tab stays in READY until its
                    /// response arrives, and nothing here leaves that step otherwise.
                    /// </summary>
                    protected override void exec()
                    {
                        switch(m_Step)
                        {
                            case EStep.ACTIVE:
                            {
                                foreach(TabBaseTask tab in m_aTab)
                                {
                                    if(tab.IsTap() == true)
                                    {
                                        m_TmpTab = tab;
                                        m_TmpTab.Ready();

                                        App.MyPage.Control.DisableButton();

                                        m_Step = EStep.READY;
                                        break;
                                    }
                                }
                            }
                            break;

                            case EStep.READY:
                            {
                                if(m_TmpTab.IsReady() == false)
                                {
                                    m_TmpTab.Reset();
                                    tapTab(m_TmpTab);

                                    App.MyPage.Control.EnableButton();
                                    m_Step = EStep.ACTIVE;
                                }
                            }
                            break;
                        }
                    }

                    /// <summary>
                    /// Moves the tab to the front of the order list, then reapplies depths and
                    /// active state for all tabs.
                    /// </summary>
                    private void tapTab(TabBaseTask tapTab)
                    {
                        m_OrderList.Remove(tapTab);
                        m_OrderList.Insert(0, tapTab);
                        setOrder();
                    }

                    /// <summary>
                    /// Gives each tab a z of ObjectSpace times its reverse index, added to
                    /// m_vDefaultPos. With four tabs, the front tab gets 3 and the last gets 0.
                    /// Only the front tab is made Active; the others go Idle.
                    /// </summary>
                    private void setOrder()
                    {
                        int     iIndex     = m_OrderList.Count - 1;
                        bool    bFirstFlag = true;
                        foreach(TabBaseTask tab in m_OrderList)
                        {
                            tab.SetPosition(new Vector3(0, 0, SpriteStudio.Define.ObjectSpace * iIndex) + m_vDefaultPos);
                            iIndex--;
                            if(bFirstFlag == true)
                            {
                                tab.Active();
                            }
                            else
                            {
                                tab.Idle();
                            }
                            bFirstFlag = false;
                        }
                    }

                    private void entryData(int iTabNo, Network.Present.SPresentItem[] aData)
                    {
                        m_aTab[iTabNo].SetData(convDataList(aData, m_aTab[iTabNo].GetFilterType()));
                    }

                    /// <summary>
                    /// Keeps items whose object type t has bit t-1 set in the mask. Type 2, for
                    /// example, tests bit 1, so mask 254 admits it and mask 1 does not.
                    /// </summary>
                    private List<IData> convDataList(Network.Present.SPresentItem[] aData, int iType)
                    {
                        List<IData> dataList = new List<IData>();
                        foreach(Network.Present.SPresentItem data in aData)
                        {
                            // Subtraction binds tighter than the shift and the shift tighter than
                            // &, so this reads (1 << (t - 1)) & mask. A type of 0 gives a shift of
                            // -1, which C# masks to 31. The result is a negative value that & with
                            // these masks clears to 0, so such items are dropped.
                            if((1 << Utility.ConvDBObjectType(data.obj_id) - 1 & iType) > 0)
                            {
                                dataList.Add(new PresentData(data));
                            }
                        }
                        return dataList;
                    }
                }

                /// <summary>
                /// Indices into TabTask.m_aTab. TOTAL is the count, not a tab.
                /// </summary>
                private enum ETabType
                {
                    ALL,
                    ITEM,
                    CHARA,
                    HISTORY,
                    TOTAL,
                };

                /// <summary>
                /// Lets a tab hold present items or history items in one list. Each createPanel
                /// casts GetData back to the type it expects.
                /// </summary>
                private interface IData
                {
                    object GetData();
                }
            }

            /// <summary>
            /// Static bridge from nested tasks to the live MenuPresent. Every call dereferences the
            /// stored instance, so it is only valid between initialize and onDestroy.
            /// </summary>
            private static class Control
            {
                private static MenuPresent s_m_Instance = null;

                public static void SetInstance(MenuPresent instance)
                {
                    s_m_Instance = instance;
                }

                public static T RequestCommunication<T>(T obj)
                    where T : Network.ObjBase
                {
                    return s_m_Instance.RequestCommunication(obj);
                }

                public static void EntryData(Network.Present.SPresentBoxData data)
                {
                    s_m_Instance.EntryData(data);
                }

                public static int GetUpeerLimit()
                {
                    return s_m_Instance.GetUpeerLimit();
                }

                public static void UpdateHistory()
                {
                    s_m_Instance.UpdateHistory();
                }
            }
        }
    }
}
