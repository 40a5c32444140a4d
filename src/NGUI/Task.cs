/*
 * Base for a UI task that loads a binary guide, then a scene, and runs once both are ready. init
 * creates the guide loader and starts reading the guide; update polls it, retries on error, and
 * then queues the scene load. When the scene arrives, loadSceneSuccess builds a Scene from the
 * guide's root names, applies each object's active flag from the guide and parents the roots under
 * a holder object made in the constructor, then calls start. After that each update calls exec,
 * and cleanUp destroys the holder.
 */
using AppSystem;
using Common;
using UnityEngine;

namespace NGUI
{
    public abstract class Task : AppSystem.Task
    {
        protected abstract string getLoadGuideName();
        protected abstract string getLoadSceneName();

        public Task()
        {
            // The holder exists from construction, so setParentGameObject can be called before
            // init.
            m_RootObj = new GameObject();
        }

        protected void setParentGameObject(GameObject parentGameObj)
        {
            Transform transSelf = m_RootObj.transform;
            // Local position and scale are reset after reparenting so the holder sits at the
            // parent's origin with unit scale.
            transSelf.parent = parentGameObj.transform;
            transSelf.localPosition = Vector3.zero;
            transSelf.localScale = Vector3.one;
        }

        protected sealed override void init()
        {
            m_Guide = new Guide();
            m_GuideLoader = new GuideLoader(m_Guide);
            loadGuide();

            m_RootObj.name = c_m_PrefixRootName+getLoadSceneName();
        }
        protected sealed override void update()
        {
            switch( m_Step ){
            case EStep.LOAD_GUIDE_WAIT:
                // Still reading: stay in this step until the next update.
                if( m_GuideLoader.IsExecution() ){
                    return;
                }
                // A failed read starts the same guide load again, with no limit on attempts.
                if( m_GuideLoader.IsError() ){
                    loadGuide();
                    return;
                }
                // The scene load is queued only after the guide is read, because loadSceneSuccess
                // needs the guide's root names and object flags.
                loadScene();
                break;
            case EStep.ACTIVE:
                exec();
                break;
            }
        }
        protected sealed override void cleanUp()
        {
            Transform transSelf = m_RootObj.transform;
            transSelf.parent = null;
            GameObject.Destroy(m_RootObj);
        }

        protected virtual void start(){}
        protected virtual void exec(){}

        private void loadGuide()
        {
            m_GuideLoader.Load( getLoadGuideName() );
            m_Step = EStep.LOAD_GUIDE_WAIT;
        }

        private void loadScene()
        {
            // The step changes before queuing; update has no case for LOAD_SCENE_WAIT, so it does
            // nothing while the load is pending.
            m_Step = EStep.LOAD_SCENE_WAIT;
            AppSystem.Control.EnQueueLoadSceneObj( getLoadSceneName(), new IOSuccessCallback(loadSceneSuccess), null );
        }

        private void loadSceneSuccess(params object[] aArg)
        {
            m_SceneNGUI = new Scene(m_Guide.m_aRootName);

            for(int iRootNo = 0;iRootNo<m_Guide.m_aRoot.Length;++iRootNo)
            {
                int iNumObj = m_Guide.m_aRoot[iRootNo].m_aObj.Length;

                for(int iObjNo = 0;iObjNo<iNumObj;++iObjNo)
                {
                    // Each id is built from root number and object number with the same packing
                    // Scene uses, and gets the guide's active flag.
                    m_SceneNGUI.GetObj(Scene.getRootId(iRootNo)|iObjNo).SetActive( m_Guide.m_aRoot[iRootNo].m_aObj[iObjNo].m_bActive );
                }
            }

            // Roots go under the holder before start, so destroying the holder in cleanUp also
            // destroys them.
            m_SceneNGUI.SetParentObj(m_RootObj);
            start();
            // ACTIVE is set after start, so exec never runs before start.
            m_Step = EStep.ACTIVE;
        }

        /// <summary>
        /// Reads the guide data into the shared Guide, adding a Header section before a Body
        /// section.
        /// </summary>
        private class GuideLoader : Common.BinIO
        {
            public GuideLoader(Guide guide)
            {
                m_Guide = guide;
            }

            protected override void createDataList()
            {
                m_DataList.Add( new Header() );
                m_DataList.Add( new Body(m_Guide) );
            }

            private class Header : Common.BinIO.Data
            {
                private enum EDataIndex
                {
                    VERSION = 0,
                    TOTAL,
                }

                public Header()
                {
                    addChildData(s_m_aMember);
                }

                /// <summary>
                /// Copies the read VERSION into the static s_m_iVer, shared by every loader.
                /// </summary>
                public override void ReadSuccess()
                {
                    getChildData((int)EDataIndex.VERSION).GetData(ref s_m_iVer);
                }

                private static readonly MemberBase[] s_m_aMember = 
                {
                    new Member<ValueInt>(),
                };
            }

            private class Body : Common.BinIO.Data
            {
                public Body(Guide guide)
                {
                    m_Guide = guide;
                    addHeaderChildData(s_m_aHeaderMember);
                }

