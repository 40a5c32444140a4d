/** 補間タイプ */
public enum SsInterpolationType
{
	/// <summary>
	/// Num is the count of types, not a valid interpolation type.
	/// </summary>
	None = 0,	///< 補間なし（キー値をそのまま使用）
	Linear,		///< リニア補間
	Hermite,	///< エルミート曲線補間
	Bezier,		///< ベジェ曲線補間
	Num			///< 定義数
};
