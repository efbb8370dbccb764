// Stand-in for the Unity engine: the player loop. The host registers scenes by name, loads one and
// runs frames; each frame calls the scripts' messages in Unity's order, steps coroutines and
// animations, then carries out destroys and a requested scene switch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Game time advances by the fixed frameTime, not real time, and FixedUpdate is never sent,
	/// unlike Unity. Awake and OnEnable are held in pendingAwake while a scene is built or an
	/// object is cloned, and then run together.
	/// </summary>
	public static class PlayerLoop
	{
		/// <summary>Real seconds a frame lasts.</summary>
		public static float frameTime = 1f / 30f;
		public static string sceneName;
		/// <summary>Set by Application.Quit.</summary>
		public static bool quit;
		public static float time;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public object waitFor;
			public float seconds;
			public int frame;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static int deferAwake;
		static List<Object> pendingDestroy = new List<Object>();
		static List<Routine> routines = new List<Routine>();
		static string nextScene;
		static AsyncOperation nextLoad;
		static int frameCount;

		public static void AddScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Destroys every object of the scene that runs and builds the named one.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null) Kill(go);
			routines.Clear();
			pendingDestroy.Clear();
			sceneName = name;
			deferAwake++;
			scenes[name]();
			deferAwake--;
			AwakePending();
		}

		public static void Frame()
		{
			frameCount++;
			time += frameTime;
			Time.deltaTime = frameTime * Time.timeScale;
			Input.BeginFrame();
			foreach (MonoBehaviour mb in Object.FindObjectsOfType<MonoBehaviour>())
			{
				// Start is sent to disabled scripts too, unlike Unity, which waits until a script
				// is enabled.
				if (mb.started) continue;
				mb.started = true;
				IEnumerator routine = Send(mb, "Start") as IEnumerator;
				if (routine != null) StartCoroutine(mb, routine);
			}
			SendAll("Update");
			foreach (Routine r in routines.ToArray())
			{
				if (r.owner.destroyed) routines.Remove(r);
				else if (r.frame != frameCount && Ready(r)) Step(r);
			}
			foreach (Animation a in Object.FindObjectsOfType<Animation>())
				a.Advance(Time.deltaTime);
			SendAll("LateUpdate");
			GUI.BeginFrame();
			SendAll("OnGUI");
			Input.EndFrame();
			foreach (Object o in pendingDestroy.ToArray())
				Kill(o);
			pendingDestroy.Clear();
			if (nextScene != null)
			{
				string name = nextScene;
				nextScene = null;
				LoadScene(name);
				nextLoad.isDone = true;
			}
		}

		internal static AsyncOperation RequestScene(string name)
		{
			nextScene = name;
			return nextLoad = new AsyncOperation();
		}

		internal static void Created(MonoBehaviour mb)
		{
			pendingAwake.Add(mb);
			if (deferAwake == 0) AwakePending();
		}

		static void AwakePending()
		{
			List<MonoBehaviour> awake = pendingAwake;
			pendingAwake = new List<MonoBehaviour>();
			foreach (MonoBehaviour mb in awake)
			{
				mb.awoken = true;
				Send(mb, "Awake");
				if (mb.enabled) Send(mb, "OnEnable");
			}
		}

		/// <summary>
		/// A GameObject is copied with its children and components and named "X(Clone)"; a component
		/// is copied with its whole object, and the copy's component is returned.
		/// </summary>
		internal static Object Clone(Object original)
		{
			GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			deferAwake++;
			GameObject copy = CloneTree(source, null);
			copy.name = source.name + "(Clone)";
			copy.transform.position = source.transform.position;
			copy.transform.rotation = source.transform.rotation;
			deferAwake--;
			AwakePending();
			return original is GameObject ? (Object)copy : copy.components[source.components.IndexOf((Component)original)];
		}

		static GameObject CloneTree(GameObject source, Transform parent)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			for (int i = 1; i < source.components.Count; i++)
			{
				Component c = source.components[i].Clone();
				c.gameObject = copy;
				copy.components.Add(c);
				if (c is MonoBehaviour) Created((MonoBehaviour)c);
			}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, copy.transform);
			return copy;
		}

		internal static void Destroy(Object obj)
		{
			if (obj != null) pendingDestroy.Add(obj);
		}

		/// <summary>
		/// No OnDestroy is sent here, unlike Unity, which calls it on a destroyed script that had
		/// awoken.
		/// </summary>
		static void Kill(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				Disable(c);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray())
				Kill(child.gameObject);
			foreach (Component c in go.components)
			{
				Disable(c);
				c.destroyed = true;
			}
			go.destroyed = true;
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			objects.Remove(go);
		}

		static void Disable(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken && mb.enabled) Send(mb, "OnDisable");
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body, frame = frameCount };
			routines.Add(r);
			Step(r);
		}

		static bool Ready(Routine r)
		{
			if (r.waitFor is AsyncOperation) return ((AsyncOperation)r.waitFor).isDone;
			r.seconds -= Time.deltaTime;
			return r.seconds <= 0.0001f;
		}

		static void Step(Routine r)
		{
			if (!r.body.MoveNext())
			{
				routines.Remove(r);
				return;
			}
			r.waitFor = r.body.Current;
			// Any yielded value other than WaitForSeconds or AsyncOperation, nested coroutines
			// included, resumes the next frame; Unity waits for a nested coroutine to end.
			r.seconds = r.waitFor is WaitForSeconds ? ((WaitForSeconds)r.waitFor).seconds : 0;
		}

		static void SendAll(string message)
		{
			foreach (MonoBehaviour mb in Object.FindObjectsOfType<MonoBehaviour>())
				if (!mb.destroyed && mb.enabled && mb.started) Send(mb, message);
		}

		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Calls the message by name, private methods included, as Unity does.</summary>
		static object Send(MonoBehaviour mb, string message)
		{
			string key = mb.GetType().FullName + "." + message;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = mb.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[key] = m;
			}
			if (m == null) return null;
			try
			{
				return m.Invoke(mb, null);
			}
			catch (TargetInvocationException e)
			{
				// A script's exception ends the frame here; Unity logs it and goes on.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}
	}
}
