// Stand-in for the NGUI plug-in: the widgets, font, button message and list that the game calls.
// Written from the game's calls. UILabel lays its text out in units of the font's line height
// (a character below U+0100 or a half-width kana is half a line wide, any other one a whole line;
// "\n" starts a line; "[RRGGBB]" and "[-]" colour codes set and end a colour) and fills one quad
// a character, the effect's copies first; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

/** NGUI の可変長配列 */
public class BetterList<T>
{
	public T[] buffer = new T[8];
	public int size;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Add(T item)
	{
		if (size == buffer.Length)
		{
			System.Array.Resize(ref buffer, size * 2);
		}
		buffer[size++] = item;
	}
}

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;

	/// <summary>
	/// The shift of the top-left-anchored content that puts the pivot at the origin, as a part of
	/// the content's size: x 0, -0.5, -1 for left, middle, right; y 0, 0.5, 1 for top, middle, bottom.
	/// </summary>
	public Vector2 pivotOffset
	{
		get
		{
			int i = (int)pivot;
			return new Vector2(-0.5f * (i % 3), 0.5f * (i / 3));
		}
	}
}

public class UISprite : UIWidget
{
}

public class UIFont : MonoBehaviour
{
	public Material material = new Material(Shader.Find("UIFont"));
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }

	string m_Text = "";
	public UIFont font;
	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;
	public Vector2 effectDistance = Vector2.one;

	/// <summary>The shown text; a new non-empty text is logged, as nothing is drawn.</summary>
	public string text
	{
		get { return m_Text; }
		set
		{
			if (value != m_Text && !string.IsNullOrEmpty(value)) Debug.Log("[text] " + value);
			m_Text = value;
		}
	}

	/// <summary>The text's width and line count in line heights.</summary>
	public Vector2 relativeSize
	{
		get
		{
			layout(out Vector2 vSize);
			return vSize;
		}
	}

	public void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		List<Glyph> list = layout(out Vector2 vSize);
		if (effectStyle == Effect.Shadow)
		{
			fill(list, new Vector2(effectDistance.x, -effectDistance.y), effectColor, verts, uvs, cols);
		}
		else if (effectStyle == Effect.Outline)
		{
			fill(list, new Vector2(effectDistance.x, -effectDistance.y), effectColor, verts, uvs, cols);
			fill(list, new Vector2(-effectDistance.x, effectDistance.y), effectColor, verts, uvs, cols);
			fill(list, new Vector2(effectDistance.x, effectDistance.y), effectColor, verts, uvs, cols);
			fill(list, new Vector2(-effectDistance.x, -effectDistance.y), effectColor, verts, uvs, cols);
		}
		fill(list, Vector2.zero, null, verts, uvs, cols);
	}

	private struct Glyph
	{
		public Rect rect;
		public Color color;
	}

	private List<Glyph> layout(out Vector2 vSize)
	{
		List<Glyph> list = new List<Glyph>();
		List<Color> stack = new List<Color>();
		string s = text ?? "";
		float x = 0.0f, fWidth = 0.0f;
		int iLine = 1;
		for (int i = 0; i < s.Length; ++i)
		{
			char c = s[i];
			if (c == '[' && i + 2 < s.Length && s[i + 1] == '-' && s[i + 2] == ']')
			{
				if (stack.Count > 0) stack.RemoveAt(stack.Count - 1);
				i += 2;
				continue;
			}
			if (c == '[' && i + 7 < s.Length && s[i + 7] == ']' && int.TryParse(s.Substring(i + 1, 6), System.Globalization.NumberStyles.HexNumber, null, out int iRgb))
			{
				stack.Add(new Color((iRgb >> 16 & 0xff) / 255.0f, (iRgb >> 8 & 0xff) / 255.0f, (iRgb & 0xff) / 255.0f, color.a));
				i += 7;
				continue;
			}
			if (c == '\n')
			{
				x = 0.0f;
				++iLine;
				continue;
			}
			float fAdvance = (c < 0x100 || (c >= 0xff61 && c <= 0xff9f)) ? 0.5f : 1.0f;
			if (!char.IsWhiteSpace(c))
			{
				list.Add(new Glyph { rect = new Rect(x, -iLine, fAdvance, 1.0f), color = stack.Count > 0 ? stack[stack.Count - 1] : color });
			}
			x += fAdvance;
			fWidth = System.Math.Max(fWidth, x);
		}
		vSize = new Vector2(fWidth, iLine);
		return list;
	}

	private static void fill(List<Glyph> list, Vector2 vOffset, Color? effect, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		foreach (Glyph g in list)
		{
			Rect r = g.rect;
			verts.Add(new Vector3(r.xMin + vOffset.x, r.yMax + vOffset.y, 0.0f));
			verts.Add(new Vector3(r.xMax + vOffset.x, r.yMax + vOffset.y, 0.0f));
			verts.Add(new Vector3(r.xMax + vOffset.x, r.yMin + vOffset.y, 0.0f));
			verts.Add(new Vector3(r.xMin + vOffset.x, r.yMin + vOffset.y, 0.0f));
			uvs.Add(new Vector2(0.0f, 1.0f));
			uvs.Add(new Vector2(1.0f, 1.0f));
			uvs.Add(new Vector2(1.0f, 0.0f));
			uvs.Add(new Vector2(0.0f, 0.0f));
			Color32 c = effect ?? g.color;
			for (int i = 0; i < 4; ++i) cols.Add(c);
		}
	}
}

/** ボタンが押されると target の functionName を呼ぶ (NGUI sends OnClick on a tap) */
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	private void OnClick()
	{
		(target ?? gameObject).SendMessage(functionName);
	}
}
