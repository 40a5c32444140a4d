/** アルファブレンド演算 */
public enum SsAlphaBlendOperation
{
	/// <summary>
	/// These values are shifted into SsShaderType bits 4-7, so they must stay below 16.
	/// </summary>
	Non = 0,	///< なし
	Mix,		///< 不透明度
	Mul,		///< 乗算
	Add,		///< 加算
	Sub,		///< 減算
	Num			///< 演算数
};

/** カラーブレンド演算 */
public enum SsColorBlendOperation
{
	/// <summary>
	/// Shifted into SsShaderType bits 0-3; Num is a count, not an operation.
	/// </summary>
	Non = 0,	///< なし
	Mix,		///< 乗算
	Mul,		///< 輝度乗算
	Add,		///< 加算
	Sub,		///< 減算
	Num			///< 演算数
};

/** カラーブレンドターゲット */
public enum SsColorBlendTarget
{
	None = 0,	///< なし
	Overall,	///< 全頂点
	Vertex,		///< 頂点指定
	Num			///< 指定数
};

/** カラーブレンドターゲット */
public enum SsMaterialColorBlendOperation
{
	Non = 0,	///< なし
	Mul,		///< 乗算
	Num			///< 演算数
};
