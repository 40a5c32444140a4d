/*
 * Draws text batched per font: each font asset becomes a FontObj child that owns one mesh, and
 * every text entry registered with it is rendered into that mesh. EntryText creates a Data record
 * plus a Text GameObject under the caller's parent. Each frame FontObj.lateUpdate has every Text
 * copy its world position and lossy scale into its Data, and if any Data changed or was revoked it
 * rebuilds the whole mesh, asking NGUIFont.Print to lay out each enabled entry through a hidden
 * NGUI UILabel. Callers keep the returned InterfaceObj and change the text through its setters;
 * Revocation destroys the Text object, whose destroy callback removes it from its FontObj.
 */
using System.Collections.Generic;
using UnityEngine;
using AppSystem;

namespace SpriteStudio
{
    /*
	 * リソース種別毎に用意されたフォントからテキストの管理を行う。
	 */
    public class TextManager : Base
    {

        /// <summary>
        /// Filled in start, one FontObj per font asset in m_aFontData order; the list index is the
        /// iFontId taken by EntryText and CancelText, so those calls need start to have run.
        /// </summary>
        private List<FontObj> m_FontObjList;

        /// <summary>
        /// Held only until start consumes it, then set to null.
        /// </summary>
        private Object[] m_aFontData;

        /// <summary>
        /// Render queue given to every FontObj's material copy; the two-argument constructor
        /// overrides it.
        /// </summary>
        private int m_iRenderQueue = 3000;


        /*
		 * @param a_aFont 管理するフォント
		 */
        public TextManager(Object[] aFontData)
        {
            m_aFontData = aFontData;
        }

        /*
		 * @param a_aFont      管理するフォント
		 * @param a_iRenderQueue   描画優先順位
		 */
        public TextManager(Object[] aFontData, int iRenderQueue)
            : this(aFontData)
        {
            m_iRenderQueue = iRenderQueue;
        }

        /*
		 * Fontを生成する。
		 */
        private void createFont(ref Font font, Object fontData, GameObject gameObject)
        {
            // Each font asset must be a GameObject carrying an NGUI UIFont; anything else leaves
            // go or nguiFont null and the following calls throw.
            GameObject go = fontData as GameObject;
            UIFont nguiFont = go.GetComponent<UIFont>();
            // The UILabel is attached to the FontObj GameObject passed in, not to the manager
            // itself.
            font = new NGUIFont(gameObject, nguiFont, nguiFont.material);
        }

        public void SetLayer(int iLayer, float fPositionZ)
        {
            // Changes only this GameObject's layer and z; FontObj children copy the parent layer
            // once, in their own start, so a later call does not reach them.
            getGameObject().layer = iLayer;
            Vector3 vPos = getGameObject().transform.localPosition;
            vPos.z = fPositionZ;
            getGameObject().transform.localPosition = vPos;
        }

        public void SetLayer(int iLayer)
        {
            getGameObject().layer = iLayer;
        }

        /*
		 * テキストを登録する。
		 */
        public InterfaceObj EntryText(GameObject parentGameObject, Vector3 vPos, Vector3 vScale, int iFontId)
        {
            // iFontId must be a valid index into m_FontObjList; the entry is drawn by that font's
            // mesh and placed by the Text object created under parentGameObject.
            return m_FontObjList[iFontId].EntryText(parentGameObject, vPos, vScale);
        }

        /*
		 * 登録している情報を削除する。
		 */
        public void CancelText(InterfaceObj interfaceObj, int iFontId)
        {
            // Must be given the same iFontId used at EntryText, since only that FontObj's list
            // holds the entry; otherwise nothing is removed.
            m_FontObjList[iFontId].CancelText(interfaceObj);
        }

        public void ResetText()
        {
            // Clears entries and triangles on every FontObj; Text GameObjects are left in place.
            foreach (FontObj fontObj in m_FontObjList)
            {
                fontObj.ResetText();
            }
        }


        protected override void createBehaviour()
        {
            setCallback(BehaviourObj.ECallbackType.START, start);
        }


        protected override string getObjName()
        {
            return "textManager";
        }


