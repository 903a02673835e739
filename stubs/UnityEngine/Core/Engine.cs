// Stand-in for the Unity engine: the player loop, scene loading, destruction, messages, and the
// editor's part (serialized references that a scene or prefab would have wired get placeholders).
// The host program and the tests drive it through Engine.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Set by the host: the root components that each scene holds, by scene name; null for a scene not in the build.</summary>
		public static Func<string, Type[]> SceneRoots = name => null;

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<Invocation> s_Invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<AsyncOperation> s_PendingLoads = new List<AsyncOperation>();
		static readonly HashSet<Component> s_SceneRoots = new HashSet<Component>();
		internal static readonly List<string> s_LoadedScenes = new List<string>();
		static bool s_InFrame;
		internal const int MaxPlaceholderDepth = 5;
		/// <summary>Set by the host: how many elements a scene gives a serialized array (or List) field (by the field's class and name, "Class.field"); none when absent.</summary>
		public static Func<string, int> SceneArrayLength = field => 0;
		/// <summary>Set by the host: whether a scene leaves this serialized reference ("Class.field") empty, so it gets no placeholder.</summary>
		public static Func<string, bool> SceneLeavesEmpty = field => false;
		/// <summary>Set by the host: the names of the scenes in the build, in order.</summary>
		public static Func<IList<string>> SceneNames = () => new string[0];
		internal static string SceneNameAt(int index)
		{
			IList<string> names = SceneNames();
			return index >= 0 && index < names.Count ? names[index] : "#" + index;
		}

		public static string ActiveScene { get; internal set; } = "";
		/// <summary>The scenes loaded now, the active one and those added to it.</summary>
		public static IReadOnlyList<string> LoadedScenes { get { return s_LoadedScenes; } }
		/// <summary>Called after each scene load with the scene's name.</summary>
		public static event Action<string> SceneLoaded;

		/// <summary>Forgets every object, coroutine and scene: a fresh player (for tests).</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToList())
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components) c.m_Destroyed = true; // a static or cached reference to one is then null too
			}
			s_Objects.Clear(); s_Coroutines.Clear(); s_Invokes.Clear(); s_PendingDestroy.Clear(); s_PendingLoads.Clear();
			s_SceneRoots.Clear(); s_LoadedScenes.Clear();
			Resources.Reset();
			ActiveScene = "";
			Time.Reset();
		}

		/// <summary>Loads the first scene, as the player does at start.</summary>
		public static void Start(string firstScene)
		{
			ActiveScene = firstScene;
			LoadNow(firstScene, false);
		}

		/// <summary>Runs frames of the player loop; a frame first waits for the web answers under way (up to a few seconds).</summary>
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		static void Frame()
		{
			// Unity never holds a frame back for a web reply, but here each frame first waits for
			// the replies under way.
			Networking.WebTransfer.WaitUnderWay();
			s_InFrame = true;
			try
			{
				Time.BeginFrame();
				foreach (Component c in Live()) if (!c.m_Started && c.m_Awoken) { c.m_Started = true; Call(c, "Start", null); }
				while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f && Time.timeScale > 0f)
				{
					Time.BeginFixed();
					foreach (Component c in Live()) Call(c, "FixedUpdate", null);
					Physics2D.Simulate(Time.fixedDeltaTime);
					Time.EndFixed();
				}
				foreach (Component c in Live()) if (c.m_Started) Call(c, "Update", null);
				RunInvokes();
				RunCoroutines(false);
				foreach (Component c in Live()) if (c.m_Started) Call(c, "LateUpdate", null);
				// WaitForEndOfFrame resumes right after LateUpdate here, while Unity resumes it
				// after rendering, which never happens in this stub.
				RunCoroutines(true);
				RunDestroys();
				Time.EndFrame();
			}
			finally { s_InFrame = false; }
			foreach (AsyncOperation op in s_PendingLoads.ToList())
				if (op.allowSceneActivation) { s_PendingLoads.Remove(op); LoadNow(op.m_Scene, op.m_Additive); op.Finish(); }
		}

		/// <summary>Behaviours that get the loop's calls now.</summary>
		static List<Component> Live()
		{
			var list = new List<Component>();
			foreach (GameObject go in s_Objects.ToList())
				if (!go.m_Destroyed && go.activeInHierarchy)
					foreach (Component c in go.m_Components)
						if (c is MonoBehaviour b && b.enabled && !b.m_Destroyed) list.Add(c);
			return list;
		}

		internal static IEnumerable<GameObject> SceneObjects() { return s_Objects.Where(go => !go.m_Destroyed && !go.m_IsAsset).ToList(); }
		internal static void Register(GameObject go) { s_Objects.Add(go); }

		// ---- scenes ----
		internal static AsyncOperation LoadScene(string name, bool additive)
		{
			var op = new AsyncOperation { m_Scene = name, m_Additive = additive };
			if (SceneRoots(name) == null)
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				op.Finish();
				return op;
			}
			s_PendingLoads.Add(op);
			// Outside a frame, a load that may activate happens at once, while in Unity it
			// completes on a later frame.
			if (!s_InFrame && op.allowSceneActivation) { s_PendingLoads.Remove(op); LoadNow(name, additive); op.Finish(); }
			return op;
		}

		static void LoadNow(string name, bool additive)
		{
			Type[] roots = SceneRoots(name);
			if (!additive)
			{
				foreach (GameObject go in SceneObjects())
					if (go.transform.parent == null && !go.m_DontDestroy) DestroyNow(go);
				s_LoadedScenes.Clear();
				s_SceneRoots.RemoveWhere(c => c.m_Destroyed);
				ActiveScene = name;
			}
			s_LoadedScenes.Add(name);
			Debug.Log("Loaded scene " + name);
			var made = new List<Component>();
			foreach (Type t in roots)
			{
				var go = new GameObject(t.Name, false, typeof(RectTransform));
				go.m_ActiveSelf = false;
				Component c = go.AddComponentInternal(t, true);
				made.Add(c);
				s_SceneRoots.Add(c);
			}
			foreach (Component c in made) FillSerializedFields(c, 0);
			foreach (Component c in made) c.gameObject.SetActive(true);
			SceneLoaded?.Invoke(name);
		}

		// ---- lifecycle ----
		internal static void Awaken(Component c)
		{
			if (!c.m_Awoken)
			{
				c.m_Awoken = true;
				if (c is MonoBehaviour) Call(c, "Awake", null);
			}
			if (c is Behaviour b && b.enabled && !c.m_EnableCalled && !c.m_Destroyed && c.gameObject.activeInHierarchy)
			{
				c.m_EnableCalled = true;
				if (c is MonoBehaviour) Call(c, "OnEnable", null);
				if (c is Collider2D col) Physics2D.Add(col);
			}
		}

		static void Disable(Component c)
		{
			if (!c.m_EnableCalled) return;
			c.m_EnableCalled = false;
			if (c is MonoBehaviour) Call(c, "OnDisable", null);
			if (c is Collider2D col) Physics2D.Remove(col);
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			foreach (Transform t in go.transform.SelfAndDescendants(true).ToList())
			{
				if (t.gameObject.activeInHierarchy != active) continue;
				foreach (Component c in t.gameObject.m_Components.ToList())
				{
					if (active) Awaken(c);
					else { Disable(c); StopCoroutines(c as MonoBehaviour, x => true); }
				}
			}
		}

		internal static void EnabledChanged(Behaviour b, bool enabled)
		{
			if (b.gameObject == null || !b.gameObject.activeInHierarchy) return;
			if (enabled) Awaken(b); else Disable(b);
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (t <= 0f && !s_InFrame && !(obj is GameObject || obj is Component)) { obj.m_Destroyed = true; return; }
			s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void RunDestroys()
		{
			foreach (var p in s_PendingDestroy.ToList())
				if (p.Value <= Time.time + 1e-5f) { s_PendingDestroy.Remove(p); DestroyNow(p.Key); }
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform t in go.transform.SelfAndDescendants(true).Reverse().ToList())
				{
					foreach (Component c in t.gameObject.m_Components.ToList()) DestroyComponent(c);
					t.gameObject.m_Destroyed = true;
					s_Objects.Remove(t.gameObject);
				}
				if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
			}
			else if (obj is Component c)
			{
				if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
				DestroyComponent(c);
				c.gameObject.m_Components.Remove(c);
			}
			else obj.m_Destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_Destroyed) return;
			Disable(c);
			StopCoroutines(c as MonoBehaviour, x => true);
			s_Invokes.RemoveAll(i => i.m_Owner == c);
			if (c.m_Awoken && c is MonoBehaviour) Call(c, "OnDestroy", null);
			c.m_Destroyed = true;
		}

		// ---- messages ----
		static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (s_Methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return s_Methods[(type, name)] = m;
		}

		/// <summary>Calls a message method by name, as the engine does; an exception is logged, not thrown.</summary>
		public static bool Call(Component c, string name, object arg)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null) return false;
			try
			{
				object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
				object result = m.Invoke(c, args);
				if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			return true;
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			var co = new Coroutine { m_Owner = owner, m_Routine = routine };
			co.m_Stack.Push(routine);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				co.m_Done = true;
				return co;
			}
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			if (owner == null) return;
			foreach (Coroutine co in s_Coroutines.Where(c => c.m_Owner == owner && which(c)).ToList()) { co.m_Done = true; s_Coroutines.Remove(co); }
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToList())
			{
				if (co.m_Done || co.m_Owner.m_Destroyed) { s_Coroutines.Remove(co); continue; }
				if ((co.m_Wait is WaitForEndOfFrame) != endOfFrame) continue;
				if (co.m_StartFrame == Time.frameCount && !endOfFrame) continue;
				if (IsWaiting(co.m_Wait)) continue;
				Advance(co);
			}
		}

		static bool IsWaiting(object wait)
		{
			switch (wait)
			{
				case null: return false;
				case WaitForSeconds w: return Time.time + 1e-5f < w.m_Until;
				case Coroutine c: return !c.m_Done;
				case AsyncOperation op: return !op.isDone;
				case CustomYieldInstruction y: return y.keepWaiting;
				default: return false;
			}
		}

		static void Advance(Coroutine co)
		{
			co.m_StartFrame = Time.frameCount;
			while (co.m_Stack.Count > 0)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; co.m_Stack.Clear(); break; }
				if (co.m_Done) return;
				if (!more) { co.m_Stack.Pop(); continue; }
				object y = top.Current;
				if (y is WaitForSeconds w) w.m_Until = Time.time + w.m_Seconds;
				if (y is WaitForSecondsRealtime r) r.m_Until = Time.realtimeSinceStartup + r.m_Seconds;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.m_Stack.Push(nested); continue; }
				co.m_Wait = y;
				return;
			}
			co.m_Done = true;
			s_Coroutines.Remove(co);
		}

		// ---- Invoke ----
		class Invocation { public MonoBehaviour m_Owner; public string m_Method; public float m_Time; public float m_Repeat; }

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			s_Invokes.Add(new Invocation { m_Owner = owner, m_Method = method, m_Time = Time.time + time, m_Repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method) { s_Invokes.RemoveAll(i => i.m_Owner == owner && (method == null || i.m_Method == method)); }
		internal static bool IsInvoking(MonoBehaviour owner, string method) { return s_Invokes.Any(i => i.m_Owner == owner && (method == null || i.m_Method == method)); }

		static void RunInvokes()
		{
			foreach (Invocation inv in s_Invokes.ToList())
			{
				if (inv.m_Time > Time.time + 1e-5f || !s_Invokes.Contains(inv)) continue;
				if (inv.m_Repeat > 0f) inv.m_Time += inv.m_Repeat; else s_Invokes.Remove(inv);
				// A method that isn't found is skipped silently here, while Unity logs that it
				// couldn't be called.
				if (inv.m_Owner.isActiveAndEnabled || inv.m_Repeat <= 0f) Call(inv.m_Owner, inv.m_Method, null);
			}
		}

		// ---- the editor's part ----
		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute))) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField));
		}

		internal static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		/// <summary>
		/// What a scene or prefab would have set: null serialized strings become "", arrays and lists empty,
		/// serializable classes new, and references to objects a placeholder child (or the scene's root of that type).
		/// </summary>
		internal static void FillSerializedFields(object target, int depth)
		{
			if (target.GetType().Assembly == typeof(Engine).Assembly) return;
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				// an array of objects that the code sizes and leaves empty is filled by the prefab, as one it leaves null
				int sized = f.GetValue(target) is Array current && typeof(Object).IsAssignableFrom(current.GetType().GetElementType())
					&& current.Length > 0 && current.Cast<object>().All(e => e == null) ? current.Length : 0;
				if (!IsSerialized(f) || f.GetValue(target) != null && sized == 0 || SceneLeavesEmpty(f.DeclaringType.Name + "." + f.Name)) continue;
				// a part hidden from the inspector is one the code finds itself: the scene wires none
				if (f.IsDefined(typeof(HideInInspector)) && typeof(Object).IsAssignableFrom(f.FieldType)) continue;
				object value = (f.FieldType.IsArray || IsObjectList(f.FieldType)) && target is Component owner && owner.GetType().Assembly != typeof(Engine).Assembly
					? ArrayPlaceholder(f, owner, depth, sized) : Placeholder(f.FieldType, f.Name, target as Component, depth);
				if (value != null) f.SetValue(target, value);
			}
		}

		/// <summary>An array the scene would have filled (SceneArrayLength): its elements are placeholders named field[i].</summary>
		static object ArrayPlaceholder(FieldInfo f, Component owner, int depth, int sized = 0)
		{
			bool isList = !f.FieldType.IsArray;
			Type element = isList ? f.FieldType.GetGenericArguments()[0] : f.FieldType.GetElementType();
			int length = Math.Max(sized, SceneArrayLength(f.DeclaringType.Name + "." + f.Name));
			Array array = Array.CreateInstance(element, length);
			for (int i = 0; i < length; i++) array.SetValue(Placeholder(element, f.Name + "[" + i + "]", owner, depth), i);
			return isList ? Activator.CreateInstance(f.FieldType, array) : array;
		}

		/// <summary>A List of engine objects: a scene fills it as it fills an array.</summary>
		static bool IsObjectList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(t.GetGenericArguments()[0]);
		}

		static object Placeholder(Type ft, string name, Component owner, int depth)
		{
			if (ft == typeof(string)) return "";
			if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
			if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
			if (typeof(Object).IsAssignableFrom(ft))
			{
				if (owner == null || depth >= MaxPlaceholderDepth) return null;
				Component root = s_SceneRoots.FirstOrDefault(c => !c.m_Destroyed && ft.IsInstanceOfType(c));
				if (root != null) return ft == typeof(GameObject) ? root.gameObject : root;
				if (ft != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract)) return null;
				var go = new GameObject(name, owner.gameObject.m_IsAsset, typeof(RectTransform));
				go.m_IsPlaceholder = true;
				go.m_PlaceholderDepth = depth + 1;
				// it sits in a blank panel of its own, as a part sits in a panel of the prefab: code that shows or hides
				// a part's parent (field.transform.parent.gameObject) then leaves the owner alone
				var panel = new GameObject(name + " panel", owner.gameObject.m_IsAsset, typeof(RectTransform)) { m_IsPlaceholder = true, m_PlaceholderDepth = depth + 1 };
				panel.transform.SetParent(owner.transform, false);
				go.transform.SetParent(panel.transform, false);
				if (ft == typeof(GameObject)) return go;
				return go.GetComponent(ft);
			}
			if (ft.IsClass && !ft.IsAbstract && ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(ft)
				&& ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null && depth < 4)
			{
				object o = Activator.CreateInstance(ft, true);
				// the parts it names (a layout's labels and buttons) are parts of the owner's prefab
				foreach (FieldInfo f in Fields(ft))
					if (IsSerialized(f) && f.GetValue(o) == null && (f.FieldType == typeof(string) || f.FieldType.IsArray || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
						f.SetValue(o, Placeholder(f.FieldType, f.Name, null, depth + 1));
					else if (IsSerialized(f) && f.GetValue(o) == null && owner != null && typeof(Object).IsAssignableFrom(f.FieldType))
						f.SetValue(o, Placeholder(f.FieldType, f.Name, owner, depth + 1));
				return o;
			}
			return null;
		}
	}
}
