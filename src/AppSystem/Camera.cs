/*
 * Builds the system camera on the behaviour's START callback. It adds an orthographic camera that
 * draws only Define.Layer on top of other cameras, plus a child camera that draws no objects and
 * only clears the screen.
 */
using UnityEngine;

namespace AppSystem
{
	/// <summary>
	/// カメラ.
	/// </summary>
	public class Camera : Base
	{
		/// <summary>
		/// クリッピングプレーン.
		/// z 値は 0 以下である必要があります.
		/// </summary>
		private const float c_m_fNearClip = -100.0f;
		private const float c_m_fFarClip = 0.0f;

		private const int c_m_iDepth = 100;

		private UnityEngine.Camera m_Camera;

		public Camera()
		{
		}

		public UnityEngine.Camera GetCamera()
		{
			return m_Camera;
		}

		protected override void createBehaviour()
		{
			setCallback( BehaviourObj.ECallbackType.START, start );
		}

		protected override string getObjName()
		{
			return "System Camera";
		}

		private void start()
		{
			m_Camera = getGameObject().AddComponent<UnityEngine.Camera>();
			m_Camera.orthographic = true;
			m_Camera.nearClipPlane = c_m_fNearClip;
			m_Camera.farClipPlane = c_m_fFarClip;
			// Half the base height, so the view spans ScreenBaseHeight units from top to bottom.
			m_Camera.orthographicSize = Define.ScreenBaseHeight * 0.5f;
			m_Camera.cullingMask = (int)( 1 << Define.Layer );
			// Depth 100 with depth-only clearing draws over lower-depth cameras without erasing
			// their colour.
			m_Camera.depth = c_m_iDepth;
			m_Camera.clearFlags = CameraClearFlags.Depth;

			// 縦横比が違うと余白ができるため、カメラの見えない余白を黒くするためもう１つカメラを作る.
			GameObject goClearCamera = new GameObject( "ClearCamera" );
			goClearCamera.transform.parent = getGameObject().transform;
			UnityEngine.Camera clearCamera = goClearCamera.AddComponent<UnityEngine.Camera>();
			// Depth 0 renders before the main camera, and mask 0 draws no objects, so this camera
			// only clears.
			clearCamera.depth = 0.0f;
			clearCamera.cullingMask = 0;
			clearCamera.clearFlags = CameraClearFlags.Skybox;
			clearCamera.backgroundColor = Color.black;
		}
	}
}
