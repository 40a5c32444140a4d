/*
 * Turns the first touch and the Escape key into per-frame bit flags that other code queries
 * through IsPushKey, IsPressKey and IsReleaseKey. Each update rebuilds m_iPress from scratch. It
 * classifies a touch as a flick, swipe, tap or long tap from how far the touch moved from its
 * start point, relative to screen size, and how long it lasted. Comparing m_iPress with the
 * previous frame's value then gives the push bits (newly set) and the release bits (newly
 * cleared). Swipe bits are latched in m_iSwipePress, so they stay pressed until no touch remains.
 */
namespace AppSystem
{
	public class InputManager : Base
	{
		public enum ECode
		{
			TAP						= 0x0001,	// タップした瞬間
			LONG_TAP				= 0x0002,	// 長時間タップした瞬間
			SWIPE_RIGHT				= 0x0020,	// 右にスワイプした瞬間
			SWIPE_LEFT				= 0x0040,	// 左にスワイプした瞬間
			SWIPE_UP				= 0x0080,	// 上にスワイプした瞬間
			SWIPE_DOWN				= 0x0100,	// 下にスワイプした瞬間
			FLICK_RIGHT				= 0x0200,	// 右にフリックした瞬間
			FLICK_LEFT				= 0x0400,	// 左にフリックした瞬間
			FLICK_UP				= 0x0800,	// 上にフリックした瞬間
			FLICK_DOWN				= 0x1000,	// 下にフリックした瞬間

			BACK					= 0x2000,	// 戻るキーが押されている間ずっと
			TOUCH					= 0x4000,	// タッチしている間ずっと
			LONG_TOUCH				= 0x8000,	// 長時間タッチしている間ずっと

			/// <summary>
			/// This shares the value of BACK, so testing either one tests the same bit.
			/// </summary>
			ANDROID_BACK			= 0x2000,	// Android端末で戻るキーが押されている間ずっと

			/// <summary>
			/// -1 has every bit set, so IsPushKey(ALL) is true when any code was pushed.
			/// </summary>
			ALL						= -1		// すべて(ビットフラグ用)
		};
		const float  c_m_fFlickTime			=  0.1f;	// フリック判定の時間
		/// <summary>
		/// The thresholds are fractions of the screen size. On a 1080 by 1920 screen, a flick needs
		/// 43.2 px horizontally or 57.6 px vertically, and a swipe needs 54 px or 76.8 px.
		/// </summary>
		const float  c_m_fFlickRateW		=  0.04f;	// フリック判定の横幅移動量
		const float  c_m_fFlickRateH		=  0.03f;	// フリック判定の縦幅移動量
		const float  c_m_fSwipekRateW		=  0.05f;	// スワイプ判定の横幅移動量
		const float  c_m_fSwipekRateH		=  0.04f;	// スワイプ判定の縦幅移動量
		const float  c_m_fLongTapTime		=  0.5f;	// ロングタップ判定の時間

		UnityEngine.Vector2					m_vPushPosition;				// 最新のプッシュ座標
		UnityEngine.Vector2					m_vTouchPosition;				// 最新のタッチ座標
		UnityEngine.Vector2					m_vTouchDeltaPosition;			// 最新のタッチの移動座標
		/// <summary>
		/// This sums the squared length of each frame's movement rather than the distance. Two
		/// steps of (3,4) give 50, not 10.
		/// </summary>
		float								m_fTotalMove;					// 累計移動座標

		int									m_iPush;						// プッシュ情報
		int									m_iRelease;						// リリース情報
		int									m_iPress;						// プレス情報
		int									m_iOldPress;					// 過去の情報
		/// <summary>
		/// This holds the swipe bits found during the current touch and is ORed into m_iPress every
		/// frame until touchCount drops to zero.
		/// </summary>
		int									m_iSwipePress;					// スワイプの場合もカウントするPress情報
		float								m_fTouchTime;					// タッチ時間

		/// <summary>
		/// This is true only during the flick window after touch Began. While it is set, movement
		/// is not tested for swipes.
		/// </summary>
		bool								m_bFlick;						// フリックした
		bool								m_bSwipe;						// スワイプした


		// Constructor & Destructor ============================================================

		public InputManager() : base()
		{}


		// Accessor & Mutator ==================================================================

		public UnityEngine.Vector2 GetPushPosition()			{ return m_vPushPosition; }
		public UnityEngine.Vector2 GetTouchPosition()			{ return m_vTouchPosition; }
		public UnityEngine.Vector2 GetTouchDeltaPosition()		{ return m_vTouchDeltaPosition; }
		public float GetTouchTotalMove()						{ return m_fTotalMove; }