        private void start()
        {
            m_FontObjList = new List<FontObj>();

            GameObject gameObject = getGameObject();
            Vector2 vScreenRate = Control.GetScreenRate();
            // Undoes the screen rate on this node so the children work in unscaled units: a rate
            // of (2, 1.5) gives a scale of (0.5, 0.667, 1).
            gameObject.transform.localScale = new Vector3(1.0f / vScreenRate.x, 1.0f / vScreenRate.y, 1.0f);
            foreach (Object fontData in m_aFontData)
            {
                // Each FontObj is parented here before its own start runs, and that start reads
                // the parent's layer.
                FontObj fontObj = new FontObj(m_iRenderQueue);
                fontObj.CreateBehaviour();
                fontObj.SetParentGameObject(gameObject);

                // createFont fills font through the ref parameter and attaches the UILabel to this
                // FontObj's GameObject.
                Font font = null;
                createFont(ref font, fontData, fontObj.GetGameObject());
                fontObj.SetFont(font);
                m_FontObjList.Add(fontObj);
            }
            // Drops the asset references, so the list can be built only once.
            m_aFontData = null;
        }



        /*
		 * NGUI用　Fontクラス
		 */
        private class NGUIFont : Font
        {
            /// <summary>
            /// Label kept disabled from construction and used only to measure text and to generate
            /// its quads through OnFill.
            /// </summary>
            private UILabel m_Label;


            /// <summary>
            /// The font's material, read by FontObj.start for its renderer.
            /// </summary>
            private Material m_Material;


            public NGUIFont(GameObject gameObject, UIFont font, Material material)
            {
                m_Label = gameObject.AddComponent<UILabel>();
                m_Label.enabled = false;
                m_Label.font = font;

                m_Material = material;
            }

            public override Vector2 GetTextSize(string text)
            {
                // Returns the label's relativeSize, in the label's own units; Data.GetTextSize
                // multiplies it by the entry's scale.
                m_Label.text = text;
                return m_Label.relativeSize;
            }

            public override Material Getmaterial()
            {
                return m_Material;
            }


            public override void Print(ref List<Vector3> vVertList, ref List<Vector2> vUvList, ref List<Color32> colorList, Data data)
            {
                BetterList<Vector3> vNGUIVertList = new BetterList<Vector3>();
                BetterList<Vector2> vNGUIUvList = new BetterList<Vector2>();
                BetterList<Color32> vNGUIcolorList = new BetterList<Color32>();


                m_Label.text = data.GetText();
                m_Label.color = data.GetColor();

                // Maps the entry's pivot to NGUI; BOTTOMRIGHT and any value outside the enum both
                // become BottomRight.
                switch (data.GetPivot())
                {
                    case TextManager.InterfaceObj.EPivot.TOPLEFT: m_Label.pivot = UIWidget.Pivot.TopLeft; break;
                    case TextManager.InterfaceObj.EPivot.TOP: m_Label.pivot = UIWidget.Pivot.Top; break;
                    case TextManager.InterfaceObj.EPivot.TOPRIGHT: m_Label.pivot = UIWidget.Pivot.TopRight; break;
                    case TextManager.InterfaceObj.EPivot.LEFT: m_Label.pivot = UIWidget.Pivot.Left; break;
                    case TextManager.InterfaceObj.EPivot.CENTER: m_Label.pivot = UIWidget.Pivot.Center; break;
                    case TextManager.InterfaceObj.EPivot.RIGHT: m_Label.pivot = UIWidget.Pivot.Right; break;
                    case TextManager.InterfaceObj.EPivot.BOTTOMLEFT: m_Label.pivot = UIWidget.Pivot.BottomLeft; break;
                    case TextManager.InterfaceObj.EPivot.BOTTOM: m_Label.pivot = UIWidget.Pivot.Bottom; break;
                    case TextManager.InterfaceObj.EPivot.BOTTOMRIGHT: default: m_Label.pivot = UIWidget.Pivot.BottomRight; break;
                }

                if (data.GetEffect() != TextManager.InterfaceObj.EEffect.NONE)
                {
                    // SHADOW maps to Shadow; any other non-NONE value, which is OUTLINE, maps to
                    // Outline.
                    m_Label.effectStyle = (data.GetEffect() == TextManager.InterfaceObj.EEffect.SHADOW) ? UILabel.Effect.Shadow : UILabel.Effect.Outline;
                    m_Label.effectColor = data.GetEffectColor();
                    m_Label.effectDistance = data.GetEffectDistance();
                }
                else {
                    m_Label.effectStyle = UILabel.Effect.None;
                }

                // OnFill appends the label's vertices, UVs and colours into the three lists in
                // label-relative units.
                m_Label.OnFill(vNGUIVertList, vNGUIUvList, vNGUIcolorList);


                // If the list sizes disagree this entry adds nothing, so the caller's three lists
                // stay parallel.
                if (vNGUIVertList.size != vNGUIUvList.size)
                {
                    return;
                }

                if (vNGUIVertList.size != vNGUIcolorList.size)
                {
                    return;
                }

                // Dataから描画位置を取得する
                Vector3 vPosition = (Vector3)data.GetPosition();
                // Size is the Text object's lossy scale and position its world position, both
                // copied in Text.UpdateParameter.
                Vector2 vSize = data.GetSize();


                Vector3 vPivotOffset = m_Label.pivotOffset;
                Vector3 vRelativeSize = m_Label.relativeSize;
                // Scales the label's pivot offset to world units, e.g. an offset x of -0.5 with
                // size 2 and relative width 3 moves the text by -3.
                vPivotOffset.x = vPivotOffset.x * (vSize.x * vRelativeSize.x);
                vPivotOffset.y = vPivotOffset.y * (vSize.y * vRelativeSize.y);


                int iVertNum = vNGUIVertList.size;
                for (int i = 0; i < iVertNum; i++)
                {
                    Vector3 vPos = vNGUIVertList[i];
                  // Each vertex is scaled by the entry's size, then shifted by position and pivot
                  // offset: a vertex at (1, 0.5) with size (2, 2) at position (10, 5) and zero
                  // offset lands at (12, 6).
                  vPos.x = vPos.x * vSize.x;
                  vPos.y = vPos.y * vSize.y;
                    vPos += vPosition + vPivotOffset;

                    // Appends to all three lists in the same order, so index i in each refers to
                    // the same vertex.
                    vVertList.Add(vPos);
                    vUvList.Add(vNGUIUvList[i]);
                    colorList.Add(vNGUIcolorList[i]);
                }
            }
        }


