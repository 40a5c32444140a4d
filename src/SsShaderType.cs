using UnityEngine;

/** shader 状態 敢えてビットをずらして 合成してる*/
[System.Flags]
public enum SsShaderType : int
{
	/** カラーブレンド。 */
	NonColor = (int)SsColorBlendOperation.Non << (int)0,	///< 在り得ない。
	/// <summary>
	/// Colour operations use bits 0-3, alpha bits 4-7 and material colour bit 8.
	/// </summary>
	MixColor = (int)SsColorBlendOperation.Mix << (int)0,	///< MIX で 通常カラー時の表示。
	MulColor = (int)SsColorBlendOperation.Mul << (int)0,	///< MUL で グレイ シェーダ（ とりあえず 無視）
	AddColor = (int)SsColorBlendOperation.Add << (int)0,	///< ADD で 白い顔料を付けた時の表示
	SubColor = (int)SsColorBlendOperation.Sub << (int)0,	///< SUB で 黒い顔料を付けた時の表示
	ColorMask = 0x0f,

	/** アルファブレンド */
	AlphaShift = (int)4,	///< アルファシフト

	/// <summary>
	/// The Non members are all 0, so they add no bits.
	/// </summary>
	NonAlpha = ((int)SsAlphaBlendOperation.Non << (int)4),	///< 在り得ない。
	MixAlpha = ((int)SsAlphaBlendOperation.Mix << (int)4),	///< MIX は 通常の 半透明の表示
	MulAlpha = ((int)SsAlphaBlendOperation.Mul << (int)4),	///< MUL は 穴を空けるときに使用していたけど アルファ付き 乗算は ないみたい？
	AddAlpha = ((int)SsAlphaBlendOperation.Add << (int)4),	///< ADD は 半透明の加算
	SubAlpha = ((int)SsAlphaBlendOperation.Sub << (int)4),	///< SUB は 半透明の逆 半透明ってよりも光学迷彩の表示

	AlphaMask = 0xf0,

	/** マテリアルカラーブレンド */
	MatColShift = (int)8,	///< マテリアルカラーシフト

	NonMatColor = ((int)SsMaterialColorBlendOperation.Non << (int)8),	///< マテリアルカラーなし
	MulMatColor = ((int)SsMaterialColorBlendOperation.Mul << (int)8),	///< マテリアルカラー乗算

	/// <summary>
	/// Covers bits 0-8; MixColor | AddAlpha | MulMatColor gives 0x1 | 0x30 | 0x100 = 0x131.
	/// </summary>
	Mask = 0x1ff,	///< シェーダーに合わせて出来る 組み合わせ 27+
	Num = 0x32,		///< 使われている組み合わせ数。分けてる数は １0x5+0x5*0x5 = 0x1e = 30
}
