using System;
using UnityEngine;
using MsgPack;

/** バージョン */
public enum SsAnimeFormatVersion
{
	/// <summary>
	/// Each value is the matching SsSceneFormatVersion value, so keep the two enums in step.
	/// </summary>
	V100 = 0x00010070,	///< バージョン1.00
	V199 = 0x00019900,	///< バージョン1.99
	V200 = 0x00020000,	///< バージョン2.00.0
	V300 = 0x00030000,	///< バージョン3.00.0
	V315 = 0x00031500,	///< バージョン3.15
	V320 = 0x00032000,	///< バージョン3.20
	V332 = 0x00033200,	///< バージョン3.32
	V400 = 0x00040000,	///< バージョン4.00.0
}

/** シーンに出現する個別アニメのバージョン */
public enum SsSceneFormatVersion
{
	/// <summary>
	/// Values equal SsAnimeFormatVersion, so casting between the two enums keeps the version.
	/// </summary>
	V300 = SsAnimeFormatVersion.V300,	///< バージョン3.00
	V315 = SsAnimeFormatVersion.V315,	///< バージョン3.15
	V320 = SsAnimeFormatVersion.V320,	///< バージョン3.20
	V332 = SsAnimeFormatVersion.V332,	///< バージョン3.32
}

/** アニメの再生方向 */
public enum SsAnimePlayDirection
{
	Forward = 0,	///< 順再生
	Reverse,		///< 逆再生
	RoundTrip,		///< 往復再生
	ReverseRoundTrip,	///< 逆往復再生
}

/** パーツタイプ */
public enum SsPartType
{
	Normal = 0,
	Root,
	Null,
	Bound,
	Sound,
	Num,
}

/** サウンドキーのフラグ */
[System.Flags]
public enum SsSoundKeyFlags
{
	/// <summary>
	/// Powers of two, so a sound key can combine several flags.
	/// </summary>
	Note = 1,
	Volume = 2,
	UserData = 4,
}

/** ソースオブジェクトタイプ */
public enum SsSourceObjectType
{
	Anim = 0,
	Root,
	Null,
	Num,
}

/** 統合シェーダーの使用 */
public enum UseUnifiedShaderEnum
{
	/// <summary>
	/// Default is 0, the value an unset field holds.
	/// </summary>
	Default = 0,
	Yes,
	No,
}