        /// <summary>
        /// Handle that EntryText returns to callers. The value setters raise m_bUpdate only when a
        /// value really changes, while Enable and Show raise it on every call; that flag is what
        /// makes FontObj rebuild its mesh.
        /// </summary>
        public abstract class InterfaceObj
        {

            public enum EPivot
            {
                TOPLEFT = 0,
                TOP,
                TOPRIGHT,
                LEFT,
                CENTER,
                RIGHT,
                BOTTOMLEFT,
                BOTTOM,
                BOTTOMRIGHT
            }

            public enum EEffect
            {
                NONE = 0,
                SHADOW,
                OUTLINE
            }


            protected string m_Text = string.Empty;
            protected Vector2 m_vSize = Vector2.zero;
            protected Vector2 m_vPos = Vector2.zero;
            protected Color32 m_Color = Color.white;
            protected EPivot m_Pivot;
            protected EEffect m_Effect;
            protected Color m_EffectColor = Color.black;
            protected Vector2 m_vEffectDistance = Vector2.zero;


            /// <summary>
            /// m_bShow starts true; m_bEnable starts false here, and Data's constructor sets it
            /// true.
            /// </summary>
            protected bool m_bShow = true;
            /// <summary>
            /// Dirty flag read and cleared by FontObj.lateUpdate.
            /// </summary>
            protected bool m_bUpdate;
            protected bool m_bEnable;
            /// <summary>
            /// Once set it is never cleared; it marks the entry for removal by FontObj and its Text
            /// object for destruction.
            /// </summary>
            protected bool m_bRevocation;


            public void SetText(string text)
            {
                // Same text leaves the flag untouched, so repeating the call every frame causes no
                // rebuild.
                if (text == m_Text)
                {
                    return;
                }
                m_Text = text;
                m_bUpdate = true;
            }

            public void SetSize(Vector2 vSize)
            {
                if (vSize == m_vSize)
                {
                    return;
                }
                m_vSize = vSize;
                m_bUpdate = true;
            }

            public void SetPosition(Vector2 vPos)
            {
                if (vPos == m_vPos)
                {
                    return;
                }
                m_vPos = vPos;
                m_bUpdate = true;
            }

