// Stand-in for the Unity engine: objects, components and the transform hierarchy. Clones, destroys
// and the Awake/OnEnable/OnDisable messages go through PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public string name { get; set; }

		public static Object Instantiate(Object original) { return PlayerLoop.Clone(original); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = PlayerLoop.Clone(original);
			Transform t = clone is GameObject ? ((GameObject)clone).transform : ((Component)clone).transform;
			t.position = position;
			t.rotation = rotation;
			return clone;
		}
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) { PlayerLoop.Destroy(obj); }
		public static void DestroyObject(Object obj) { PlayerLoop.Destroy(obj); }
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in PlayerLoop.objects)
				foreach (Component c in go.components)
					if (c is T) found.Add((T)c);
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			PlayerLoop.objects.Add(this);
		}
		public Transform transform { get { return (Transform)components[0]; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour) PlayerLoop.Created((MonoBehaviour)(Component)c);
			return c;
		}
		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T) return (T)c;
			return null;
		}
		public T GetComponentInChildren<T>() where T : Component
		{
			T found = GetComponent<T>();
			for (int i = 0; found == null && i < transform.children.Count; i++)
				found = transform.children[i].gameObject.GetComponentInChildren<T>();
			return found;
		}

		/// <summary>By name, or by a path from a root object such as "Tower/Plato_20s".</summary>
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject go in PlayerLoop.objects)
			{
				if (go.name != path[0] || (path.Length > 1 && go.transform.parent != null)) continue;
				Transform t = go.transform;
				for (int i = 1; i < path.Length && t != null; i++)
					t = t.children.Find(c => c.gameObject.name == path[i]);
				if (t != null) return t.gameObject;
			}
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return PlayerLoop.objects.FindAll(go => go.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		internal virtual Component Clone() { return (Component)MemberwiseClone(); }
	}

	public class Transform : Component
	{
		Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

		/// <summary>Setting it keeps the world position and rotation.</summary>
		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentT != null) parentT.children.Remove(this);
				parentT = value;
				if (parentT != null) parentT.children.Add(this);
				// Only position and rotation are restored in this stub. Unity also adjusts
				// localScale so that the world scale stays the same.
				position = p;
				rotation = r;
			}
		}
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.rotation * Vector3.Scale(parentT.lossyScale, localPosition) + parentT.position; }
			set
			{
				if (parentT == null) { localPosition = value; return; }
				Vector3 v = Quaternion.Inverse(parentT.rotation) * (value - parentT.position), s = parentT.lossyScale;
				localPosition = new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
			}
		}
		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }

		public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }
		/// <summary>Turns about the object's own axes.</summary>
		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }

		internal override Component Clone()
		{
			Transform t = (Transform)base.Clone();
			t.parentT = null;
			t.children = new List<Transform>();
			return t;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class Texture : Object { }

	/// <summary>Drawn in screen pixels: pixelInset's origin is the bottom left of the screen.</summary>
	public class GUITexture : Behaviour
	{
		public Rect pixelInset { get; set; }
		public Texture texture { get; set; }
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class GUIText : Behaviour
	{
		public string text { get; set; } = "";
		public Vector2 pixelOffset { get; set; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public Animation animation { get { return GetComponent<Animation>(); } }
		public void StartCoroutine(IEnumerator routine) { PlayerLoop.StartCoroutine(this, routine); }
		internal override Component Clone()
		{
			MonoBehaviour mb = (MonoBehaviour)base.Clone();
			mb.awoken = mb.started = false;
			return mb;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored in this stub, unlike Unity, which adds the required component when
		/// this class is added.
		/// </summary>
		public RequireComponent(Type type) { }
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public class AnimationState
	{
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public float speed { get; set; } = 1;
		internal float length, time;
		internal bool playing;
	}

	/// <summary>
	/// Clips by name. A Loop clip plays until stopped, any other for length / speed seconds of scaled
	/// time. Play and CrossFade stop the other clips of the same layer and don't rewind a clip that
	/// is playing.
	/// </summary>
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public WrapMode wrapMode { set { foreach (AnimationState s in states.Values) s.wrapMode = value; } }
		public AnimationState this[string name] { get { return states[name]; } }
		public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState { length = clip.length }; }

		public void Play(string name)
		{
			AnimationState state = states[name];
			foreach (AnimationState s in states.Values)
				if (s != state && s.layer == state.layer) s.playing = false;
			if (!state.playing) state.time = 0;
			state.playing = true;
		}
		/// <summary>
		/// Switches at once in this stub, unlike Unity, which blends between the clips over a fade
		/// time.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void Stop() { foreach (AnimationState s in states.Values) s.playing = false; }
		public void Stop(string name) { states[name].playing = false; }
		public bool IsPlaying(string name)
		{
			AnimationState s;
			return states.TryGetValue(name, out s) && s.playing;
		}
		internal void Advance(float deltaTime)
		{
			foreach (AnimationState s in states.Values)
			{
				if (!s.playing) continue;
				s.time += deltaTime * s.speed;
				if (s.wrapMode != WrapMode.Loop && s.time >= s.length) s.playing = false;
			}
		}
	}
}
