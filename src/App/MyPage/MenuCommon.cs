/*
 * Lets other menus and tasks borrow ready-made UI parts and open shared purchase and web-view
 * flows. A hidden inner menu (OriginalMenu) loads a set of animation parts that serve only as
 * templates. The public Copy* methods forward to it, and it clones the matching template into a
 * task the caller supplies. When initialize runs, it creates that inner menu and registers this
 * object with MenuCommonControl, and onDestroy clears that registration. The item and coin
 * purchase tasks reuse two list windows that the inner menu builds once. WebViewTask opens a web
 * page and turns link paths from that page into in-game actions once the page closes.
 */
using System;
using UnityEngine;
using SpriteStudio;

namespace App
{
    namespace MyPage
    {
        /// <summary>
        /// Facade over OriginalMenu. Every Copy* and purchase method delegates to m_Original, so
        /// those calls need initialize to have run first.
        /// </summary>
        public sealed class MenuCommon : MenuBaseObj
        {
            /// <summary>
            /// Template menu created in initialize. It stays null until then, so any forwarding
            /// call made earlier has nothing to delegate to.
            /// </summary>
            private OriginalMenu m_Original;

            public MenuCommon()
            {}

            /// <summary>
            /// All Copy* forwarders share one contract, defined in OriginalMenu. If dest is not the
            /// expected part type, nothing happens, and an iLayer of -1 keeps the template's own
            /// layer.
            /// </summary>
            public void CopyParameterBoard(SpriteStudio.Task dest, int iLayer)
            {
                m_Original.CopyParameterBoard(dest, iLayer);
            }

            public void CopyLvBoard(SpriteStudio.Task dest, int iLayer)
            {
                m_Original.CopyLvBoard(dest, iLayer);
            }

            public void CopyPresentationCharaBoard(SpriteStudio.Task dest, int iLayer)
            {
                m_Original.CopyPresentationCharaBoard(dest, iLayer);
            }

            public void CopyStatusBoard(SpriteStudio.Task dest, int iLayer)
            {
                m_Original.CopyStatusBoard(dest, iLayer);
            }

            public void CopySkillBoard(SpriteStudio.Task dest, int iLayer)
            {
                m_Original.CopySkillBoard(dest, iLayer);
            }

            public void CopyAffectionBoard(SpriteStudio.Task dest, int iLayer)
            {
                m_Original.CopyAffectionBoard(dest, iLayer);
            }

            public void CopyPartyStatus(SpriteStudio.Task dest, int iLayer)
            {
                m_Original.CopyPartyStatus(dest, iLayer);
            }

            public void CopyCharaIconAccessory(SpriteStudio.Task dest, int iLayer)
            {
                m_Original.CopyCharaIconAccessory(dest, iLayer);
            }

            public void CopyRarityIcon(SpriteStudio.Task dest, int iLayer)
            {
                m_Original.CopyRarityIcon(dest, iLayer);
            }

            public void CopyItemIcon(SpriteStudio.Task dest, int iLayer)
            {
                m_Original.CopyItemIcon(dest, iLayer);
            }

            public void CopyPartyIcon(SpriteStudio.Task dest, int iLayer)
            {
                m_Original.CopyPartyIcon(dest, iLayer);
            }

            public void CopyAttributeIcon(SpriteStudio.Task dest, int iLayer)
            {
                m_Original.CopyAttributeIcon(dest, iLayer);
            }

            /// <summary>
            /// Builds the template menu before registering with MenuCommonControl. Any call routed
            /// through the control after registration therefore finds m_Original already set.
            /// </summary>
            protected override void initialize()
            {
                m_Original = addMenuTask(new OriginalMenu());
                MenuCommonControl.SetInstance(this);
            }

            /// <summary>
            /// Clears the control's registration so that later static calls do not reach a menu
            /// that is being destroyed.
            /// </summary>
            protected override void onDestroy()
            {
                MenuCommonControl.SetInstance(null);
            }

            /// <summary>
            /// Each call returns a new purchase task, but every item purchase task shares the
            /// single list window that OriginalMenu built during its initialize.
            /// </summary>
            public Task CreatePurchaseItemTask(int iItemId, int iImageId, Action<int, int> successCallback)
            {
                return m_Original.CreatePurchaseItemTask(iItemId, iImageId, successCallback);
            }

            public Task CreatePurchaseCoinTask(Action<int, int> successCallback)
            {
                return m_Original.CreatePurchaseCoinTask(successCallback);
            }

            /// <summary>
            /// The web-view task needs no template parts, so it is created here directly instead of
            /// through m_Original.
            /// </summary>
            public Task CreateWebViewTask(string uri)
            {
                return new WebViewTask(uri);
            }

            /// <summary>
            /// Holds the loaded template parts, reached through getContentTask(n), plus the two
            /// purchase list windows built from them. Its Copy* methods clone one content task into
            /// a caller-supplied task of a specific type.
            /// </summary>
            private class OriginalMenu : MenuTask
            {
                private PurchaseItemListTask m_PurchaseItemListTask;
                private PurchaseCoinListTask m_PurchaseCoinListTask;

                public OriginalMenu()
                {}

                /// <summary>
                /// Pattern shared by every Copy* method below. It casts through object with as,
                /// returns silently when the type does not match, and copies one content task. An
                /// iLayer of -1 means the source's own layer is used; for example, -1 with a source
                /// on layer 5 gives 5, while 8 gives 8.
                /// </summary>
                public void CopyParameterBoard(SpriteStudio.Task dest, int iLayer)
                {
                    ParameterBoardTask destTask = (object)dest as ParameterBoardTask;
                    if( destTask == null )
                    {
                        return;
                    }

                    MenuPartTask srcTask = getContentTask(1);
                    destTask.Copy(
                        srcTask,
                        (iLayer == -1) ? srcTask.GetGameObject().layer : iLayer
                    );
                }

                public void CopyLvBoard(SpriteStudio.Task dest, int iLayer)
                {
                    LvBoardTask destTask = (object)dest as LvBoardTask;
                    if( destTask == null )
                    {
                        return;
                    }

                    MenuPartTask srcTask = getContentTask(0);
                    destTask.Copy(
                        srcTask,
                        (iLayer == -1) ? srcTask.GetGameObject().layer : iLayer
                    );
                    // Beyond the board itself, the destination also fills its attribute icon after
                    // the copy. The parameter, skill and affection boards skip this step.
                    destTask.CopyAttributeIcon();
                }

                public void CopyPresentationCharaBoard(SpriteStudio.Task dest, int iLayer)
                {
                    PresentationCharaBoardTask destTask = (object)dest as PresentationCharaBoardTask;
                    if( destTask == null )
                    {
                        return;
                    }

                    MenuPartTask srcTask = getContentTask(16);
                    destTask.Copy(
                        srcTask,
                        (iLayer == -1) ? srcTask.GetGameObject().layer : iLayer
                    );
                    destTask.CopyAttributeIcon();
                }

                public void CopyStatusBoard(SpriteStudio.Task dest, int iLayer)
                {
                    StatusBoardTask destTask = (object)dest as StatusBoardTask;
                    if( destTask == null )
                    {
                        return;
                    }

                    MenuPartTask srcTask = getContentTask(3);
                    destTask.Copy(
                        srcTask,
                        (iLayer == -1) ? srcTask.GetGameObject().layer : iLayer
                    );
                    destTask.CopyAttributeIcon();
                }

