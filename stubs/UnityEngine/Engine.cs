/*
 * Stand-in for the Unity 4 player loop (no such class in Unity): the host registers scenes as code,
 * sets input and runs frames. A frame is a fixed step of 0.02 s times Time.timeScale: Start for new
 * behaviours, FixedUpdate, trigger and collision messages, Update, coroutines, LateUpdate, OnGUI,
 * image effects, then end-of-frame destroys and the scene switch.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
		static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static int pendingScene = -1;
		internal static AsyncOperation pendingAsync;
		internal static bool loading;
		public static int loadedScene = -1;
		public static bool quit;
		/// <summary>What OnGUI and the shown GUITextures drew in the last frame.</summary>
		public static List<string> drawn = new List<string>();
		/// <summary>The GUI button texts the host clicks in this frame.</summary>
		public static HashSet<string> clicks = new HashSet<string>();
		/// <summary>Set by the host to have OnDrawGizmos called each frame, as the editor's scene view does.</summary>
		public static bool drawGizmos;
		/// <summary>The image the last camera rendered put on the screen, after its image effects.</summary>
		public static RenderTexture screen;
		public static event Action<string> SceneLoaded;
		public static event Action<string> Logged;
		public static event Action<AudioSource> SoundStarted;

		public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		public static string SceneName(int index) { return index >= 0 && index < scenes.Count ? scenes[index].Key : ""; }
		public static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }

		/// <summary>Forgets every object, scene and setting of the last run; prefs are read again from the current folder.</summary>
		public static void Reset()
		{
			objects.Clear();
			coroutines.Clear();
			pendingDestroys.Clear();
			scenes.Clear();
			pendingScene = -1;
			pendingAsync = null;
			loadedScene = -1;
			quit = false;
			drawn.Clear();
			clicks.Clear();
			drawGizmos = false;
			SceneLoaded = null;
			Logged = null;
			SoundStarted = null;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Load();
			AudioListener.volume = 1f;
			Physics.Reset();
			Gizmos.rays.Clear();
			SystemInfo.supportsImageEffects = true;
		}

		public static void LoadScene(int index)
		{
			foreach (GameObject go in objects.ToArray()) Destroy(go);
			objects.Clear();
			coroutines.Clear();
			pendingDestroys.Clear();
			Physics.Reset();
			loadedScene = index;
			if (SceneLoaded != null) SceneLoaded(scenes[index].Key);
			loading = true;
			try { scenes[index].Value(); }
			finally { loading = false; }
			foreach (GameObject go in objects.ToArray()) AwakeAll(go);
			StartNew();
		}

		static void StartNew()
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (!mb.started)
				{
					mb.started = true;
					Messages.Invoke(mb, "Start", null, true);
				}
		}

		internal static void Log(string message)
		{
			if (Logged != null) Logged(message);
			else Console.WriteLine(message);
		}

		internal static void Started(AudioSource source) { if (SoundStarted != null) SoundStarted(source); }

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken && mb.enabled && go.activeInHierarchy) yield return mb;
		}

		/// <summary>Sends an engine message to the started behaviours that are enabled and active when their turn comes.</summary>
		static void Call(string message)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started) Messages.Invoke(mb, message, null, false);
		}

		internal static void AwakeAll(GameObject go)
		{
			if (loading || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed)
				{
					mb.awoken = true;
					Messages.Invoke(mb, "Awake", null, false);
				}
			foreach (Transform child in go.transform.children.ToArray()) AwakeAll(child.gameObject);
		}

		/// <summary>Runs one frame.</summary>
		public static void Frame()
		{
			Time.Advance();
			Input.Advance();
			drawn.Clear();
			StartNew();
			// FixedUpdate and the physics step run exactly once per frame here, and only while
			// timeScale is above zero. Unity instead runs them as many times as whole fixed steps
			// fit into the elapsed time, which can be none or several in one frame.
			if (Time.timeScale > 0f)
			{
				Call("FixedUpdate");
				Physics.Step();
			}
			Call("Update");
			RunCoroutines();
			Call("LateUpdate");
			Call("OnGUI");
			foreach (GUITexture t in Object.FindObjectsOfType(typeof(GUITexture)))
				if (t.enabled && t.texture != null) drawn.Add("[" + t.texture.name + "]");
			foreach (Camera camera in Object.FindObjectsOfType(typeof(Camera)))
				if (camera.enabled) Render(camera);
			if (drawGizmos) Call("OnDrawGizmos");
			EndOfFrame();
		}

		static void Render(Camera camera)
		{
			RenderTexture source = new RenderTexture(Screen.width, Screen.height, 24);
			foreach (Component c in camera.gameObject.components.ToArray())
			{
				System.Reflection.MethodInfo m = c is MonoBehaviour mb && mb.enabled && mb.started ? Messages.Find(c.GetType(), "OnRenderImage", 2) : null;
				if (m == null) continue;
				RenderTexture destination = new RenderTexture(Screen.width, Screen.height, 24);
				m.Invoke(c, new object[] { source, destination });
				source = destination;
			}
			screen = source;
		}

		static void EndOfFrame()
		{
			double now = Time.time;
			// Destroys that are due happen here, after OnGUI and the camera render of the same
			// frame. Unity finishes a destroy after the current Update loop and before rendering.
			foreach (KeyValuePair<Object, double> pending in pendingDestroys.ToArray())
				if (pending.Value <= now + 1e-6)
				{
					pendingDestroys.Remove(pending);
					DestroyNow(pending.Key);
				}
			objects.RemoveAll(go => go.destroyed);
			if (pendingAsync != null && pendingAsync.framesLeft > 0) pendingAsync.framesLeft--;
			if (pendingAsync != null && pendingAsync.framesLeft == 0 && pendingAsync.allowSceneActivation && pendingScene < 0)
			{
				pendingScene = pendingAsync.sceneIndex;
				pendingAsync.isDone = true;
				pendingAsync = null;
			}
			if (pendingScene >= 0)
			{
				int index = pendingScene;
				pendingScene = -1;
				LoadScene(index);
			}
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.time + delay));
		}

		static void Destroy(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				if (go.transform.parent != null) go.transform.SetParentLocal(null);
				Destroy(go);
				StopCoroutinesIn(go);
			}
			else if (obj is Component c && !(c is Transform))
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		// Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more) { c.done = true; return; }
			c.waitFor = c.routine.Current;
			if (c.waitFor is WaitForSeconds wait) c.resumeAt = Time.time + wait.seconds;
		}

		static bool Ready(Coroutine c)
		{
			if (c.waitFor is WaitForSeconds) return Time.time + 1e-6 >= c.resumeAt;
			if (c.waitFor is AsyncOperation op) return op.isDone;
			if (c.waitFor is Coroutine inner) return inner.done;
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				if (Ready(c)) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == owner && (methodName == null || c.methodName == methodName)) c.done = true;
		}

		internal static void StopCoroutinesIn(GameObject go)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner.gameObject == go || c.owner.transform.IsChildOf(go.transform)) c.done = true;
		}

		/// <summary>Ends the run: OnApplicationQuit to every behaviour, then the prefs are written.</summary>
		internal static void Quit()
		{
			if (quit) return;
			foreach (MonoBehaviour mb in Behaviours()) Messages.Invoke(mb, "OnApplicationQuit", null, false);
			PlayerPrefs.Save();
			quit = true;
		}
	}
}
