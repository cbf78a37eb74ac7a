// Stand-in for the Unity engine (UnityEngine): the player loop that the engine runs for a game.
// Not part of Unity's API: the host registers scenes, steps frames and reads the screen here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Each frame advances Time.time by exactly this 1/60 s and reports it as Time.deltaTime,
		/// unlike Unity, where both follow the real time a frame took.
		/// </summary>
		public const float FrameTime = 1f / 60f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Routine> routines = new List<Routine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static bool building;
		static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static int pendingLevel = -1;
		static float fixedAccumulator;
		static int frame;

		public static bool Quitting;
		public static string LoadedLevel;
		public static Action<string> LevelLoaded;

		internal class Invocation { public MonoBehaviour owner; public string method; public float next, rate; }
		internal class Routine
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public int resumeFrame;
			public float resumeTime;
			public Coroutine waitFor;
			public Coroutine handle = new Coroutine();
		}

		// Forgets every scene and object, as a fresh start of the program.
		public static void Reset()
		{
			objects.Clear(); destroyQueue.Clear(); routines.Clear(); invokes.Clear(); scenes.Clear(); changes++;
			pendingLevel = -1; fixedAccumulator = 0; frame = 0; Quitting = false; LoadedLevel = null;
			Time.time = 0; Input.Clear(); Physics.Clear(); RenderSettings.fogColor = Color.white;
			UnityEngine.Screen.width = 800; UnityEngine.Screen.height = 600; UnityEngine.Screen.fullScreen = false;
		}

		public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }
		internal static bool HasScene(int index) { return index >= 0 && index < scenes.Count; }
		internal static void RequestLoad(int index) { if (HasScene(index)) pendingLevel = index; }

		public static void LoadLevel(int index)
		{
			foreach (GameObject g in objects.ToArray()) Kill(g);
			objects.Clear(); routines.Clear(); invokes.Clear(); destroyQueue.Clear();
			changes++;
			Physics.contacts.Clear();
			building = true;
			try { scenes[index].Value(); }
			finally { building = false; }
			LoadedLevel = scenes[index].Key;
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null && g.activeSelf) Activate(g);
			if (LevelLoaded != null) LevelLoaded(LoadedLevel);
		}

		// Takes an object and its children out of the scene: an asset that Instantiate copies.
		public static GameObject Prefab(GameObject root)
		{
			// A prefab here is a scene object that is flagged and dropped from the object list
			// along with its children, rather than a project asset as in Unity. Activate skips
			// flagged objects, so a template never wakes.
			root.prefab = true;
			objects.Remove(root);
			changes++;
			foreach (Transform child in root.transform) Prefab(child.gameObject);
			return root;
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames && !Quitting; i++) Frame();
		}

		public static void Frame()
		{
			frame++;
			Time.deltaTime = FrameTime;
			Time.time += FrameTime;
			foreach (MonoBehaviour b in Live())
				if (!b.started)
				{
					b.started = true;
					object result = Call(b, "Start");
					if (result is IEnumerator) StartRoutine(b, (IEnumerator)result);
				}
			fixedAccumulator += FrameTime;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (MonoBehaviour b in Live()) if (b.started) Call(b, "FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = FrameTime;
			foreach (MonoBehaviour b in Live()) if (b.started) Call(b, "Update");
			foreach (Component c in AllComponents())
			{
				if (c is Animation) ((Animation)c).Advance(FrameTime);
			}
			RunRoutines();
			RunInvokes();
			foreach (Component c in AllComponents())
				if (c is Camera && ((Camera)c).enabled)
					foreach (Component other in c.gameObject.components.ToArray())
						if (other is MonoBehaviour && ((MonoBehaviour)other).enabled) Call(other, "OnPreCull");
			GUI.items.Clear();
			foreach (MonoBehaviour b in Live()) if (b.started) Call(b, "OnGUI");
			Input.EndFrame();
			foreach (Object o in destroyQueue.ToArray()) Kill(o);
			destroyQueue.Clear();
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				LoadLevel(level);
			}
		}

		internal static int changes;
		static int cachedAt = -1;
		static List<Component> cached;

		// The components of active objects, read again after any change to the scene.
		internal static List<Component> AllComponents()
		{
			if (cachedAt == changes) return cached;
			List<Component> all = new List<Component>();
			foreach (GameObject g in objects)
				if (g.activeInHierarchy) all.AddRange(g.components);
			cachedAt = changes;
			return cached = all;
		}

		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (Component c in AllComponents())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.destroyed && b.enabled && b.awoken) live.Add(b);
			}
			return live;
		}

		static Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		static MethodInfo Find(Type type, string method)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, method);
			MethodInfo found;
			if (!methods.TryGetValue(key, out found))
			{
				for (Type t = type; t != null && found == null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == method && m.GetParameters().Length <= 1) { found = m; break; }
				methods[key] = found;
			}
			return found;
		}

		// Calls a lifecycle or message method by name whatever its access, with its argument or none.
		internal static object Call(Component target, string method, object argument = null)
		{
			if (target.destroyed) return null;
			MethodInfo m = Find(target.GetType(), method);
			if (m == null) return null;
			try { return m.Invoke(target, m.GetParameters().Length == 1 ? new object[] { argument } : null); }
			catch (TargetInvocationException e) { Report(e.InnerException); return null; }
		}

		internal static void Report(Exception e)
		{
			Console.Error.WriteLine(e);
		}

		// Message methods reach disabled behaviours too.
		internal static void Send(GameObject target, string method, object argument)
		{
			foreach (Component c in target.components.ToArray())
				if (c is MonoBehaviour) Call(c, method, argument);
		}

		internal static void Wake(Component c)
		{
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			c.OnWake();
			if (c is MonoBehaviour)
			{
				Call(c, "Awake");
				if (((MonoBehaviour)c).enabled && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
			}
		}

		internal static void Activate(GameObject g)
		{
			// While a scene builder runs, activation is held back. Its objects receive Awake and
			// OnEnable only when LoadLevel activates the active roots afterwards, whereas in
			// Unity, AddComponent on an active object calls Awake at once.
			if (g.prefab || building) return;
			foreach (Component c in g.components.ToArray())
			{
				if (!c.awoken) Wake(c);
				else if (c is MonoBehaviour && ((MonoBehaviour)c).enabled) Call(c, "OnEnable");
			}
			foreach (Transform child in g.transform)
				if (child.gameObject.activeSelf) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject g)
		{
			foreach (Transform child in g.transform)
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour && c.awoken)
				{
					if (((MonoBehaviour)c).enabled) Call(c, "OnDisable");
					routines.RemoveAll(r => r.owner == c);
				}
		}

		static void Kill(Object o)
		{
			if (o.destroyed) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				if (g.activeInHierarchy) Deactivate(g);
				foreach (Transform child in g.transform) Kill(child.gameObject);
				foreach (Component c in g.components) Forget(c);
				if (g.transform.parent) g.transform.parent.children.Remove(g.transform);
				g.destroyed = true;
				objects.Remove(g);
				changes++;
				return;
			}
			Component comp = (Component)o;
			if (comp is MonoBehaviour && comp.awoken && ((MonoBehaviour)comp).enabled && comp.gameObject.activeInHierarchy)
				Call(comp, "OnDisable");
			Forget(comp);
			comp.gameObject.components.Remove(comp);
			changes++;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			routines.RemoveAll(r => r.owner == c);
			invokes.RemoveAll(i => i.owner == c);
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner };
			r.stack.Push(body);
			routines.Add(r);
			Advance(r);
			return r.handle;
		}

		// Runs a coroutine up to its next yield and reads what it waits for.
		static void Advance(Routine r)
		{
			while (r.stack.Count > 0)
			{
				IEnumerator top = r.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); more = false; r.stack.Clear(); break; }
				if (!more) { r.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { r.stack.Push((IEnumerator)y); continue; }
				r.resumeFrame = frame + 1;
				r.resumeTime = y is WaitForSeconds ? Time.time + ((WaitForSeconds)y).seconds : 0;
				r.waitFor = y as Coroutine;
				return;
			}
			r.handle.done = true;
			routines.Remove(r);
		}

		static void RunRoutines()
		{
			foreach (Routine r in routines.ToArray())
			{
				if (!routines.Contains(r)) continue;
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
				if (frame < r.resumeFrame || Time.time < r.resumeTime - 1e-5f) continue;
				if (r.waitFor != null && !r.waitFor.done) continue;
				Advance(r);
			}
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || Time.time < i.next - 1e-5f || !i.owner.gameObject.activeInHierarchy) continue;
				i.next += i.rate;
				Call(i.owner, i.method);
			}
		}

		internal static GameObject CloneTree(GameObject source, Dictionary<object, object> map, Transform parent)
		{
			GameObject clone = new GameObject(source.name);
			clone.layer = source.layer;
			clone.tag = source.tag;
			clone.SetActiveQuietly(source.activeSelf);
			map[source] = clone;
			map[source.transform] = clone.transform;
			clone.transform.SetParent(parent);
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localRotation = source.transform.localRotation;
			clone.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType());
				copy.owner = clone;
				clone.components.Add(copy);
				changes++;
				map[c] = copy;
			}
			foreach (Transform child in source.transform) CloneTree(child.gameObject, map, clone.transform);
			if (parent == null)
				foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			return clone;
		}

		// Copies a component's fields, pointing references inside the copied tree at the copy's own parts.
		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			if (from is Behaviour) ((Behaviour)to).SetEnabledQuietly(((Behaviour)from).enabled);
			// Every instance field is copied, private and non-serialized ones included, unlike
			// Unity's Instantiate, which carries over only serialized fields.
			for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value == null) return null;
			if (value is Object && map.TryGetValue(value, out mapped)) return mapped;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		// What a player sees: GUI labels and buttons, drawn textures, texts, overlays and the
		// renderers inside the main camera's view.
		public static string Screen()
		{
			StringBuilder s = new StringBuilder();
			s.AppendFormat("== {0} at {1:F2} s ==\n", LoadedLevel, Time.time);
			foreach (string item in GUI.items) s.Append(item).Append('\n');
			Camera main = Camera.main;
			List<string> seen = new List<string>();
			foreach (Component c in AllComponents())
			{
				if (c is GUIText && ((GUIText)c).enabled)
				{
					Vector3 p = c.transform.position;
					s.AppendFormat("text \"{0}\" {1} at ({2:F0}, {3:F0})\n", ((GUIText)c).text, ((GUIText)c).color, p.x * UnityEngine.Screen.width, p.y * UnityEngine.Screen.height);
				}
				else if (c is TextMesh && main)
				{
					Vector3 p = main.WorldToScreenPoint(c.transform.position);
					if (p.z > 0) s.AppendFormat("text \"{0}\" {1} at ({2:F0}, {3:F0})\n", ((TextMesh)c).text, ((TextMesh)c).color, p.x, p.y);
				}
				else if (c is GUITexture && ((GUITexture)c).enabled)
					s.AppendFormat("overlay {0} alpha {1:F2}\n", c.name, ((GUITexture)c).color.a);
				else if (c is Renderer && ((Renderer)c).enabled && main && main.Sees(((Renderer)c).bounds))
					seen.Add(c.name);
			}
			if (main) s.Append("view: ").Append(string.Join(", ", seen)).Append('\n');
			return s.ToString();
		}
	}
}