		public bool IsPushKey( ECode code )							{ return ((m_iPush    & (int)code) != 0); }
		public bool IsPressKey( ECode code )							{ return ((m_iPress   & (int)code) != 0); }
		public bool IsReleaseKey( ECode code )						{ return ((m_iRelease & (int)code) != 0); }


		// AppBase =============================================================================

		protected override void createBehaviour()
		{
			setCallback( BehaviourObj.ECallbackType.START,       start );
			setCallback( BehaviourObj.ECallbackType.UPDATE,      update );
			setCallback( BehaviourObj.ECallbackType.LATE_UPDATE, lateUpdate );
		}

		protected override string getObjName()
		{
			return "InputManager";
		}

		void start()
		{
			m_vPushPosition			= UnityEngine.Vector2.zero;
			m_vTouchPosition		= UnityEngine.Vector2.zero;
			m_vTouchDeltaPosition	= UnityEngine.Vector2.zero;
			m_fTotalMove			= 0;

			m_iPush					= 0;
			m_iRelease				= 0;
			m_iPress				= 0;
			m_iOldPress				= 0;
			m_iSwipePress			= 0;

			m_bFlick				= false;
			m_bSwipe				= false;

		}
		
		void update()
		{
			UnityEngine.Vector2	vOldPosition;			// 過去のタッチ座標

			vOldPosition		= m_vTouchPosition;

			// Everything, apart from the latched swipe bits, must be detected again each frame to
			// stay pressed.
			m_iPress	 = 0;

			// キーが入力されている場合はフラグを立てる
			// キー(iOS/Andoroid)
			if ( UnityEngine.Input.GetKey(UnityEngine.KeyCode.Escape) ) { m_iPress |= (int)ECode.BACK; }

			// タッチ(iOS/Android)
			if ( UnityEngine.Input.touchCount > 0 )
			{
				// Only the first touch is read, so extra fingers are ignored.
				UnityEngine.Touch getter = UnityEngine.Input.GetTouch(0);

				// タッチ中のタップ判定
				if ( getter.phase == UnityEngine.TouchPhase.Began )
				{
					// スタート
					m_vPushPosition		= getter.position;
					// The old position is set to the push point, so the delta is zero on the Began
					// frame instead of a jump from where the last touch ended.
					vOldPosition		= m_vPushPosition;
					m_fTotalMove		= 0;
					m_bFlick			= true;

					// flickOff is handed to invoke with c_m_fFlickTime. It clears m_bFlick so that
					// a slower release is not treated as a flick.
					invoke(delegate(){flickOff();}, c_m_fFlickTime);

					m_fTouchTime = 0;
				}
				else if ( getter.phase == UnityEngine.TouchPhase.Ended )
				{
					// フリック
					if( !flick( getter.position ) )
					{
						// スワイプ
						if( !swipe( getter.position ) )
						{
							// A release after a swipe earlier in the same touch gives no tap. A
							// tap held for at least 0.5 s sets both LONG_TAP and TAP.
							if( !m_bSwipe )
							{
								if( m_fTouchTime >= c_m_fLongTapTime ) { m_iPress |= (int)ECode.LONG_TAP; }
								m_iPress |= (int)ECode.TAP;
							}
						}
					}
				}
				else
				{
					// While the flick window is open, movement is not checked for swipes. After it
					// closes, swipe is tested on every frame of the touch.
					if( !m_bFlick )
					{
						// スワイプ
						if( !swipe( getter.position ) )
						{
							if( !m_bSwipe )
							{
							}
						}
					}
				}

				m_vTouchPosition = getter.position;

				// タッチ情報を登録する
				if( getter.phase != UnityEngine.TouchPhase.Ended ) { m_iPress |= (int)ECode.TOUCH; }
				// The time is tested before it is increased, so it is 0 on the Began frame, and
				// LONG_TOUCH first appears one frame after it reaches 0.5 s.
				if( m_fTouchTime >= c_m_fLongTapTime ) { m_iPress |= (int)ECode.LONG_TOUCH; }
				m_fTouchTime += UnityEngine.Time.deltaTime;
			}
			else {
				// This releases the swipe latch only when no finger is down.
				m_bSwipe		= false;
				m_iSwipePress	= 0;
			}

			m_iPress |= m_iSwipePress;

			// キー情報の更新
			m_iPush    =  m_iPress & (~m_iOldPress);
			// For example, if the old value is TOUCH (0x4000) and the frame of release gives only
			// TAP (0x0001), then the push value is 0x0001 and the release value is 0x4000.
			m_iRelease = ~m_iPress &   m_iOldPress;
			m_iOldPress = m_iPress;

			m_vTouchDeltaPosition = m_vTouchPosition - vOldPosition;
			// Without a touch, the position is unchanged, so the delta is zero and the total holds
			// its value.
			m_fTotalMove += m_vTouchDeltaPosition.sqrMagnitude;
	
		}

