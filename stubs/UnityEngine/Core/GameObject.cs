// Stand-in for the Unity engine: a game object, holding components, active state, tag and layer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_DontDestroy;
		/// <summary>A prefab or placeholder asset: not part of a scene, gets no callbacks.</summary>
		internal bool m_IsAsset;
		/// <summary>Stands for what a scene or prefab would have held: GetComponent adds what is asked.</summary>
		internal bool m_IsPlaceholder;
		internal int m_PlaceholderDepth;

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, Array.Empty<Type>()) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset, Type transformType = null)
		{
			this.name = name;
			m_IsAsset = asset;
			Engine.Register(this);
			AddComponentInternal(transformType ?? typeof(Transform), true);
		}

		public Transform transform { get { return (Transform)m_Components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed || m_IsAsset) return false;
				for (Transform t = transform; t != null; t = t.parent)
					if (!t.gameObject.m_ActiveSelf) return false;
				return true;
			}
		}
		public bool active { get { return activeSelf; } set { SetActive(value); } }
		public UnityEngine.SceneManagement.Scene scene { get { return new UnityEngine.SceneManagement.Scene(m_DontDestroy ? "DontDestroyOnLoad" : Engine.ActiveScene); } }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool wasActive = activeInHierarchy;
			m_ActiveSelf = value;
			bool isActive = activeInHierarchy;
			if (wasActive != isActive) Engine.ActiveChanged(this, isActive);
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) { return AddComponentInternal(componentType, false); }

		internal Component AddComponentInternal(Type type, bool bare)
		{
			if (typeof(EventSystems.UIBehaviour).IsAssignableFrom(type) && !(transform is RectTransform)) UseRectTransform();
			var c = (Component)NewComponent(type);
			c.m_GameObject = this;
			c.name = name;
			m_Components.Add(c);
			if (!bare)
			{
				foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
					foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
						if (t != null && GetComponent(t) == null && !t.IsAbstract) AddComponent(t);
				Engine.FillSerializedFields(c, m_PlaceholderDepth);
				if (activeInHierarchy) Engine.Awaken(c);
			}
			return c;
		}

		/// <summary>
		/// A new component: a class with no parameterless constructor is made as the engine makes it, without running one
		/// of its own (its bases' are run).
		/// </summary>
		static object NewComponent(Type type)
		{
			const System.Reflection.BindingFlags any = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
			if (type.GetConstructor(any, null, Type.EmptyTypes, null) != null) return Activator.CreateInstance(type, true);
			object c = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			Type basis = type.BaseType;
			while (basis.GetConstructor(any, null, Type.EmptyTypes, null) == null) basis = basis.BaseType;
			basis.GetConstructor(any, null, Type.EmptyTypes, null).Invoke(c, null);
			return c;
		}

		/// <summary>A UI component needs a RectTransform: it takes the plain transform's place.</summary>
		void UseRectTransform()
		{
			Transform old = transform;
			var rt = new RectTransform { m_GameObject = this, localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
			rt.m_Parent = old.m_Parent;
			rt.m_Children = old.m_Children;
			foreach (Transform child in rt.m_Children) child.m_Parent = rt;
			if (rt.m_Parent != null) rt.m_Parent.m_Children[rt.m_Parent.m_Children.IndexOf(old)] = rt;
			m_Components[0] = rt;
			old.m_Destroyed = true;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c)) return c;
			// a placeholder holding a game class is not made into a subclass of it, or of one of its game bases, by a query
			// for that class (a monster asked whether it is a boss part stays a plain monster, a boss stays its own boss)
			if (m_IsPlaceholder && typeof(Component).IsAssignableFrom(type)
				&& !m_Components.Any(c => c.GetType().Assembly != typeof(GameObject).Assembly && SharesGameBase(c.GetType(), type)))
			{
				Type named = NamedComponentType(type);
				if (named != null) return AddComponent(named);
				if (!type.IsAbstract) return AddComponent(type);
			}
			return null;
		}

		/// <summary>Whether the asked class derives from the held class or from one of its bases in the game (below the game's root class, the one an engine class is the base of).</summary>
		static bool SharesGameBase(Type held, Type asked)
		{
			for (Type b = held; b.BaseType != null && b.BaseType.Assembly == held.Assembly; b = b.BaseType)
				if (b.IsAssignableFrom(asked)) return true;
			return held.IsAssignableFrom(asked);
		}

		/// <summary>A placeholder named after a component class (a prefab whose root holds that class) gives that class when asked for a base of it.</summary>
		Type NamedComponentType(Type type)
		{
			string typeName = name;
			while (typeName.EndsWith("(Clone)")) typeName = typeName.Substring(0, typeName.Length - "(Clone)".Length).TrimEnd();
			if (!s_TypesByName.TryGetValue(typeName, out Type named))
			{
				foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					try { named = assembly.GetType(typeName, false); }
					catch (Exception) { continue; }
					if (named != null) break;
				}
				s_TypesByName[typeName] = named;
			}
			return named != null && type.IsAssignableFrom(named) && !named.IsAbstract ? named : null;
		}
		static readonly Dictionary<string, Type> s_TypesByName = new Dictionary<string, Type>();
		public Component GetComponent(string type) { return m_Components.FirstOrDefault(c => c.GetType().Name == type); }
		public T[] GetComponents<T>() { return m_Components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return transform.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return transform.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return transform.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return transform.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in m_Components.ToArray())
				if (c is MonoBehaviour) received |= Engine.Call(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			foreach (Transform t in transform.GetComponentsInChildren<Transform>(true))
				t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (name.Contains("/"))
				{
					string path = name.TrimStart('/');
					if (go.transform.parent == null && path.StartsWith(go.name + "/"))
					{
						Transform t = go.transform.Find(path.Substring(go.name.Length + 1));
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				}
				else if (go.name == name) return go;
			}
			return null;
		}
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