            public void SetColor(Color32 color)
            {
                // Compares all four bytes, so a change in alpha alone also triggers a rebuild.
                if (color.r == m_Color.r && color.g == m_Color.g && color.b == m_Color.b && color.a == m_Color.a)
                {
                    return;
                }
                m_Color = color;
                m_bUpdate = true;
            }

            public void SetPivot(EPivot pivot)
            {
                if (pivot == m_Pivot)
                {
                    return;
                }
                m_Pivot = pivot;
                m_bUpdate = true;
            }

            public void SetEffect(EEffect effect, Color color, Vector2 vDistance)
            {
                // Skips only when all three match; changing just the distance still marks an
                // update.
                if (effect == m_Effect && color == m_EffectColor && vDistance == m_vEffectDistance)
                {
                    return;
                }
                m_Effect = effect;
                m_EffectColor = color;
                m_vEffectDistance = vDistance;
                m_bUpdate = true;
            }

            public void Enable(bool bEnable)
            {
                // Marks an update even when the value is unchanged.
                m_bEnable = bEnable;
                m_bUpdate = true;
            }

            public void Revocation()
            {
                // Does not set m_bUpdate; FontObj.lateUpdate checks this flag separately, and
                // Text.lateUpdate destroys the GameObject.
                m_bRevocation = true;
            }

            public void Show(bool bFlag)
            {
                m_bShow = bFlag;
                m_bUpdate = true;
            }

            public abstract Vector2 GetTextSize(string text);
        }


        /*
		 * 表示する情報を管理する
		 */
        private class Data : InterfaceObj
        {


            /// <summary>
            /// Font of the FontObj that created this entry, used by GetTextSize.
            /// </summary>
            private Font m_Font;


            public Data(Font font)
            {
                m_bEnable = true;
                m_Font = font;
            }


            public string GetText()
            {
                return m_Text;
            }

            public Vector2 GetSize()
            {
                return m_vSize;
            }

            public Vector2 GetPosition()
            {
                return m_vPos;
            }

            public Color32 GetColor()
            {
                return m_Color;
            }

            public EPivot GetPivot()
            {
                return m_Pivot;
            }
            public EEffect GetEffect()
            {
                return m_Effect;
            }
            public Color GetEffectColor()
            {
                return m_EffectColor;
            }
            public Vector2 GetEffectDistance()
            {
                return m_vEffectDistance;
            }

            public bool IsEnable()
            {
                if( m_bShow == false ) 
                {
                    //表示するフラグが立っていない場合は描画しない
                    return false;
                }

                // Enable follows the Text GameObject's active state through onEnable and
                // onDisable, while Show is the caller's switch; both must be true for the entry to
                // be drawn.
                return m_bEnable;
            }

            public bool IsUpdate()
            {
                return m_bUpdate;
            }

            public void ResetUpdate()
            {
                m_bUpdate = false;
            }

            public bool IsRevocation()
            {
                return m_bRevocation;
            }

            public override Vector2 GetTextSize(string text)
            {
                // Scales the font's relative size by this entry's size: relative (4, 1) with size
                // (10, 10) gives (40, 10).
                Vector2 vTextSize = m_Font.GetTextSize(text);
                vTextSize.x = vTextSize.x * this.GetSize().x;
                vTextSize.y = vTextSize.y * this.GetSize().y;
                return vTextSize;
            }

        }




        /*
		 * FontObjに登録したテキスト
		 */
        private class Text : Base
        {

            /// <summary>
            /// Entry whose position and scale this GameObject supplies.
            /// </summary>
            private Data m_Data;


            private Transform m_Trans;


            /// <summary>
            /// Set by FontObj.EntryText to its removeObject and invoked in onDestroy without a null
            /// check.
            /// </summary>
            private System.Action<Text> m_Callback;


            public Text(Data data, System.Action<Text> callback)
            {
                m_Data = data;
                m_Callback = callback;
            }

            /*
			 * ローカル座標設定
			 */
            public void SetPosition(Vector3 vPos)
            {
                getGameObject().transform.localPosition = vPos;
            }

            /*
			 * スケール設定
			 */
            public void SetScale(Vector3 vScale)
            {
                getGameObject().transform.localScale = vScale;
            }

