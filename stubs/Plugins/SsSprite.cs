// Stand-in for the SpriteStudio player plug-in: SsSprite, the component that plays an
// SsAnimation. Written from the game's calls. Each Update it advances the frame by
// Speed * FPS * deltaTime through [StartFrame, EndFrame], forward or in reverse, counts PlayCount
// loops (0 = endless), raises the parts' user-data keys at the frames it passes, and keeps a mesh
// with four vertices per part after the root (top left, top right, bottom right, bottom left;
// one submesh per part in priority order); nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SsSprite : MonoBehaviour
{
	public bool PlayAtStart = true;
	public int PlayCount;
	public SsAnimePlayDirection PlayDirection = SsAnimePlayDirection.Forward;
	public float Speed = 1.0f;
	/// <summary>Sign of the step from the shown frame back to the one before (-1 after a forward step).</summary>
	public int _prevStepSign = -1;
	public List<SsSubAnimeController> subAnimations = new List<SsSubAnimeController>();

	public SsAnimation Animation
	{
		get { return m_Animation; }
		set
		{
			m_Animation = value;
			build();
		}
	}

	public bool hFlip
	{
		get { return m_bHFlip; }
		set { m_bHFlip = value; placeParts(); }
	}

	public bool vFlip
	{
		get { return m_bVFlip; }
		set { m_bVFlip = value; placeParts(); }
	}

	public float StartFrame
	{
		get { return m_fStartFrame; }
		set { m_fStartFrame = value; }
	}

	public float EndFrame
	{
		get { return m_fEndFrame; }
		set { m_fEndFrame = value; }
	}

	public float AnimFrame
	{
		get { return m_fFrame; }
		set { m_fFrame = value; }
	}

	public void SetStartEndFrame(int iStart, int iEnd)
	{
		m_fStartFrame = iStart;
		m_fEndFrame = iEnd;
	}

	public void Play()
	{
		m_bPlaying = true;
	}

	public void Pause()
	{
		m_bPlaying = false;
	}

	public bool IsPlaying()
	{
		return m_bPlaying;
	}

	/// <summary>
	/// Back to the first frame of the play direction with no loop counted; keys there are raised again.
	/// </summary>
	public void ResetAnimationStatus()
	{
		int iDir = isForward() ? 1 : -1;
		m_fFrame = iDir > 0 ? m_fStartFrame : m_fEndFrame;
		m_iLoop = 0;
		_prevStepSign = -iDir;
		m_iKeyFrame = (int)m_fFrame - iDir;
	}

	public SsPart[] GetParts()
	{
		return m_aPart;
	}

	/// <summary>
	/// Applies the current frame now: raises the keys up to it and refreshes the mesh.
	/// </summary>
	public void UpdateAlways()
	{
		if (m_Animation == null)
		{
			return;
		}
		passKeys();
		refreshMesh();
	}

	/// <summary>
	/// Whether the point (world space when bWorld, else the sprite's local space) lies in a
	/// triangle the mesh shows.
	/// </summary>
	public bool ContainsPoint(Vector3 vPoint, bool bWorld)
	{
		if (m_Mesh == null)
		{
			return false;
		}
		if (bWorld)
		{
			vPoint = transform.worldToLocalMatrix.MultiplyPoint3x4(vPoint);
		}
		Vector3[] av = m_Mesh.vertices;
		for (int i = 0; i < m_Mesh.subMeshCount; ++i)
		{
			int[] ai = m_Mesh.GetTriangles(i);
			for (int j = 0; ai != null && j + 2 < ai.Length; j += 3)
			{
				if (inTriangle(vPoint, av[ai[j]], av[ai[j + 1]], av[ai[j + 2]]))
				{
					return true;
				}
			}
		}
		return false;
	}

	private void Update()
	{
		if (m_Animation == null)
		{
			return;
		}
		if (m_bPlaying)
		{
			step(Speed * m_Animation.m_iFPS * Time.deltaTime);
		}
		passKeys();
		refreshMesh();
	}

	private bool isForward()
	{
		return PlayDirection != SsAnimePlayDirection.Reverse && PlayDirection != SsAnimePlayDirection.ReverseRoundTrip;
	}

	private void step(float fStep)
	{
		if (fStep == 0.0f)
		{
			return;
		}
		int iDir = isForward() ? 1 : -1;
		float fLength = m_fEndFrame - m_fStartFrame + 1.0f;
		float fFrame = m_fFrame + fStep * iDir;
		// A frame short of a new range (set while the old frame stays) starts the range.
		if (iDir > 0 ? fFrame < m_fStartFrame : fFrame >= m_fEndFrame + 1.0f)
		{
			fFrame = iDir > 0 ? m_fStartFrame : m_fEndFrame;
		}
		while (fFrame >= m_fEndFrame + 1.0f || fFrame < m_fStartFrame)
		{
			++m_iLoop;
			if ((PlayCount > 0 && m_iLoop >= PlayCount) || fLength <= 0.0f)
			{
				fFrame = iDir > 0 ? m_fEndFrame : m_fStartFrame;
				m_bPlaying = false;
				break;
			}
			fFrame += fFrame < m_fStartFrame ? fLength : -fLength;
		}
		m_fFrame = fFrame;
		_prevStepSign = -iDir;
	}

	// Raises the keys of each whole frame from the last one raised up to the shown one, walking
	// the way the last step went and wrapping around the frame range.
	private void passKeys()
	{
		int iStart = (int)m_fStartFrame;
		int iEnd = (int)m_fEndFrame;
		int iTo = (int)Math.Floor(m_fFrame);
		if (iTo < iStart || iTo > iEnd || m_iKeyFrame < iStart - 1 || m_iKeyFrame > iEnd + 1)
		{
			m_iKeyFrame = iTo;
			return;
		}
		int iSign = _prevStepSign > 0 ? -1 : 1;
		for (int n = iEnd - iStart + 1; m_iKeyFrame != iTo && n > 0; --n)
		{
			m_iKeyFrame += iSign;
			if (m_iKeyFrame > iEnd)
			{
				m_iKeyFrame = iStart;
			}
			else if (m_iKeyFrame < iStart)
			{
				m_iKeyFrame = iEnd;
			}
			foreach (SsPart part in m_aPart)
			{
				part.RaiseUserData(m_iKeyFrame);
			}
		}
	}

	private void build()
	{
		if (m_aPart != null)
		{
			foreach (SsPart part in m_aPart)
			{
				if (part.GetTransform() != null)
				{
					UnityEngine.Object.Destroy(part.GetTransform().gameObject);
				}
			}
		}
		m_aPart = null;
		m_Mesh = null;
		if (m_Animation == null)
		{
			return;
		}

		int iCount = m_Animation.m_aPart.Length;
		m_aPart = new SsPart[iCount];
		for (int i = 0; i < iCount; ++i)
		{
			m_aPart[i] = new SsPart(this, m_Animation.m_aPart[i]);
		}

		// Submesh slots follow priority, ties by part index, as SpriteStudio.Obj sorts them.
		int iQuad = Math.Max(iCount - 1, 0);
		int[] aiOrder = new int[iQuad];
		for (int i = 0; i < iQuad; ++i)
		{
			aiOrder[i] = i;
		}
		Array.Sort(aiOrder, (a, b) => m_aPart[a + 1]._priority != m_aPart[b + 1]._priority ? m_aPart[a + 1]._priority.CompareTo(m_aPart[b + 1]._priority) : a.CompareTo(b));

		m_Mesh = new Mesh();
		m_Mesh.name = m_Animation.name;
		m_Mesh.vertices = new Vector3[iQuad * 4];
		m_Mesh.uv = new Vector2[iQuad * 4];
		m_Mesh.subMeshCount = iQuad;
		Material[] aMaterial = new Material[iQuad];
		for (int iSlot = 0; iSlot < iQuad; ++iSlot)
		{
			int i = aiOrder[iSlot];
			SsPart part = m_aPart[i + 1];
			if (part._res.Type == SsPartType.Normal && part._visible)
			{
				int v = i * 4;
				m_Mesh.SetTriangles(new int[] { v, v + 1, v + 2, v + 2, v + 3, v }, iSlot);
			}
			aMaterial[iSlot] = new Material(Shader.Find("SsSprite"));
		}

		MeshFilter meshFilter = GetComponent<MeshFilter>() ?? gameObject.AddComponent<MeshFilter>();
		meshFilter.sharedMesh = m_Mesh;
		MeshRenderer meshRenderer = GetComponent<MeshRenderer>() ?? gameObject.AddComponent<MeshRenderer>();
		meshRenderer.sharedMaterials = aMaterial;

		placeParts();
		refreshMesh();
		SetStartEndFrame(0, m_Animation.m_iFrameCount - 1);
		ResetAnimationStatus();
		m_bPlaying = PlayAtStart;
	}

	// Puts the quads and part transforms at the parts' rectangles, flipped as set.
	private void placeParts()
	{
		if (m_Mesh == null)
		{
			return;
		}
		Vector3[] av = m_Mesh.vertices;
		for (int i = 1; i < m_aPart.Length; ++i)
		{
			Rect rect = m_aPart[i].GetRect();
			int v = (i - 1) * 4;
			av[v] = new Vector3(rect.xMin, rect.yMax, 0.0f);
			av[v + 1] = new Vector3(rect.xMax, rect.yMax, 0.0f);
			av[v + 2] = new Vector3(rect.xMax, rect.yMin, 0.0f);
			av[v + 3] = new Vector3(rect.xMin, rect.yMin, 0.0f);
			m_aPart[i].PlaceTransform();
		}
		m_Mesh.vertices = av;
		m_Mesh.RecalculateBounds();
	}

	// The animation's own colour (white) and texture alpha (1, in uv2.y) for this frame, under
	// which the game applies its part colours.
	private void refreshMesh()
	{
		if (m_Mesh == null)
		{
			return;
		}
		int iVert = m_Mesh.vertices.Length;
		Color[] aColor = new Color[iVert];
		Vector2[] av2 = new Vector2[iVert];
		for (int i = 0; i < iVert; ++i)
		{
			aColor[i] = Color.white;
			av2[i] = new Vector2(0.0f, 1.0f);
		}
		m_Mesh.colors = aColor;
		m_Mesh.uv2 = av2;
	}

	private static bool inTriangle(Vector3 p, Vector3 a, Vector3 b, Vector3 c)
	{
		float d1 = (p.x - b.x) * (a.y - b.y) - (a.x - b.x) * (p.y - b.y);
		float d2 = (p.x - c.x) * (b.y - c.y) - (b.x - c.x) * (p.y - c.y);
		float d3 = (p.x - a.x) * (c.y - a.y) - (c.x - a.x) * (p.y - a.y);
		bool bNeg = d1 < 0.0f || d2 < 0.0f || d3 < 0.0f;
		bool bPos = d1 > 0.0f || d2 > 0.0f || d3 > 0.0f;
		return !(bNeg && bPos);
	}

	private SsAnimation m_Animation;
	private SsPart[] m_aPart;
	private Mesh m_Mesh;
	private bool m_bHFlip;
	private bool m_bVFlip;
	private bool m_bPlaying;
	private float m_fStartFrame;
	private float m_fEndFrame;
	private float m_fFrame;
	private int m_iLoop;
	private int m_iKeyFrame;
}
