// Stand-in for the frame loop of a Unity player: the objects of the scene, and one frame of
// 0.02 s game time that runs the scripts, coroutines, timers, animators and delayed Destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

internal static class PlayerLoop {
	internal static readonly List<GameObject> objects = new List<GameObject>();

	class Timer { public float left; public MonoBehaviour owner; public Action action; }
	class Routine { public MonoBehaviour owner; public IEnumerator steps; public float wait; }
	static readonly List<Timer> timers = new List<Timer>();
	static readonly List<Routine> routines = new List<Routine>();

	// A new scene: nothing from the last one is left.
	internal static void Reset() {
		objects.Clear();
		timers.Clear();
		routines.Clear();
		Time.timeScale = 1;
		Screen.orientation = ScreenOrientation.LandscapeLeft;
	}

	// Runs the action after the given seconds of game time; one of a destroyed owner is dropped.
	internal static void After(float seconds, MonoBehaviour owner, Action action) {
		timers.Add(new Timer { left = seconds, owner = owner, action = action });
	}

	// Runs a coroutine's next step and keeps it while it yields.
	internal static void Resume(MonoBehaviour owner, IEnumerator steps) {
		try {
			if (!steps.MoveNext())
				return;
		}
		catch (Exception e) {
			Debug.Log(e);
			return;
		}
		WaitForSeconds wait = steps.Current as WaitForSeconds;
		routines.Add(new Routine { owner = owner, steps = steps, wait = wait == null ? 0 : wait.seconds });
	}

	static bool Live(Component c) {
		return !c.gone && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
	}

	internal static void Frame() {
		List<Component> live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(Live).ToList();
		List<MonoBehaviour> scripts = live.OfType<MonoBehaviour>().ToList();
		foreach (MonoBehaviour m in scripts)
			if (!m.awake && Live(m))
				m.Enable();
		foreach (MonoBehaviour m in scripts)
			if (!m.started && Live(m)) {
				m.started = true;
				m.Call("Start");
			}
		foreach (string message in Time.timeScale > 0 ? new[] { "FixedUpdate", "Update" } : new[] { "Update" })
			foreach (MonoBehaviour m in scripts)
				if (m.started && Live(m))
					m.Call(message);
		float dt = Time.deltaTime;
		foreach (Routine r in routines.ToArray()) {
			if (r.owner.gone || !r.owner.gameObject.activeInHierarchy) {
				routines.Remove(r);
				continue;
			}
			r.wait -= dt;
			if (r.wait > 0)
				continue;
			routines.Remove(r);
			Resume(r.owner, r.steps);
		}
		foreach (Component c in live)
			if (Live(c))
				c.Step();
		foreach (Timer t in timers.ToArray())
			t.left -= dt;
		Due();
	}

	// Runs the timers that are due, such as the Destroys that end the frame.
	internal static void Due() {
		for (int i = 0; i < timers.Count; ) {
			Timer t = timers[i];
			if (t.left > 0) {
				i++;
				continue;
			}
			timers.RemoveAt(i);
			if (t.owner is null || !t.owner.gone)
				t.action();
		}
	}

	// The player closes: every script gets OnApplicationQuit.
	internal static void Quit() {
		foreach (MonoBehaviour m in objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList())
			m.Call("OnApplicationQuit");
	}
}
}