                public void CopySkillBoard(SpriteStudio.Task dest, int iLayer)
                {
                    SkillBoardTask destTask = (object)dest as SkillBoardTask;
                    if( destTask == null )
                    {
                        return;
                    }

                    MenuPartTask srcTask = getContentTask(2);
                    destTask.Copy(
                        srcTask,
                        (iLayer == -1) ? srcTask.GetGameObject().layer : iLayer
                    );
                }

                public void CopyAffectionBoard(SpriteStudio.Task dest, int iLayer)
                {
                    AffectionBoardTask destTask = (object)dest as AffectionBoardTask;
                    if( destTask == null )
                    {
                        return;
                    }

                    MenuPartTask srcTask = getContentTask(7);
                    destTask.Copy(
                        srcTask,
                        (iLayer == -1) ? srcTask.GetGameObject().layer : iLayer
                    );
                }

                public void CopyPartyStatus(SpriteStudio.Task dest, int iLayer)
                {
                    PartyStatusTask destTask = (object)dest as PartyStatusTask;
                    if( destTask == null )
                    {
                        return;
                    }

                    MenuPartTask srcTask = getContentTask(6);
                    destTask.Copy(
                        srcTask,
                        (iLayer == -1) ? srcTask.GetGameObject().layer : iLayer
                    );
                }

                public void CopyCharaIconAccessory(SpriteStudio.Task dest, int iLayer)
                {
                    CharaIconAccessoryTask destTask = (object)dest as CharaIconAccessoryTask;
                    if( destTask == null )
                    {
                        return;
                    }

                    MenuPartTask srcTask = getContentTask(9);
                    destTask.Copy(
                        srcTask,
                        (iLayer == -1) ? srcTask.GetGameObject().layer : iLayer
                    );
                    // After the main copy, the destination also receives content task 8 for its
                    // new-item icon. It is the only Copy* method here that reads two templates.
                    destTask.CopyNewIcon( getContentTask(8) );
                }

                public void CopyRarityIcon(SpriteStudio.Task dest, int iLayer)
                {
                    RarityIconTask destTask = (object)dest as RarityIconTask;
                    if( destTask == null )
                    {
                        return;
                    }

                    MenuPartTask srcTask = getContentTask(10);
                    destTask.Copy(
                        srcTask,
                        (iLayer == -1) ? srcTask.GetGameObject().layer : iLayer
                    );
                }

                public void CopyItemIcon(SpriteStudio.Task dest, int iLayer)
                {
                    ItemIconTask destTask = (object)dest as ItemIconTask;
                    if( destTask == null )
                    {
                        return;
                    }

                    MenuPartTask srcTask = getContentTask(15);
                    destTask.Copy(
                        srcTask,
                        (iLayer == -1) ? srcTask.GetGameObject().layer : iLayer
                    );
                }

                public void CopyPartyIcon(SpriteStudio.Task dest, int iLayer)
                {
                    // The cast only requires a MenuPartTask, so any part task is accepted as the
                    // destination, not one particular subclass.
                    MenuPartTask destTask = (object)dest as MenuPartTask;
                    if( destTask == null )
                    {
                        return;
                    }

                    MenuPartTask srcTask = getContentTask(5);
                    destTask.Copy(
                        srcTask,
                        (iLayer == -1) ? srcTask.GetGameObject().layer : iLayer
                    );
                }

                public void CopyAttributeIcon(SpriteStudio.Task dest, int iLayer)
                {
                    AttributeIconTask destTask = (object)dest as AttributeIconTask;
                    if( destTask == null )
                    {
                        return;
                    }

                    MenuPartTask srcTask = getContentTask(4);
                    destTask.Copy(
                        srcTask,
                        (iLayer == -1) ? srcTask.GetGameObject().layer : iLayer
                    );
                }

                /// <summary>
                /// Builds the item list window and then the coin list window from this menu's
                /// content tasks, and only then calls Sleep().
                /// </summary>
                protected override void initialize()
                {
                    initializePurchaseItemList();
                    initializePurchaseCoinList();

                    Sleep();
                }

                /// <summary>
                /// Index passed to the base class when this menu loads its data. The getContentTask
                /// numbers used throughout this class refer into that data.
                /// </summary>
                protected override int getLoadDataIndex()
                {
                    return 33;
                }

                /// <summary>
                /// Every content task is an OriginalPartTask, whatever the animation index. This is
                /// why the later (OriginalPartTask)(object) casts of content tasks 12, 13, 17 and
                /// 19 hold.
                /// </summary>
                protected override ContentTask createContentTask(int iAnimationIndex)
                {
                    return new OriginalPartTask();
                }

                private void start()
                {}

                /// <summary>
                /// Gives the new purchase task the shared item list window and this menu's game
                /// object as its parent.
                /// </summary>
                public Task CreatePurchaseItemTask(int iItemId, int iImageId, Action<int, int> successCallback)
                {
                    return new PurchaseItemTask(
                        m_PurchaseItemListTask,
                        getGameObject(),
                        iItemId,
                        iImageId,
                        successCallback
                    );
                }

                /// <summary>
                /// Content task 11 acts as the window frame, 14 as the sale-icon template, and 13
                /// and 12 as the extra parts. The window copies the frame on the frame's layer,
                /// gets its parts, parent and position, and Initialize is called only after all of
                /// that is set.
                /// </summary>
                private void initializePurchaseItemList()
                {
                    MenuPartTask parentWindow = getContentTask(11);

                    m_PurchaseItemListTask = new PurchaseItemListTask(
                        getContentTask(14)
                    );
                    m_PurchaseItemListTask.Copy(
                        parentWindow,
                        parentWindow.GetGameObject().layer
                    );
                    m_PurchaseItemListTask.SetParts(
                        (OriginalPartTask)(object)getContentTask(13),
                        (OriginalPartTask)(object)getContentTask(12)
                    );
                    m_PurchaseItemListTask.SetParentGameObject( getGameObject() );
                    m_PurchaseItemListTask.SetPosition( parentWindow.GetPosition() );
                    m_PurchaseItemListTask.Initialize();
                }

                /// <summary>
                /// Same arrangement as the item version. The caller's callback receives the coin
                /// and stone totals from the purchase response.
                /// </summary>
                public Task CreatePurchaseCoinTask(Action<int, int> successCallback)
                {
                    return new PurchaseCoinTask(
                        m_PurchaseCoinListTask,
                        getGameObject(),
                        successCallback
                    );
                }

                /// <summary>
                /// Built the same way as the item list, but from content tasks 18, 19 and 17. Both
                /// lists share sale-icon template 14.
                /// </summary>
                private void initializePurchaseCoinList()
                {
                    MenuPartTask parentWindow = getContentTask(18);

                    m_PurchaseCoinListTask = new PurchaseCoinListTask(
                        getContentTask(14)
                    );
                    m_PurchaseCoinListTask.Copy(
                        parentWindow,
                        parentWindow.GetGameObject().layer
                    );
                    m_PurchaseCoinListTask.SetParts(
                        (OriginalPartTask)(object)getContentTask(19),
                        (OriginalPartTask)(object)getContentTask(17)
                    );
                    m_PurchaseCoinListTask.SetParentGameObject( getGameObject() );
                    m_PurchaseCoinListTask.SetPosition( parentWindow.GetPosition() );
                    m_PurchaseCoinListTask.Initialize();
                }

                /// <summary>
                /// Runs the magic stone purchase task supplied by MenuCommonControl as a child. It
                /// reports its end once that child has ended, and fires the end callback from
                /// cleanUp.
                /// </summary>
                private class MagicStoneTask : Task
                {
                    private Action<int> m_UpdateCallback;
                    private Action m_EndCallback;
                    private Task m_Task;
                    private bool m_bEnd;

