// Stand-in for the Unity engine: Material and Shader, data holders keeping the values set on them.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		Shader() { }

		/// <summary>Every name is found: the same shader object for the same name.</summary>
		public static Shader Find(string name)
		{
			if (name == null) return null;
			if (!s_Shaders.TryGetValue(name, out Shader s) || !s) s_Shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		/// <summary>The property values; a copy made by Instantiate shares them until it writes (see Write).</summary>
		sealed class Properties
		{
			public Dictionary<string, float> m_Floats = new Dictionary<string, float>();
			public Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
			public Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
			public Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
			public Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();
			public HashSet<string> m_Keywords = new HashSet<string>();

			public Properties Clone()
			{
				return new Properties
				{
					m_Floats = new Dictionary<string, float>(m_Floats), m_Colors = new Dictionary<string, Color>(m_Colors),
					m_Textures = new Dictionary<string, Texture>(m_Textures), m_Offsets = new Dictionary<string, Vector2>(m_Offsets),
					m_Scales = new Dictionary<string, Vector2>(m_Scales), m_Keywords = new HashSet<string>(m_Keywords)
				};
			}
		}

		Shader m_Shader;
		Properties m_Props = new Properties();
		int m_PropsOwner;

		Material() : this(Shader.Find("Sprites/Default")) { }
		public Material(Shader shader)
		{
			m_Shader = shader;
			m_PropsOwner = m_InstanceId;
			m_Props.m_Colors["_Color"] = Color.white;
		}
		public Material(Material source)
		{
			m_PropsOwner = m_InstanceId;
			if (source == null) { m_Props.m_Colors["_Color"] = Color.white; return; }
			m_Shader = source.m_Shader;
			m_Props = source.m_Props.Clone();
			name = source.name;
		}

		Properties Write()
		{
			if (m_PropsOwner != m_InstanceId) { m_Props = m_Props.Clone(); m_PropsOwner = m_InstanceId; }
			return m_Props;
		}

		public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		public void SetFloat(string name, float value) { Write().m_Floats[name] = value; }
		public float GetFloat(string name) { return m_Props.m_Floats.TryGetValue(name, out float v) ? v : 0f; }
		public void SetColor(string name, Color value) { Write().m_Colors[name] = value; }
		public Color GetColor(string name) { return m_Props.m_Colors.TryGetValue(name, out Color v) ? v : default(Color); }
		public void SetTexture(string name, Texture value) { Write().m_Textures[name] = value; }
		public Texture GetTexture(string name) { return m_Props.m_Textures.TryGetValue(name, out Texture v) ? v : null; }
		public void SetTextureOffset(string name, Vector2 value) { Write().m_Offsets[name] = value; }
		public void SetTextureScale(string name, Vector2 value) { Write().m_Scales[name] = value; }
		public Vector2 GetTextureScale(string name) { return m_Props.m_Scales.TryGetValue(name, out Vector2 v) ? v : Vector2.one; }
		public void EnableKeyword(string keyword) { Write().m_Keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { Write().m_Keywords.Remove(keyword); }
	}
}
