/// <summary>
/// Holds fixed integer indices for a single retry-window animation file; the nested class's
/// constants form two separate zero-based runs.
/// </summary>
public class SpriteStudioRetryWindowDefine
{
	//セルID
	public const int c_m_window_retry_anime_1_ssa = 0;	//window_retry_anime_1.ssa

	//ゾーン
	public class window_retry_anime_1_ssa
	{
		public const int c_m_window_center = 0;	// window_center
		public const int c_m_window_upper = 1;	// window_upper
		public const int c_m_window_lower = 2;	// window_lower
		public const int c_m_text_null = 3;	// text_null
		public const int c_m_text_title = 4;	// text_title
		public const int c_m_button_green = 5;	// button_green
		public const int c_m_button_red = 6;	// button_red
		public const int c_m_button_green_1 = 7;	// button_green_1
		/// <summary>
		/// Numbering restarts here, so framein equals window_center in value but indexes a
		/// different list.
		/// </summary>
		public const int c_m_framein = 0;	// framein
		public const int c_m_frameout = 1;	// frameout
	}
}