                    public MagicStoneTask(Action<int> updateCallback, Action endCallback)
                    {
                        m_UpdateCallback = updateCallback;
                        m_EndCallback = endCallback;
                    }

                    public override bool IsEnd()
                    {
                        return m_bEnd;
                    }

                    protected override void initialize()
                    {
                        // Starts the child with the player's current stone count. m_UpdateCallback
                        // receives the new count after a purchase.
                        m_Task = addTask( App.MenuCommonControl.CreatePurchaseMagicStoneTask(
                            getTemporaryData().MagicStone,
                            m_UpdateCallback
                        ) );

                        m_bEnd = false;
                    }

                    /// <summary>
                    /// Polls the child every frame. m_bEnd only ever changes from false to true, so
                    /// IsEnd stays true once the child is done.
                    /// </summary>
                    protected override void exec()
                    {
                        if( m_Task.IsEnd() == true )
                        {
                            m_bEnd = true;
                        }
                    }

                    /// <summary>
                    /// Calls m_EndCallback without a null check. Both creators in this file pass
                    /// buyMagicStone.
                    /// </summary>
                    protected override void cleanUp()
                    {
                        m_EndCallback();
                    }
                }

                /// <summary>
                /// Scrolling window that lists the purchase offers for one item, with one PanelTask
                /// per offer. The owning PurchaseItemTask fills in its data and totals.
                /// </summary>
                private class PurchaseItemListTask : ProductListWindowBaseTask
                {
                    /// <summary>
                    /// Template that each on-sale panel clones for its sale badge.
                    /// </summary>
                    private MenuPartTask m_OriginalSaleIconTask;
                    /// <summary>
                    /// Vertical distance between parts 11 and 10, used as the panel height. For
                    /// example, y values of -40 and -160 give 120.
                    /// </summary>
                    private float m_fPanelSpace;

                    /// <summary>
                    /// Offer list from the start-up request. getNumPanel and createPanelTask read
                    /// it, so SetData must be called before any panels are built.
                    /// </summary>
                    private MyPage.Network.Item.SPurchaseList m_Data;
                    private int m_iImageId;

                    public PurchaseItemListTask(MenuPartTask originalSaleIconTask)
                    {
                        m_OriginalSaleIconTask = originalSaleIconTask;
                    }

                    /// <summary>
                    /// Stores the offer list and shows item_num in text part 6.
                    /// </summary>
                    public void SetData(MyPage.Network.Item.SPurchaseList data)
                    {
                        m_Data = data;

                        setText(6, m_Data.item_num.ToString(), 0);
                    }

                    /// <summary>
                    /// Text part 7 shows the player's current stone count. It is refreshed again
                    /// after stones are bought in the middle of a purchase.
                    /// </summary>
                    public void SetTotalStone(int iTotalStone)
                    {
                        setText(7, iTotalStone.ToString(), 0);
                    }

                    /// <summary>
                    /// Stored for panels that are created later. Each PanelTask gets the value at
                    /// creation time, so a change made after the panels exist does not reach them.
                    /// </summary>
                    public void SetImageId(int iImageId)
                    {
                        m_iImageId = iImageId;
                    }

                    protected override void initialize()
                    {
                        m_fPanelSpace = Mathf.Abs(getPartGameObject(11).transform.localPosition.y - getPartGameObject(10).transform.localPosition.y);
                    }

                    /// <summary>
                    /// These overrides give the base window its animation numbers and part indices.
                    /// The coin list uses 1 as its active animation and 2 for frame-out, where this
                    /// list uses 2 and 1.
                    /// </summary>
                    protected override int getActiveAnimationNo()
                    {
                        return 2;
                    }

                    protected override int getPanelPositioinPartIndex()
                    {
                        return 10;
                    }

                    /// <summary>
                    /// One panel per offer. For example, three items give three panels, and
                    /// createPanelTask then receives 0, 1 and 2.
                    /// </summary>
                    protected override int getNumPanel()
                    {
                        return m_Data.items.Length;
                    }

                    protected override float getPanelHeight()
                    {
                        return m_fPanelSpace;
                    }

                    protected override int getPanelAreaPartIndex()
                    {
                        return 4;
                    }

                    protected override int getScrollBarPositionPartIndex()
                    {
                        return 8;
                    }

                    protected override int getScrollBarAreaPartIndex()
                    {
                        return 5;
                    }

                    protected override int getFrameInAnimationNo()
                    {
                        return 0;
                    }

                    protected override int getFrameOutAnimationNo()
                    {
                        return 1;
                    }

                    /// <summary>
                    /// Each panel receives its own offer, the shared sale-icon template and the
                    /// image id that was current when the panel was built.
                    /// </summary>
                    protected override PanelBaseTask createPanelTask(int iPanelNo)
                    {
                        return new PanelTask(
                            m_Data.items[iPanelNo],
                            m_OriginalSaleIconTask,
                            m_iImageId
                        );
                    }

                    /// <summary>
                    /// A single offer button. The offer's is_sale flag chooses between the normal
                    /// and the sale set of animations, and the panel shows count, price, optional
                    /// remaining time, optional bonus and an item icon.
                    /// </summary>
                    protected class PanelTask : PanelBaseTask
                    {
                        /// <summary>
                        /// Animation numbers come in normal/sale pairs for push, release and loop.
                        /// The getters below pick one from each pair using is_sale.
                        /// </summary>
                        private const int c_m_iPushNo = 0;
                        private const int c_m_iReleaseNo = 1;
                        private const int c_m_iSalePushNo = 2;
                        private const int c_m_iSaleReleaseNo = 3;
                        private const int c_m_iLoopNo = 4;
                        private const int c_m_iSaleLoopNo = 5;

                        private MyPage.Network.Item.SPurchaseData m_Data;
                        private MenuPartTask m_OriginalSaleIconTask;
                        private int m_iImageId;

                        public PanelTask(MyPage.Network.Item.SPurchaseData data, MenuPartTask originalSaleIconTask, int iImageId)
                        {
                            m_Data = data;
                            m_OriginalSaleIconTask = originalSaleIconTask;
                            m_iImageId = iImageId;
                        }

