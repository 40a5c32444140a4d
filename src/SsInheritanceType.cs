/** ステータス継承タイプ */
public enum SsInheritanceType
{
	/// <summary>
	/// Num is the count of types, not a valid inheritance type.
	/// </summary>
	Parent = 0,	///< 親パーツから継承
	Self,		///< 自身のみ参照
	Num,		///< 定義数
};
