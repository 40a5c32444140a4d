/*
 * Runs a form where the player types a name on the on-screen keyboard, picks a month and a day on
 * scrolling number wheels, and sends the three values to the server. Menu builds three tasks: a
 * tutorial window that must be closed first, one wheel window shared by month and day, and
 * FrameTask, which drives the form's step machine and calls into the other two. The month and day
 * values are circular linked lists, and the wheel shows six of them through a mesh mask that draws
 * before the text. On confirm, FrameTask reaches Menu through the static Control to start a
 * request. Its success callback either ends the form or, when the reply sets is_ngword, shows the
 * server's new_nickname and returns to editing.
 */
using UnityEngine;
using SpriteStudio;
using System.Collections.Generic;
using System;

namespace App.CreateUser {
    public class Menu : MenuObj {
        /// <summary>
        /// The mask mesh's materials use queue 3100 and the wheel text is built with 3110, so Unity
        /// draws the text after the mask.
        /// </summary>
        private const int c_m_iMaskRenderQueue         = 3100;
        private const int c_m_iMaskTargetRenderQueue   = 3110;
        /// <summary>
        /// Number of wheel rows shown at once, and the number of values NumberData.GetNumber
        /// returns; it is also passed as the index when the message resource is loaded.
        /// </summary>
        private const int c_m_iDrowNo = 6;

        private FrameTask m_FrameTask;
        private WindowTask m_WindowTask;
        private TutorialWindowTask m_TutorialWindowTask;

        public Menu() {
        }

        /// <summary>
        /// True once FrameTask reaches END, which happens only after a server reply that does not
        /// set is_ngword.
        /// </summary>
        public bool IsEnd() {
            return m_FrameTask.IsEnd();
        }

        /// <summary>
        /// Starts the start-info request; FrameTask reaches this through Control, and the callback
        /// gets the parsed response on success.
        /// </summary>
        public void Entry( Action<App.Network.User.SResultStartInfo> callback, string userName, int iMonth, int iDay ) {
            requestNetwork( new Communication( callback, userName, iMonth, iDay ) );
        }

        protected override string getObjName() {
            return "Menu";
        }

        protected override void initialize() {
            // Registers this menu so FrameTask's confirm handler can call Entry through the static
            // Control; onDestroy clears it again.
            Control.SetInstance( this );

            // Loads one font resource, starting at index 0, for the wheel's text manager.
            int iObjSetIndex0 = 0;
            const int scm_iObjSetIndex = 1;
            UnityEngine.Object[] aobjResource = new UnityEngine.Object[scm_iObjSetIndex];
            for( int i = 0; i < scm_iObjSetIndex; ++i ) {
                aobjResource[i] = AppSystem.Control.GetResource( ResourceDefine.ECategory.FONT, iObjSetIndex0 + i );
            }
            // The text gets the higher render queue so it draws after the mask mesh.
            TextManager textManager = new TextManager( aobjResource, c_m_iMaskTargetRenderQueue );
            textManager.CreateBehaviour();

            // The tutorial and wheel tasks are created first because FrameTask's constructor needs
            // both of them.
            m_TutorialWindowTask = addMenuTask<TutorialWindowTask>( new TutorialWindowTask() );
            m_WindowTask = addMenuTask<WindowTask>( new WindowTask( textManager ) );
            m_FrameTask = addMenuTask<FrameTask>( new FrameTask( m_TutorialWindowTask, m_WindowTask ) );

            // loadSuccess passes the loaded message data to the tutorial window, which reads its
            // texts from it.
            loadResource( loadSuccess, ResourceDefine.ECategory.MESSAGE, c_m_iDrowNo );
        }

        protected override void onDestroy() {
            Control.SetInstance( null );
        }

        private void loadSuccess( UnityEngine.Object obj ) {
            m_TutorialWindowTask.SetMessage( obj );
        }

        /// <summary>
        /// Hides the base type's name inside Menu so the wheel gets a manager that also exposes its
        /// root GameObject.
        /// </summary>
        protected new class TextManager : SpriteStudio.TextManager {
            public TextManager( UnityEngine.Object[] aFontData, int iRenderQueue ) : base( aFontData, iRenderQueue ) {}

            public GameObject GetGameObject() {
                return getGameObject();
            }
        }
        /// <summary>
        /// Intro window shown at startup: it darkens the screen, plays the open animation, waits
        /// for its OK button, plays the close animation, then runs the callback given to OpenWindow
        /// and fades back in.
        /// </summary>
        private class TutorialWindowTask : MenuObj.MenuBaseTask {
            private MenuObj.MenuBaseTask.MenuPartTask m_WindowTask;
            private MenuObj.MenuBaseTask.CommonButtonTask m_ButtonTask;

            /// <summary>
            /// Created by SetMessage; startUp parents it under this task, and getMessage reads from
            /// it.
            /// </summary>
            private Message.Manager m_MessageManager;

            private EStep m_Step;
            /// <summary>
            /// Only OpenWindow sets this, and OpenWindow is the only way out of IDLE, so it is
            /// always assigned before FRAME_OUT calls it.
            /// </summary>
            private Action m_Callback;

