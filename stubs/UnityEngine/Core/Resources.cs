// Stand-in for the Unity engine: assets from src/Assets/Resources. Text files load for real;
// a prefab, art or other asset that has no file comes back as a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
		public string text { get { return Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF'); } }
		public byte[] bytes { get { return m_Bytes; } }
		public override string ToString() { return text; }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			Engine.FillSerializedFields(so, Engine.MaxPlaceholderDepth);
			foreach (string m in new[] { "Awake", "OnEnable" })
				Engine.FindMethod(type, m)?.Invoke(so, null);
			return so;
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
		static readonly string[] s_TextExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml" };

		public static string Folder { get { return Path.Combine(Application.dataPath, "Resources"); } }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = path + "|" + systemTypeInstance.FullName;
			if (s_Loaded.TryGetValue(key, out Object cached) && cached) return cached;
			// A path with no file gives a placeholder for most types here, where Unity's
			// Resources.Load returns null.
			Object asset = LoadText(path, systemTypeInstance) ?? LoadScriptableObject(path, systemTypeInstance) ?? Placeholder(path, systemTypeInstance);
			if (asset != null) { asset.name = Path.GetFileName(path); s_Loaded[key] = asset; }
			return asset;
		}

		static Object LoadText(string path, Type type)
		{
			if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
			foreach (string ext in s_TextExtensions)
			{
				string file = Path.Combine(Folder, path + ext);
				if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file));
			}
			return null;
		}

		/// <summary>
		/// A ScriptableObject asset: its fields are read from the JSON file at the path (JsonUtility's rules; an engine
		/// object it holds is named by its Resources path); a prefab or component it holds that the file leaves out is a
		/// placeholder prefab named after the field.
		/// </summary>
		static Object LoadScriptableObject(string path, Type type)
		{
			if (!typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract) return null;
			string file = Path.Combine(Folder, path + ".json");
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = Path.GetFileName(path);
			s_Loaded[path + "|" + type.FullName] = so;
			if (File.Exists(file)) JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
			foreach (System.Reflection.FieldInfo f in Engine.Fields(type))
			{
				if (!Engine.IsSerialized(f) || f.GetValue(so) != null) continue;
				if (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType))
				{
					var go = new GameObject(f.Name, true, typeof(RectTransform)) { m_IsPlaceholder = true };
					f.SetValue(so, f.FieldType == typeof(GameObject) ? go : go.GetComponent(f.FieldType));
				}
			}
			Engine.FillSerializedFields(so, Engine.MaxPlaceholderDepth);
			foreach (string m in new[] { "Awake", "OnEnable" })
				Engine.FindMethod(type, m)?.Invoke(so, null);
			return so;
		}

		static Object Placeholder(string path, Type type)
		{
			if (type == typeof(TextAsset)) return null;
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				var go = new GameObject(Path.GetFileName(path), true, typeof(RectTransform)) { m_IsPlaceholder = true };
				if (type == typeof(Object) || type == typeof(GameObject)) return go;
				return go.GetComponent(type);
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type)) return ScriptableObject.CreateInstance(type);
			if (type.IsAbstract) return null;
			return (Object)Activator.CreateInstance(type, true);
		}

		/// <summary>
		/// This unloads nothing and is done at once, while Unity frees unreferenced assets over
		/// later frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Finish(); return op; }

		/// <summary>Forgets the loaded assets (a fresh player): a reference kept to one is then null.</summary>
		internal static void Reset()
		{
			foreach (Object asset in s_Loaded.Values) if (!ReferenceEquals(asset, null)) asset.m_Destroyed = true;
			s_Loaded.Clear();
		}
	}
}
