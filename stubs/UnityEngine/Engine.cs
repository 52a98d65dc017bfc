// Stand-in for the Unity engine's player loop: lifecycle messages, coroutines, frames and scene loading (host side: Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	/// <summary>エンジンの進行(プレイヤーとテストが呼ぶ)</summary>
	public static class Engine {
		/// <summary>シーン名ごとの構築処理</summary>
		public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		/// <summary>捕まえた例外</summary>
		public static List<string> Errors = new List<string>();
		internal static List<Component> components = new List<Component>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Object> destroys = new List<Object>();
		internal static List<SceneInfo> scenes = new List<SceneInfo>();
		internal static List<KeyValuePair<SceneInfo, LoadSceneMode>> loads = new List<KeyValuePair<SceneInfo, LoadSceneMode>>();
		internal static SceneInfo active = new SceneInfo("");
		internal static SceneInfo keep = new SceneInfo("DontDestroyOnLoad");
		internal static SceneInfo loading;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>すべてを破棄して初期状態へ</summary>
		public static void Reset() {
			foreach(SceneInfo info in scenes.Concat(new SceneInfo[] { active, keep }).ToList()) {
				foreach(GameObject go in info.roots.ToArray()) {
					DestroyNow(go);
				}
			}
			components.Clear();
			routines.Clear();
			destroys.Clear();
			loads.Clear();
			scenes.Clear();
			Errors.Clear();
			active = new SceneInfo("");
			keep = new SceneInfo("DontDestroyOnLoad");
			PlayerPrefs.DeleteAll();
			Application.OpenedURLs.Clear();
			Input.SetTouches();
			Time.time = 0f;
			Time.frameCount = 0;
			Random.rnd = new System.Random(0);
		}
		/// <summary>1フレーム</summary>
		public static void Frame() {
			Time.time += Time.deltaTime;
			Time.frameCount++;
			Input.NextFrame();
			var pending = loads.ToList();
			loads.Clear();
			foreach(var load in pending) {
				LoadNow(load.Key, load.Value);
			}
			foreach(Component c in components.ToArray()) {
				if(c is MonoBehaviour && c.awoken && !c.started && Live(c)) {
					c.started = true;
					IEnumerator routine = Call(c, "Start") as IEnumerator;
					if(routine != null) {
						StartRoutine((MonoBehaviour)c, routine);
					}
				}
			}
			// Each frame sends only Start and Update. LateUpdate, FixedUpdate and the other
			// per-frame messages are never called unless a test sends them by name through Send,
			// unlike Unity, which calls them every frame.
			foreach(Component c in components.ToArray()) {
				if(c is MonoBehaviour && c.started && Live(c)) {
					Call(c, "Update");
				}
			}
			foreach(Coroutine routine in routines.ToArray()) {
				if(!routine.done && routine.frame != Time.frameCount && routine.Ready()) {
					Step(routine);
				}
			}
			foreach(Object obj in destroys.ToArray()) {
				DestroyNow(obj);
			}
			destroys.Clear();
			routines.RemoveAll(r => r.done || (r.owner != null && r.owner.destroyed));
			components.RemoveAll(c => c.destroyed);
		}
		/// <summary>全MonoBehaviourにメッセージ</summary>
		public static void Send(string message, params object[] args) {
			foreach(Component c in components.ToArray()) {
				if(c is MonoBehaviour && c.awoken && Live(c)) {
					Call(c, message, args);
				}
			}
		}
		static bool Live(Component c) {
			return !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled);
		}
		internal static IEnumerable<FieldInfo> Fields(Type type) {
			for(Type t = type; t != null && t != typeof(Component); t = t.BaseType) {
				foreach(FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					yield return field;
				}
			}
		}
		/// <summary>名前でメソッドを呼ぶ(Unityのメッセージと同じく非公開も)</summary>
		internal static object Call(Component c, string name, params object[] args) {
			string key = c.GetType().FullName + "." + name + "/" + args.Length;
			MethodInfo method;
			if(!methods.TryGetValue(key, out method)) {
				for(Type t = c.GetType(); t != null && method == null; t = t.BaseType) {
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
				}
				methods[key] = method;
			}
			if(method == null) {
				return null;
			}
			try {
				return method.Invoke(c, args);
			} catch(TargetInvocationException e) {
				Fail(e.InnerException);
				return null;
			}
		}
		/// <summary>動いているカメラ(プレイヤー用)</summary>
		public static Camera[] Cameras() {
			return components.OfType<Camera>().Where(c => c && c.isActiveAndEnabled).ToArray();
		}
		/// <summary>例外を記録して続ける(Unityと同じ)</summary>
		public static void Fail(Exception e) {
			Errors.Add(e.ToString());
			Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + string.Join("\n", e.StackTrace.Split('\n').Take(4)));
		}
		/// <summary>Awake・OnEnable・OnDisable を状態に合わせて呼ぶ</summary>
		internal static void Refresh(GameObject go) {
			if(loading != null && go.scene.info == loading) {
				return;
			}
			foreach(Component c in go.GetComponentsInChildren<Component>(true)) {
				if(!(c is MonoBehaviour) || c.destroyed) {
					continue;
				}
				bool live = Live(c);
				// Live also requires the component to be enabled, so a disabled component on an
				// active object gets no Awake until it is enabled. Unity calls Awake even for a
				// disabled component, as long as its GameObject is active.
				if(live && !c.awoken) {
					c.awoken = true;
					Call(c, "Awake");
				}
				if(c.awoken && live != c.enabledstate && !c.destroyed) {
					c.enabledstate = live;
					Call(c, live ? "OnEnable" : "OnDisable");
				}
			}
		}
		internal static void AwakeAll(GameObject go) {
			Refresh(go);
		}
		internal static void DestroyNow(Object obj) {
			if(obj == null) {
				return;
			}
			if(obj is GameObject) {
				var go = (GameObject)obj;
				foreach(Component c in go.components.ToArray()) {
					if(!(c is Transform)) {
						DestroyNow(c);
					}
				}
				foreach(Transform child in go.transform.children.ToArray()) {
					DestroyNow(child.gameObject);
				}
				if(go.transform.parent != null) {
					go.transform.parent.children.Remove(go.transform);
				} else {
					go.scene.info.roots.Remove(go);
				}
				go.destroyed = true;
				go.transform.destroyed = true;
			} else if(obj is Transform) {
				DestroyNow(((Component)obj).gameObject);
			} else {
				var c = (Component)obj;
				// Only OnDestroy is called here, and OnDisable is skipped. Unity calls OnDisable
				// before OnDestroy when it destroys an enabled component on an active object.
				if(c.awoken && c is MonoBehaviour) {
					Call(c, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}
		internal static Coroutine StartRoutine(Component owner, IEnumerator routine) {
			var co = new Coroutine(owner, routine);
			routines.Add(co);
			Step(co);
			return co;
		}
		static void Step(Coroutine co) {
			try {
				while(co.stack.Count > 0) {
					IEnumerator top = co.stack.Peek();
					if(!top.MoveNext()) {
						co.stack.Pop();
						continue;
					}
					object current = top.Current;
					co.wait = current;
					if(current is IEnumerator) {
						co.stack.Push((IEnumerator)current);
						continue;
					}
					if(current is WaitForSeconds) {
						co.until = Time.time + ((WaitForSeconds)current).seconds - 0.0001f;
					}
					if(current is Coroutine && ((Coroutine)current).done) {
						continue;
					}
					return;
				}
			} catch(Exception e) {
				Fail(e);
			}
			co.done = true;
		}
		internal static void LoadNow(SceneInfo info, LoadSceneMode mode) {
			if(mode == LoadSceneMode.Single) {
				foreach(SceneInfo old in scenes.ToArray()) {
					foreach(GameObject go in old.roots.ToArray()) {
						DestroyNow(go);
					}
				}
				scenes.Clear();
				active = info;
			}
			scenes.Add(info);
			Action build;
			Console.WriteLine("scene loaded: " + info.name);
			if(Scenes.TryGetValue(info.name, out build)) {
				loading = info;
				try {
					build();
				} finally {
					loading = null;
				}
				foreach(GameObject go in info.roots.ToArray()) {
					Refresh(go);
				}
			} else {
				// An unknown name still loads, as an empty scene. In Single mode it also destroys
				// the old scenes. Unity instead logs an error and loads nothing for a scene that
				// is not in the build.
				Debug.Log("no builder for scene " + info.name + ": it is empty");
			}
			info.isloaded = true;
		}
	}

	public class YieldInstruction {
	}

	/// <summary>コルーチン</summary>
	public class Coroutine : YieldInstruction {
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal Component owner;
		internal object wait;
		internal float until;
		internal bool done;
		/// <summary>始まったフレーム(そのフレームでは進めない)</summary>
		internal int frame = Time.frameCount;
		internal Coroutine(Component owner, IEnumerator routine) {
			this.owner = owner;
			stack.Push(routine);
		}
		internal bool Ready() {
			// A coroutine here stops only when its owner is destroyed, and it keeps running while
			// the owner's object is inactive, unlike Unity, which stops a MonoBehaviour's
			// coroutines when its GameObject is deactivated.
			if(owner != null && owner.destroyed) {
				done = true;
				return false;
			}
			if(wait is WaitForSeconds) {
				return Time.time >= until;
			}
			if(wait is Coroutine) {
				return ((Coroutine)wait).done;
			}
			if(wait is AsyncOperation) {
				return ((AsyncOperation)wait).isDone;
			}
			return true;
		}
	}

	public class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class AsyncOperation : YieldInstruction {
		internal Func<bool> check;
		public bool isDone {
			get { return check == null || check(); }
		}
	}

	public abstract class CustomYieldInstruction : IEnumerator {
		public abstract bool keepWaiting { get; }
		public object Current {
			get { return null; }
		}
		public bool MoveNext() {
			return keepWaiting;
		}
		public void Reset() {
		}
	}

	public class WaitWhile : CustomYieldInstruction {
		Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) {
			this.predicate = predicate;
		}
		public override bool keepWaiting {
			get { return predicate(); }
		}
	}

	public class WaitUntil : CustomYieldInstruction {
		Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) {
			this.predicate = predicate;
		}
		public override bool keepWaiting {
			get { return !predicate(); }
		}
	}
}