            private enum EStep {
                IDLE = 0,
                WINDOW_FRAME_IN,
                WINDOW_OPEN,
                WINDOW_FRAME_OUT,
            };

            public TutorialWindowTask(){}

            public void SetMessage( UnityEngine.Object obj ) {
                m_MessageManager = new Message.Manager();
                m_MessageManager.CreateBehaviour();
                m_MessageManager.SetMessageData( obj );
            }

            /// <summary>
            /// The OK button stays disabled until the open animation ends, so a tap during the
            /// frame-in is ignored.
            /// </summary>
            public void OpenWindow( Action callback ) {
                m_Callback = callback;

                App.Control.SetFadeData( SpriteStudio.Define.TopLayer, 0.0f, 0.6f, false );
                App.Control.FadeOut( Color.black, 0.2f );

                m_WindowTask.SetActiveGameObject( true );
                m_WindowTask.PlayAnimation( 0 );
                m_WindowTask.SetText( 2, getMessage( 18 ) );
                m_WindowTask.SetText( 4, getMessage( 19 ) );
                m_WindowTask.ForceUpdate();

                m_ButtonTask.Disable();
                
                m_Step = EStep.WINDOW_FRAME_IN;
            }

            /// <summary>
            /// Puts the common OK button under part 12 and the character content under part 13,
            /// hides contents 2 to 4, and waits in IDLE until OpenWindow runs.
            /// </summary>
            protected override void initialize() {
                m_WindowTask = getContentTask( 0 );
                m_WindowTask.SetText( 5, string.Empty );
                m_ButtonTask = new MenuObj.MenuBaseTask.CommonButtonTask();
                MenuCommonControl.CopyOkButton( m_ButtonTask, m_WindowTask.GetGameObject().layer );
                m_ButtonTask.SetParentGameObject( m_WindowTask.GetPartGameObject( 12 ), Vector3.zero );
                addTask( m_ButtonTask );
                m_ButtonTask.Initialize();

                MenuObj.MenuBaseTask.MenuPartTask charaTask = getContentTask( 1 );
                charaTask.SetParentGameObject( m_WindowTask.GetPartGameObject( 13 ), Vector3.zero );

                getContentTask( 2 ).SetActiveGameObject( false );
                getContentTask( 3 ).SetActiveGameObject( false );
                getContentTask( 4 ).SetActiveGameObject( false );

                m_Step = EStep.IDLE;
            }

            protected override void startUp() {
                m_MessageManager.SetParentGameObject( getGameObject() );
            }

            /// <summary>
            /// Each step waits either for the animation to stop or for the button tap, and then
            /// advances by one step.
            /// </summary>
            protected override void lateExec() {
                switch( m_Step ) {
                    case EStep.WINDOW_FRAME_IN:
                        if( m_WindowTask.IsPlaying() ) {
                            break;
                        }
                        m_ButtonTask.Enable();
                        m_Step = EStep.WINDOW_OPEN;
                    break;
                    case EStep.WINDOW_OPEN:
                        if( !m_ButtonTask.IsTap() ) {
                            break;
                        }
                        m_WindowTask.PlayAnimation( 1 );

                        m_Step = EStep.WINDOW_FRAME_OUT;
                    break;
                    case EStep.WINDOW_FRAME_OUT:
                        if( m_WindowTask.IsPlaying() ) {
                            break;
                        }

                        // The callback runs before the window is hidden; FrameTask's closeWindow
                        // enables its button and switches to ACTIVE in this same update.
                        m_Callback();

                        m_WindowTask.SetActiveGameObject( false );

                        App.Control.FadeIn( Color.black, 0.2f );
                        
                        m_Step = EStep.IDLE;
                    break;
                }
            }

            protected override int getLoadDataIndex() {
                return 44;
            }

            /// <summary>
            /// Content 1 becomes a looping CharaTask scaled by the invalid-screen rate, and content
            /// 3 a looping PartTask; every other index uses the base task.
            /// </summary>
            protected override CombineTask.ContentTask createContentTask( int iAnimationIndex ) {
                switch( iAnimationIndex ) {
                    case 1: return new CharaTask();
                    case 3: return new PartTask();
                }
                return base.createContentTask( iAnimationIndex );
            }

            private string getMessage( int iIndex ) {
                return m_MessageManager.GetMessage( iIndex );
            }

            private class CharaTask : MenuObj.MenuBaseTask.MenuPartTask {
                public CharaTask() {}

                protected override void initialize() {
                    setLoop( true );
                    setScale( MenuObj.getInvalidScreenRate() );
                }
            }

            private class PartTask : MenuObj.MenuBaseTask.MenuPartTask {
                public PartTask() {}

                protected override void initialize() {
                    setLoop( true );
                }
            }
        }

        /// <summary>
        /// Circular doubly linked list holding 1 to N with two cursors: m_Current is the selected
        /// value and m_Top is three nodes before it, the first of the six rows shown. AddNo and
        /// SubNo always move both cursors together, so that gap never changes, and both wrap around
        /// the ring.
        /// </summary>
        private abstract class NumberData {
            private const int c_m_iTopOffset = 3;

