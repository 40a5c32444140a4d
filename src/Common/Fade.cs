/*
 * Animates the vertex alpha of a full-screen quad to cover or uncover the screen. createBehaviour
 * registers start, update and onDestroy as callbacks, and start builds the mesh and material and
 * leaves the renderer hidden. FadeOut ramps the alpha from 0 up to m_fAlpha, FadeIn ramps it from
 * m_fAlpha down to 0, and update advances the ramp each frame until isEnd. FadeIn and FadeOut use
 * the mesh arrays, so start must have run first.
 */
using UnityEngine;

namespace Common
{
	public class Fade : AppSystem.Base {
		//シェーダー名
		private const string c_m_ShaderName = "Custom/GUI vertexAlpha";

		//MeshRenderer
		private MeshRenderer m_MeshRenderer;
		//MeshFilter
		private MeshFilter m_MeshFilter;
		//Mesh
		private Mesh m_Mesh;

		//色
		private Color[] m_aColor;
		//フェードステップ
		private enum EStep {
			FADE,
			IDLE,
		}
		private EStep m_Step;
		//時間
		private float m_fTime;
		//アルファ値
		private float m_fAlpha = 1.0f;
		//1フレーム当たりの時間
		readonly private static float s_m_fFrameTime = 1.0f / AppSystem.Define.FPS;
		//加算値
		private float m_fAdd;
		//フレームで進める
		private bool m_bUpdateFrame;


		// フェードイン
		public void FadeIn(Color color, float fTime) {
			// アルファ値が0以下なら、処理中の場合はIDLEに変更する
			if(m_aColor[0].a <= 0.0f) {
				// Nothing is visible, so there is nothing to fade in, and a running fade stops
				// where it is.
				if(m_Step == EStep.FADE) m_Step = EStep.IDLE;
				return;
			}
			// データ記録
			m_fTime = fTime;
			// アルファ値をセットアップ
			color.a = m_fAlpha;
			// Alpha starts at m_fAlpha and m_fAdd is the change per second. With m_fAlpha 1 and
			// fTime 0.5 it is -2, so the alpha reaches 0 after 0.5 s; a zero or negative fTime
			// gives -m_fAlpha, and the fade ends on the next update.
			setColor(color);
			// 1フレームに当たりの加算値を計算
			m_fAdd = fTime <= 0 ? -m_fAlpha : (-m_fAlpha / fTime);
			m_Step = EStep.FADE;
			// 表示させておく
			m_MeshRenderer.enabled = true;
		}
		// フェードアウト
		public void FadeOut(Color color, float fTime) {
			// データ記録
			m_fTime = fTime;
			// Starts fully transparent and rises toward m_fAlpha at m_fAlpha/fTime per second; as
			// with FadeIn, an fTime of 0 or less finishes on the next update.
			color.a = 0.0f;
			setColor(color);
			m_fAdd = fTime <= 0 ? m_fAlpha : (m_fAlpha / fTime);
			m_Step = EStep.FADE;
			// 表示させておく
			m_MeshRenderer.enabled = true;
		}

		//フェード処理中か
		public bool IsFade() { return m_Step != EStep.IDLE; }
		//描画中か
		public bool IsDraw() { return m_aColor[0].a > 0.0f; }
		//不透明度設定
		public void SetAlpha(float fAlpha) { m_fAlpha = fAlpha; }
		//GameObject
		public GameObject GetGameObject() { return getGameObject(); }
		//フレームで進める
		public void SetUpdateFrame(bool bFlag) { m_bUpdateFrame = bFlag; }

		//色取得
		protected Color getColor() { return m_aColor[0]; }
		// 色設定
		protected void setColor(Color color) { for(uint loop = 0; loop < m_aColor.Length; loop++) m_aColor[loop] = color; }
		// 時間取得
		protected float getTime() { return m_fTime; }
		// 時間設定
		protected void setTime(float fTime) { m_fTime = fTime; }

		// コールバッククラス生成
		protected override void createBehaviour() {
			// Start
			setCallback(BehaviourObj.ECallbackType.START, start);
			//Update
			setCallback(BehaviourObj.ECallbackType.UPDATE, update);
			//OnDestroy
			setCallback(BehaviourObj.ECallbackType.ON_DESTROY, onDestroy);
 		}

		// オブジェクトの名前を返す
		protected override string getObjName() { return "Fade"; }
		// レイヤー
		protected virtual int getLayer() { return 0; }
		// フェード終わったか
		protected virtual bool isEnd() { return m_fTime <= 0 ? true : false; }
		// レンダーキュー
		protected virtual int getRenderQueue() { return 3000; }

