// Stand-in for the Unity engine: renderers (sprite, line, trail, mesh), meshes and text meshes, as data holders.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		bool m_Enabled = true;
		Material[] m_Materials = new Material[0];
		/// <summary>The material this renderer made its own (a copy never shares it).</summary>
		[NonSerialized] Material m_Instance;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";

		/// <summary>A renderer that was never given a material has the default one, as a scene's would.</summary>
		public Material sharedMaterial
		{
			get
			{
				if (m_Materials.Length == 0) m_Materials = new[] { new Material(Shader.Find("Sprites/Default")) { name = "Default-Material" } };
				return m_Materials[0];
			}
			set
			{
				if (m_Materials.Length == 0) m_Materials = new Material[1];
				m_Materials[0] = value;
			}
		}

		/// <summary>The renderer's own copy of its first material, made on first use.</summary>
		public Material material
		{
			get
			{
				Material shared = sharedMaterial;
				if (shared != null && ReferenceEquals(shared, m_Instance)) return shared;
				m_Instance = new Material(shared) { name = (shared != null ? shared.name : "Default-Material") + " (Instance)" };
				m_Materials[0] = m_Instance;
				return m_Instance;
			}
			set { sharedMaterial = value; m_Instance = value; }
		}

		/// <summary>The world box: what LocalSize gives, scaled, around the transform's position.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = LocalSize(), scale = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x * scale.x), Math.Abs(s.y * scale.y), Math.Abs(s.z * scale.z)));
			}
		}
		internal virtual Vector3 LocalSize() { return Vector3.zero; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;

		internal override Vector3 LocalSize()
		{
			if (sprite == null || sprite.pixelsPerUnit <= 0f) return Vector3.zero;
			return new Vector3(sprite.rect.width / sprite.pixelsPerUnit, sprite.rect.height / sprite.pixelsPerUnit, 0f);
		}
	}

	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position)
		{
			if (index >= m_Positions.Length) Array.Resize(ref m_Positions, index + 1);
			m_Positions[index] = position;
		}
		public Vector3 GetPosition(int index) { return m_Positions[index]; }
	}

	public class TrailRenderer : Renderer { }

	public class MeshRenderer : Renderer { }

	public sealed class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		Vector2[] m_Uv = new Vector2[0], m_Uv2 = new Vector2[0];

		public Mesh() { }

		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = (Vector3[])(value ?? new Vector3[0]).Clone(); } }
		public Vector2[] uv { get { return (Vector2[])m_Uv.Clone(); } set { m_Uv = (Vector2[])(value ?? new Vector2[0]).Clone(); } }
		public Vector2[] uv2 { get { return (Vector2[])m_Uv2.Clone(); } set { m_Uv2 = (Vector2[])(value ?? new Vector2[0]).Clone(); } }
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_Mesh;
		public Mesh mesh { get { return m_Mesh ?? (m_Mesh = new Mesh { name = name }); } set { m_Mesh = value; } }
	}

	[RequireComponent(typeof(MeshRenderer))]
	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}
}
