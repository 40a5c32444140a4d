// Stand-in for the Unity engine: audio, camera, mesh, material, shader, texture, renderer,
// collider, animation and immediate-mode GUI classes. They hold their fields and draw or play
// nothing; a sound plays for its clip's length, the camera converts screen points, the renderer
// gives its mesh's bounds, and GUI.Button answers a tap that the host feeds.
using System.Collections.Generic;

namespace UnityEngine
{
	// Its length in seconds comes from its file (a blank placeholder has none).
	public class AudioClip : Object
	{
		internal float m_fLength;
	}

	// A clip that does not loop plays until its length has passed in engine time.
	public class AudioSource : Behaviour
	{
		bool m_bPlaying;
		float m_fStartTime;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying { get { return m_bPlaying && (loop || Time.time - m_fStartTime <= clip.m_fLength); } }
		public void Play() { m_bPlaying = clip != null; m_fStartTime = Time.time; }
		public void Stop() { m_bPlaying = false; }
	}

	public class AudioListener : Behaviour { }

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public int cullingMask { get; set; } = -1;
		public float depth { get; set; }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; }

		// Orthographic projection: the screen's height spans twice orthographicSize.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = 2f * orthographicSize / Screen.height;
			var local = new Vector3((p.x - Screen.width * 0.5f) * unit, (p.y - Screen.height * 0.5f) * unit, p.z);
			return transform.localToWorldMatrix.MultiplyPoint3x4(local);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float unit = 2f * orthographicSize / Screen.height;
			Vector3 local = transform.worldToLocalMatrix.MultiplyPoint3x4(p);
			return new Vector3(local.x / unit + Screen.width * 0.5f, local.y / unit + Screen.height * 0.5f, local.z);
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader in this stub; Unity gives null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class RenderTexture : Texture { }

	public class Material : Object
	{
		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Color color { get; set; } = Color.white;
		public Material(Shader shader) { this.shader = shader; name = shader?.name; }
		public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; renderQueue = source.renderQueue; color = source.color; name = source.name; }
	}

	public class Mesh : Object
	{
		List<int[]> m_Triangles = new List<int[]>();

		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector2[] uv2 { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public Color32[] colors32 { get; set; } = new Color32[0];
		public Bounds bounds { get; private set; }

		public int subMeshCount
		{
			get { return m_Triangles.Count; }
			set { while (m_Triangles.Count < value) m_Triangles.Add(new int[0]); if (m_Triangles.Count > value) m_Triangles.RemoveRange(value, m_Triangles.Count - value); }
		}

		public void SetTriangles(int[] triangles, int submesh)
		{
			if (subMeshCount <= submesh) subMeshCount = submesh + 1;
			m_Triangles[submesh] = triangles;
		}

		public int[] GetTriangles(int submesh) { return m_Triangles[submesh]; }

		public void Clear()
		{
			vertices = new Vector3[0]; uv = new Vector2[0]; uv2 = new Vector2[0]; colors = new Color[0]; colors32 = new Color32[0];
			m_Triangles.Clear();
			bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			Vector3 min = vertices[0], max = vertices[0];
			foreach (var v in vertices)
			{
				min = new Vector3(System.Math.Min(min.x, v.x), System.Math.Min(min.y, v.y), System.Math.Min(min.z, v.z));
				max = new Vector3(System.Math.Max(max.x, v.x), System.Math.Max(max.y, v.y), System.Math.Max(max.z, v.z));
			}
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}

		/// <summary>
		/// Does nothing in this stub; Unity computes normals from the triangles.
		/// </summary>
		public void RecalculateNormals() { }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
		/// <summary>
		/// Both give the same mesh in this stub; Unity's mesh getter gives a copy of the shared
		/// mesh.
		/// </summary>
		public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material[] sharedMaterials { get; set; } = new Material[0];
		/// <summary>
		/// The same array as sharedMaterials in this stub; Unity's materials getter gives copies of
		/// the materials.
		/// </summary>
		public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
		public Material material { get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; } set { sharedMaterials = new[] { value }; } }
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }

		// The world-space box around the mesh's vertices.
		public Bounds bounds
		{
			get
			{
				Mesh mesh = GetComponent<MeshFilter>()?.mesh;
				if (mesh == null || mesh.vertices.Length == 0) return new Bounds(transform.position, Vector3.zero);
				Matrix4x4 m = transform.localToWorldMatrix;
				Vector3 min = m.MultiplyPoint3x4(mesh.vertices[0]), max = min;
				foreach (var v in mesh.vertices)
				{
					Vector3 w = m.MultiplyPoint3x4(v);
					min = new Vector3(System.Math.Min(min.x, w.x), System.Math.Min(min.y, w.y), System.Math.Min(min.z, w.z));
					max = new Vector3(System.Math.Max(max.x, w.x), System.Math.Max(max.y, w.y), System.Math.Max(max.z, w.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class Font : Object { }

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class Animation : Behaviour
	{
		public WrapMode wrapMode { get; set; }
		public bool isPlaying { get; private set; }
		public bool Play() { isPlaying = true; return true; }
		public bool Play(string animation) { return Play(); }
		public void Stop() { isPlaying = false; }
	}

	// Immediate-mode GUI: draws nothing; a button answers a tap the host feeds inside its
	// rectangle (GUI space: origin at the top left).
	public static class GUI
	{
		static bool tapped(Rect position)
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch t = Input.GetTouch(i);
				if (t.phase == TouchPhase.Ended && position.Contains(new Vector2(t.position.x, Screen.height - t.position.y))) return true;
			}
			return false;
		}

		public static void Label(Rect position, string text) { }
		public static void Box(Rect position, string text) { }
		public static bool Button(Rect position, string text) { return tapped(position); }
		public static bool Toggle(Rect position, bool value, string text) { return tapped(position) ? !value : value; }
		// A tap on the field types the host's next keyboard text into it.
		public static string TextField(Rect position, string text) { return tapped(position) ? TouchScreenKeyboard.TakeText() ?? text : text; }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text { get; set; }
	}
}