            List<Data> m_DataList;
            Data m_Current;
            Data m_Top;

            public NumberData() {
                m_DataList = new List<Data>();
            }

            /// <summary>
            /// Walks six nodes from m_Top; for the 12-month ring with current 1 it returns 10, 11,
            /// 12, 1, 2, 3, so the selected value is always the fourth entry.
            /// </summary>
            public int[] GetNumber() {
                int[] aiResult = new int[ c_m_iDrowNo ];
                Data data = m_Top;
                for( int i = 0; i < c_m_iDrowNo; ++i ) {
                    aiResult[i] = data.No;
                    data = data.Next;
                }
                return aiResult;
            }

            public int GetCurrentNo() {
                return m_Current.No;
            }
            
            /// <summary>
            /// Each step follows Next, so AddNo(2) from 12 on the month ring lands on 2.
            /// </summary>
            public void AddNo( int iNum ) {
                for( int i = 0; i < iNum; ++i ) {
                    m_Current = m_Current.Next;
                    m_Top = m_Top.Next;
                }
            }

            /// <summary>
            /// Same as AddNo but follows Prev, so SubNo(1) from 1 on the month ring lands on 12.
            /// </summary>
            public void SubNo( int iNum ) {
                for( int i = 0; i < iNum; ++i ) {
                    m_Current = m_Current.Prev;
                    m_Top = m_Top.Prev;
                }
            }

            /// <summary>
            /// Rebuilds the ring with iEnd values and resets the selection to 1, so the previous
            /// position is lost.
            /// </summary>
            protected void createData(int iEnd) {
                // リストに要素をつめる
                m_DataList.Clear();
                Data prev = null;
                for( int i = 0; i < iEnd; ++i ) {
                    Data data = new Data();
                    data.No = i + 1;
                    // The first node gets its Prev only after the loop, once the last node is
                    // known.
                    if( i > 0 ) {
                        data.Prev = prev;
                    }
                    if( prev != null ) {
                        prev.Next = data;
                    }
                    m_DataList.Add( data );
                    prev = data;
                }

                // 先頭と末尾の要素をつなげてリング状にする
                m_DataList[0].Prev = prev;
                m_DataList[m_DataList.Count - 1].Next = m_DataList[0];

                // 先頭の要素をセットしておく
                m_Current = m_DataList[0];
                m_Top = m_Current;

                // 表示する開始位置へ移動
                for( int i = 0; i < c_m_iTopOffset; ++i ) {
                    m_Top = m_Top.Prev;
                }
            }

            /// <summary>
            /// Ring node; only createData links Prev and Next.
            /// </summary>
            private class Data {
                private int m_iNo;

                private Data m_Prev;
                private Data m_Next;

                public Data() {}

                public int No {
                    get {
                        return m_iNo;
                    }
                    set {
                        m_iNo = value;
                    }
                }

                public Data Prev {
                    get {
                        return m_Prev;
                    }
                    set {
                        m_Prev = value;
                    }
                }

                public Data Next {
                    get {
                        return m_Next;
                    }
                    set {
                        m_Next = value;
                    }
                }
            }
        }
        /// <summary>
        /// Ring of 1 to 12, built once in the constructor.
        /// </summary>
        private class MonthData : NumberData {
            public MonthData() {
                const int scm_iEnd = 12;
                createData( scm_iEnd );
            }
        }
        /// <summary>
        /// Day ring whose length follows the month index given to ChangeMonth.
        /// </summary>
        private class DayData : NumberData {
            /// <summary>
            /// Days per month, read with a zero-based month index.
            /// </summary>
            private static int[] s_m_aiTable = {
                31, // 1
                28, // 2
                31, // 3
                30, // 4
                31, // 5
                30, // 6 
                31, // 7
                31, // 8
                30, // 9
                31, // 10
                30, // 11
                31, // 12
            };

            /// <summary>
            /// Starts at -1 so that the constructor's ChangeMonth(0) is not skipped and builds the
            /// 31-day ring.
            /// </summary>
            int m_iMonth = -1;
            public DayData() {
                ChangeMonth( 0 );
            }

            /// <summary>
            /// Rebuilds only when the month actually changes, which resets the day to 1; calling it
            /// again with the same month keeps the current day. Callers pass the month number minus
            /// one, from 0 to 11; index 1, for example, builds a 28-day ring.
            /// </summary>
            public void ChangeMonth( int iMonth ) {
                if( iMonth == m_iMonth ) {
                    return;
                }
                m_iMonth = iMonth;
                int iEnd = s_m_aiTable[m_iMonth];
                createData( iEnd );
            }
        }
        /// <summary>
        /// One pop-up number wheel used for both month and day. Active binds it to a field and a
        /// NumberData. FRAME_IN waits for the open animation, ACTIVE waits for the button or a
        /// touch on part 9, and SCROLL turns vertical drag into AddNo or SubNo. FRAME_OUT ends in
        /// IDLE, which FrameTask polls.
        /// </summary>
        private class WindowTask : MenuObj.MenuBaseTask {
            /// <summary>
            /// World-space drag distance that moves the wheel by one value.
            /// </summary>
            private const float c_m_fItemLength              = 32.0f;
            /// <summary>
            /// Depth given to the four part-9 mask vertices; the four screen-corner vertices get
            /// s_m_fMaskPosition instead.
            /// </summary>
            private const float c_m_fMaskDrawAreaPosition    = 2.0f;
            private const float c_m_fTextPosition            = -5.0f;
            private const string c_m_ShaderName              = "Custom/mask";