namespace UnityEngine.SceneManagement {
	internal class SceneInfo {
		public string name;
		public bool isloaded;
		public List<GameObject> roots = new List<GameObject>();
		public SceneInfo(string name) {
			this.name = name;
		}
	}

	public enum LoadSceneMode {
		Single,
		Additive
	}

	public struct Scene {
		internal SceneInfo info;
		internal Scene(SceneInfo info) {
			this.info = info;
		}
		public string name {
			get { return info == null ? null : info.name; }
		}
		public GameObject[] GetRootGameObjects() {
			return info == null ? new GameObject[0] : info.roots.ToArray();
		}
	}

	public static class SceneManager {
		public static void LoadScene(string name) {
			LoadScene(name, LoadSceneMode.Single);
		}
		public static void LoadScene(string name, LoadSceneMode mode) {
			LoadSceneAsync(name, mode);
		}
		public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode) {
			var info = new SceneInfo(name);
			Engine.loads.Add(new KeyValuePair<SceneInfo, LoadSceneMode>(info, mode));
			var op = new AsyncOperation();
			op.check = () => info.isloaded;
			return op;
		}
		public static Scene GetActiveScene() {
			return new Scene(Engine.active);
		}
		public static Scene GetSceneByName(string name) {
			return new Scene(Engine.scenes.LastOrDefault(s => s.name == name));
		}
	}
}