		void lateUpdate()
		{}

		/********************************************
		* フリック動作チェック
		* 
		* [引数]
		*   vPosition:		: 離した座標
		*   
		* [戻り値]
		*   bool			: 判定できたかどうか
		* 
		********************************************/
		bool flick(UnityEngine.Vector2 vPosition)
		{
			UnityEngine.Vector2 vSpace; // 座標の距離区間
			bool bFlag;

			if( !m_bFlick ) { return false; }
			// The window is cleared here, so a flick is evaluated at most once per touch, even
			// when the release did not move.
			m_bFlick = false;

			vSpace = vPosition - m_vPushPosition;

			if( vSpace.sqrMagnitude <= 0) { return false; }

			// Both axes are tested separately, so a diagonal release can set one horizontal bit
			// and one vertical bit together. A positive y means upward movement in Unity touch
			// coordinates.
			bFlag = false;

			// X方向フリック判定
			if( UnityEngine.Mathf.Abs(vSpace.x) >= (UnityEngine.Screen.width * c_m_fFlickRateW) ) {
				if( vSpace.x > 0 ){
					m_iPress	|= (int)ECode.FLICK_RIGHT;
					bFlag		=  true;
				}
				else {
					m_iPress	|= (int)ECode.FLICK_LEFT;
					bFlag		=  true;
				}
			}
	
			// Y方向フリック判定
			if( UnityEngine.Mathf.Abs(vSpace.y) >= (UnityEngine.Screen.height * c_m_fFlickRateH) ) {
				if( vSpace.y > 0 ) {
					m_iPress	|= (int)ECode.FLICK_UP;
					bFlag		=  true;
				}
				else {
					m_iPress	|= (int)ECode.FLICK_DOWN;
					bFlag		=  true;
				}
			}

			return bFlag;
		}

		void flickOff()
		{
			m_bFlick = false;
		}

		/********************************************
		 * スワイプ動作チェック
		 * 
		 * [引数]
		 *   vPosition		: 離した座標
		 *   
		 * [戻り値]
		 *   bool			: 判定できたかどうか
		 * 
		 ********************************************/
		bool swipe( UnityEngine.Vector2 vPosition )
		{
			UnityEngine.Vector2 vSpace; // 座標の距離区間
			bool bFlag;

			vSpace = vPosition - m_vPushPosition;

			// Displacement is measured from the push point rather than the previous frame, so a
			// slow drag still counts once it is far enough.
			if( vSpace.sqrMagnitude <= 0 ) { return false; }

			bFlag = false;

			// X方向スワイプ判定
			if( UnityEngine.Mathf.Abs(vSpace.x) >= (UnityEngine.Screen.width * c_m_fSwipekRateW) ) {
				if( vSpace.x > 0 ){
					m_iPress	|= (int)ECode.SWIPE_RIGHT;
					bFlag		=  true;
				}
				else {
					m_iPress	|= (int)ECode.SWIPE_LEFT;
					bFlag		=  true;
				}
			}

			// Y方向スワイプ判定
			if( UnityEngine.Mathf.Abs(vSpace.y) >= (UnityEngine.Screen.height * c_m_fSwipekRateH) ) {
				if( vSpace.y > 0 ) {
					m_iPress	|= (int)ECode.SWIPE_UP;
					bFlag		=  true;
				}
				else {
					m_iPress	|= (int)ECode.SWIPE_DOWN;
					bFlag		=  true;
				}
			}

			if( bFlag ) {
				m_bSwipe		= true;
				// Only the swipe bits are latched. This includes any set earlier in the same
				// frame, so they keep showing as pressed on later frames of the touch.
				m_iSwipePress	= m_iPress & (int)(ECode.SWIPE_RIGHT |  ECode.SWIPE_LEFT |  ECode.SWIPE_UP |  ECode.SWIPE_DOWN);
			}

			return bFlag;
		}


	};
}