            private static readonly float s_m_fMaskPosition = 5.0f * SpriteStudio.Define.ObjectSpace;
            /// <summary>
            /// Text part index for each of the six rows from GetNumber, top row first; the fourth
            /// row holds the current value and goes to part 2.
            /// </summary>
            private static int[] s_m_aiTable = {
                7, // UPPER_02
                6, // UPPER_01
                3, // CENTER
                2, // LOWER_01
                4, // LOWER_02
                8, // LOWER_03
            };

            private TextManager m_TextManager;
            private GameObject m_GameObject;

            private MenuObj.MenuBaseTask.CommonButtonTask m_ButtonTask;
            /// <summary>
            /// The month or day ring from the latest Active call; scrolling moves it directly, so
            /// the choice stays after the wheel closes.
            /// </summary>
            private NumberData m_Data;

            private MenuObj.MenuBaseTask.MenuPartTask m_WindowTask;
            private Mesh m_Mesh;
            /// <summary>
            /// Eight vertices: 0 to 3 form a quad covering the base screen size, and 4 to 7 the
            /// bounds of part 9; createMaskVert replaces the array.
            /// </summary>
            private Vector3[] m_avVert;
            private Material[] m_aMaterial;

            private EStep m_Step;
            private GameObject m_MaskGameObject;
            private Vector2 m_vTouchPosition;
            private Vector2 m_vTouchOldPosition;
            /// <summary>
            /// Drag distance not yet turned into whole steps; it is kept between frames so slow
            /// drags still add up.
            /// </summary>
            private float m_fMove;

            private enum EStep {
                FRAME_IN = 0,
                ACTIVE,
                SCROLL,
                FRAME_OUT,
                IDLE,
            };

            /// <summary>
            /// Creates the window root on the top layer and hangs the shared text manager under it
            /// at text depth -5; initialize later moves the text under the mask object.
            /// </summary>
            public WindowTask( TextManager textManager ) {
                m_GameObject = new GameObject( "Window" );
                m_GameObject.layer = SpriteStudio.Define.TopLayer;

                m_TextManager = textManager;
                m_TextManager.SetParentGameObject( m_GameObject );
                m_TextManager.SetLayer( m_GameObject.layer, c_m_fTextPosition );
            }

            /// <summary>
            /// Moves the window under the tapped field, starts the open animation and the fade,
            /// fills the six rows, and enters FRAME_IN with the button disabled.
            /// </summary>
            public void Active( GameObject parentGameObject, NumberData data ) {
                m_GameObject.transform.parent = parentGameObject.transform;
                m_GameObject.transform.localPosition = Vector3.zero;
                m_GameObject.transform.localScale = Vector3.one;

                m_Data = data;
                
                m_WindowTask.PlayAnimation( 0 );
                App.Control.SetFadeData( SpriteStudio.Define.NearLayer, (-2.0f) * SpriteStudio.Define.ObjectSpace, 0.6f, false );
                App.Control.FadeOut( Color.black, 0.2f );

                setNumber();
                
                // Set to zero first so that the world position read next belongs to the parent
                // chain, not to an earlier offset.
                m_TextManager.GetGameObject().transform.localPosition = Vector3.zero;

                // Expresses the text root's position in the space of the field's parent, then
                // applies the opposite x and y with z set to 0; a text root at (40, -120, 7) there
                // ends up at local (-40, 120, 0).
                Matrix4x4 mat = parentGameObject.transform.parent.transform.worldToLocalMatrix;
                Vector3 vTextWorldPos = mat.MultiplyPoint3x4( m_TextManager.GetGameObject().transform.position );
                vTextWorldPos.x *= -1.0f;
                vTextWorldPos.y *= -1.0f;
                vTextWorldPos.z = 0.0f;
                m_TextManager.GetGameObject().transform.localPosition = vTextWorldPos;

                m_ButtonTask.Disable();

                m_vTouchPosition = Vector3.zero;
                m_vTouchOldPosition = m_vTouchPosition;

                m_Step = EStep.FRAME_IN;
            }

            public bool IsIdle() {
                return m_Step == EStep.IDLE;
            }