		// 開始処理
		private void start() {
			//GameObject取得
			GameObject gameObject = getGameObject();
			// レイヤー変更
			gameObject.layer = getLayer();
			// MeshRenderer 取得と設定
			m_MeshRenderer = gameObject.AddComponent<MeshRenderer>();
			{
				Material[] aMaterial = new Material[1];
				Shader shader = Shader.Find(c_m_ShaderName);
				aMaterial[0] = new Material(shader);
				aMaterial[0].mainTexture = null;
				aMaterial[0].renderQueue = getRenderQueue();
				m_MeshRenderer.sharedMaterials = aMaterial;
				m_MeshRenderer.castShadows = false;
				m_MeshRenderer.receiveShadows = false;
			}

			// 座標変更
			Vector3[] aPosition = {
				new Vector3(AppSystem.Define.ScreenBaseWidth * -0.5f, AppSystem.Define.ScreenBaseHeight * 0.5f, 0.0f),
				new Vector3(AppSystem.Define.ScreenBaseWidth * 0.5f, AppSystem.Define.ScreenBaseHeight * 0.5f, 0.0f),
				new Vector3(AppSystem.Define.ScreenBaseWidth * -0.5f, AppSystem.Define.ScreenBaseHeight * -0.5f, 0.0f),
				new Vector3(AppSystem.Define.ScreenBaseWidth * 0.5f, AppSystem.Define.ScreenBaseHeight * -0.5f, 0.0f),
			};
			// UV座標
			Vector2[] aUVPosition = {
				new Vector2(0, 1),
				new Vector2(1, 1),
				new Vector2(0, 0),
				new Vector2(1, 0),
			};
			// 三角形
			int[] aTriangle = {
				0,1,2,1,3,2,
			};
			// 色
			m_aColor = new Color[] {
				new Color(1, 1, 1, 0),
				new Color(1, 1, 1, 0),
				new Color(1, 1, 1, 0),
				new Color(1, 1, 1, 0),
			};
			// MeshFilter 取得と設定
			m_MeshFilter = gameObject.AddComponent<MeshFilter>();
			{
				// メッシュ作成
				m_Mesh = new Mesh();
				m_Mesh.Clear();
				m_Mesh.vertices = aPosition;
				m_Mesh.uv = aUVPosition;
				// The colours are assigned by value, so later changes to m_aColor only show once
				// they are assigned to the mesh again, as update does.
				m_Mesh.colors = m_aColor;
				m_Mesh.RecalculateNormals();
				m_Mesh.subMeshCount = 1;
				m_Mesh.SetTriangles(aTriangle, 0);
				m_Mesh.RecalculateBounds();
				m_Mesh.RecalculateNormals();
				//割り当て
				m_MeshFilter.mesh = m_Mesh;
			}
			// 初期化
			m_Step = EStep.IDLE;
			// Stays hidden until a fade starts; FadeIn and FadeOut enable it.
			m_MeshRenderer.enabled = false;
		}

		// 毎フレーム処理
		private void update()
		{
			// Only FADE does any work; in IDLE the quad keeps its last colour.
			switch(m_Step) {
			case EStep.FADE:		// フェード中
				// タイム処理
				updateTime();
				// 計算して色設定
				setColor(calcColor());
				// Mesh.colors copies the array, so it is assigned every frame to upload the new
				// alpha.
				m_Mesh.colors = m_aColor;
				// フェード中なら終了しているかの確認
				if(isEnd()) m_Step = EStep.IDLE;
				break;
			}
		}

		// スクリプトインスタンスが破棄された時に呼ばれる
		private void onDestroy() {
			// A mesh made with new Mesh() is not freed along with its GameObject, so it is
			// destroyed here.
			UnityEngine.Object.Destroy(m_Mesh);
			m_Mesh = null;
		}

		//時間処理
		private void updateTime() {
			// With frame stepping, each update counts as exactly 1/FPS seconds, so the fade length
			// follows frames rather than real time.
			if(m_bUpdateFrame) m_fTime -= s_m_fFrameTime;
			else m_fTime -= Time.deltaTime;
		}

		//色計算
		private Color calcColor() {
			// アルファ値の計算
			if(m_bUpdateFrame) m_aColor[0].a += m_fAdd * s_m_fFrameTime;
			else m_aColor[0].a += m_fAdd * Time.deltaTime;
			// タイムは0以下？
			if(m_fTime <= 0.0f) {
				// At the end the alpha snaps to the exact target so no step overshoot remains; a
				// fade-in (negative rate) also hides the renderer.
				if(m_fAdd > 0.0f) {
					m_aColor[0].a = m_fAlpha;
				} else {
					m_aColor[0].a = 0.0f;
					m_MeshRenderer.enabled = false;
				}
			}

			// Only element 0 is animated, and setColor copies it to all four vertices.
			return m_aColor[0];
		}
	}
}
