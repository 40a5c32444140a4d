using UnityEngine;

/// <summary>
/// 定数の定義.
/// </summary>
namespace SpriteStudio
{
	public static class Define
	{
		// 一番近いZ座標.
		private const float c_m_fNearClip = -10.0f;

		// 一番遠いZ座標.
		private const float c_m_fFarClip = 1500.0f;

		// Topレイヤーの配置座標.
		private const float c_m_fTopLayerZ = 100.0f;
		// Nearレイヤーの配置座標.
		private const float c_m_fNearLayerZ = 300.0f;
		// Midレイヤーの配置座標.
		private const float c_m_fMidLayerZ = 700.0f;
		// Farレイヤーの配置座標.
		private const float c_m_fFarLayerZ = 1200.0f;

		// Topレイヤーの配置座標.
		private const float c_m_fTopTextLayerZ = 50.0f;
		// Nearレイヤーの配置座標.
		private const float c_m_fNearTextLayerZ = 250.0f;
		// Midレイヤーの配置座標.
		private const float c_m_fMidTextLayerZ = 650.0f;
		// Farレイヤーの配置座標.
		private const float c_m_fFarTextLayerZ = 1150.0f;

		// Topレイヤー.
		private const int c_m_iTopLayer = 28;
		// Nearレイヤー.
		private const int c_m_iNearLayer = 29;
		// Midレイヤー.
		private const int c_m_iMidLayer = 30;
		// Farレイヤー.
		private const int c_m_iFarLayer = 31;

		// テキストレイヤーの数
		private const int c_m_iNumTextLayer = 4;

		// 配置時の間隔.
		private const float c_m_fObjectSpace = -2.0f;

		/// <summary>
		/// 一番近いZ座標.
		/// </summary>
		public static float NearClip { get { return c_m_fNearClip; } }

		/// <summary>
		/// 一番遠いZ座標.
		/// </summary>
		public static float FarClip { get { return c_m_fFarClip; } }

		/// <summary>
		/// Topレイヤーの配置座標.
		/// </summary>
		public static float TopLayerPositionZ { get { return c_m_fTopLayerZ; } }

		/// <summary>
		/// Nearレイヤーの配置座標.
		/// </summary>
		public static float NearLayerPositionZ { get { return c_m_fNearLayerZ; } }

		/// <summary>
		/// Midレイヤーの配置座標.
		/// </summary>
		public static float MidLayerPositionZ { get { return c_m_fMidLayerZ; } }

		/// <summary>
		/// Farレイヤーの配置座標.
		/// </summary>
		public static float FarLayerPositionZ { get { return c_m_fFarLayerZ; } }

		/// <summary>
		/// Topレイヤーの配置座標.
		/// </summary>
		public static float TopTextLayerPositionZ { get { return c_m_fTopTextLayerZ; } }

		/// <summary>
		/// Nearレイヤーの配置座標.
		/// </summary>
		public static float NearTextLayerPositionZ { get { return c_m_fNearTextLayerZ; } }

		/// <summary>
		/// Midレイヤーの配置座標.
		/// </summary>
		public static float MidTextLayerPositionZ { get { return c_m_fMidTextLayerZ; } }

		/// <summary>
		/// Farレイヤーの配置座標.
		/// </summary>
		public static float FarTextLayerPositionZ { get { return c_m_fFarTextLayerZ; } }

		/// <summary>
		/// Topレイヤー.
		/// </summary>
		public static int TopLayer { get { return c_m_iTopLayer; } }

		/// <summary>
		/// Nearレイヤー.
		/// </summary>
		public static int NearLayer { get { return c_m_iNearLayer; } }

		/// <summary>
		/// Midレイヤー.
		/// </summary>
		public static int MidLayer { get { return c_m_iMidLayer; } }

		/// <summary>
		/// Farレイヤー.
		/// </summary>
		public static int FarLayer { get { return c_m_iFarLayer; } }

		/// <summary>
		/// テキストレイヤー数.
		/// </summary>
		public static int NumTextLayer { get { return c_m_iNumTextLayer; } }
		/// <summary>
		/// 配置時の間隔.
		/// </summary>
		public static float ObjectSpace { get { return c_m_fObjectSpace; } }
	};
}