            /// <summary>
            /// Makes the window root a sibling of this task's own object and then passes the root
            /// to SetParentGameObject.
            /// </summary>
            protected override void initialize() {
                base.initialize();

                GameObject parentGameObject = getGameObject();
                m_GameObject.transform.parent = parentGameObject.transform.parent;
                m_GameObject.transform.localPosition = Vector3.zero;
                m_GameObject.transform.localScale = Vector3.one;
                SetParentGameObject( m_GameObject );

                m_WindowTask = getContentTask( 0 );
                // Offsets content 0 in depth by the gap between the near and mid layers.
                m_WindowTask.SetPosition( new Vector3( 0.0f, 0.0f, SpriteStudio.Define.NearLayerPositionZ - SpriteStudio.Define.MidLayerPositionZ ) );

                m_ButtonTask = new MenuObj.MenuBaseTask.CommonButtonTask();
                MenuCommonControl.CopyButton( m_ButtonTask, SpriteStudio.Define.TopLayer, ECommonButtonType.MINT_S );
                // The button goes under part 5, offset in depth by the gap between the top and
                // near layers.
                m_ButtonTask.SetParentGameObject( m_WindowTask.GetPartGameObject( 5 ), new Vector3( 0.0f, 0.0f, SpriteStudio.Define.TopLayerPositionZ - SpriteStudio.Define.NearLayerPositionZ ) );
                addTask( m_ButtonTask );
                m_ButtonTask.Initialize();
                m_ButtonTask.SetText( AppSystem.Control.GetMessage( 25 ) );
                m_ButtonTask.Disable();
                

                GameObject windowGameObject = m_WindowTask.GetGameObject();
                m_MaskGameObject = new GameObject( "mask" );
                m_MaskGameObject.layer = windowGameObject.layer;
                m_MaskGameObject.transform.parent = windowGameObject.transform;
                m_MaskGameObject.transform.localPosition = Vector3.zero;
                m_MaskGameObject.transform.localScale = Vector3.one;
                MeshRenderer meshRenderer = m_MaskGameObject.AddComponent<MeshRenderer>();
                // One material per submesh; both use the mask shader and queue 3100.
                Material[] aMaterial = new Material[2];
                Shader maskShader = Shader.Find( c_m_ShaderName );
                aMaterial[0] = new Material( maskShader );
                aMaterial[0].mainTexture = null;
                aMaterial[0].renderQueue = c_m_iMaskRenderQueue;
                aMaterial[1] = new Material( maskShader );
                aMaterial[1].mainTexture = null;
                aMaterial[1].renderQueue = c_m_iMaskRenderQueue;
                meshRenderer.sharedMaterials = aMaterial;
                meshRenderer.castShadows = false;
                meshRenderer.receiveShadows = false;

                MeshFilter meshFilter = m_MaskGameObject.AddComponent<MeshFilter>();
                m_Mesh = new Mesh();
                m_Mesh.Clear();
                // Placeholder vertices; createMaskVert fills in the real positions during the open
                // and close animations.
                m_avVert = new Vector3[] {
                    Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero,
                    Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero
                };

                m_Mesh.vertices = m_avVert;
                m_Mesh.uv = null;
                m_Mesh.colors = null;
                m_Mesh.subMeshCount = 2;

                // Submesh i draws vertices 4i to 4i+3 as triangles (0,1,2) and (1,3,2), so submesh
                // 0 is the screen quad and submesh 1 the part-9 quad.
                for( int i = 0; i < m_Mesh.subMeshCount; ++i ) {
                    int iTriangleOffset = i * 4;
                    int[] aiTemp = {
                        iTriangleOffset + 0, iTriangleOffset + 1, iTriangleOffset + 2,
                        iTriangleOffset + 1, iTriangleOffset + 3, iTriangleOffset + 2
                    };
                    m_Mesh.SetTriangles( aiTemp, i );
                }

                m_Mesh.RecalculateBounds();
                m_Mesh.RecalculateNormals();

                meshFilter.mesh = m_Mesh;

                // The text now sits under the mask object, which is a child of the window content.
                m_TextManager.SetParentGameObject( m_MaskGameObject );

                m_Step = EStep.IDLE; // 最後につけないとクリックと判定されてしまう
            }

