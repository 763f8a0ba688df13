// The engine's stand-in (UnityEngine): the frame loop that the host steps, with messages,
// coroutines, triggers, prefabs and removals, and the clock, input, prefs and application state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Routine
		{
			internal MonoBehaviour owner;
			internal IEnumerator body;
			internal int frame;
			internal float time;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> doomed = new List<GameObject>();
		static List<Routine> routines = new List<Routine>();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// Errors that scripts threw; like the engine, the frame goes on and the error is printed.
		public static int errors;
		public static bool quit { get { return Application.quitting; } }

		// Empties the scene and sets the clock, input and application state back to their start.
		public static void Reset()
		{
			objects.Clear();
			doomed.Clear();
			routines.Clear();
			contacts.Clear();
			errors = 0;
			Time.frameCount = 0;
			Time.time = 0;
			Time.deltaTime = 0;
			Input.held.Clear();
			Input.previous.Clear();
			Application.targetFrameRate = -1;
			Application.quitting = false;
			AudioListener.volume = 1;
		}

		// The object becomes a prefab: a template for Instantiate that is never found, updated or touched.
		public static void TakeOutOfScene(GameObject prefab)
		{
			prefab.inScene = false;
			objects.Remove(prefab);
			foreach (Transform child in prefab.transform.children) TakeOutOfScene(child.gameObject);
		}

		// One frame with these keys held and this mouse movement.
		public static void Step(IEnumerable<string> keys, float mouseX = 0, float mouseY = 0)
		{
			Input.previous = Input.held;
			Input.held = new HashSet<string>(keys);
			Input.mouseX = mouseX;
			Input.mouseY = mouseY;
			Time.frameCount++;
			// Each frame lasts exactly 1/targetFrameRate of game time, or 1/60 when no rate is
			// set, unlike Unity, which measures real elapsed time; at a rate of 30, each Step adds
			// about 0.0333 to Time.time.
			Time.deltaTime = Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60;
			Time.time += Time.deltaTime;

			for (List<MonoBehaviour> fresh; (fresh = Behaviours().FindAll(b => !b.started)).Count > 0; )
			{
				foreach (MonoBehaviour behaviour in fresh)
				{
					if (!Live(behaviour) || behaviour.started) continue;
					behaviour.started = true;
					Wake(behaviour.gameObject);
					Call(behaviour, "Start", null);
				}
			}
			// FixedUpdate runs once per Step here, unlike Unity, which runs it zero or more times
			// per frame on its fixed timestep.
			Broadcast("FixedUpdate");
			Triggers();
			Broadcast("Update");
			foreach (Routine routine in routines.ToArray())
				if (Time.frameCount >= routine.frame && Time.time >= routine.time) Resume(routine);
			Broadcast("LateUpdate");
			foreach (AudioSource source in Active<AudioSource>())
				if (source.playing) source.time += Time.deltaTime * source.pitch;

			List<GameObject> removed = doomed.Distinct().ToList();
			doomed.Clear();
			foreach (GameObject o in removed)
			{
				if (o.transform.parentTransform != null) o.transform.parentTransform.children.Remove(o.transform);
				TakeOutOfScene(o);
			}
			routines.RemoveAll(routine => !routine.owner.gameObject.inScene);
		}

		// The components of a kind on the scene's objects that are active in the hierarchy.
		static IEnumerable<T> Active<T>()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>());
		}

		static List<MonoBehaviour> Behaviours()
		{
			return Active<MonoBehaviour>().Where(b => b.enabled).ToList();
		}

		static bool Live(MonoBehaviour behaviour)
		{
			return behaviour.enabled && behaviour.gameObject.inScene && behaviour.gameObject.activeInHierarchy;
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour behaviour in Behaviours())
				if (behaviour.started && Live(behaviour)) Call(behaviour, message, null);
		}

		// Awake on the scripts of an active object and its children that have not had it.
		internal static void Wake(GameObject o)
		{
			if (!o.inScene || !o.activeInHierarchy) return;
			foreach (MonoBehaviour behaviour in o.components.OfType<MonoBehaviour>().ToArray())
			{
				if (behaviour.awoken) continue;
				behaviour.awoken = true;
				Call(behaviour, "Awake", null);
			}
			foreach (Transform child in o.transform.children.ToArray()) Wake(child.gameObject);
		}

		// Calls a message by name, public or not, with the value when the method takes one.
		internal static object Call(MonoBehaviour behaviour, string message, object value)
		{
			Type type = behaviour.GetType();
			if (!methods.TryGetValue((type, message), out MethodInfo method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
					method = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
				methods[(type, message)] = method;
			}
			if (method == null) return null;
			try
			{
				return method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Report(type.Name + "." + message, e.InnerException);
				return null;
			}
		}

		static void Report(string where, Exception e)
		{
			errors++;
			Console.Error.WriteLine(where + ": " + e);
		}

		// Runs a coroutine to its next yield: null waits a frame, WaitForSeconds waits game time.
		internal static void Resume(Routine routine)
		{
			routines.Remove(routine);
			if (!routine.owner.gameObject.inScene || !routine.owner.gameObject.activeInHierarchy) return;
			try
			{
				if (!routine.body.MoveNext()) return;
			}
			catch (Exception e)
			{
				Report(routine.owner.GetType().Name + " coroutine", e);
				return;
			}
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.frame = Time.frameCount + 1;
			// Any yielded value other than WaitForSeconds waits exactly one frame here, nested
			// coroutines and other yield instructions included, unlike Unity, which waits for them
			// to finish.
			routine.time = wait == null ? 0 : Time.time + wait.seconds;
			routines.Add(routine);
		}

		// Trigger contacts between solid volumes: OnTriggerEnter on the first frame, OnTriggerStay after.
		static void Triggers()
		{
			// Every enabled collider takes part here, with no trigger flag or Rigidbody needed,
			// unlike Unity, where a trigger message needs one of the two to be a trigger and one
			// to have a Rigidbody.
			List<Collider> colliders = Active<Collider>().Where(c => c.enabled).ToList();
			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (a.gameObject == b.gameObject || !Overlap(a, b)) continue;
					string message = contacts.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
					touching.Add((a, b));
					Send(a, message, b);
					Send(b, message, a);
				}
			}
			// Pairs that stop touching just drop out of the set, so OnTriggerExit is never sent
			// here, unlike Unity.
			contacts = touching;
		}

		static void Send(Collider to, string message, Collider other)
		{
			if (!to.enabled || !other.enabled) return;
			foreach (MonoBehaviour behaviour in to.gameObject.components.OfType<MonoBehaviour>().ToArray())
				if (behaviour.started && Live(behaviour)) Call(behaviour, message, other);
		}

		static bool Overlap(Collider a, Collider b)
		{
			if (b is SphereCollider && !(a is SphereCollider)) return Overlap(b, a);
			SphereCollider sphere = a as SphereCollider;
			// Two boxes never overlap here, because only pairs with at least one sphere are
			// tested, unlike Unity, which also detects box-box contacts.
			if (sphere == null) return false;
			Vector3 centre = sphere.transform.TransformPoint(sphere.center);
			if (b is SphereCollider)
			{
				SphereCollider other = (SphereCollider)b;
				return (centre - other.transform.TransformPoint(other.center)).magnitude <= Radius(sphere) + Radius(other);
			}
			BoxCollider box = (BoxCollider)b;
			Transform bt = box.transform;
			Vector3 offset = centre - bt.TransformPoint(box.center), half = Vector3.Scale(box.size, bt.lossyScale) * 0.5f, closest = Vector3.zero;
			Vector3[] axes = { bt.right, bt.up, bt.forward };
			float[] extents = { Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z) };
			for (int i = 0; i < 3; i++) closest += axes[i] * Mathf.Clamp(Vector3.Dot(offset, axes[i]), -extents[i], extents[i]);
			return (offset - closest).magnitude <= Radius(sphere);
		}

		// A sphere's radius in the world: scaled by its largest axis.
		static float Radius(SphereCollider sphere)
		{
			Vector3 scale = sphere.transform.lossyScale;
			return sphere.radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
		}

		// Instantiate: copies the hierarchy with its components; public fields and arrays are copied,
		// references into the copied hierarchy point at the copy, other fields keep their initial values.
		internal static GameObject Copy(GameObject original)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = Clone(original, null, map);
			foreach (KeyValuePair<object, object> pair in map)
			{
				if (!(pair.Key is Component)) continue;
				// Only public fields are copied here; private fields keep their initial values
				// even when marked SerializeField, unlike Unity's Instantiate, which copies them.
				foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					object value = field.GetValue(pair.Key);
					if (value is Array)
					{
						Array array = (Array)((Array)value).Clone();
						for (int i = 0; i < array.Length; i++)
							if (array.GetValue(i) is Object && map.TryGetValue(array.GetValue(i), out object inCopy)) array.SetValue(inCopy, i);
						value = array;
					}
					else if (value is Object && map.TryGetValue(value, out object inCopy)) value = inCopy;
					field.SetValue(pair.Value, value);
				}
			}
			copy.name = original.name + "(Clone)";
			Wake(copy);
			return copy;
		}

		static GameObject Clone(GameObject original, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.parentTransform = parent;
			if (parent != null) parent.children.Add(copy.transform);
			foreach (Component component in original.components.Skip(1))
			{
				Component made = (Component)Activator.CreateInstance(component.GetType(), true);
				made.owner = copy;
				copy.components.Add(made);
				map[component] = made;
			}
			foreach (Transform child in original.transform.children) Clone(child.gameObject, copy.transform, map);
			return copy;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		internal static bool quitting;
		public static void Quit() { quitting = true; }
	}

	public enum KeyCode { Escape }

	// Keys held this frame, as the host sets them, by their names ("up", "escape", "c", ...).
	public static class Input
	{
		internal static HashSet<string> held = new HashSet<string>(), previous = new HashSet<string>();
		internal static float mouseX, mouseY;
		static Dictionary<string, string> buttons;

		public static bool GetKey(string name) { return held.Contains(name); }
		public static bool GetKey(KeyCode key) { return GetKey(key.ToString().ToLowerInvariant()); }

		public static float GetAxis(string axisName)
		{
			switch (axisName)
			{
				// Axes jump straight to -1, 0 or 1 here, with no smoothing, unlike Unity's
				// GetAxis, which eases keyboard input toward its target.
				case "Horizontal": return Axis("right", "d") - Axis("left", "a");
				case "Vertical": return Axis("up", "w") - Axis("down", "s");
				case "Mouse X": return mouseX;
				case "Mouse Y": return mouseY;
			}
			throw new ArgumentException("Input Axis " + axisName + " is not setup");
		}

		static float Axis(string key, string other) { return GetKey(key) || GetKey(other) ? 1 : 0; }

		// True on the frame the key bound to the button in InputManager.txt goes down.
		public static bool GetButtonDown(string buttonName)
		{
			if (buttons == null)
				buttons = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "InputManager.txt"))
					.Where(line => line.Contains('=') && !line.StartsWith("#"))
					.ToDictionary(line => line.Split('=')[0].Trim(), line => line.Split('=')[1].Trim());
			if (!buttons.TryGetValue(buttonName, out string key)) throw new ArgumentException("Input Button " + buttonName + " is not setup");
			return held.Contains(key) && !previous.Contains(key);
		}
	}

	// Floats kept in PlayerPrefs.txt beside the program, so they outlive it.
	public static class PlayerPrefs
	{
		static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

		static Dictionary<string, float> Load()
		{
			if (!File.Exists(path)) return new Dictionary<string, float>();
			return File.ReadAllLines(path).Where(line => line.Contains('='))
				.ToDictionary(line => line.Split('=')[0], line => float.Parse(line.Split('=')[1], CultureInfo.InvariantCulture));
		}

		public static float GetFloat(string key, float defaultValue)
		{
			return Load().TryGetValue(key, out float value) ? value : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Dictionary<string, float> prefs = Load();
			prefs[key] = value;
			File.WriteAllLines(path, prefs.Select(pair => pair.Key + "=" + pair.Value.ToString("R", CultureInfo.InvariantCulture)));
		}
	}
}