                        /// <summary>
                        /// Runs the base setup first so the panel's parts exist before texts and
                        /// child icons are attached to them.
                        /// </summary>
                        protected override void initialize()
                        {
                            base.initialize();

                            playAnimation(m_Data.is_sale == false ? c_m_iLoopNo : c_m_iSaleLoopNo);

                            // Common message 0 is used as a format string with the offer's count
                            // in slot 0. The result goes to text part 2, and the price goes to
                            // part 3.
                            string szText = string.Format(
                                App.Control.GetCommonMessage(0),
                                m_Data.num
                            );
                            setText(2, szText, 0);

                            szText = m_Data.price.ToString();
                            setText(3, szText, 0);

                            // Text part 5 stays empty unless the offer is on sale and
                            // remaining_time is not -1. In other words, -1 means no countdown is
                            // shown even for a sale.
                            szText = string.Empty;
                            if( m_Data.is_sale == true )
                            {
                                if( m_Data.remaining_time != -1 )
                                {
                                    szText = Utility.GetRemainingTimeString( m_Data.remaining_time );
                                }

                                // Clones the sale-icon template into a new child part. The steps
                                // run in this order: copy on the template's layer, register as a
                                // child, Initialize, set looping, play, attach under part 6, and
                                // finally match the panel's render queue.
                                MenuPartTask originalTask = new MenuPartTask();
                                originalTask.Copy(
                                    m_OriginalSaleIconTask,
                                    m_OriginalSaleIconTask.GetGameObject().layer
                                );
                                addTask(originalTask);
                                originalTask.Initialize();
                                originalTask.SetAnimationLoop(true);
                                originalTask.PlayAnimation();
                                originalTask.SetParentGameObject( GetPartGameObject(6) );
                                setRenderQueue( originalTask.GetGameObject().GetComponent<MeshRenderer>() );
                            }
                            setText(5, szText, 0);

                            // Bonus text appears only for a positive bonus_num. For example, 3
                            // fills common message 1 with 3, while 0 leaves text part 1 empty.
                            szText = string.Empty;
                            if( m_Data.bonus_num > 0 )
                            {
                                szText = string.Format(
                                    App.Control.GetCommonMessage(1),
                                    m_Data.bonus_num
                                );
                            }
                            setText(1, szText, 0);

                            {
                                // The item icon is copied through the static MenuCommonControl
                                // instead of the enclosing menu, on the layer of part 4. It is
                                // then added as a child, initialized, placed at the origin of part
                                // 4 and set to the panel's image id.
                                GameObject iconParentGameObject = getPartGameObject(4);

                                ItemIconTask itemIconTask = new ItemIconTask();
                                MenuCommonControl.CopyItemIcon(
                                    itemIconTask,
                                    iconParentGameObject.layer
                                );
                                addTask(itemIconTask);
                                itemIconTask.Initialize();
                                itemIconTask.SetParentGameObject(iconParentGameObject, Vector3.zero);
                                itemIconTask.SetIcon(m_iImageId);

                                // Gives the icon's renderer the panel's render queue, as the sale
                                // badge does above.
                                setRenderQueue( itemIconTask.GetGameObject().GetComponent<MeshRenderer>() );
                            }
                        }

                        /// <summary>
                        /// Picks the push animation from the pair that matches the offer's sale
                        /// state. The release animation below follows the same rule.
                        /// </summary>
                        protected override int getPushAnimation()
                        {
                            return m_Data.is_sale == false ? c_m_iPushNo : c_m_iSalePushNo;
                        }

                        protected override int getReleaseAnimation()
                        {
                            return m_Data.is_sale == false ? c_m_iReleaseNo : c_m_iSaleReleaseNo;
                        }

                        /// <summary>
                        /// Part 0 acts as the panel's button.
                        /// </summary>
                        protected override int getButtonPartNo()
                        {
                            return 0;
                        }
                    }
                }

                /// <summary>
                /// One item purchase flow built on PurchaseTask. The start-up request loads the
                /// offer list, and a tap opens a confirm window. Its answer sets m_bPurchase or
                /// m_bCancel for the base task to read. The purchase request then records the
                /// result, and reflection passes it to the caller.
                /// </summary>
                private class PurchaseItemTask : PurchaseTask
                {
                    /// <summary>
                    /// Shared list window owned by OriginalMenu. This task writes the stone total
                    /// and the image id into it.
                    /// </summary>
                    private PurchaseItemListTask m_ListTask;

                    private int m_iItemId;
                    private Action<int, int> m_SuccessCallback;

                    /// <summary>
                    /// Set only by startUpSuccessCallback. confirm, createCommunication,
                    /// successWindowBody and successCallback all index into it with m_iTapPanelNo.
                    /// </summary>
                    private MyPage.Network.Item.SPurchaseList m_Data;
                    /// <summary>
                    /// Count and stone total handed to the caller by reflection. Both are filled in
                    /// by successCallback.
                    /// </summary>
                    private int m_iAddItem;
                    private int m_iResultStone;

                    /// <summary>
                    /// Outcome flags set by the window callbacks and read through isPurchase and
                    /// isCancel. confirm, startUp and reset clear both of them.
                    /// </summary>
                    private bool m_bPurchase;
                    private bool m_bCancel;
                    private int m_iTapPanelNo;

                    /// <summary>
                    /// The constructor already writes into the shared list window: it sets the
                    /// current stone total and the image id for panels that are built later.
                    /// </summary>
                    public PurchaseItemTask(PurchaseItemListTask listTask, GameObject parentGameObject, int iItemId, int iImageId, Action<int, int> successCallback)
                        :base(parentGameObject)
                    {
                        m_ListTask = listTask;
                        m_ListTask.SetTotalStone( getTemporaryData().MagicStone );
                        m_ListTask.SetImageId(iImageId);

                        m_iItemId = iItemId;
                        m_SuccessCallback = successCallback;
                    }

                    /// <summary>
                    /// Adds the shared list window as a child, so it runs under this purchase task,
                    /// and clears the outcome flags.
                    /// </summary>
                    protected override void startUp()
                    {
                        addTask(m_ListTask);

                        m_bPurchase = false;
                        m_bCancel = false;
                    }

                    protected override void reset()
                    {
                        m_bPurchase = false;
                        m_bCancel = false;
                    }

                    /// <summary>
                    /// Passes the added item count and the stone total from the response. A null
                    /// callback is skipped.
                    /// </summary>
                    protected override void reflection()
                    {
                        if( m_SuccessCallback != null )
                        {
                            m_SuccessCallback( m_iAddItem, m_iResultStone );
                        }
                    }

                    protected override bool isShowSCTButton()
                    {
                        return false;
                    }

                    protected override ProductListWindowBaseTask getProductListWindow()
                    {
                        return m_ListTask;
                    }

                    /// <summary>
                    /// Remembers the tapped offer and opens a yes/no window. Message 175 is filled
                    /// with the price, the item name and the current stone count. The name gets an
                    /// "x" and the count only when the count is above 1: for example, 1 shows the
                    /// name alone and 5 shows the name followed by x5.
                    /// </summary>
                    protected override void confirm(int iTapPanelNo)
                    {
                        m_bPurchase = false;
                        m_bCancel = false;
                        m_iTapPanelNo = iTapPanelNo;

                        string szTitle = getMessage(174);
                        string szBody = string.Format(
                            getMessage(175),
                            m_Data.items[m_iTapPanelNo].price,
                            getDBMessage(9, m_iItemId) + ((m_Data.items[m_iTapPanelNo].num <= 1) ? string.Empty : "x" + m_Data.items[m_iTapPanelNo].num.ToString()),
                            getTemporaryData().MagicStone
                        );
                        App.MenuCommonControl.OpenSelectWindow(szTitle, szBody, confirmEnd);
                    }

                    protected override bool isPurchase()
                    {
                        return m_bPurchase;
                    }

                    protected override bool isCancel()
                    {
                        return m_bCancel;
                    }

                    /// <summary>
                    /// Requests this item's offer list. The response arrives in
                    /// startUpSuccessCallback.
                    /// </summary>
                    protected override App.Network.Obj createStartUpCommunication()
                    {
                        return new StartUpCommunication(
                            m_iItemId,
                            startUpSuccessCallback
                        );
                    }

                    /// <summary>
                    /// Sends the item id together with the list_id of the offer at the tapped
                    /// index.
                    /// </summary>
                    protected override App.Network.Obj createCommunication()
                    {
                        return new Communication(
                            m_iItemId,
                            m_Data.items[m_iTapPanelNo].list_id,
                            successCallback
                        );
                    }

                    protected override string successWindowTitle()
                    {
                        return getMessage(174);
                    }

