// Stand-in for the SpriteStudio player plug-in: one part of a playing SsSprite. Written from the
// game's calls: the part's data (_res), its draw priority and visibility, a transform placed at
// the part's rectangle, and the user-data key event.
using UnityEngine;

public class SsPart
{
	public delegate void KeyframeCallback(SsPart part, SsAttrValueInterface value);

	public event KeyframeCallback OnUserDataKey;

	public SsPartRes _res;
	public int _priority;
	public bool _visible;

	public SsPart(SsSprite sprite, SsPartRes res)
	{
		m_Sprite = sprite;
		_res = res;
		_priority = res.m_iPriority;
		_visible = !res.m_bHide;
	}

	/// <summary>
	/// A child of the sprite named as the part, at the middle of its rectangle.
	/// </summary>
	public Transform CreateTransform()
	{
		if (m_Transform == null)
		{
			m_Transform = new GameObject(_res.m_Name).transform;
			m_Transform.parent = m_Sprite.transform;
			m_Transform.localPosition = Vector3.zero;
			m_Transform.localRotation = Quaternion.identity;
			m_Transform.localScale = Vector3.one;
			PlaceTransform();
		}
		return m_Transform;
	}

	internal Transform GetTransform()
	{
		return m_Transform;
	}

	// The part's rectangle with the sprite's flips applied.
	internal Rect GetRect()
	{
		Rect rect = _res.m_Rect;
		if (m_Sprite.hFlip)
		{
			rect.x = -rect.xMax;
		}
		if (m_Sprite.vFlip)
		{
			rect.y = -rect.yMax;
		}
		return rect;
	}

	internal void PlaceTransform()
	{
		if (m_Transform == null)
		{
			return;
		}
		Rect rect = GetRect();
		Vector3 vPos = m_Transform.localPosition;
		vPos.x = rect.x + rect.width * 0.5f;
		vPos.y = rect.y + rect.height * 0.5f;
		m_Transform.localPosition = vPos;
	}

	internal void RaiseUserData(int iFrame)
	{
		foreach (SsUserDataKey key in _res.m_aUserData)
		{
			if (key.m_iFrame == iFrame && OnUserDataKey != null)
			{
				OnUserDataKey(this, key.m_Value);
			}
		}
	}

	private SsSprite m_Sprite;
	private Transform m_Transform;
}
