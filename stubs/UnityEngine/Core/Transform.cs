// Stand-in for the Unity engine: the transform hierarchy, with local and world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount { get { return m_Children.Count; } }

		public Vector3 position
		{
			get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
			set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 lossyScale
		{
			get { Vector3 s = localScale; for (Transform p = m_Parent; p != null; p = p.m_Parent) s = Mul(s, p.localScale); return s; }
		}
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 right { get { return rotation * new Vector3(1f, 0f, 0f); } }

		static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z); }

		public Vector3 TransformPoint(Vector3 point)
		{
			for (Transform t = this; t != null; t = t.m_Parent) point = t.localRotation * Mul(t.localScale, point) + t.localPosition;
			return point;
		}
		public Vector3 InverseTransformPoint(Vector3 point)
		{
			if (m_Parent != null) point = m_Parent.InverseTransformPoint(point);
			return Div(Quaternion.Inverse(localRotation) * (point - localPosition), localScale);
		}

		public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_Parent) return;
			Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = p;
			if (p != null) p.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				localScale = p == null ? scale : Div(scale, p.lossyScale);
			}
			bool isActive = gameObject.activeInHierarchy;
			if (wasActive != isActive) Engine.ActiveChanged(gameObject, isActive);
		}

		/// <summary>A placeholder (a prefab not written) gives blank placeholder children for those its code expects.</summary>
		public Transform GetChild(int index)
		{
			GameObject go = gameObject;
			while (go.m_IsPlaceholder && index >= m_Children.Count && index >= 0)
			{
				var child = new GameObject(name + "[" + m_Children.Count + "]", go.m_IsAsset, typeof(RectTransform)) { m_IsPlaceholder = true, m_PlaceholderDepth = go.m_PlaceholderDepth + 1 };
				child.transform.SetParent(this, false);
			}
			return m_Children[index];
		}
		/// <summary>A placeholder gives a blank placeholder child of that name when it has none.</summary>
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = t.m_Children.FirstOrDefault(c => c.name == part);
				if (next == null && t.gameObject.m_IsPlaceholder)
				{
					var child = new GameObject(part, t.gameObject.m_IsAsset, typeof(RectTransform)) { m_IsPlaceholder = true, m_PlaceholderDepth = t.gameObject.m_PlaceholderDepth + 1 };
					child.transform.SetParent(t, false);
					next = child.transform;
				}
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string n) { return Find(n); }
		public void SetSiblingIndex(int index)
		{
			if (m_Parent == null) return;
			m_Parent.m_Children.Remove(this);
			m_Parent.m_Children.Insert(Math.Max(0, Math.Min(index, m_Parent.m_Children.Count)), this);
		}
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public IEnumerator GetEnumerator() { return m_Children.ToList().GetEnumerator(); }

		internal IEnumerable<Transform> SelfAndDescendants(bool includeInactive)
		{
			if (!includeInactive && !gameObject.activeInHierarchy && !gameObject.m_IsAsset) yield break;
			yield return this;
			foreach (Transform c in m_Children.ToList())
				foreach (Transform d in c.SelfAndDescendants(includeInactive)) yield return d;
		}
		public new T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public new T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return SelfAndDescendants(includeInactive).SelectMany(t => t.gameObject.m_Components.OfType<T>()).ToArray();
		}
		public new T GetComponentInParent<T>()
		{
			for (Transform t = this; t != null; t = t.m_Parent)
			{
				T c = t.gameObject.m_Components.OfType<T>().FirstOrDefault();
				if (c != null) return c;
			}
			return default(T);
		}
	}
}