                    /// <summary>
                    /// Message 176 is filled with the item name and the tapped offer's count.
                    /// </summary>
                    protected override string successWindowBody()
                    {
                        return string.Format(
                            getMessage(176),
                            getDBMessage(9, m_iItemId),
                            m_Data.items[m_iTapPanelNo].num
                        );
                    }

                    /// <summary>
                    /// Plays sound effect 105 before the base success handling runs.
                    /// </summary>
                    protected override void successStart()
                    {
                        playSE(105, 1f, null);

                        base.successStart();
                    }

                    /// <summary>
                    /// Offer-list request whose success hands the typed response straight to the
                    /// callback.
                    /// </summary>
                    private class StartUpCommunication : MyPage.Network.Item.ReqGetPurchaseList
                    {
                        private Action<MyPage.Network.Item.SPurchaseList> m_SuccessCallback;

                        public StartUpCommunication(int iItemId, Action<MyPage.Network.Item.SPurchaseList> successCallback)
                            :base(iItemId)
                        {
                            m_SuccessCallback = successCallback;
                        }

                        protected override void successFunc()
                        {
                            m_SuccessCallback( GetResponseData<MyPage.Network.Item.SPurchaseList>() );
                        }
                    }

                    /// <summary>
                    /// Purchase request with a small state machine for one specific server
                    /// response.
                    /// </summary>
                    private class Communication : MyPage.Network.Item.ReqPurchaseItem
                    {
                        private Action<MyPage.Network.Item.SItemPurchase> m_SuccessCallback;

                        /// <summary>
                        /// Moves from INIT to WAIT when the notice window opens, and to END when
                        /// closeWindow runs.
                        /// </summary>
                        private enum EErrorStep
                        {
                            INIT,
                            WAIT,
                            END,
                        }
                        private EErrorStep m_ErrorStep;

                        public Communication(int iItemId, int iGoodsId, Action<MyPage.Network.Item.SItemPurchase> successCallback)
                            :base(iItemId, iGoodsId)
                        {
                            m_SuccessCallback = successCallback;
                            m_ErrorStep = EErrorStep.INIT;
                        }

                        protected override void success()
                        {
                            m_SuccessCallback( GetResponseData<MyPage.Network.Item.SItemPurchase>() );
                        }

                        /// <summary>
                        /// Handles only APP_RET_IS_END. The first time it opens a notice, moves to
                        /// WAIT and returns true, and while waiting it keeps returning true. After
                        /// the window closes (END) it clears the three window and retry flags and
                        /// returns false. Any other response id returns false with the flags
                        /// untouched.
                        /// </summary>
                        protected override bool error(ref bool bOpenWindow, ref bool bOpenSelectWindow, ref bool bRetry, int iResponseId)
                        {
                            var Id = (MyPage.Network.ObjBase.EResId)iResponseId;
                            if( Id == MyPage.Network.ObjBase.EResId.APP_RET_IS_END )
                            {
                                switch( m_ErrorStep )
                                {
                                case EErrorStep.INIT:
                                    string szTitle = App.Control.GetMessage(177);
                                    string szBody = App.Control.GetMessage(178);
                                    openWindow(szTitle, szBody, closeWindow);

                                    m_ErrorStep = EErrorStep.WAIT;
                                    return true;

                                case EErrorStep.END:
                                    bOpenWindow = false;
                                    bOpenSelectWindow = false;
                                    bRetry = false;
                                    break;

                                default:
                                    return true;
                                }
                            }

                            return false;
                        }

                        /// <summary>
                        /// Called when the notice window closes. The next call to error then takes
                        /// the END branch.
                        /// </summary>
                        private void closeWindow()
                        {
                            m_ErrorStep = EErrorStep.END;
                        }
                    }

                    /// <summary>
                    /// Stores the offers for later indexing and passes them to the list window,
                    /// which shows item_num and determines the panel count.
                    /// </summary>
                    private void startUpSuccessCallback(MyPage.Network.Item.SPurchaseList data)
                    {
                        m_Data = data;
                        m_ListTask.SetData(data);
                    }

                    /// <summary>
                    /// The added count is taken from the tapped offer, not from the response. Only
                    /// the stone total comes from the server.
                    /// </summary>
                    private void successCallback(MyPage.Network.Item.SItemPurchase data)
                    {
                        m_iAddItem = m_Data.items[m_iTapPanelNo].num;
                        m_iResultStone = data.stone_num;
                    }

                    /// <summary>
                    /// If the player says yes with enough stones, the purchase goes ahead; if the
                    /// player says yes but is short, a second window offers to buy stones; if the
                    /// player says no, the flow is cancelled. For example, 50 stones against a
                    /// price of 80 opens the shortage window.
                    /// </summary>
                    private void confirmEnd(bool bSelect)
                    {
                        if( bSelect == true )
                        {
                            if( getTemporaryData().MagicStone < m_Data.items[m_iTapPanelNo].price )
                            {
                                string szTitle = App.Control.GetCommonMessage(8);
                                string szBody = App.Control.GetCommonMessage(9);
                                App.MenuCommonControl.OpenSelectWindow(szTitle, szBody, closeBuyConfirmWindow);
                            }
                            else
                            {
                                m_bPurchase = true;
                            }
                        }
                        else
                        {
                            m_bCancel = true;
                        }
                    }

                    /// <summary>
                    /// If the player accepts the shortage window, a stone purchase runs as a child
                    /// task; if the player declines, the item purchase is cancelled.
                    /// </summary>
                    private void closeBuyConfirmWindow(bool bSelect)
                    {
                        if( bSelect == true )
                        {
                            addTask( new MagicStoneTask(updateMagicStone, buyMagicStone) );
                        }
                        else
                        {
                            m_bCancel = true;
                        }
                    }

                    /// <summary>
                    /// End callback of MagicStoneTask. It sets cancel, so the pending item purchase
                    /// is not carried out after the stone purchase ends.
                    /// </summary>
                    private void buyMagicStone()
                    {
                        m_bCancel = true;
                    }

                    /// <summary>
                    /// Keeps the three views of the stone count the same: the temporary data, the
                    /// global display through Control, and text part 7 of the list window.
                    /// </summary>
                    private void updateMagicStone(int iNum)
                    {
                        getTemporaryData().MagicStone = iNum;
                        Control.UpdateMagicStone();
                        m_ListTask.SetTotalStone(iNum);
                    }
                }

                /// <summary>
                /// Scrolling window of coin offers, built like the item list. It has no image id,
                /// and it shows both the coin and the stone totals.
                /// </summary>
                private class PurchaseCoinListTask : ProductListWindowBaseTask
                {
                    private MenuPartTask m_OriginalSaleIconTask;
                    private MyPage.Network.User.SGaroPurchaseList m_Data;
                    private float m_fPanelSpace;

                    public PurchaseCoinListTask(MenuPartTask originalSaleIconTask)
                    {
                        m_OriginalSaleIconTask = originalSaleIconTask;
                    }

                    /// <summary>
                    /// Stores the offer list without writing any text. The owner writes the totals
                    /// with the other overload.
                    /// </summary>
                    public void SetData(MyPage.Network.User.SGaroPurchaseList data)
                    {
                        m_Data = data;
                    }

                    /// <summary>
                    /// Writes the coin total to text part 6 and the stone total to text part 7.
                    /// </summary>
                    public void SetData(int iTotalCoin, int iTotalStone)
                    {
                        setText(6, iTotalCoin.ToString(), 0);
                        setText(7, iTotalStone.ToString(), 0);
                    }

