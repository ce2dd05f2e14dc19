// Stand-in for the Unity player loop (not Unity API): the host's levers - Reset, assets, scenes, resources,
// frames (Step/Run), input for the next frame, screen size and reachability - and the script life cycle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static bool loading;
		internal static int requestedLevel = -1;
		static double fixedTimeLeft;

		public static event Action onReset;
		public static float FrameTime = 0.02f;
		public static bool InternetReachable = true;

		public static void Reset(string dataPath = null)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null)
					DestroyNow(go, !go.isAsset);
			foreach (Object o in pendingDestroy)
				o.destroyed = true;
			foreach (Object o in resources.Values)
				o.destroyed = true;
			objects.Clear();
			behaviours.Clear();
			pendingDestroy.Clear();
			resources.Clear();
			scenes.Clear();
			CoroutineRunner.Clear();
			Physics.Reset();
			loading = false;
			requestedLevel = -1;
			fixedTimeLeft = 0;
			FrameTime = 0.02f;
			InternetReachable = true;
			Time.Reset();
			Input.Reset();
			Random.Reseed();
			SetScreen(1280, 720);
			Application.loadedLevel = 0;
			RenderTexture.active = null;
			PlayerPrefs.Reset();
			Social.Reset();
			SetDataPath(dataPath);
			if (onReset != null)
				onReset();
		}

		internal static void SetDataPath(string dataPath)
		{
			if (dataPath == null)
				dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
			if (string.IsNullOrEmpty(dataPath))
				dataPath = Path.Combine(Path.GetTempPath(), "game-data");
			Directory.CreateDirectory(dataPath);
			Application.persistentDataPath = dataPath;
		}

		public static GameObject CreateAsset(string name)
		{
			GameObject go = new GameObject(name);
			go.assetRoot = true;
			return go;
		}

		public static void RegisterScene(int index, Action build)
		{
			scenes[index] = build;
		}

		public static void RegisterResource(string path, Object asset)
		{
			resources[path] = asset;
		}

		public static void LoadScene(int index)
		{
			Action build;
			if (!scenes.TryGetValue(index, out build))
			{
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been registered");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.isAsset)
					DestroyNow(go, true);
			Application.loadedLevel = index;
			loading = true;
			try
			{
				build();
			}
			finally
			{
				loading = false;
			}
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed)
					foreach (Component c in go.components.ToArray())
						UpdateState(c);
		}

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		public static void PressKey(KeyCode key)
		{
			Input.PressKey(key);
		}

		public static void PointerDown(Vector3 screenPos)
		{
			Input.Pointer(true, screenPos);
		}

		public static void PointerUp(Vector3 screenPos)
		{
			Input.Pointer(false, screenPos);
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < frames; i++)
				Step(FrameTime);
		}

		public static void Step(float dt)
		{
			Time.unscaledTimeValue += dt;
			// Unlike Unity, no maximum timestep clamps dt, so one long Step gives a large
			// deltaTime and runs every fixed step it covers.
			float scaled = dt * Time.timeScale;
			Time.deltaTime = scaled;
			Time.timeValue += scaled;
			Time.frameCount++;
			Input.BeginFrame();
			RunStarts();
			fixedTimeLeft += scaled;
			while (fixedTimeLeft >= Time.fixedDeltaTime - 1e-6)
			{
				fixedTimeLeft -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				CallAll("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.deltaTime = scaled;
			}
			RunStarts();
			CallAll("Update");
			CoroutineRunner.Resume();
			CallAll("LateUpdate");
			CoroutineRunner.ResumeEndOfFrame();
			for (int guard = 0; guard < 10 && pendingDestroy.Count > 0; guard++)
			{
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in list)
					if (!o.destroyed)
						DestroyNow(o, true);
			}
			if (requestedLevel >= 0)
			{
				int level = requestedLevel;
				requestedLevel = -1;
				LoadScene(level);
			}
		}

		static void RunStarts()
		{
			foreach (Behaviour b in behaviours.ToArray())
			{
				if (b.live && !b.started && !b.destroyed)
				{
					b.started = true;
					Send(b, "Start");
				}
			}
		}

		static void CallAll(string method)
		{
			foreach (Behaviour b in behaviours.ToArray())
			{
				if (!b.live || !b.started || b.destroyed)
					continue;
				MethodInfo m = FindMethod(b.GetType(), method, 0);
				if (m != null)
					Call(b, m, null);
			}
		}

		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			(Type, string, int) key = (type, name, argCount);
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argCount)
					{
						found = m;
						break;
					}
				}
			}
			methods[key] = found;
			return found;
		}

		internal static object Call(Component target, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(target, args);
				// Here any invoked method that returns an IEnumerator starts a coroutine, while
				// Unity allows this only for Start and event messages, not for Awake or the update
				// methods.
				if (result is System.Collections.IEnumerator && target is MonoBehaviour)
					((MonoBehaviour)target).StartCoroutine((System.Collections.IEnumerator)result);
				return result;
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine("Exception in " + target.GetType().Name + "." + m.Name + ": " + e.InnerException);
				return null;
			}
		}

		internal static void Send(Component target, string method)
		{
			MethodInfo m = FindMethod(target.GetType(), method, 0);
			if (m != null)
				Call(target, m, null);
		}

		internal static void UpdateState(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || b.destroyed || loading)
				return;
			GameObject go = b.gameObject;
			if (!go.activeInHierarchy || go.isAsset)
			{
				if (b.live)
				{
					b.live = false;
					Send(b, "OnDisable");
				}
				if (b is MonoBehaviour)
					CoroutineRunner.StopAll((MonoBehaviour)b);
				return;
			}
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
				if (b.destroyed || !go.activeInHierarchy)
					return;
			}
			if (b.enabled && !b.live)
			{
				b.live = true;
				Send(b, "OnEnable");
			}
			else if (!b.enabled && b.live)
			{
				b.live = false;
				Send(b, "OnDisable");
			}
		}

		internal static void Refresh(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				UpdateState(c);
			foreach (Transform child in go.transform.children.ToArray())
				Refresh(child.gameObject);
		}

		internal static void DestroyNow(Object obj, bool callScripts)
		{
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				List<GameObject> tree = new List<GameObject>();
				CollectTree(go, tree);
				if (callScripts)
				{
					foreach (GameObject g in tree)
						foreach (Component c in g.components.ToArray())
							Disable(c);
					foreach (GameObject g in tree)
						foreach (Component c in g.components.ToArray())
							if (c is Behaviour && ((Behaviour)c).awoken && !c.destroyed)
								Send(c, "OnDestroy");
				}
				go.transform.SetParentSilently(null);
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.components)
						Forget(c);
					g.destroyed = true;
					objects.Remove(g);
				}
			}
			else if (comp != null)
			{
				if (comp is Transform)
				{
					Debug.LogError("Destroying the transform component is not permitted");
					return;
				}
				if (callScripts)
				{
					Disable(comp);
					if (comp is Behaviour && ((Behaviour)comp).awoken)
						Send(comp, "OnDestroy");
				}
				comp.gameObject.components.Remove(comp);
				Forget(comp);
			}
			else
			{
				obj.destroyed = true;
			}
		}

		static void CollectTree(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.transform.children)
				CollectTree(child.gameObject, tree);
		}

		static void Disable(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.live)
			{
				b.live = false;
				Send(b, "OnDisable");
			}
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is Behaviour)
				behaviours.Remove((Behaviour)c);
			if (c is MonoBehaviour)
				CoroutineRunner.StopAll((MonoBehaviour)c);
		}

		internal static IEnumerable<Object> FindSceneObjects(Type type)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || go.isAsset || !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					yield return go;
				foreach (Component c in go.components.ToArray())
					if (type.IsInstanceOfType(c) && !c.destroyed)
						yield return c;
			}
		}
	}
}