            protected override void exec() {
                switch( m_Step ) {
                    case EStep.FRAME_IN:
                        // Recomputed on every frame of the open animation so the mask follows part
                        // 9 while it moves.
                        createMaskVert();
                        if( m_WindowTask.IsPlaying() ) {
                            break;
                        }
                        m_ButtonTask.Enable();
                        m_Step = EStep.ACTIVE;
                    break;
                    case EStep.ACTIVE:
                        if( m_ButtonTask.IsTap() ) {
                            m_WindowTask.PlayAnimation( 1 );
                            m_Step = EStep.FRAME_OUT;
                        } else if( m_WindowTask.IsTouchPart( 9 ) ) {
                            m_vTouchPosition = getTouchWorldPosition();
                            m_vTouchOldPosition = m_vTouchPosition;
                            m_fMove = 0.0f;
                            m_Step = EStep.SCROLL;
                        }
                    break;
                    case EStep.SCROLL:
                        // Releasing the touch ends the drag; while the touch is held, movement
                        // outside part 9 is ignored.
                        if( !isPressKey( EInputKey.TOUCH ) ) {
                            m_Step = EStep.ACTIVE;
                            break;
                        }
                        if( m_WindowTask.IsTouchPart( 9 ) ) {
                            m_vTouchPosition = getTouchWorldPosition();
                            float fMove = m_vTouchPosition.y - m_vTouchOldPosition.y;
                            m_fMove += fMove;
                            // Whole items moved, cut toward zero, and the rest is kept: 70 gives 2
                            // steps and keeps 6; -45 gives -1 step and keeps -13.
                            int iMove = (int)( m_fMove / c_m_fItemLength );
                            m_vTouchOldPosition = m_vTouchPosition;
                            if( iMove > 0 ) {
                                // A rise in y advances the ring, and setNumber redraws all six
                                // rows.
                                m_Data.AddNo( iMove );
                                setNumber();
                                m_fMove -= iMove * c_m_fItemLength;
                            } else if( iMove < 0 ) {
                                m_Data.SubNo( iMove * -1 );
                                setNumber();
                                m_fMove -= iMove * c_m_fItemLength;
                            }
                        }
                    break;
                    case EStep.FRAME_OUT:
                        // The mask also follows part 9 during the close animation; after that the
                        // fade is reversed and IDLE lets FrameTask go on.
                        createMaskVert();
                        if( m_WindowTask.IsPlaying() ) {
                            break;
                        }

                        App.Control.FadeIn( Color.black, 0.2f );
                        
                        m_Step = EStep.IDLE;
                    break;
                }
            }

            protected override int getLoadDataIndex() {
                return 48;
            }

            /// <summary>
            /// Returns the shared manager for every layer.
            /// </summary>
            protected override SpriteStudio.TextManager getTextManager( int iLayer ) {
                return m_TextManager;
            }

            /// <summary>
            /// Builds the mask in the mask object's local space from four screen corners at plus
            /// and minus half the base screen width and height, and from the four world-space
            /// corners of part 9's bounds. The bounds corners are taken in the order 0, 1, 3, 2.
            /// </summary>
            private void createMaskVert() {
                Vector3[] avMask = getWorldBounds( m_WindowTask.GetGameObject(), m_WindowTask.GetBounds( 9 ) );                          
                Vector3 vScreenCenter = new Vector3( AppSystem.Define.ScreenBaseWidth * 0.5f, AppSystem.Define.ScreenBaseHeight * 0.5f, 0.0f );
                Matrix4x4 mat = m_MaskGameObject.transform.worldToLocalMatrix;
                m_avVert = new Vector3[] {
                    mat.MultiplyPoint3x4( new Vector3( vScreenCenter.x * -1.0f, vScreenCenter.y,         vScreenCenter.z) ),
                    mat.MultiplyPoint3x4( new Vector3( vScreenCenter.x,         vScreenCenter.y,         vScreenCenter.z) ),
                    mat.MultiplyPoint3x4( new Vector3( vScreenCenter.x * -1.0f, vScreenCenter.y * -1.0f, vScreenCenter.z) ),
                    mat.MultiplyPoint3x4( new Vector3( vScreenCenter.x,         vScreenCenter.y * -1.0f, vScreenCenter.z) ),
                    mat.MultiplyPoint3x4( avMask[0] ),
                    mat.MultiplyPoint3x4( avMask[1] ),
                    mat.MultiplyPoint3x4( avMask[3] ),
                    mat.MultiplyPoint3x4( avMask[2] ),
                };
                // Depths are overwritten after the transform: screen corners get
                // s_m_fMaskPosition, and the part corners get c_m_fMaskDrawAreaPosition.
                for( int i = 0; i < 4; ++i ) {
                    m_avVert[i].z = s_m_fMaskPosition;
                }
                for( int i = 4; i < 8; ++i ) {
                    m_avVert[i].z = c_m_fMaskDrawAreaPosition;
                }
                m_Mesh.vertices = m_avVert;
            }

            private void setNumber() {
                int[] aiNum = m_Data.GetNumber();
                for( int i = 0; i < c_m_iDrowNo; ++i ) {
                    m_WindowTask.SetText( s_m_aiTable[i], aiNum[i].ToString() );
                }
            }

            /// <summary>
            /// Transforms the given array in place from the object's local space to world space and
            /// returns that same array.
            /// </summary>
            private Vector3[] getWorldBounds( GameObject gameObject, Vector3[] avBounds ) {
                Matrix4x4 mat = gameObject.transform.localToWorldMatrix;
                for( int i = 0; i < avBounds.Length; ++i ) {
                    avBounds[i] = mat.MultiplyPoint3x4( avBounds[i] );
                }
                return avBounds;
            }
        }
        /// <summary>
        /// The form's step machine: WINDOW_WAIT until the tutorial closes, ACTIVE polls taps,
        /// USER_NAME watches the keyboard, and SELECT_NUMBER waits for the wheel. CONFIRM waits for
        /// a dialog callback, COMMUNICATE waits for the server, and END is final.
        /// </summary>
        private class FrameTask : MenuObj.MenuBaseTask {
            /// <summary>
            /// Longest name kept while typing; extra characters are cut off on each frame.
            /// </summary>
            private const int c_m_iMaxNametLength = 8;