                    public void SetTotalStone(int iTotalStone)
                    {
                        setText(7, iTotalStone.ToString(), 0);
                    }

                    /// <summary>
                    /// Panel height is the vertical distance between parts 11 and 10, the same as
                    /// in the item list.
                    /// </summary>
                    protected override void initialize()
                    {
                        m_fPanelSpace = Mathf.Abs(getPartGameObject(11).transform.localPosition.y - getPartGameObject(10).transform.localPosition.y);
                    }

                    protected override int getActiveAnimationNo()
                    {
                        return 1;
                    }

                    protected override int getPanelPositioinPartIndex()
                    {
                        return 10;
                    }

                    /// <summary>
                    /// One panel per entry in garo_purchase_list.
                    /// </summary>
                    protected override int getNumPanel()
                    {
                        return m_Data.garo_purchase_list.Length;
                    }

                    protected override float getPanelHeight()
                    {
                        return m_fPanelSpace;
                    }

                    protected override int getPanelAreaPartIndex()
                    {
                        return 4;
                    }

                    protected override int getScrollBarPositionPartIndex()
                    {
                        return 8;
                    }

                    protected override int getScrollBarAreaPartIndex()
                    {
                        return 5;
                    }

                    protected override int getFrameInAnimationNo()
                    {
                        return 0;
                    }

                    protected override int getFrameOutAnimationNo()
                    {
                        return 2;
                    }

                    protected override PanelBaseTask createPanelTask(int iPanelNo)
                    {
                        return new PanelTask(
                            m_Data.garo_purchase_list[iPanelNo],
                            m_OriginalSaleIconTask
                        );
                    }
                    /// <summary>
                    /// A single coin offer button. It follows the item panel's steps, but formats
                    /// the count with message 184 and adds no item icon.
                    /// </summary>
                    protected class PanelTask : PanelBaseTask
                    {
                        private const int c_m_iPushNo = 0;
                        private const int c_m_iReleaseNo = 1;
                        private const int c_m_iSalePushNo = 2;
                        private const int c_m_iSaleReleaseNo = 3;
                        private const int c_m_iLoopNo = 4;
                        private const int c_m_iSaleLoopNo = 5;

                        private MyPage.Network.User.SGaroPurchaseData m_Data;
                        private MenuPartTask m_OriginalSaleIconTask;

                        public PanelTask(MyPage.Network.User.SGaroPurchaseData data, MenuPartTask originalSaleIconTask)
                        {
                            m_Data = data;
                            m_OriginalSaleIconTask = originalSaleIconTask;
                        }

                        /// <summary>
                        /// Base setup runs first, then the loop animation is chosen from is_sale.
                        /// </summary>
                        protected override void initialize()
                        {
                            base.initialize();

                            playAnimation(m_Data.is_sale == false ? c_m_iLoopNo : c_m_iSaleLoopNo);

                            string szText = string.Format(
                                getMessage(184),
                                m_Data.num
                            );
                            setText(2, szText, 0);

                            szText = m_Data.price.ToString();
                            setText(3, szText, 0);

                            // Text part 5 is empty unless the offer is on sale and remaining_time
                            // is not -1. A sale also clones the sale badge under part 6.
                            szText = string.Empty;
                            if( m_Data.is_sale == true )
                            {
                                if( m_Data.remaining_time != -1 )
                                {
                                    szText = Utility.GetRemainingTimeString( m_Data.remaining_time );
                                }

                                MenuPartTask originalTask = new MenuPartTask();
                                originalTask.Copy(
                                    m_OriginalSaleIconTask,
                                    m_OriginalSaleIconTask.GetGameObject().layer
                                );
                                addTask(originalTask);
                                originalTask.Initialize();
                                originalTask.SetAnimationLoop(true);
                                originalTask.PlayAnimation();
                                originalTask.SetParentGameObject( GetPartGameObject(6) );
                                setRenderQueue( originalTask.GetGameObject().GetComponent<MeshRenderer>() );
                            }
                            setText(5, szText, 0);

                            // Bonus text is filled only when bonus_num is positive; otherwise text
                            // part 1 is cleared.
                            szText = string.Empty;
                            if( m_Data.bonus_num > 0 )
                            {
                                szText = string.Format(
                                    App.Control.GetCommonMessage(1),
                                    m_Data.bonus_num
                                );
                            }
                            setText(1, szText, 0);
                        }

                        protected override int getPushAnimation()
                        {
                            return m_Data.is_sale == false ? c_m_iPushNo : c_m_iSalePushNo;
                        }

                        protected override int getReleaseAnimation()
                        {
                            return m_Data.is_sale == false ? c_m_iReleaseNo : c_m_iSaleReleaseNo;
                        }

                        protected override int getButtonPartNo()
                        {
                            return 0;
                        }
                    }
                }

                /// <summary>
                /// Coin purchase flow with the same steps as PurchaseItemTask. The list totals are
                /// written when the offer list arrives, not in the constructor, and the result
                /// reported to the caller comes entirely from the response.
                /// </summary>
                private class PurchaseCoinTask : PurchaseTask
                {
                    private PurchaseCoinListTask m_ListTask;
                    private Action<int, int> m_SuccessCallback;

                    /// <summary>
                    /// Filled by startUpSuccessCallback. The tapped index reads into
                    /// garo_purchase_list.
                    /// </summary>
                    private MyPage.Network.User.SGaroPurchaseList m_Data;
                    /// <summary>
                    /// Purchase response. reflection reads its garo and stone_num.
                    /// </summary>
                    private MyPage.Network.User.SGaroPurchase m_ResultData;

                    private bool m_bPurchase;
                    private bool m_bCancel;
                    private int m_iTapPanelNo;

                    public PurchaseCoinTask(PurchaseCoinListTask listTask, GameObject parentGameObject, Action<int, int> successCallback)
                        :base(parentGameObject)
                    {
                        m_ListTask = listTask;
                        m_SuccessCallback = successCallback;
                    }

                    /// <summary>
                    /// Adds the shared coin list window as a child and clears the outcome flags.
                    /// </summary>
                    protected override void startUp()
                    {
                        addTask(m_ListTask);

                        m_bPurchase = false;
                        m_bCancel = false;
                    }

                    protected override void reset()
                    {
                        m_bPurchase = false;
                        m_bCancel = false;
                    }


                    /// <summary>
                    /// Reports the coin and stone totals taken from the purchase response. A null
                    /// callback is skipped.
                    /// </summary>
                    protected override void reflection()
                    {
                        if( m_SuccessCallback != null )
                        {
                            m_SuccessCallback( m_ResultData.garo, m_ResultData.stone_num );
                        }
                    }

                    protected override bool isShowSCTButton()
                    {
                        return false;
                    }

                    protected override ProductListWindowBaseTask getProductListWindow()
                    {
                        return m_ListTask;
                    }

                    /// <summary>
                    /// Remembers the tapped offer and opens a yes/no window with message 180,
                    /// filled with the price, the coin count and the current stone count.
                    /// </summary>
                    protected override void confirm(int iTapPanelNo)
                    {
                        m_bPurchase = false;
                        m_bCancel = false;
                        m_iTapPanelNo = iTapPanelNo;

                        string szTitle = getMessage(179);
                        string szBody = string.Format(
                            getMessage(180),
                            m_Data.garo_purchase_list[m_iTapPanelNo].price,
                            m_Data.garo_purchase_list[m_iTapPanelNo].num,
                            getTemporaryData().MagicStone
                        );
                        App.MenuCommonControl.OpenSelectWindow(szTitle, szBody, confirmEnd);
                    }