            public void UpdateParameter()
            {
                if (m_Data == null)
                {
                    return;
                }

                // m_Trans is set in createBehaviour; before that nothing is copied.
                if (m_Trans == null)
                {
                    return;
                }


                // lossyScale is a Vector3 narrowed to Vector2, so the z scale is dropped; these
                // setters raise the update flag only on a real change, so a still object causes no
                // rebuild.
                m_Data.SetSize(m_Trans.lossyScale);
                m_Data.SetPosition(m_Trans.position);
            }


            protected override void createBehaviour()
            {
                setCallback(BehaviourObj.ECallbackType.START, start);
                setCallback(BehaviourObj.ECallbackType.LATE_UPDATE, lateUpdate);
                setCallback(BehaviourObj.ECallbackType.ON_ENABLE, onEnable);
                setCallback(BehaviourObj.ECallbackType.ON_DISABLE, onDisable);
                setCallback(BehaviourObj.ECallbackType.ON_DESTROY, onDestroy);

                // Cached once the callbacks are registered; UpdateParameter depends on it.
                m_Trans = getGameObject().transform;
            }


            protected override string getObjName()
            {
                return "text";
            }


            private void start() { }

            private void lateUpdate()
            {
                if (m_Data == null)
                {
                    return;
                }

                // 削除済みの場合、オブジェクトを削除する
                if (m_Data.IsRevocation() == true)
                {
                    // Destroying the GameObject leads to onDestroy, which unregisters this Text
                    // from its FontObj.
                    Object.Destroy(getGameObject());
                }
            }

            private void onEnable()
            {
                if (m_Data == null)
                {
                    return;
                }
                // Activation changes pass through Data.Enable, which always marks an update, so
                // the mesh is rebuilt to add or drop this text.
                m_Data.Enable(true);
            }

            private void onDisable()
            {
                if (m_Data == null)
                {
                    return;
                }
                m_Data.Enable(false);
            }

            /// <summary>
            /// m_Callback is FontObj.removeObject, which drops this Text from m_TextList so
            /// UpdateParameter is no longer called on it.
            /// </summary>
            private void onDestroy()
            {
                // コールバック呼び出し
                m_Callback(this);
            }

        }


        /*
		 * テキスト表示のための基底クラス
		 */
        private abstract class Font
        {
            /// <summary>
            /// NGUIFont implements these; Print must append equal numbers of vertices, UVs and
            /// colours in groups of four, or FontObj abandons that frame's rebuild.
            /// </summary>
            public abstract Vector2 GetTextSize(string text);
            public abstract Material Getmaterial();
            public abstract void Print(ref List<Vector3> vVertList, ref List<Vector2> vUvList, ref List<Color32> colorList, Data data);
        }



        /*
		 * テキストを表示するためのクラス
		 */
        private class FontObj : Base
        {

            private const int c_m_iDefaultDataBuffer = 512;


            /// <summary>
            /// Two triangles per quad, (0,1,2) and (2,3,0), offset by 4 for each quad: quad 1 uses
            /// 4,5,6,6,7,4.
            /// </summary>
            private static readonly int[] c_m_aiIndex = { 0, 1, 2, 2, 3, 0 };

            /// <summary>
            /// Hold the last built mesh arrays; m_avVert.Length is compared with the next vertex
            /// count to decide whether m_aiIndex must be reallocated.
            /// </summary>
            private Vector3[] m_avVert;
            private Vector2[] m_avUV;
            private Color32[] m_aColor;

            private Material[] m_aMaterial;
            private int[] m_aiIndex;

            /// <summary>
            /// Entries drawn by this font; they are the Data objects created by EntryText and are
            /// cast back to Data in lateUpdate.
            /// </summary>
            private List<InterfaceObj> m_DataList;


            private MeshRenderer m_MeshRenderer;
            private MeshFilter m_MeshFilter;
            private Mesh m_Mesh;
            private Font m_Font;
            private int m_iRenderQueue;


            /// <summary>
            /// Text objects refreshed each frame; an entry leaves only through removeObject when
            /// its GameObject is destroyed.
            /// </summary>
            private List<Text> m_TextList;

            /// <summary>
            /// Set when CancelText removes an entry, forcing the next lateUpdate to rebuild or
            /// clear the mesh.
            /// </summary>
            private bool m_bCancel;

