// Stand-in for the Unity engine: Transform, the parent/child tree with real position, rotation
// and scale math.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal readonly List<Transform> m_Children = new List<Transform>();
		Transform m_Parent;

		public Vector3 localPosition { get; set; } = Vector3.zero;
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_Parent != null) t = t.m_Parent;
				return t;
			}
		}

		// Setting the parent keeps the world position, rotation and scale, as in Unity.
		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				if (m_Parent == value) return;
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = lossyScale;
				bool before = gameObject.activeInHierarchy;
				if (m_Parent != null) m_Parent.m_Children.Remove(this);
				m_Parent = value;
				if (value != null) value.m_Children.Add(this);
				position = pos;
				rotation = rot;
				Vector3 parentScale = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(div(scale.x, parentScale.x), div(scale.y, parentScale.y), div(scale.z, parentScale.z));
				if (before != gameObject.activeInHierarchy) Engine.ActiveChanged(gameObject, !before);
			}
		}

		static float div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Transform Find(string name)
		{
			foreach (var child in m_Children) if (child.gameObject.name == name) return child;
			return null;
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return m_Parent == null ? local : m_Parent.localToWorldMatrix * local;
			}
		}

		// The inverse of each level's translation, rotation and scale; a zero scale axis maps to 0.
		public Matrix4x4 worldToLocalMatrix
		{
			get
			{
				Vector3 s = localScale;
				var inverseScale = new Vector3(div(1f, s.x), div(1f, s.y), div(1f, s.z));
				Quaternion r = Quaternion.Inverse(localRotation);
				Matrix4x4 inverseLocal = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, inverseScale) * Matrix4x4.TRS(r * -localPosition, r, Vector3.one);
				return m_Parent == null ? inverseLocal : inverseLocal * m_Parent.worldToLocalMatrix;
			}
		}

		public Vector3 position
		{
			get { return m_Parent == null ? localPosition : m_Parent.localToWorldMatrix.MultiplyPoint3x4(localPosition); }
			set { localPosition = m_Parent == null ? value : m_Parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScale;
				for (Transform t = m_Parent; t != null; t = t.m_Parent) s = Vector3.Scale(s, t.localScale);
				return s;
			}
		}
	}
}
