// The player's side of the Unity stand-in: the frame loop, scene loading and what the engine prints.
// Unity does this itself; the example and the tests drive it here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		public const float step = 0.02f;
		public static readonly List<string> printed = new List<string>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroying = new List<Object>();
		internal static List<(MonoBehaviour owner, float time, string method)> invokes = new List<(MonoBehaviour, float, string)>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static string loading;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		public static void Register(string scene, Action build) => scenes[scene] = build;

		public static void Print(string line)
		{
			printed.Add(line);
			Console.WriteLine(line);
		}

		// Takes a prefab out of the scene: an asset that only Instantiate brings to life.
		public static GameObject Asset(GameObject g)
		{
			var tree = g.Tree().ToList();
			objects.RemoveAll(tree.Contains);
			return g;
		}

		// Runs frames until that much game time has passed (slower while Time.timeScale is below 1).
		public static void Run(float seconds)
		{
			for (float end = Time.time + seconds - step / 2; Time.time < end;) Frame();
		}

		public static void Frame()
		{
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			var behaviours = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (var b in behaviours.Where(b => !b.started).ToList())
				if (!b.dying && b.gameObject.activeInHierarchy)
				{
					b.started = true;
					b.Call("Start");
				}
			foreach (var b in behaviours)
				if (b.started && !b.dying && b.alive && b.gameObject.activeInHierarchy) b.Call("Update");
			foreach (var r in Object.FindObjectsOfType<Rigidbody>()) r.Step();
			foreach (var i in invokes.Where(i => i.time <= Time.time).ToList())
			{
				invokes.Remove(i);
				if (i.owner) i.owner.Call(i.method);
			}
			foreach (var c in coroutines.Where(c => c.wake <= Time.time).ToList())
			{
				if (!c.owner || !c.owner.gameObject.activeInHierarchy || !c.routine.MoveNext()) coroutines.Remove(c);
				else if (c.routine.Current is WaitForSeconds w) c.wake = Time.time + w.seconds;
			}
			EndOfFrame();
		}

		static void EndOfFrame()
		{
			foreach (var o in destroying.ToList())
			{
				o.destroyed = true;
				if (o is GameObject g)
				{
					foreach (var x in g.Tree()) x.destroyed = true;
					g.transform.SetParent(null);
				}
				else if (o is Component c) c.gameObject.components.Remove(c);
			}
			destroying.Clear();
			if (loading != null)
			{
				var scene = loading;
				loading = null;
				foreach (var g in objects.Where(g => g.transform.parent == null && !g.keep).ToList())
					foreach (var x in g.Tree()) x.destroyed = true;
				Application.loadedLevelName = scene;
				scenes[scene]();
			}
			objects.RemoveAll(g => g.destroyed);
			invokes.RemoveAll(i => !i.owner);
		}

		// A fresh start: no objects, no scene, time at zero.
		public static void Reset()
		{
			objects.Clear();
			destroying.Clear();
			invokes.Clear();
			coroutines.Clear();
			printed.Clear();
			Resources.loaded.Clear();
			loading = null;
			Time.time = 0f;
			Time.timeScale = 1f;
		}
	}
}
