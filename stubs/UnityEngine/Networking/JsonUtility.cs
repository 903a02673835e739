// Stand-in for the Unity engine: JsonUtility, Unity's serializer rules handed on to Newtonsoft.Json.
// Only fields (public, or [SerializeField]), never properties, static, readonly or [NonSerialized] ones; field
// types Unity serializes: primitives, strings, enums (as numbers), [Serializable] classes and structs (Vector3,
// Color... included), arrays and List<T> of those. References to engine objects, dictionaries and the rest are skipped.
// A missing key (or null) keeps the field's default; on writing, null strings, arrays and classes come out empty.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		static readonly JsonSerializer s_Serializer = JsonSerializer.Create(new JsonSerializerSettings
		{
			ContractResolver = new UnityContractResolver(),
			NullValueHandling = NullValueHandling.Ignore,
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
			DateParseHandling = DateParseHandling.None,
			TypeNameHandling = TypeNameHandling.None,
			// a value of the wrong kind leaves that field alone instead of failing the whole read
			Error = (sender, e) => { if (e.CurrentObject != null) e.ErrorContext.Handled = true; },
		});

		public static string ToJson(object obj) { return ToJson(obj, false); }
		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			var sw = new StringWriter();
			using (var writer = new JsonTextWriter(sw) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4 })
				s_Serializer.Serialize(writer, obj);
			return sw.ToString();
		}

		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			if (type == null) throw new ArgumentNullException(nameof(type));
			if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
			JObject root = Parse(json);
			using (var reader = root.CreateReader()) return s_Serializer.Deserialize(reader, type);
		}

		/// <summary>Reads the JSON's values into an existing object (a ScriptableObject or MonoBehaviour too).</summary>
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (string.IsNullOrEmpty(json)) return;
			if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
			JObject root = Parse(json);
			using (var reader = root.CreateReader()) s_Serializer.Populate(reader, objectToOverwrite);
		}

		static JObject Parse(string json)
		{
			JToken token;
			try
			{
				using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
					token = JToken.ReadFrom(reader);
			}
			catch (JsonReaderException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
			if (token is JObject o) return o;
			throw new ArgumentException("JSON must represent an object type.");
		}

		// ---- the rules ----
		static readonly ConcurrentDictionary<Type, bool> s_Recursive = new ConcurrentDictionary<Type, bool>();

		internal static bool IsListType(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		/// <summary>Whether Unity serializes a field of this type (one level of array or List only).</summary>
		internal static bool IsSerializableType(Type t, bool collection = true)
		{
			if (t.IsPrimitive) return t != typeof(IntPtr) && t != typeof(UIntPtr);
			if (t == typeof(string) || t.IsEnum) return true;
			if (t.IsArray) return collection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
			if (IsListType(t)) return collection && IsSerializableType(t.GetGenericArguments()[0], false);
			if (typeof(Object).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsPointer || t.ContainsGenericParameters) return false;
			if (t.Assembly == typeof(object).Assembly || typeof(Delegate).IsAssignableFrom(t)) return false;
			return (t.Attributes & TypeAttributes.Serializable) != 0;
		}

		/// <summary>The serialized fields of a type, base classes first (engine base classes have none).</summary>
		internal static List<FieldInfo> SerializedFields(Type type)
		{
			var chain = new List<Type>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType) && !(typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly); t = t.BaseType)
				chain.Insert(0, t);
			var fields = new List<FieldInfo>();
			var names = new HashSet<string>();
			foreach (Type t in chain)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Engine.IsSerialized(f) && IsSerializableType(f.FieldType) && names.Add(f.Name)) fields.Add(f);
			return fields;
		}

		/// <summary>What Unity writes for a null field: "" for a string, an empty array or list, a class with its defaults.</summary>
		internal static object EmptyValue(Type t)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (IsListType(t)) return Activator.CreateInstance(t);
			if (t.IsClass && !IsRecursive(t, new HashSet<Type>())) return New(t);
			return null;
		}

		internal static object New(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		}

		/// <summary>A class that holds itself through its class fields would be written without end: its nulls stay null.</summary>
		static bool IsRecursive(Type t, HashSet<Type> path)
		{
			if (path.Count == 0 && s_Recursive.TryGetValue(t, out bool known)) return known;
			bool found = false;
			if (!path.Add(t)) found = true;
			else
			{
				foreach (FieldInfo f in SerializedFields(t))
				{
					Type ft = f.FieldType.IsArray ? f.FieldType.GetElementType() : IsListType(f.FieldType) ? f.FieldType.GetGenericArguments()[0] : f.FieldType;
					if (ft.IsClass && ft != typeof(string) && !ft.IsArray && !IsListType(ft) && IsRecursive(ft, path)) { found = true; break; }
				}
				path.Remove(t);
			}
			if (path.Count == 0) s_Recursive[t] = found;
			return found;
		}

		sealed class UnityContractResolver : DefaultContractResolver
		{
			protected override JsonContract CreateContract(Type objectType)
			{
				bool plain = !objectType.IsPrimitive && !objectType.IsEnum && objectType != typeof(string) && !objectType.IsArray && !IsListType(objectType)
					&& Nullable.GetUnderlyingType(objectType) == null && objectType.Assembly != typeof(object).Assembly && !typeof(JToken).IsAssignableFrom(objectType);
				return plain ? CreateObjectContract(objectType) : base.CreateContract(objectType);
			}

			protected override JsonObjectContract CreateObjectContract(Type objectType)
			{
				JsonObjectContract c = base.CreateObjectContract(objectType);
				c.Converter = null;
				c.OverrideCreator = null;
				c.CreatorParameters.Clear();
				c.ExtensionDataGetter = null;
				c.ExtensionDataSetter = null;
				if (objectType.IsClass) { c.DefaultCreator = () => New(objectType); c.DefaultCreatorNonPublic = false; }
				return c;
			}

			protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
			{
				var list = new List<JsonProperty>();
				foreach (FieldInfo f in AssetReferenceFields(type))
				{
					JsonProperty p = CreateProperty(f, memberSerialization);
					p.PropertyName = f.Name;
					p.Readable = p.Writable = true;
					p.Ignored = false;
					p.ShouldSerialize = o => false;
					if (typeof(Object).IsAssignableFrom(f.FieldType)) p.Converter = new AssetReferenceConverter();
					else p.ItemConverter = new AssetReferenceConverter();
					list.Add(p);
				}
				foreach (FieldInfo f in SerializedFields(type))
				{
					JsonProperty p = CreateProperty(f, memberSerialization);
					p.PropertyName = f.Name;
					p.Readable = p.Writable = true;
					p.Ignored = false;
					p.Required = Required.Default;
					p.ShouldSerialize = null;
					p.DefaultValueHandling = DefaultValueHandling.Include;
					p.NullValueHandling = null;
					p.TypeNameHandling = null;
					p.ValueProvider = new EmptyingValueProvider(p.ValueProvider, f.FieldType);
					list.Add(p);
				}
				return list;
			}
		}

		/// <summary>
		/// Fields holding engine objects (or arrays and lists of them): an asset file (a ScriptableObject read by Resources)
		/// names the object each holds by its Resources path; they are never written.
		/// </summary>
		static IEnumerable<FieldInfo> AssetReferenceFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object) && !(typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type ft = f.FieldType.IsArray ? f.FieldType.GetElementType() : IsListType(f.FieldType) ? f.FieldType.GetGenericArguments()[0] : f.FieldType;
					if (Engine.IsSerialized(f) && typeof(Object).IsAssignableFrom(ft)) yield return f;
				}
		}

		sealed class AssetReferenceConverter : JsonConverter
		{
			public override bool CanConvert(Type objectType) { return typeof(Object).IsAssignableFrom(objectType); }
			public override bool CanWrite { get { return false; } }
			public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				JToken token = JToken.Load(reader);
				return token.Type == JTokenType.String ? Resources.Load((string)token, objectType) : null;
			}
			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) { throw new NotSupportedException(); }
		}

		sealed class EmptyingValueProvider : IValueProvider
		{
			readonly IValueProvider m_Inner;
			readonly Type m_Type;
			public EmptyingValueProvider(IValueProvider inner, Type type) { m_Inner = inner; m_Type = type; }
			public object GetValue(object target) { return m_Inner.GetValue(target) ?? EmptyValue(m_Type); }
			public void SetValue(object target, object value) { m_Inner.SetValue(target, value); }
		}
	}
}