            public FontObj(int iRenderQueue)
            {
                m_DataList = new List<InterfaceObj>();
                m_iRenderQueue = iRenderQueue;
                m_TextList = new List<Text>();
            }


            public GameObject GetGameObject()
            {
                return getGameObject();
            }

            /*
			 * テキストを登録する。
			 */
            public InterfaceObj EntryText(GameObject parentGameObject, Vector3 vPos, Vector3 vScale)
            {
                // The Data takes this FontObj's current font, so SetFont must already have been
                // called.
                Data data = new Data(m_Font);
                m_DataList.Add(data);

                // Textオブジェクトを作成する
                Text textObject = new Text(data, removeObject);
                // The Text GameObject lives under the caller's parent, not under this FontObj, and
                // supplies the position and scale the entry is drawn with.
                textObject.CreateBehaviour();
                textObject.SetParentGameObject(parentGameObject);
                textObject.SetPosition(vPos);
                textObject.SetScale(vScale);
                m_TextList.Add(textObject);

                return data;
            }


            /*
			 * 登録している情報を削除する。
			 */
            public void CancelText(InterfaceObj interfaceObj)
            {
                // Only a successful removal flags the mesh for rebuild; an unknown object is
                // ignored.
                if (m_DataList.Remove(interfaceObj))
                {
                    m_bCancel = true;
                }
            }

            public void ResetText()
            {
                // Clears the drawn triangles at once; m_bCancel is not set and m_TextList is kept.
                m_Mesh.SetTriangles(null, 0);
                m_DataList.Clear();
            }

            /*
			 * 表示するフォントを設定する
			 */
            public void SetFont(Font font)
            {
                m_Font = font;
            }


            protected override void createBehaviour()
            {
                setCallback(BehaviourObj.ECallbackType.START, start);
                setCallback(BehaviourObj.ECallbackType.LATE_UPDATE, lateUpdate);
                setCallback(BehaviourObj.ECallbackType.ON_DESTROY, onDestroy);
            }


            protected override string getObjName()
            {
                return "fontObj";
            }


            private void start()
            {
                // Initial capacity of 2048 vertices, 512 quads and 3072 indices; lateUpdate
                // replaces these arrays with exact-size ones when it builds.
                int iVertNum = 2048;
                int iSpriteNum = iVertNum / 4;

                m_avVert = new Vector3[iVertNum];
                m_avUV = new Vector2[iVertNum];
                m_aColor = new Color32[iVertNum];
                m_aiIndex = new int[iSpriteNum * 6];

                m_MeshRenderer = getGameObject().AddComponent<MeshRenderer>();
                m_aMaterial = new Material[1];
                // Assigns the font's shared material; reading materials then gives this renderer
                // its own copy, so the render queue change leaves the font asset's material
                // unchanged.
                m_aMaterial[0] = m_Font.Getmaterial();
                m_MeshRenderer.sharedMaterials = m_aMaterial;
                m_aMaterial = m_MeshRenderer.materials;
                m_aMaterial[0].renderQueue = m_iRenderQueue;
                m_MeshRenderer.sharedMaterials = m_aMaterial;

                m_MeshFilter = getGameObject().AddComponent<MeshFilter>();
                m_Mesh = new Mesh();
                m_Mesh.vertices = m_avVert;
                m_Mesh.uv = m_avUV;
                m_Mesh.subMeshCount = 1;

                m_MeshFilter.mesh = m_Mesh;

                // レイヤーを設定する
                GameObject myGameObject = getGameObject();
                myGameObject.name = m_aMaterial[0].name;
                // Needs the parent set by SetParentGameObject before start runs; the layer is
                // copied only here.
                myGameObject.layer = myGameObject.transform.parent.gameObject.layer;
            }