                /// <summary>
                /// Uses the header counts to lay out the rest: all root name strings are added as
                /// children first, then one ObjSetting per object, root by root, each bound to the
                /// Guide.Obj it fills. E.g. two roots with 3 and 1 objects give children name0,
                /// name1, then four ObjSettings.
                /// </summary>
                protected override void readInit()
                {
                    int iNumRoot = 0;
                    getHeaderChildData( (int)EDataHeaderIndex.NUM_ROOT ).GetData( ref iNumRoot );

                    for( int i = 0 ;i<iNumRoot;++i )
                    {
                        addChildData( new ValueString() );
                    }
                    m_Guide.m_aRoot = new Guide.Root[iNumRoot];

                    for( int iRootNo = 0 ;iRootNo<iNumRoot;++iRootNo )
                    {
                        short iNumObj = 0;
                        // Object counts follow the root count in the header, so root n reads entry
                        // NUM_OBJ00 + n; there are eight such entries.
                        getHeaderChildData( iRootNo + (int)EDataHeaderIndex.NUM_OBJ00 ).GetData( ref iNumObj );
                        m_Guide.m_aRoot[iRootNo] = new Guide.Root(iNumObj);

                        for( int iObjNo = 0 ;iObjNo < iNumObj;++iObjNo )
                        {
                            addChildData( new ObjSetting( m_Guide.m_aRoot[iRootNo].m_aObj[iObjNo] ) );
                        }
                    }
                }

                /// <summary>
                /// Root names are children 0 to iNumRoot-1 because readInit added them before any
                /// ObjSetting.
                /// </summary>
                protected override void reflection()
                {
                    int iNumRoot = 0;
                    getHeaderChildData( (int)EDataHeaderIndex.NUM_ROOT ).GetData( ref iNumRoot );

                    m_Guide.m_aRootName = new string[iNumRoot];

                    for( int iRootNo = 0 ;iRootNo<iNumRoot;++iRootNo )
                    {
                        m_Guide.m_aRootName[iRootNo] = string.Empty;
                        getChildData( iRootNo ).GetData( ref m_Guide.m_aRootName[iRootNo] );
                    }
                }

                private enum EDataHeaderIndex
                {
                    NUM_ROOT = 0,
                    NUM_OBJ00,
                    NUM_OBJ01,
                    NUM_OBJ02,
                    NUM_OBJ03,
                    NUM_OBJ04,
                    NUM_OBJ05,
                    NUM_OBJ06,
                    NUM_OBJ07,

                    TOTAL,
                }

                /// <summary>
                /// An int root count followed by eight short per-root object counts.
                /// </summary>
                private static readonly MemberBase[] s_m_aHeaderMember = 
                {
                    new Member<ValueInt>(),
                    new Member<ValueShort>(),
                    new Member<ValueShort>(),
                    new Member<ValueShort>(),
                    new Member<ValueShort>(),
                    new Member<ValueShort>(),
                    new Member<ValueShort>(),
                    new Member<ValueShort>(),
                    new Member<ValueShort>(),
                };

                /// <summary>
                /// Per-object record of one bool ACTIVE and three byte members; only ACTIVE is
                /// copied into the bound Guide.Obj.
                /// </summary>
                private class ObjSetting : Common.BinIO.Data
                {
                    private enum EDataIndex
                    {
                        ACTIVE = 0,
                        PAD00,
                        PAD01,
                        PAD02,

                        TOTAL,
                    }

                    public ObjSetting(Guide.Obj obj)
                    {
                        m_Obj = obj;
                        addChildData(s_m_aMember);
                    }

                    protected override void reflection()
                    {
                        getChildData( (int)EDataIndex.ACTIVE ).GetData( ref m_Obj.m_bActive );
                    }

                    private static readonly MemberBase[] s_m_aMember = 
                    {
                        new Member<ValueBool>(),
                        new Member<ValueByte>(),
                        new Member<ValueByte>(),
                        new Member<ValueByte>(),
                    };

                    private Guide.Obj m_Obj;
                }

                private Guide m_Guide;
            }

            private Guide m_Guide;
            /// <summary>
            /// Overwritten by Header.ReadSuccess; being static, the last guide read sets it for all
            /// loaders.
            /// </summary>
            private static int s_m_iVer = 0x00010000;
        }

        private class Guide
        {
            /// <summary>
            /// Filled by Body.reflection; Scene finds each root by this name.
            /// </summary>
            public string[] m_aRootName;
            public Root[] m_aRoot;

            public class Root
            {
                public Root(int iNumObj)
                {
                    m_aObj = new Obj[iNumObj];

                    for( int i = 0 ;i < iNumObj;++i )
                    {
                        m_aObj[i] = new Obj();
                    }
                }

                public Obj[] m_aObj;
            }

            public class Obj
            {
                public Obj()
                {
                    // Stays active unless ObjSetting.reflection overwrites it.
                    m_bActive = true;
                }

                public bool m_bActive;
            }
        }

        /// <summary>
        /// LOAD_GUIDE_WAIT is 0, so it is also the step before init runs.
        /// </summary>
        private enum EStep
        {
            LOAD_GUIDE_WAIT,
            LOAD_SCENE_WAIT,
            ACTIVE,
        }

        private const string c_m_PrefixRootName = "NGUI_Scene_";

        protected Scene m_SceneNGUI;
        private EStep m_Step;
        private Guide m_Guide;
        private GuideLoader m_GuideLoader;
        private GameObject m_RootObj;
    }

}