            private TutorialWindowTask m_TutorialWindowTask;         
            private WindowTask m_WindowTask;
            /// <summary>
            /// Content 1, which holds the name, month and day fields and the tap parts checked in
            /// exec.
            /// </summary>
            private MenuObj.MenuBaseTask.MenuPartTask m_NullTask;
            private MenuObj.MenuBaseTask.CommonButtonTask m_ButtonTask;

            private string m_UserName;
            private TouchScreenKeyboard m_Keyboard;

            private MonthData m_MonthData;
            private DayData m_DayData;

            private EStep m_Step;
            private enum EStep {
                WINDOW_WAIT = 0,
                ACTIVE,
                USER_NAME,
                SELECT_NUMBER,
                CONFIRM,
                COMMUNICATE,
                END,
            }

            public FrameTask( TutorialWindowTask tutorialWindowTask, WindowTask windowTask ) {
                m_TutorialWindowTask = tutorialWindowTask;
                m_WindowTask = windowTask;
            }

            public bool IsEnd() {
                return m_Step == EStep.END;
            }

            /// <summary>
            /// Sets two labels, shows an empty name, builds the confirm button under part 13, and
            /// creates both rings, starting at month 1 and at day 1 of a 31-day ring.
            /// </summary>
            protected override void initialize() {
                m_NullTask = getContentTask( 1 );
                m_NullTask.SetText( 9, AppSystem.Control.GetMessage( 20 ) );
                m_NullTask.SetText( 10, AppSystem.Control.GetMessage( 21 ) );
                setUserName(string.Empty);
                
                m_ButtonTask = new MenuObj.MenuBaseTask.CommonButtonTask();
                MenuCommonControl.CopyButton( m_ButtonTask, m_NullTask.GetGameObject().layer, ECommonButtonType.GREEN_L );
                m_ButtonTask.SetParentGameObject( m_NullTask.GetPartGameObject( 13 ), Vector3.zero );
                addTask( m_ButtonTask );
                m_ButtonTask.Initialize();
                m_ButtonTask.SetText( AppSystem.Control.GetMessage( 24 ) );

                m_MonthData = new MonthData();
                m_DayData = new DayData();
            }

            /// <summary>
            /// exec has no case for WINDOW_WAIT, so the form does nothing until the tutorial's
            /// callback closeWindow runs.
            /// </summary>
            protected override void startUp() {
                m_TutorialWindowTask.OpenWindow( closeWindow );

                m_ButtonTask.Disable();

                m_Step = EStep.WINDOW_WAIT;
            }

            protected override void exec() {
                switch( m_Step ) {
                    case EStep.ACTIVE:
                        if( m_NullTask.IsTapPart( 16 ) ) {
                            playSE( 101, null, 1.0f, null );
                            // The keyboard opens with the current name, and the confirm button
                            // stays disabled while it is open.
                            m_Keyboard = TouchScreenKeyboard.Open( m_UserName, TouchScreenKeyboardType.ASCIICapable );
                            m_ButtonTask.Disable();
                            m_Step = EStep.USER_NAME;
                        } else if( m_NullTask.IsTapPart( 6 ) ) {
                            openNumberWindow( m_NullTask.GetPartGameObject( 4 ), m_MonthData );
                        } else if( m_NullTask.IsTapPart( 7 ) ) {
                            openNumberWindow( m_NullTask.GetPartGameObject( 5 ), m_DayData );
                        } else if( m_ButtonTask.IsTap() ) {
                            // An empty name opens an error dialog instead of the confirmation.
                            if( m_UserName == string.Empty ) {
                                openErrorWindow();
                            } else {
                                openSelectWindow();
                            }
                        }
                    break;
                    case EStep.USER_NAME:
                        // Done stores the typed text; cancel or a hidden keyboard goes back
                        // without changing the name.
                        if( m_Keyboard.done ) {
                            setUserName( m_Keyboard.text );
                            m_ButtonTask.Enable();
                            m_Step = EStep.ACTIVE;
                        } else if( m_Keyboard.wasCanceled ||
                                   !TouchScreenKeyboard.visible ) {
                            m_ButtonTask.Enable();
                            m_Step = EStep.ACTIVE;
                        } else if( m_Keyboard.text.Length > c_m_iMaxNametLength ) {
                            m_Keyboard.text = m_Keyboard.text.Substring( 0, c_m_iMaxNametLength );
                        }
                    break;
                    case EStep.SELECT_NUMBER:
                        // This runs after either wheel closes; the day ring is rebuilt only if the
                        // month changed, so an unchanged month keeps the chosen day.
                        if( m_WindowTask.IsIdle() ) {
                            // The day wheel follows the chosen month (zero-based).
                            m_DayData.ChangeMonth( m_MonthData.GetCurrentNo() - 1 );
                            m_ButtonTask.Enable();
                            m_Step = EStep.ACTIVE;
                        }
                    break;
                }
            }

            protected override int getLoadDataIndex() {
                return 47;
            }

            /// <summary>
            /// Keeps the stored name and the displayed text the same.
            /// </summary>
            private void setUserName( string userName ) {
                m_UserName = userName;
                m_NullTask.SetText( 2, m_UserName );
            }

