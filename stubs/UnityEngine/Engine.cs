// Stand-in for the Unity engine's own loop, which can't be had here: Reset opens a new empty scene,
// Step runs one frame, Run runs frames in real time, and SetField sets a serialized field as loading a
// scene does. Messages, coroutines and Invokes are called as the engine calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			public int frame;
			public double time;
		}

		class PendingInvoke
		{
			public MonoBehaviour owner;
			public string name;
			public double time;
		}

		const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static List<Component> s_components = new List<Component>();
		static List<Routine> s_routines = new List<Routine>();
		static List<PendingInvoke> s_invokes = new List<PendingInvoke>();
		static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		static bool s_loading = true;
		static int s_frame;
		internal static double s_time;
		internal static float s_deltaTime;

		public static void Reset()
		{
			s_components.Clear();
			s_routines.Clear();
			s_invokes.Clear();
			s_loading = true;
			s_frame = 0;
			s_time = 0;
			s_deltaTime = 0;
			PlayerPrefs.s_values.Clear();
			LayerMask.s_userLayers.Clear();
			Application.NewPersistentFolder();
			Screen.SetResolution(1080, 1920, true);
			Debug.isDebugBuild = true;
			AndroidInAppPurchaseManager.Clear();
			IOSInAppPurchaseManager.Clear();
			GooglePlayConnection.Clear();
			GooglePlayManager.Clear();
			TVAppController.Clear();
		}

		public static void Step(float deltaTime)
		{
			if (s_loading)
			{
				s_loading = false;
				Refresh((GameObject)null);
			}
			s_frame++;
			s_time += deltaTime;
			s_deltaTime = deltaTime;
			foreach (MonoBehaviour b in Live())
			{
				if (!b.m_started && b.m_live)
				{
					b.m_started = true;
					Call(b, "Start");
				}
			}
			// FixedUpdate runs exactly once per Step, whatever deltaTime is; Unity runs it on its
			// own fixed timestep, zero or more times per frame.
			foreach (MonoBehaviour b in Live())
				if (b.m_started && b.m_live) Call(b, "FixedUpdate");
			foreach (MonoBehaviour b in Live())
				if (b.m_started && b.m_live) Call(b, "Update");
			foreach (Routine r in s_routines.ToList())
				if (s_routines.Contains(r) && r.frame <= s_frame && r.time <= s_time) Advance(r);
			foreach (PendingInvoke i in s_invokes.Where(i => i.time <= s_time).OrderBy(i => i.time).ToList())
				if (s_invokes.Remove(i)) Call(i.owner, i.name);
		}

		public static void Run(float seconds)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew();
			for (int frame = 1; frame <= Math.Round(seconds / 0.02f); frame++)
			{
				Step(0.02f);
				long wait = frame * 20 - clock.ElapsedMilliseconds;
				if (wait > 0) Thread.Sleep((int)wait);
			}
		}

		public static void SetField(object target, string name, object value)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo field = t.GetField(name, AnyInstance);
				if (field != null)
				{
					field.SetValue(target, value);
					return;
				}
			}
			throw new MissingFieldException(target.GetType().Name, name);
		}

		static List<MonoBehaviour> Live()
		{
			return s_components.OfType<MonoBehaviour>().Where(b => b.m_live).ToList();
		}

		internal static object Call(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo method = Find(b.GetType(), name, args.Length);
			if (method == null) return null;
			try
			{
				return method.Invoke(b, method.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
				return null;
			}
		}

		static MethodInfo Find(Type type, string name, int argCount)
		{
			string key = type.FullName + "." + name + "/" + argCount;
			if (!s_methods.TryGetValue(key, out MethodInfo found))
			{
				for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
					found = t.GetMethods(AnyInstance).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= argCount);
				s_methods[key] = found;
			}
			return found;
		}

		internal static void Refresh(GameObject root)
		{
			foreach (Component c in s_components.ToList())
				if (c is MonoBehaviour b && (root == null || c.gameObject.IsUnder(root))) Refresh(b);
		}

		internal static void Refresh(MonoBehaviour b)
		{
			if (s_loading || b.m_live == b.gameObject.activeInHierarchy) return;
			if (b.m_live)
			{
				b.m_live = false;
				Call(b, "OnDisable");
				s_routines.RemoveAll(r => r.owner == b);
				return;
			}
			if (!b.m_awoken)
			{
				b.m_awoken = true;
				Call(b, "Awake");
				if (!b.gameObject.activeInHierarchy) return;
			}
			b.m_live = true;
			Call(b, "OnEnable");
		}

		internal static void Remove(GameObject root)
		{
			s_components.RemoveAll(c => c.gameObject.IsUnder(root));
			s_routines.RemoveAll(r => r.owner.gameObject.IsUnder(root));
			s_invokes.RemoveAll(i => i.owner.gameObject.IsUnder(root));
		}

		internal static void StartRoutine(MonoBehaviour owner, string name, IEnumerator body)
		{
			if (body == null) return;
			var routine = new Routine { owner = owner, name = name, body = body };
			s_routines.Add(routine);
			Advance(routine);
		}

		static void Advance(Routine r)
		{
			try
			{
				if (r.body.MoveNext())
				{
					r.frame = s_frame + 1;
					// Anything yielded besides WaitForSeconds, a nested IEnumerator included,
					// waits one frame here; Unity runs a nested IEnumerator to its end before
					// resuming.
					r.time = r.body.Current is WaitForSeconds wait ? s_time + wait.m_seconds : 0;
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogError(e);
			}
			s_routines.Remove(r);
		}

		internal static void StopRoutines(MonoBehaviour owner, string name)
		{
			s_routines.RemoveAll(r => r.owner == owner && r.name == name);
		}

		internal static void AddInvoke(MonoBehaviour owner, string name, float delay)
		{
			s_invokes.Add(new PendingInvoke { owner = owner, name = name, time = s_time + delay });
		}

		internal static bool IsInvoking(MonoBehaviour owner, string name)
		{
			return s_invokes.Exists(i => i.owner == owner && i.name == name);
		}

		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			s_invokes.RemoveAll(i => i.owner == owner && i.name == name);
		}
	}
}
