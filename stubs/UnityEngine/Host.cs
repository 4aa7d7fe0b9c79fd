// Stand-in for the Unity engine loop itself (no Unity counterpart): runs frames for the start
// program and the tests, and delivers the messages scripts declare (Awake, OnEnable, Start,
// Update, LateUpdate, OnDisable, OnDestroy, OnTriggerEnter, ...), found by name on each
// component's class and its base classes, private ones included.
//
// Host calls:
//   public static event System.Action FrameStarted        raised first in every Step (input update)
//   public static void Step(float dt)                     one frame of dt seconds
//   public static void Run(float seconds, float dt = 1f / 60f)   Steps until at least seconds passed
//   public static void Reset()                            empties the scene for the next test
//   public static void ApplicationQuit()                  sends OnApplicationQuit
//   public static void ApplicationPause(bool paused)      sends OnApplicationPause(paused)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly Dictionary<(Type, string, bool), Func<object, object, object>> callers = new Dictionary<(Type, string, bool), Func<object, object, object>>();

		/// <summary>Raised at the start of each Step, before any script runs.</summary>
		public static event Action FrameStarted;

		/// <summary>One frame, in Unity's order: Time advances by dt; Start for behaviours not yet
		/// started; physics (rigidbodies move, OnTriggerEnter / OnCollisionEnter); Update;
		/// coroutines; LateUpdate; then the destroys that are due.</summary>
		public static void Step(float dt)
		{
			FrameStarted?.Invoke();
			Time.deltaTime = dt;
			Time.now += dt;
			Time.frameCount++;

			foreach (Component c in LiveComponents())
				if (!c.started && c.awoken && IsEnabled(c) && c.go.activeInHierarchy && !c.destroyed)
				{
					c.started = true;
					Func<object, object, object> start = Caller(c.GetType(), "Start", false);
					if (start != null)
					{
						object r = start(c, null);
						if (r is IEnumerator e && c is MonoBehaviour mb)
							mb.StartCoroutine(e);
					}
				}

			Physics.Simulate(dt);
			Broadcast("Update");
			ResumeCoroutines();
			Broadcast("LateUpdate");
			ApplyDestroys();
		}

		/// <summary>Steps frames of dt until at least the given seconds have passed.</summary>
		public static void Run(float seconds, float dt = 1f / 60f)
		{
			int frames = (int)Math.Ceiling(seconds / dt - 1e-3);
			for (int i = 0; i < frames; i++)
				Step(dt);
		}

		/// <summary>Destroys every object at once (no messages), and clears coroutines, pending
		/// destroys, the clock, the assets placed in Resources and the physics contacts.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear();
			coroutines.Clear();
			pendingDestroys.Clear();
			Time.now = 0;
			Time.deltaTime = 0f;
			Time.frameCount = 0;
			Resources.Clear();
			Physics.Clear();
		}

		/// <summary>Sends OnApplicationQuit to every enabled behaviour of an active object.</summary>
		public static void ApplicationQuit() { Broadcast("OnApplicationQuit", null, false); }

		/// <summary>Sends OnApplicationPause(paused) to every enabled behaviour of an active object.</summary>
		public static void ApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused, false); }

		// ---- messages ----

		internal static bool IsEnabled(Component c) { return !(c is Behaviour b) || b.en; }

		/// <summary>Components of active objects, a copy taken now.</summary>
		static List<Component> LiveComponents()
		{
			List<Component> all = new List<Component>();
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (!(c is Transform))
							all.Add(c);
			return all;
		}

		/// <summary>Sends the message to every enabled component of an active object (only the
		/// started ones for the frame messages).</summary>
		static void Broadcast(string message, object arg = null, bool startedOnly = true)
		{
			foreach (Component c in LiveComponents())
				if ((c.started || !startedOnly) && c.awoken && !c.destroyed && IsEnabled(c) && c.go.activeInHierarchy)
					Call(c, message, arg, arg != null);
		}

		/// <summary>Sends a physics message to the enabled behaviours of an active object.</summary>
		internal static void SendToEnabled(GameObject go, string message, object arg)
		{
			foreach (Component c in go.components.ToArray())
				if (!c.destroyed && c.awoken && IsEnabled(c) && go.activeInHierarchy)
					Call(c, message, arg, true);
		}

		/// <summary>Calls the named method on c if its class (or a base) declares one; true if it did.</summary>
		internal static bool Call(Component c, string message, object arg, bool hasArg)
		{
			Func<object, object, object> call = Caller(c.GetType(), message, hasArg);
			if (call == null)
				return false;
			call(c, arg);
			return true;
		}

		/// <summary>A compiled call of the message method (target, argument) -> result, or null if none.</summary>
		static Func<object, object, object> Caller(Type type, string name, bool hasArg)
		{
			Func<object, object, object> call;
			if (!callers.TryGetValue((type, name, hasArg), out call))
			{
				MethodInfo m = FindMethod(type, name, hasArg);
				if (m != null)
				{
					ParameterExpression target = Expression.Parameter(typeof(object)), arg = Expression.Parameter(typeof(object));
					ParameterInfo[] ps = m.GetParameters();
					Expression[] args = ps.Length == 0 ? new Expression[0] : new Expression[] {
						Expression.Condition(Expression.ReferenceEqual(arg, Expression.Constant(null)),
							Expression.Default(ps[0].ParameterType), Expression.Convert(arg, ps[0].ParameterType)) };
					Expression body = Expression.Call(Expression.Convert(target, m.DeclaringType), m, args);
					body = m.ReturnType == typeof(void) ? Expression.Block(body, Expression.Constant(null))
						: (Expression)Expression.Convert(body, typeof(object));
					call = Expression.Lambda<Func<object, object, object>>(body, target, arg).Compile();
				}
				callers[(type, name, hasArg)] = call;
			}
			return call;
		}

		/// <summary>The method of that name declared closest to type (walking up to the engine's
		/// base classes), preferring one parameter when an argument is given, none otherwise.</summary>
		internal static MethodInfo FindMethod(Type type, string name, bool hasArg)
		{
			MethodInfo[] found;
			if (!methods.TryGetValue((type, name), out found))
			{
				found = new MethodInfo[0];
				for (Type t = type; t != null && t != typeof(Component) && found.Length == 0; t = t.BaseType)
					found = Array.FindAll(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
						mi => mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition);
				methods[(type, name)] = found;
			}
			MethodInfo best = null;
			foreach (MethodInfo mi in found)
				if (best == null || (mi.GetParameters().Length == 1) == hasArg)
					best = mi;
			return best;
		}

		// ---- activity ----

		/// <summary>First activation of a component: Awake, then OnEnable if enabled.</summary>
		internal static void Wake(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake", null, false);
			}
			if (IsEnabled(c) && !c.destroyed && c.go.activeInHierarchy)
				Call(c, "OnEnable", null, false);
		}

		internal static void ActivityChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (now && !was)
				Activate(go);
			else if (was && !now)
				Deactivate(go);
		}

		static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!go.activeInHierarchy)
					return;   // a script switched the object off again (e.g. from OnEnable)
				if (!c.destroyed && !(c is Transform))
					Wake(c);
			}
			foreach (Transform child in go.tr.children.ToArray())
				if (child.go.active && go.activeInHierarchy)
					Activate(child.go);
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c.awoken && IsEnabled(c) && !c.destroyed)
					Call(c, "OnDisable", null, false);
				if (c is MonoBehaviour mb)
					StopCoroutines(mb);
			}
			foreach (Transform child in go.tr.children.ToArray())
				if (child.go.active)
					Deactivate(child.go);
		}

		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					yield return go;
				foreach (Component c in go.components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c))
						yield return c;
			}
		}

		// ---- destroy ----

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
		}

		static void ApplyDestroys()
		{
			List<KeyValuePair<Object, double>> due = pendingDestroys.FindAll(p => p.Value <= Time.now + 1e-6);
			pendingDestroys.RemoveAll(p => p.Value <= Time.now + 1e-6);
			foreach (KeyValuePair<Object, double> p in due)
				DestroyNow(p.Key);
		}

		/// <summary>Destroys now: a GameObject with its children (OnDisable, OnDestroy to the scripts
		/// that were awake), a single component, or an asset. It then compares == null.</summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			if (obj is GameObject go)
			{
				bool active = go.activeInHierarchy;
				if (go.tr.parentT != null)
					go.tr.parentT.children.Remove(go.tr);
				DestroyTree(go, active);
				objects.RemoveAll(o => o.destroyed);
			}
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not allowed.");
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.go.components.Remove(c);
			}
			else
				obj.destroyed = true;
		}

		static void DestroyTree(GameObject go, bool active)
		{
			foreach (Component c in go.components.ToArray())
				if (!(c is Transform))
					DestroyComponent(c, active);
			foreach (Transform child in go.tr.children.ToArray())
				DestroyTree(child.go, active && child.go.active);
			go.tr.destroyed = true;
			go.destroyed = true;
		}

		static void DestroyComponent(Component c) { DestroyComponent(c, c.go.activeInHierarchy); }

		static void DestroyComponent(Component c, bool active)
		{
			if (c.destroyed)
				return;
			if (c.awoken)
			{
				if (active && IsEnabled(c))
					Call(c, "OnDisable", null, false);
				Call(c, "OnDestroy", null, false);
			}
			if (c is MonoBehaviour mb)
				StopCoroutines(mb);
			c.destroyed = true;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		/// <summary>Stops every coroutine of the owner.</summary>
		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == (object)owner)
					co.done = true;
			coroutines.RemoveAll(co => co.done);
		}

		/// <summary>Runs the routine to its next yield and notes what it waits for.</summary>
		static void Advance(Coroutine co)
		{
			co.frame = Time.frameCount;
			co.waitFor = null;
			co.resumeAt = double.NegativeInfinity;
			bool more;
			try { more = co.routine.MoveNext(); }
			catch { co.done = true; throw; }
			if (!more)
			{
				co.done = true;
				return;
			}
			object y = co.routine.Current;
			if (y is WaitForSeconds w)
				co.resumeAt = Time.now + w.seconds;
			else if (y is Coroutine other)
				co.waitFor = other;
		}

		static void ResumeCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done)
					continue;
				if (co.owner == null || !co.owner.go.activeInHierarchy)
				{
					co.done = true;
					continue;
				}
				bool ready = co.waitFor != null ? co.waitFor.done
					: co.frame < Time.frameCount && Time.now >= co.resumeAt - 1e-6;
				if (ready)
					Advance(co);
			}
			coroutines.RemoveAll(co => co.done);
		}
	}
}
