// Stand-in for Unity's legacy animation: UnityEngine.Animation, AnimationState, AnimationClip,
// AnimationCurve, Keyframe, AnimationEvent and WrapMode. A playing clip is its time running: the
// functions of its events are called on the object when that time passes them, and its curves
// (AnimationClip.SetCurve) are sampled at that time. Curves drive a Transform's "localPosition.x/y/z"
// and "localEulerAngles.x/y/z" on the object or on the child its relativePath names ("" the object
// itself, "A/B" a child's child); keys are Keyframe(time, value) with flat tangents, so a curve eases
// in and out of each key as Unity's does, and holds its first and last values outside them.
// Clips advance in a private LateUpdate (after the scripts' Update and coroutines, where Unity
// evaluates animation); a clip that ends is sampled at its end before it stops. Events go through
// GameObject.SendMessage with the argument the receiving method takes. Host: AnimationClip.length is
// settable (a clip's length comes from its curves in Unity).
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }

	public sealed class AnimationEvent
	{
		public string functionName;
		public float time;
		public int intParameter;
		public float floatParameter;
		public string stringParameter = "";
		public Object objectReferenceParameter;
	}

	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}

	[System.Serializable]
	public sealed class AnimationCurve
	{
		[SerializeField] Keyframe[] curveKeys;

		public AnimationCurve(params Keyframe[] keys) { curveKeys = keys; }

		// Between two keys: a cubic with flat tangents at both (Hermite), the keys in time order.
		public float Evaluate(float time)
		{
			if (curveKeys.Length == 0) return 0f;
			if (time <= curveKeys[0].time) return curveKeys[0].value;
			for (int i = 1; i < curveKeys.Length; i++)
			{
				Keyframe a = curveKeys[i - 1], b = curveKeys[i];
				if (time > b.time) continue;
				float s = (time - a.time) / (b.time - a.time);
				return a.value + (b.value - a.value) * s * s * (3f - 2f * s);
			}
			return curveKeys[curveKeys.Length - 1].value;
		}
	}

	public sealed class AnimationClip : Object
	{
		internal sealed class Binding
		{
			public string path;
			public System.Type type;
			public string property;
			public AnimationCurve curve;
		}

		[SerializeField] float clipLength;
		[SerializeField] WrapMode clipWrapMode;
		[SerializeField] List<AnimationEvent> clipEvents = new List<AnimationEvent>();
		internal List<Binding> curves = new List<Binding>();

		public float length { get { return clipLength; } set { clipLength = value; } }
		public WrapMode wrapMode { get { return clipWrapMode; } set { clipWrapMode = value; } }

		public AnimationEvent[] events
		{
			get { return clipEvents.ToArray(); }
			set { clipEvents = new List<AnimationEvent>(value); }
		}

		public void AddEvent(AnimationEvent evt) { clipEvents.Add(evt); }

		// Animates one property of the component of the given type on the object at relativePath.
		public void SetCurve(string relativePath, System.Type type, string propertyName, AnimationCurve curve)
		{
			curves.Add(new Binding { path = relativePath, type = type, property = propertyName, curve = curve });
		}
	}

	[System.Serializable]
	public sealed class AnimationState
	{
		[SerializeField] AnimationClip stateClip;
		[SerializeField] string stateName;
		[SerializeField] float stateTime;
		[SerializeField] float stateSpeed = 1f;
		[SerializeField] bool stateEnabled;
		[SerializeField] WrapMode stateWrapMode;
		internal bool fresh;

		AnimationState() { }

		public AnimationState(AnimationClip clip, string name)
		{
			stateClip = clip;
			stateName = name;
		}

		public AnimationClip clip { get { return stateClip; } }
		public string name { get { return stateName; } }
		public float length { get { return stateClip != null ? stateClip.length : 0f; } }
		public float speed { get { return stateSpeed; } set { stateSpeed = value; } }
		// Unless set here, the clip's.
		public WrapMode wrapMode
		{
			get { return stateWrapMode != WrapMode.Default || stateClip == null ? stateWrapMode : stateClip.wrapMode; }
			set { stateWrapMode = value; }
		}

		// Setting the time makes events at exactly that time fire on the next step.
		public float time { get { return stateTime; } set { stateTime = value; fresh = true; } }

		// An enabled state is playing.
		public bool enabled
		{
			get { return stateEnabled; }
			set { if (value && !stateEnabled) fresh = true; stateEnabled = value; }
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		[SerializeField] AnimationClip defaultClip;
		[SerializeField] bool autoPlay = true;
		[SerializeField] List<AnimationState> states = new List<AnimationState>();
		bool autoPlayed;

		// The clip Play() plays; setting it also adds it under its name.
		public AnimationClip clip
		{
			get { return defaultClip; }
			set
			{
				defaultClip = value;
				if (value != null && this[value.name] == null) AddClip(value, value.name);
			}
		}

		// Plays the default clip when the component is enabled.
		public bool playAutomatically { get { return autoPlay; } set { autoPlay = value; } }

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState old = this[newName];
			if (old != null) states.Remove(old);
			states.Add(new AnimationState(clip, newName));
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s != null ? s.clip : null;
		}

		// null for an unknown name.
		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in states)
					if (s.name == name) return s;
				return null;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states)
					if (s.enabled) return true;
				return false;
			}
		}

		public bool Play()
		{
			return defaultClip != null && Play(FindStateOf(defaultClip));
		}

		// Stops the other clips; a clip already playing keeps its time, and a stopped one starts from
		// the time it holds (0 unless set).
		public bool Play(string animation)
		{
			return Play(this[animation]);
		}

		bool Play(AnimationState state)
		{
			if (state == null) return false;
			foreach (AnimationState s in states)
				if (s != state) StopState(s);
			state.enabled = true;
			return true;
		}

		AnimationState FindStateOf(AnimationClip c)
		{
			AnimationState byName = this[c.name];
			if (byName != null && byName.clip == c) return byName;
			foreach (AnimationState s in states)
				if (s.clip == c) return s;
			return null;
		}

		// Stopping rewinds.
		static void StopState(AnimationState s)
		{
			s.enabled = false;
			s.time = 0f;
		}

		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(states).GetEnumerator();
		}

		void OnEnable()
		{
			if (autoPlay && defaultClip != null)
			{
				Play();
				autoPlayed = true;
			}
		}

		// Clips given after the component was enabled (AddComponent on an active object) start here.
		void Start()
		{
			if (autoPlay && !autoPlayed && defaultClip != null && !isPlaying) Play();
		}

		void LateUpdate()
		{
			float dt = Time.deltaTime;
			foreach (AnimationState s in new List<AnimationState>(states))
			{
				if (s.enabled) Advance(s, dt);
			}
		}

		// A state whose clip has WrapMode.Default plays once.
		WrapMode ModeOf(AnimationState s)
		{
			WrapMode m = s.wrapMode;
			return m == WrapMode.Default ? WrapMode.Once : m;
		}

		void Advance(AnimationState s, float dt)
		{
			float len = s.length;
			float from = s.time;
			float to = from + dt * s.speed;
			bool inclusive = s.fresh;
			s.fresh = false;
			WrapMode mode = ModeOf(s);
			var fired = new List<AnimationEvent>();

			if (mode == WrapMode.Loop && len > 0f)
			{
				if (to >= from)
				{
					while (to > len)
					{
						Collect(s.clip, from, len, inclusive, fired);
						from = 0f; to -= len; inclusive = true;
					}
				}
				else
				{
					while (to < 0f)
					{
						Collect(s.clip, from, 0f, inclusive, fired);
						from = len; to += len; inclusive = true;
					}
				}
				Collect(s.clip, from, to, inclusive, fired);
				SetTime(s, to);
				Sample(s.clip, to);
			}
			else
			{
				bool ended = to >= from ? to >= len : to <= 0f;
				float end = Mathf.Clamp(to, 0f, len);
				Collect(s.clip, from, end, inclusive, fired);
				Sample(s.clip, end);
				if (ended && mode != WrapMode.ClampForever) StopState(s);
				else SetTime(s, end);
			}

			foreach (AnimationEvent e in fired) Fire(e);
		}

		// Sets each curve's property to its value at time t; a path that names no child is skipped.
		void Sample(AnimationClip clip, float t)
		{
			if (clip == null) return;
			foreach (AnimationClip.Binding b in clip.curves)
			{
				Transform target = transform;
				foreach (string name in b.path.Split('/'))
				{
					if (name.Length == 0 || target == null) continue;
					Transform child = null;
					foreach (Transform c in target)
						if (c.name == name) child = c;
					target = child;
				}
				if (target == null || b.type != typeof(Transform)) continue;
				int axis = "xyz".IndexOf(b.property[b.property.Length - 1]);
				float value = b.curve.Evaluate(t);
				if (b.property.StartsWith("localPosition."))
				{
					Vector3 p = target.localPosition;
					p[axis] = value;
					target.localPosition = p;
				}
				else if (b.property.StartsWith("localEulerAngles."))
				{
					Vector3 e = target.localRotation.eulerAngles;
					e[axis] = value;
					target.localRotation = Quaternion.Euler(e);
				}
			}
		}

		static void SetTime(AnimationState s, float t)
		{
			bool f = s.fresh;
			s.time = t;
			s.fresh = f;
		}

		// Events passed going from 'from' to 'to' (either direction), in the order passed. The start
		// counts only when inclusive, the end always.
		static void Collect(AnimationClip clip, float from, float to, bool inclusive, List<AnimationEvent> into)
		{
			if (clip == null) return;
			var hits = new List<AnimationEvent>();
			foreach (AnimationEvent e in clip.events)
			{
				bool hit = to >= from
					? (e.time > from || (inclusive && e.time == from)) && e.time <= to
					: (e.time < from || (inclusive && e.time == from)) && e.time >= to;
				if (hit) hits.Add(e);
			}
			hits.Sort((a, b) => to >= from ? a.time.CompareTo(b.time) : b.time.CompareTo(a.time));
			into.AddRange(hits);
		}

		// The argument is the one the receiving method takes: none, int, float, string, an Object,
		// or the event itself.
		void Fire(AnimationEvent e)
		{
			if (this == null || string.IsNullOrEmpty(e.functionName)) return;
			object arg = null;
			System.Type p = ParameterTypeOf(e.functionName);
			if (p == typeof(int)) arg = e.intParameter;
			else if (p == typeof(float)) arg = e.floatParameter;
			else if (p == typeof(string)) arg = e.stringParameter;
			else if (p == typeof(AnimationEvent)) arg = e;
			else if (p != null && typeof(Object).IsAssignableFrom(p)) arg = e.objectReferenceParameter;
			gameObject.SendMessage(e.functionName, arg);
		}

		System.Type ParameterTypeOf(string functionName)
		{
			foreach (Component c in gameObject.GetComponents<Component>())
			{
				for (System.Type t = c.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name != functionName) continue;
						ParameterInfo[] ps = m.GetParameters();
						if (ps.Length == 1) return ps[0].ParameterType;
						if (ps.Length == 0) return null;
					}
				}
			}
			return null;
		}
	}
}
