/*
 * Builds a scrollable list of item panels from the my-page data, one panel per entry in item_list,
 * and lets the user tap a panel to start a purchase. MenuItemList only registers a FrameTask and
 * requests DB message sets 9 and 10, which the panels later read for their texts. FrameTask
 * measures the layout in initialize, then creates the panels, the scroll range and the scroll bar
 * size in startUp. Each exec moves the scroll bar with the list and polls panels for taps. A tap
 * hands control to a purchase task, with buttons disabled until it ends, and the purchase callback
 * updates the tapped panel's count and the stored magic stone total.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using App.MyPage.Network;
using SpriteStudio;

namespace App.MyPage
{
    public class MenuItemList : MenuBaseObj
    {
        // タスク
        private FrameTask m_FrameTask = null;

        //--------------------------------------------
        // パブリック関数
        //--------------------------------------------

        public MenuItemList()
        {
        }
        
        protected override string getObjName()
        {
            return( "MenuItemList" );
        }
        
        protected override void initialize()
        {
            // The task is kept in a field so cleanUp can tell it to remove the panels it created.
            m_FrameTask = addMenuTask<FrameTask>( new FrameTask() );
        }

        protected override bool isReady()
        {
            // Returns exactly what isLoadingDBMessage() returns; the two branches together are
            // equivalent to returning that call.
            if( isLoadingDBMessage() == true ) return( true );
            return( false );
        }

        protected override void getReady()
        {
            // These sets are the ones PanelTask.initialize reads through getDBMessage(9, item_id)
            // and getDBMessage(10, item_id) for each panel's texts.
            loadDBMessage( 9 );
            loadDBMessage( 10 );
        }
        
        protected override void cleanUp()
        {
            // m_PanelList is created in FrameTask.initialize, so this relies on that having run
            // first.
            m_FrameTask.CleanUp();
        }

        //----------------------------------------
        // フレームタスク
        //----------------------------------------
        private class FrameTask : MenuBaseObj.MenuTask
        {
            // ステップ
            private enum EStep
            {
                /// <summary>
                /// ACTIVE scrolls the list and polls for taps; TASK_WAIT idles until the purchase
                /// task ends.
                /// </summary>
                ACTIVE = 0,
                TASK_WAIT,
            };
            
            private ScrollArea m_ScrollArea;
            /// <summary>
            /// Only the y component is used: it is the vertical step between consecutive panels.
            /// </summary>
            private Vector3 m_vAddPanelPos;
            /// <summary>
            /// Height of the visible list region, compared against the total panel height to decide
            /// whether scrolling is needed.
            /// </summary>
            private float m_fPanelDrawHeight;
            // パネル
            private List<PanelTask> m_PanelList;
            private Vector3[] m_avBounds;
            private float m_fTextPosition;
            private MenuBaseTask.MenuPartTask m_ScrollBarTask;
            /// <summary>
            /// m_fBottom is the largest scroll offset of the list; m_fScrollBottom is how far the
            /// scroll bar can travel on its track.
            /// </summary>
            private float m_fBottom, m_fScrollBottom;
            /// <summary>
            /// Panel whose purchase is in progress; updateData applies the purchase result to it.
            /// </summary>
            private PanelTask m_Panel;
            private Task m_Task;
            private EStep m_Step;

            public void CleanUp()
            {
                // リストアイテム削除
                foreach( PanelTask panel in m_PanelList )
                {
                    // Clearing the list afterwards keeps exec, enableButton and disableButton from
                    // touching panels that were removed.
                    removeTask( panel );
                }
                m_PanelList.Clear();
            }

            protected override void initialize()
            {
                // アニメーション指定
                getContentTask( 1 ).PlayAnimation( 0 );
                MenuBaseTask.MenuPartTask contentPageTopTask = getContentTask( 0 );
                // リスト領域取得
                // リストに表示位置はパツでステンシルで隠す
                GameObject listParent = contentPageTopTask.GetPartGameObject( 3 );
                // 足(追加)
                GameObject addParent = contentPageTopTask.GetPartGameObject( 4 );
                // 追加分ずれる値
                m_vAddPanelPos = addParent.transform.localPosition - listParent.transform.localPosition;
                Vector3[] worldBounds = contentPageTopTask.GetBounds( 5 );
                // パネルのリスト表示領域
                MenuBaseTask.MenuPartTask listPanelTask = getContentTask( 3 );
                // The animation is played and forced to update before GetBounds, so the bounds are
                // measured after that animation is applied.
                listPanelTask.PlayAnimation( 2 );
                listPanelTask.ForceUpdate();
                Vector2[] listPanelbounds = listPanelTask.GetBounds();
                // Half the height of the panel template's bounds, i.e. the distance from a panel's
                // centre to its edge.
                float loca = Mathf.Abs(listPanelbounds[3].y - listPanelbounds[0].y) * 0.5f;
                float worl = worldBounds[3].y - worldBounds[0].y;
                // The height of the area's bounds plus the gap between bounds[0].y and the first
                // panel's edge (list parent y plus half a panel height).
                m_fPanelDrawHeight = worl + (worldBounds[0].y - (listParent.transform.localPosition.y + loca));
                // スクロールエリア
                m_ScrollArea = new ScrollArea( listParent );
                // Touch input only scrolls the list when it falls within the same area bounds used
                // for the height above.
                m_ScrollArea.SetTouchArea( worldBounds );
                // パネル用ボタン
                m_avBounds = contentPageTopTask.GetWorldBounds( 5 );
                // m_avBounds, taken from part 5 just before, becomes every panel button's outer
                // hit area, so only panels inside the visible region respond.
                m_PanelList = new List<PanelTask>();

                // The template's layer picks the matching text Z depth; any layer other than Near,
                // Mid or Far falls back to the Top value.
                int iLayer = listPanelTask.GetGameObject().layer;
                if( iLayer == SpriteStudio.Define.NearLayer )
                {
                    m_fTextPosition = SpriteStudio.Define.NearTextLayerPositionZ;
                }
                else if( iLayer == SpriteStudio.Define.MidLayer )
                {
                    m_fTextPosition = SpriteStudio.Define.MidTextLayerPositionZ;
                }
                else if( iLayer == SpriteStudio.Define.FarLayer )
                {
                    m_fTextPosition = SpriteStudio.Define.FarTextLayerPositionZ;
                }
                else
                {
                    m_fTextPosition = SpriteStudio.Define.TopTextLayerPositionZ;
                }
                // Subtracting the scroll area's world z and the object spacing turns the depth
                // into a local z under the scroll area, where addPanel uses it.
                m_fTextPosition -= m_ScrollArea.GetGameObject().transform.position.z + SpriteStudio.Define.ObjectSpace;
                // スクロールバー
                m_ScrollBarTask = getContentTask( 4 );
                // The bar is reparented under part 8 of content task 5, whose part 5 world bounds
                // give the bar's track length in startUp.
                m_ScrollBarTask.SetParentGameObject( getContentTask( 5 ).GetPartGameObject( 8 ) );
            }
            
            protected override void startUp()
            {
                // スクロールエリア初期化
                m_ScrollArea.Reset();
                // 情報
                SMypageData mypageData = getTemporaryData().GetMyPageData();
                // リストの描画
                MenuBaseTask.MenuPartTask panelPartTask = getContentTask( 3 );
                MenuBaseTask.MenuPartTask buttonPartTask = getContentTask( 2 );
                int iLayer = panelPartTask.GetGameObject().layer;
                // With an empty item_list no panels are added.
                int iNum = mypageData.item_list.Length;
                for( int i=0; i<iNum; i++ )
                {
                    addPanel( mypageData.item_list[ i ], i, panelPartTask, buttonPartTask, iLayer );
                }
                // 一番下
                float fAddPosY = m_vAddPanelPos.y * (float)iNum;
                // Worked example: step y = -100 with 10 items gives fAddPosY = -1000; with
                // m_fPanelDrawHeight = -400 this gives m_fBottom = (-1000 + 400) * -1 = 600.
                m_fBottom = ( fAddPosY - m_fPanelDrawHeight ) * -1.0f;
                // When the panels fit, the range is clamped to 0, the bar scale stays 1 and exec
                // never moves the bar.
                if ( m_fBottom < 0f ) m_fBottom = 0f;
                // スクロールバーの長さ計算
                m_ScrollArea.SetScrollArea( new Vector2[]{ new Vector2( 0.0f, 0.0f ), new Vector2( 0.0f, m_fBottom ) } );
                float fScrollBarScale = 1.0f;
                // Continuing the example, the scale is -400 / -1000 = 0.4, so the bar covers 40%
                // of its track.
                if( m_fBottom > 0f )
                {
                    fScrollBarScale = m_fPanelDrawHeight / fAddPosY;
                }
                // The bar is returned to the top, matching the scroll area reset above.
                m_ScrollBarTask.SetPosition( Vector3.zero );
                m_ScrollBarTask.SetScale( new Vector3( 1.0f, fScrollBarScale, 1.0f ) );
                // スクロールバーの動く範囲計算
                Vector3[] ScrollListWorldBounds = getContentTask( 5 ).GetWorldBounds( 5 );
                float fWorldLength = Mathf.Abs( ScrollListWorldBounds[ 3 ].y - ScrollListWorldBounds[ 0 ].y );
                // The track length not covered by the scaled bar; with a track of 300 and scale
                // 0.4 this is 300 - 120 = 180.
                m_fScrollBottom = fWorldLength - fWorldLength * fScrollBarScale;
                // アクティブ状態へ
                m_Step = EStep.ACTIVE;
            }

            protected override void exec()
            {
                switch( m_Step )
                {
                    case EStep.ACTIVE:
                        // スクロールのアップデート
                        m_ScrollArea.Update();
                        if( m_fBottom > 0.0f )
                        {
                            Vector2 barPos = m_ScrollBarTask.GetPosition();
                            // The bar moves in proportion to the scroll offset: with
                            // m_fScrollBottom 180 and m_fBottom 600, a scroll y of 300 puts the
                            // bar at -90 and 600 puts it at -180.
                            barPos.y = m_fScrollBottom * ( m_ScrollArea.GetGameObject().transform.localPosition.y / m_fBottom ) * -1.0f;
                            m_ScrollBarTask.SetPosition( barPos );
                        }
                        // パネルをタップチェック
                        foreach( PanelTask panel in m_PanelList )
                        {
                            // Only the first tapped panel is handled; the break stops the loop
                            // once the step has changed.
                            if( panel.IsTap() == true )
                            {
                                // The panel is remembered because updateData, passed as the
                                // purchase callback, writes its result to m_Panel.
                                m_Panel = panel;
                                m_Panel.ResetButton();
                                
                                m_Task = addTask( MenuCommonControl.CreatePurchaseItemTask( m_Panel.GetItemId(), m_Panel.GetImageId(), updateData ) );
                                
                                // ボタンは止める
                                Control.DisableButton();
                                m_Step = EStep.TASK_WAIT;
                                break;
                            }
                        }
                        break;
                    case EStep.TASK_WAIT:
                        // Buttons stay disabled and no taps are polled until the purchase task
                        // reports that it has ended.
                        if( m_Task.IsEnd() == false ) break;
                        Control.EnableButton();
                        m_Step = EStep.ACTIVE;
                        break;
                    default:
                        break;
                }
            }

            protected override int getLoadDataIndex()
            {
                return( 31 );
            }

            protected override SpriteStudio.CombineTask.ContentTask createContentTask( int iAnimationIndex )
            {
                // Animation indexes 2 and 3 get an OriginalPartTask; every other index uses the
                // base class's content task.
                switch( iAnimationIndex )
                {
                    case 2:
                    case 3:
                        return( new OriginalPartTask() );
                }
                return( base.createContentTask( iAnimationIndex ) );
            }
            
            /// <summary>
            /// Button enabling and disabling is forwarded to each panel's own ButtonTask.
            /// </summary>
            protected override void  enableButton()
            {
                foreach( PanelTask panel in m_PanelList )
                {
                    panel.EnableButton();
                }
            }
            
            protected override void  disableButton()
            {
                foreach( PanelTask panel in m_PanelList )
                {
                    panel.DisableButton();
                }
            }

            /// <summary>
            /// The order matters: the template is copied first, the task is registered, Initialize
            /// builds the objects, and only then can the panel be parented. Panel iNo sits at y =
            /// step * iNo, so with a step of -100 panel 3 is placed at y -300.
            /// </summary>
            private void addPanel( SItemData data, int iNo, MenuBaseTask.MenuPartTask originalPanelTask, MenuBaseTask.MenuPartTask originalButtonTask, int iLayer )
            {
                PanelTask panelTask = new PanelTask( data, originalButtonTask, m_avBounds );
                // マテリアルのコピー
                panelTask.Copy( originalPanelTask, iLayer );
                // タスクに追加
                addTask( panelTask );
                // ここで生成
                panelTask.Initialize();
                // 親をセット
                panelTask.SetParentGameObject( m_ScrollArea.GetGameObject(), new Vector3( 0.0f, m_vAddPanelPos.y * iNo, m_fTextPosition ) );
                // リストに保仔
                m_PanelList.Add( panelTask );
            }
            
            /// <summary>
            /// Purchase callback: the item count is added to the tapped panel, while the stone
            /// count replaces the stored total rather than being added.
            /// </summary>
            private void updateData( int iNumItem, int iNumStone )
            {
                m_Panel.Add( iNumItem );
                getTemporaryData().MagicStone = iNumStone;
                Control.UpdateMagicStone();
            }

            //----------------------------------------
            // パネルタスク
            //----------------------------------------
            private class PanelTask : MenuBaseTask.MenuPartTask
            {
                private SItemData m_Data;
                private MenuBaseTask.MenuPartTask m_OriginalButtonTask;
                private Vector3[] m_avBounds;
                
                private ButtonTask m_ButtonTask;

                /// <summary>
                /// Only stores its inputs; the button, icon and texts are built later in
                /// initialize.
                /// </summary>
                public PanelTask( SItemData data, MenuBaseTask.MenuPartTask originalButtonTask, Vector3[] avBounds )
                {
                    m_Data = data;
                    m_OriginalButtonTask = originalButtonTask;
                    m_avBounds = avBounds;
                }
                
                public bool IsTap()
                {
                    return( m_ButtonTask.IsTap() );
                }
                
                public void ResetButton()
                {
                    m_ButtonTask.Reset();
                }
                
                public int GetItemId()
                {
                    return( m_Data.item_id );
                }
                
                public int GetImageId()
                {
                    return( m_Data.pic_id );
                }
                
                //----------------------------------------
                public void Add( int iAdd )
                {
                    // The count is kept in three places at once: the held item data, the text in
                    // part 7 and the temporary data store.
                    m_Data.num += iAdd;
                    setText( 7, m_Data.num.ToString(), 0 );
                    getTemporaryData().AddItem( m_Data.item_id, iAdd );
                }
                
                //----------------------------------------
                public void EnableButton()
                {
                    m_ButtonTask.Enable();
                }

                public void DisableButton()
                {
                    m_ButtonTask.Disable();
                }

                protected override void initialize()
                {
                    // Builds a button from the template under part 2 and an item icon under part
                    // 1. It then fills texts 3 and 4 from DB message sets 9 and 10 keyed by item
                    // id, text 6 from message 173, and text 7 with the owned count.
                    playAnimation( 2 );
                    GameObject parent = getPartGameObject( 2 );
                    m_ButtonTask = new ButtonTask(  m_avBounds );
                    m_ButtonTask.Copy( m_OriginalButtonTask, parent.layer );
                    addTask( m_ButtonTask );
                    m_ButtonTask.Initialize();
                    m_ButtonTask.SetParentGameObject( parent, Vector3.zero );
                    // Items that cannot be bought hide the button's game object instead of
                    // omitting it, so IsTap and the other button calls still have a task to use.
                    if( m_Data.is_buyable == false )
                    {
                        m_ButtonTask.SetActiveGameObject( false );
                    }
                    parent = getPartGameObject( 1 );
                    ItemIconTask iconTask = new ItemIconTask();
                    MenuCommonControl.CopyItemIcon( iconTask, parent.layer );
                    addTask( iconTask );
                    iconTask.Initialize();
                    iconTask.SetParentGameObject( parent, Vector3.zero );
                    iconTask.SetIcon( m_Data.pic_id );
                    setText( 3, getDBMessage( 9, m_Data.item_id ), 0 );
                    setText( 4, getDBMessage( 10, m_Data.item_id ), 0 );
                    setText( 6, getMessage( 173 ), 0 );
                    setText( 7, m_Data.num.ToString(), 0 );
                }

                protected override void cleanUp()
                {
                    // Destroys the panel's game object when the task is cleaned up, for example
                    // after FrameTask.CleanUp removes it.
                    UnityEngine.Object.Destroy( getGameObject() );
                }

                //--------------

                private class ButtonTask : MenuBaseTask.CommonButtonTask
                {
                    private Vector3[] m_avBounds;
                    
                    public ButtonTask( Vector3[] avBounds )
                    {
                        m_avBounds = avBounds;
                    }

                    /// <summary>
                    /// A touch counts only while the touch key is pressed and the point lies inside
                    /// both the shared list bounds and this part's own world bounds. This keeps
                    /// panels scrolled outside the visible list from being tapped.
                    /// </summary>
                    protected override bool isTouchPart( int iIndex )
                    {
                        if( isPressKey( EInputKey.TOUCH ) == false ) return( false );
                        Vector2 pos = getPushWorldPosition();
                        if( isContainsPoint( m_avBounds, pos ) == false ) return( false );
                        return( isContainsPoint( GetWorldBounds( iIndex ), pos ) );
                    }
                }
            }
        }
    }
}