                    protected override bool isPurchase()
                    {
                        return m_bPurchase;
                    }

                    protected override bool isCancel()
                    {
                        return m_bCancel;
                    }

                    /// <summary>
                    /// Requests the coin offer list, which needs no id. The response goes to
                    /// startUpSuccessCallback.
                    /// </summary>
                    protected override App.Network.Obj createStartUpCommunication()
                    {
                        return new StartUpCommunication(
                            startUpSuccessCallback
                        );
                    }

                    /// <summary>
                    /// Sends the id of the tapped coin offer.
                    /// </summary>
                    protected override App.Network.Obj createCommunication()
                    {
                        return new Communication(
                            m_Data.garo_purchase_list[m_iTapPanelNo].id,
                            successCallback
                        );
                    }

                    protected override string successWindowTitle()
                    {
                        return getMessage(179);
                    }

                    /// <summary>
                    /// Message 181 is filled with the tapped offer's coin count.
                    /// </summary>
                    protected override string successWindowBody()
                    {
                        return string.Format(
                            getMessage(181),
                            m_Data.garo_purchase_list[m_iTapPanelNo].num
                        );
                    }

                    /// <summary>
                    /// Plays sound effect 105 before the base success handling, as the item flow
                    /// does.
                    /// </summary>
                    protected override void successStart()
                    {
                        playSE(105, 1f, null);

                        base.successStart();
                    }

                    /// <summary>
                    /// Coin offer-list request that forwards its typed response to the callback.
                    /// </summary>
                    private class StartUpCommunication : MyPage.Network.User.ReqGetGaroPurchaseList
                    {
                        private Action<MyPage.Network.User.SGaroPurchaseList> m_SuccessCallback;

                        public StartUpCommunication(Action<MyPage.Network.User.SGaroPurchaseList> successCallback)
                            : base()
                        {
                            m_SuccessCallback = successCallback;
                        }

                        protected override void successFunc()
                        {
                            m_SuccessCallback( GetResponseData<MyPage.Network.User.SGaroPurchaseList>() );
                        }
                    }

                    /// <summary>
                    /// Coin purchase request using the same INIT/WAIT/END handling as the item
                    /// version.
                    /// </summary>
                    private class Communication : MyPage.Network.User.ReqPurchaseGaro
                    {
                        private Action<MyPage.Network.User.SGaroPurchase> m_SuccessCallback;

                        private enum EErrorStep
                        {
                            INIT,
                            WAIT,
                            END,
                        }
                        private EErrorStep m_ErrorStep;

                        public Communication(int iId, Action<MyPage.Network.User.SGaroPurchase> successCallback)
                            :base(iId)
                        {
                            m_SuccessCallback = successCallback;
                            m_ErrorStep = EErrorStep.INIT;
                        }

                        protected override void success()
                        {
                            m_SuccessCallback( GetResponseData<MyPage.Network.User.SGaroPurchase>() );
                        }

                        /// <summary>
                        /// Same as the item error handler, but its notice uses messages 182 and
                        /// 183. Only APP_RET_IS_END is intercepted; other ids return false.
                        /// </summary>
                        protected override bool error(ref bool bOpenWindow, ref bool bOpenSelectWindow, ref bool bRetry, int iResponseId)
                        {
                            var Id = (MyPage.Network.ObjBase.EResId)iResponseId;
                            if( Id == MyPage.Network.ObjBase.EResId.APP_RET_IS_END )
                            {
                                switch( m_ErrorStep )
                                {
                                case EErrorStep.INIT:
                                    string szTitle = App.Control.GetMessage(182);
                                    string szBody = App.Control.GetMessage(183);
                                    openWindow(szTitle, szBody, closeWindow);

                                    m_ErrorStep = EErrorStep.WAIT;
                                    return true;

                                case EErrorStep.END:
                                    bOpenWindow = false;
                                    bOpenSelectWindow = false;
                                    bRetry = false;
                                    break;

                                default:
                                    return true;
                                }
                            }

                            return false;
                        }

                        /// <summary>
                        /// Moves to END, so the next error call clears the flags and returns false.
                        /// </summary>
                        private void closeWindow()
                        {
                            m_ErrorStep = EErrorStep.END;
                        }
                    }

                    /// <summary>
                    /// Stores the offers and then writes the current coin and stone totals into the
                    /// list window, since this flow's constructor does not set them.
                    /// </summary>
                    private void startUpSuccessCallback(MyPage.Network.User.SGaroPurchaseList data)
                    {
                        m_Data = data;
                        m_ListTask.SetData(data);
                        m_ListTask.SetData( getTemporaryData().Coin, getTemporaryData().MagicStone );
                    }

                    /// <summary>
                    /// Keeps the whole response for reflection.
                    /// </summary>
                    private void successCallback(MyPage.Network.User.SGaroPurchase data)
                    {
                        m_ResultData = data;
                    }

                    /// <summary>
                    /// Same decision as the item flow, but compared against the tapped coin offer's
                    /// price: yes with enough stones means purchase, yes while short opens the
                    /// shortage window, and no means cancel.
                    /// </summary>
                    private void confirmEnd(bool bSelect)
                    {
                        if( bSelect == true )
                        {
                            if( getTemporaryData().MagicStone < m_Data.garo_purchase_list[m_iTapPanelNo].price )
                            {
                                string szTitle = App.Control.GetCommonMessage(8);
                                string szBody = App.Control.GetCommonMessage(9);
                                App.MenuCommonControl.OpenSelectWindow(szTitle, szBody, closeBuyConfirmWindow);
                            }
                            else
                            {
                                m_bPurchase = true;
                            }
                        }
                        else
                        {
                            m_bCancel = true;
                        }
                    }

                    /// <summary>
                    /// Accepting runs a stone purchase as a child task; declining cancels the coin
                    /// purchase.
                    /// </summary>
                    private void closeBuyConfirmWindow(bool bSelect)
                    {
                        if( bSelect == true )
                        {
                            addTask( new MagicStoneTask(updateMagicStone, buyMagicStone) );
                        }
                        else
                        {
                            m_bCancel = true;
                        }
                    }

                    /// <summary>
                    /// Once the stone purchase ends, the coin purchase is cancelled rather than
                    /// resumed.
                    /// </summary>
                    private void buyMagicStone()
                    {
                        m_bCancel = true;
                    }

                    /// <summary>
                    /// Updates the temporary data, the global stone display and text part 7 of the
                    /// coin list.
                    /// </summary>
                    private void updateMagicStone(int iNum)
                    {
                        getTemporaryData().MagicStone = iNum;
                        Control.UpdateMagicStone();
                        m_ListTask.SetTotalStone(iNum);
                    }
                }
            }

            /// <summary>
            /// Shows a web page over a faded screen with buttons disabled. Link messages from the
            /// page choose an action. When the page's task ends, exec runs that action, waits for
            /// it if it opens another task, and then end() restores the fade and the buttons.
            /// </summary>
            private class WebViewTask : Task
            {
                /// <summary>
                /// WAIT covers the page being open; ACTION_WAIT covers a follow-up task such as a
                /// shop. IsEnd reports true only in END.
                /// </summary>
                private enum EStep
                {
                    WAIT,
                    ACTION_WAIT,
                    END,
                }

