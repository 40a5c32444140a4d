// Stand-in for the SpriteStudio player plug-in: the animation asset and its per-part data.
// Written from the game's calls. An animation is described in JSON (see Resources.cs), e.g.
// {"$type": "SsAnimation", "m_iFrameCount": 30, "m_iFPS": 30, "m_aPart": [{"m_Name": "root",
// "Type": "Root"}, {"m_Name": "cell", "ParentId": 0, "m_Rect": {"x": -50, "y": -20, "width": 100,
// "height": 40}, "m_aUserData": [{"m_iFrame": 10, "m_Value": {"IsNum": true, "Num": 1}}]}]}.
using UnityEngine;

/** アニメーション: frames 0 .. m_iFrameCount - 1 at m_iFPS; part 0 is the root part */
public class SsAnimation : ScriptableObject
{
	public int m_iFrameCount = 1;
	public int m_iFPS = 30;
	public SsPartRes[] m_aPart = new SsPartRes[0];
}

/** パーツ情報: m_Rect is the part's quad in the sprite's local space (x, y: its lower left) */
public class SsPartRes
{
	public string m_Name;
	public SsPartType Type = SsPartType.Normal;
	public int ParentId = -1;
	public int m_iPriority;
	public Rect m_Rect;
	public bool m_bHide;
	public bool m_bColorBlend;
	public bool HasTrancparency;
	public SsUserDataKey[] m_aUserData = new SsUserDataKey[0];

	public bool HasColorBlendKey()
	{
		return m_bColorBlend;
	}
}

/** ユーザーデータキー: raised when the sprite passes m_iFrame */
public class SsUserDataKey
{
	public int m_iFrame;
	public SsUserDataKeyValue m_Value;
}

/** ユーザーデータ値 */
public class SsUserDataKeyValue : SsAttrValueInterface
{
	public bool IsNum;
	public int Num;

	public SsAttrValueInterface Clone()
	{
		return (SsAttrValueInterface)MemberwiseClone();
	}
}

/** 補間用の曲線情報: named by SsKeyFrameInterface and SsInterpolatable; the game reads none of it */
public class SsCurveParams
{
}

/** サブアニメーション: kept in SsSprite.subAnimations; the game reads none of it */
public class SsSubAnimeController
{
}