            private void closeWindow() {
                m_ButtonTask.Enable();
                m_Step = EStep.ACTIVE;
            }

            /// <summary>
            /// Opens the wheel under the tapped month or day field; SELECT_NUMBER waits for it to close.
            /// </summary>
            private void openNumberWindow( GameObject parentGameObject, NumberData data ) {
                playSE( 101, null, 1.0f, null );
                m_ButtonTask.Disable();
                m_WindowTask.Active( parentGameObject, data );
                m_Step = EStep.SELECT_NUMBER;
            }

            /// <summary>
            /// Darkens the screen, shows a dialog, and waits in CONFIRM; closeErrorWindow resets
            /// the button and goes back to ACTIVE.
            /// </summary>
            private void openErrorWindow() {
                App.Control.SetFadeData( SpriteStudio.Define.TopLayer, (-2.0f) * SpriteStudio.Define.ObjectSpace, 0.6f, false );
                App.Control.FadeOut( Color.black, 0.2f );

                MenuCommonControl.OpenWindow( AppSystem.Control.GetMessage( 28 ), AppSystem.Control.GetMessage( 29 ), closeErrorWindow );
                m_Step = EStep.CONFIRM;
            }

            private void closeErrorWindow() {
                m_ButtonTask.Reset();
                App.Control.FadeIn( Color.black, 0.2f );
                m_Step = EStep.ACTIVE;
            }

            /// <summary>
            /// Asks for confirmation with a message formatted from the name, the month number and
            /// the day number; the answer arrives in closeSelectWindow.
            /// </summary>
            private void openSelectWindow() {
                App.Control.SetFadeData( SpriteStudio.Define.TopLayer, (-2.0f) * SpriteStudio.Define.ObjectSpace, 0.6f, false );
                App.Control.FadeOut( Color.black, 0.2f );

                MenuCommonControl.OpenSelectWindow( AppSystem.Control.GetMessage( 26 ),
                                                    string.Format( AppSystem.Control.GetMessage( 27 ), m_UserName, m_MonthData.GetCurrentNo(), m_DayData.GetCurrentNo() ),
                                                    closeSelectWindow );                
                m_Step = EStep.CONFIRM;
            }

            private void closeSelectWindow( bool bSelect ) {
                App.Control.FadeIn( Color.black, 0.2f );

                // Yes sends the request and waits in COMMUNICATE; no resets the button and goes
                // back to editing.
                if( bSelect ) {
                    Control.Entry( successCommunication, m_UserName, m_MonthData.GetCurrentNo(), m_DayData.GetCurrentNo() );
                    m_Step = EStep.COMMUNICATE;
                } else {
                    m_ButtonTask.Reset();
                    m_Step = EStep.ACTIVE;
                }
            }

            /// <summary>
            /// When the reply sets is_ngword, the server's new_nickname replaces the name and a
            /// dialog is shown; closing it displays the new name and goes back to ACTIVE, so the
            /// player must confirm again. Any other reply ends the form.
            /// </summary>
            private void successCommunication( App.Network.User.SResultStartInfo data ) {
                if( data.result_nickname.is_ngword ) {
                    m_UserName = data.result_nickname.new_nickname;

                    App.Control.SetFadeData( SpriteStudio.Define.TopLayer, (-2.0f) * SpriteStudio.Define.ObjectSpace, 0.6f, false );
                    App.Control.FadeOut( Color.black, 0.2f );

                    MenuCommonControl.OpenWindow( AppSystem.Control.GetMessage( 30 ), AppSystem.Control.GetMessage( 31 ), closeNickNameErrorWindow );
                } else {
                    m_Step = EStep.END;
                }
            }

            private void closeNickNameErrorWindow() {
                setUserName( m_UserName );
                m_ButtonTask.Reset();
                App.Control.FadeIn( Color.black, 0.2f );
                m_Step = EStep.ACTIVE;
            }
        }

        /// <summary>
        /// Static link from the nested tasks to the current Menu; Entry calls through whichever
        /// instance SetInstance last stored.
        /// </summary>
        private static class Control {
            private static Menu s_m_Instance;

            public static void SetInstance( Menu instance ) {
                s_m_Instance = instance;
            }

            public static void Entry( Action<App.Network.User.SResultStartInfo> callback, string userName, int iMonth, int iDay ) {
                s_m_Instance.Entry( callback, userName, iMonth, iDay );
            }
        }

        /// <summary>
        /// Request that sends the name, month and day through its base constructor and, on success,
        /// passes the typed response to the stored callback.
        /// </summary>
        private class Communication : App.Network.User.ReqSetGameStartInfo {
            private Action<App.Network.User.SResultStartInfo> m_Callback;

            public Communication( Action<App.Network.User.SResultStartInfo> callback, string userName, int iMonth, int iDay ) : base( userName, iMonth, iDay ) {
                m_Callback = callback;
            }

            protected override void success() {
                m_Callback( GetResponseData<App.Network.User.SResultStartInfo>() );
            }
        }
    }
}