            private void lateUpdate()
            {
                // Without a font nothing is built, and the message is logged on every frame.
                if (m_Font == null)
                {
                    DebugLog.Print("Undefined Font Class", DebugLog.ECategory.ALL);
                    return;
                }

                if (m_DataList.Count == 0)
                {
                    // With no entries the mesh is cleared once after a CancelText, and otherwise
                    // left as it is.
                    if (m_bCancel)
                    {
                        m_Mesh.SetTriangles(null, 0);
                        m_bCancel = false;
                    }
                    return;
                }

                // Copies each Text's position and scale into its Data first, so movement shows up
                // in the update check below.
                foreach (Text text in m_TextList)
                {
                    // 親からパラメータ参照して情報を更新する
                    text.UpdateParameter();
                }


                List<Vector3> vVertList = new List<Vector3>();
                List<Vector2> vUvList = new List<Vector2>();
                List<Color32> colorList = new List<Color32>();

                // Revocation チェック
                bool isUpdate = m_bCancel; // Updateがあるかどうか
                int count = m_DataList.Count;
                // Walks backwards because CancelText removes entries from m_DataList inside the
                // loop, and a forward walk would skip the entry after each removal; isUpdate
                // starts from m_bCancel so that removals made by an earlier CancelText call also
                // trigger a rebuild.
                for (int i = count - 1; i >= 0; i--)
                {
                    // The cast relies on every entry being a Data, which holds while entries come
                    // only from EntryText.
                    Data revocationData = m_DataList[i] as Data;
                    // 削除済みの場合、下から削除する
                    if (revocationData.IsRevocation() == true)
                    {
                        CancelText(revocationData);

                        // アップデートフラグONで挿げ替え
                        isUpdate = true;
                    }
                    else if (revocationData.IsUpdate() == true)
                    {
                        // アップデートされているものがあったら
                        // アップデートフラグONで挿げ替え
                        isUpdate = true;
                    }
                }

                // アップデートされているものが無い場合は何もしない
                if (isUpdate == false)
                {
                    return;
                }
                m_bCancel = false;



                // Rebuilds from all remaining entries, not just the changed ones; hidden or
                // disabled entries add no vertices but still have their flag reset.
                foreach (Data data in m_DataList)
                {
                    // 表示の可否判定
                    if (data.IsEnable() == true)
                    {
                        m_Font.Print(ref vVertList, ref vUvList, ref colorList, data);
                    }

                    // 更新チェックをリセットする
                    data.ResetUpdate();
                }


                if (vVertList.Count == 0)
                {
                    // Everything hidden: the triangles are cleared so nothing stale stays on
                    // screen.
                    m_Mesh.SetTriangles(null, 0);
                    return;
                }

                // These checks leave the previous mesh in place when the lists disagree or do not
                // form whole quads.
                if (vVertList.Count != vUvList.Count)
                {
                    return;
                }

                if (vVertList.Count != colorList.Count)
                {
                    return;
                }

                if (vVertList.Count % 4 != 0)
                {
                    return;
                }



                int iVertNum = vVertList.Count;
                int iSpriteNum = iVertNum / 4;

                // m_avVert still has the previous build's length (2048 before the first build), so
                // the index array is reallocated only when the vertex count changes: 3 quads give
                // 12 vertices and an 18-entry index array.
                if (iVertNum != m_avVert.Length)
                {
                    m_aiIndex = new int[iSpriteNum * 6];
                }


                m_avVert = vVertList.ToArray();
                m_avUV = vUvList.ToArray();
                m_aColor = colorList.ToArray();

                for (int i = 0; i < iSpriteNum; i++)
                {
                    for (int j = 0; j < 6; j++)
                    {
                        m_aiIndex[j + (i * 6)] = c_m_aiIndex[j] + (i * 4);
                    }
                }
                // Triangles are cleared before the vertex arrays are replaced, so no old index
                // points past the end of a shorter new vertex array.
                m_Mesh.SetTriangles(null, 0);

                m_Mesh.vertices = m_avVert;
                m_Mesh.uv = m_avUV;
                m_Mesh.colors32 = m_aColor;

                m_Mesh.SetTriangles(m_aiIndex, 0);
                m_Mesh.RecalculateBounds();
                m_Mesh.RecalculateNormals();
            }

            private void onDestroy()
            {
                // The mesh was created with new in start, so it is destroyed explicitly along with
                // this object.
                Object.Destroy(m_Mesh);
                m_Mesh = null;
            }

            // テキスト削除時のコールバック
            private void removeObject(Text text) {

                // Called from Text.onDestroy; the entry's Data leaves m_DataList separately,
                // through revocation or CancelText.
                m_TextList.Remove(text);

            }

        }

    }
}