                /// <summary>
                /// Action chosen by messageCallback. NONE, the default, simply ends once the page
                /// closes.
                /// </summary>
                private enum EAction
                {
                    NONE,
                    COIN,
                    EXP,
                    MAGIC_STONE,
                    ITEM,
                    GACHA,
                    EVENT_QUEST,
                    CHALLENGE_BATTLE,
                }

                private string m_Uri;
                private Task m_Task;

                /// <summary>
                /// m_iItemId comes from an itemShop link. m_ItemData is the matching entry in the
                /// player's item list, kept so that updateItem knows which item to add.
                /// </summary>
                private MyPage.Network.SItemData m_ItemData;
                private int m_iItemId;
                private EStep m_Step;
                private EAction m_Action;

                public WebViewTask(string uri)
                {
                    m_Uri = uri;
                }

                public override bool IsEnd()
                {
                    return ( m_Step == EStep.END );
                }

                /// <summary>
                /// Sets up the fade, fades to black over 0.2 seconds, opens the page with
                /// messageCallback and disables buttons. The step and action are then reset so that
                /// only messages received after this point can change the action.
                /// </summary>
                protected override void initialize()
                {
                    App.Control.SetFadeData(
                        SpriteStudio.Define.TopLayer,
                        -2.0f * SpriteStudio.Define.ObjectSpace,
                        0.6f,
                        false
                    );
                    App.Control.FadeOut(
                        Color.black,
                        0.2f
                    );

                    m_Task = addTask<Task>( App.MenuCommonControl.CreateWebViewTask(
                        m_Uri,
                        messageCallback
                    ) );

                    Control.DisableButton();

                    m_Step = EStep.WAIT;
                    m_Action = EAction.NONE;
                }

                /// <summary>
                /// In WAIT it polls the page task until it ends. It then runs the chosen action
                /// exactly once, either moving to ACTION_WAIT or calling end(). In ACTION_WAIT it
                /// polls the new task and calls end() when that task is finished.
                /// </summary>
                protected override void exec()
                {
                    switch( m_Step )
                    {
                    case EStep.WAIT:
                        if( m_Task.IsEnd() == false )
                        {
                            break;
                        }

                        switch( m_Action )
                        {
                        // The shop tasks returned by Control are kept in m_Task only for polling.
                        // They are not added as children here.
                        case EAction.COIN:
                            m_Task = Control.OpenCoinPurchase();
                            m_Step = EStep.ACTION_WAIT;
                            break;

                        case EAction.EXP:
                            m_Task = Control.OpenExpPurchase();
                            m_Step = EStep.ACTION_WAIT;
                            break;

                        case EAction.MAGIC_STONE:
                            m_Task = Control.OpenMagicStonePurchase();
                            m_Step = EStep.ACTION_WAIT;
                            break;

                        // Finds the first entry in the player's item list whose item_id matches
                        // the linked id. If none matches, the web view ends without opening a
                        // shop.
                        case EAction.ITEM:
                            {
                                var mypageData = getTemporaryData().GetMyPageData();
                                MyPage.Network.SItemData? itemData = null;
                                int iNumItem = mypageData.item_list.Length;
                                for(int i = 0; i < iNumItem; ++i)
                                {
                                    if(mypageData.item_list[i].item_id == m_iItemId)
                                    {
                                        itemData = mypageData.item_list[i];
                                        break;
                                    }
                                }

                                if(itemData == null)
                                {
                                    end();
                                    break;
                                }

                                m_ItemData = (MyPage.Network.SItemData)itemData;
                                // The item purchase is added as a child task with the item's id
                                // and pic_id. updateItem applies the result.
                                m_Task = addTask<Task>( MenuCommonControl.CreatePurchaseItemTask(
                                        m_ItemData.item_id,
                                        m_ItemData.pic_id,
                                        updateItem
                                    ) );
                                m_Step = EStep.ACTION_WAIT;
                            }
                            break;

                        // end() runs before the menu change, so the fade-in and the re-enabled
                        // buttons come first. The gacha id has already been stored by
                        // messageCallback.
                        case EAction.GACHA:
                            end();
                            Control.ChangeMenu(EMenu.GACHA);
                            break;

                        case EAction.EVENT_QUEST:
                            end();
                            Control.ChangeMenu(EMenu.EVENT_QUEST);
                            break;

                        case EAction.CHALLENGE_BATTLE:
                            end();
                            Control.ChangeMenu(EMenu.CHALLENGE_BATTLE);
                            break;

                        // NONE, or any action without a case, just closes the web view.
                        default:
                            end();
                            break;
                        }
                        break;

                    // Waits for the follow-up task, whether it is a shop or an item purchase,
                    // before closing the web view.
                    case EStep.ACTION_WAIT:
                        if( m_Task.IsEnd() == false )
                        {
                            break;
                        }

                        end();
                        break;
                    }
                }

                /// <summary>
                /// Reads the key between the leading character and the next '/'. For
                /// "/itemShop/12", the scan starts at index 1 and finds '/' at 9, so the key is
                /// Substring(1, 8) = "itemShop" and the argument is Substring(10) = "12". Known
                /// keys set bClose and the action and return true; unknown keys return false.
                /// </summary>
                private bool messageCallback(ref bool bClose, WebMediatorMessage message)
                {
                    int i = 0;

                    for (int I = 1; I < message.path.Length; I++)
                        {
                            if (message.path[I] == '/')
                            {
                                i = I; break;
                            }
                        }

                        // A path with no second '/' leaves i at 0 and is treated as an unknown
                        // key.
                        if (i == 0)
                        {
                            return false;
                        }
                        string key = message.path.Substring(1, i - 1);
                        switch (key)
                        {

                        case "garoShop":
                            bClose = true;
                            m_Action = EAction.COIN;
                            break;
                        case "expShop":
                            bClose = true;
                            m_Action = EAction.EXP;
                            break;
                        case "stoneShop":
                            bClose = true;
                            m_Action = EAction.MAGIC_STONE;
                            break;
                        case "itemShop":
                            bClose = true;
                            // For itemShop, the text after the second '/' must be an integer for
                            // int.Parse. It becomes the id that exec looks up in the player's item
                            // list.
                            m_iItemId = int.Parse(message.path.Substring(i + 1));
                            m_Action = EAction.ITEM;
                            break;
                        case "gacha":
                            // Stores the gacha id in temporary data before the menu change.
                            getTemporaryData().OpenGachaId = int.Parse(message.path.Substring(i + 1));
                            bClose = true;
                            m_Action = EAction.GACHA;
                            break;
                        case "eventQuest":
                            bClose = true;
                            m_Action = EAction.EVENT_QUEST;
                            break;
                        case "challengeBattle":
                            bClose = true;
                            m_Action = EAction.CHALLENGE_BATTLE;
                            break;

                        default:
                            return false;
                    }

                    return true;
                }

                /// <summary>
                /// Adds the purchased count to the stored item and replaces the stone total with
                /// the server's value, then refreshes the global stone display.
                /// </summary>
                private void updateItem(int iNumItem, int iNumStone)
                {
                    getTemporaryData().AddItem( m_ItemData.item_id, iNumItem );
                    getTemporaryData().MagicStone = iNumStone;
                    Control.UpdateMagicStone();
                }

                /// <summary>
                /// Reverses initialize: it re-enables buttons and fades back in from black over 0.2
                /// seconds. Setting END makes IsEnd true.
                /// </summary>
                private void end()
                {
                    Control.EnableButton();

                    App.Control.FadeIn(
                        Color.black,
                        0.2f
                    );

                    m_Step = EStep.END;
                }
            }
        }
    }
}
