using UnityEngine;
using System;

/** ステータスタイプ定義 */
public enum SsKeyAttr
{
	/// <summary>
	/// The numbers in the comments are the enum values; inserting a member shifts every later one,
	/// and Num is the count.
	/// </summary>
	PosX = 0,		///< 0:X座標
	PosY,			///< 1:Y座標
	Angle,			///< 2:Z回転
	ScaleX,			///< 3:X拡縮
	ScaleY,			///< 4:Y拡縮
	Trans,			///< 5:透明度
	Prio,			///< 6:表示順
	FlipH,			///< 7:水平反転
	FlipV,			///< 8:垂直反転
	Hide,			///< 9:非表示フラグ
	PartsCol,		///< 10:パーツカラー値
	PartsPal,		///< 11:パーツカラーパターン番号
	Vertex,			///< 12:頂点変形
	User,			///< 13:ユーザーデータ
	Sound,			///< 14:サウンド情報

	/// <summary>
	/// These continue from Sound with no gap, so ImageOffsetX is 15 and Num is 21.
	/// </summary>
	ImageOffsetX,	///< 15:画像切り取りオフセットX
	ImageOffsetY,	///< 16:画像切り取りオフセットY
	ImageOffsetW,	///< 17:画像切り取りオフセットW
	ImageOffsetH,	///< 18:画像切り取りオフセットH
	OriginOffsetX,	///< 19:原点オフセットX
	OriginOffsetY,	///< 20:原点オフセットY

	Num,			///<  数
}

/** キーフレームデータ型タイプ定義 */
public enum SsKeyValueType
{
	/// <summary>
	/// Data is 0 even without an explicit value, and Num counts the types.
	/// </summary>
	Data,		///< 基本データ型
	Param,		///< パラメータ型
	Point,		///< ポイント型
	Palette,	///< カラーパレット型
	Color,		///< カラー型
	Vertex,		///< 頂点変形型
	User,		///< ユーザー型
	Sound,		///< サウンド型
	Num,		///< 定義数
}

/** データ内容キャストタイプ定義 */
public enum SsKeyCastType
{
	Int = 0,		///< 0:整数値
	Float,			///< 1:少数値
	Bool,			///< 2:bool値
	Hex,			///< 3:HEX値
	Degree,			///< 4:角度
	Other,			///< 5:その他
	Num				///< 数
}

/** 値の入力インターフェース */
public interface SsAttrValue
{
	/// <summary>
	/// -1 means no reference key.
	/// </summary>
	int RefKeyIndex { get; set; }		///< 参照キーインデックス(-1の場合は参照キー無し）
	bool HasValue { get; }				///< 有効な値が入っているか
	void SetValue(object v);			///< 値のセット
}

/** 値の入力インターフェース */
public interface SsAttrValueInterface
{
	SsAttrValueInterface Clone();		///< 値情報のクローン作成
}

/** キーフレーム情報 */
public interface SsKeyFrameInterface
{
	/// <summary>
	/// Key times are whole numbers, while interpolation takes a float time between startTime and
	/// endTime.
	/// </summary>
	int Time { get; set; }						///< キーの時間
	SsKeyValueType ValueType { get; set; }		///< 値の型

	object ObjectValue { get; set; }			///< 値

	bool EqualsValue(SsKeyFrameInterface rhs);	///< 値の等値演算

	SsCurveParams Curve { get; set; }			///< 補間を行うための曲線情報
}

/** ステータス補間用インターフェース */
public interface SsInterpolatable
{
	/// <summary>
	/// GetInterpolated returns the result; Interpolate writes it into this object instead.
	/// </summary>
	SsInterpolatable GetInterpolated(SsCurveParams curve, float time, SsInterpolatable startValue, SsInterpolatable endValue, int startTime, int endTime);	///< 補間された結果を取得する
	SsInterpolatable Interpolate(SsCurveParams curve, float time, SsInterpolatable startValue, SsInterpolatable endValue, int startTime, int endTime);			///< 補間結果を自身に反映させる
}
