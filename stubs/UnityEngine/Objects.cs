// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		/// <summary>名前</summary>
		public virtual string name { get; set; }
		static bool IsNull(Object o) {
			return ReferenceEquals(o, null) || o.destroyed;
		}
		public static implicit operator bool(Object o) {
			return !IsNull(o);
		}
		public static bool operator ==(Object a, Object b) {
			if(IsNull(a) || IsNull(b)) {
				return IsNull(a) && IsNull(b);
			}
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}
		public static void Destroy(Object obj) {
			if(obj) {
				Engine.destroys.Add(obj);
			}
		}
		/// <summary>
		/// When called on a child, this moves that child's whole root hierarchy into the kept
		/// scene. Unity supports DontDestroyOnLoad only for root GameObjects and components on
		/// them.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			go = go.transform.root.gameObject;
			go.scene.info.roots.Remove(go);
			Engine.keep.roots.Add(go);
			go.SetScene(Engine.keep);
		}
		/// <summary>
		/// Components are copied with MemberwiseClone, so reference-typed fields such as lists stay
		/// shared with the original, and non-serialized private fields are copied too. Unity copies
		/// serialized fields into new objects and leaves the rest at their defaults. Object
		/// references into the cloned hierarchy are remapped, as in Unity.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object {
			GameObject source = original is Component ? (original as Component).gameObject : original as GameObject;
			var map = new Dictionary<Object, Object>();
			GameObject clone = Clone(source, null, map);
			clone.name = source.name + "(Clone)";
			foreach(Object copy in map.Values) {
				if(copy is Component && !(copy is Transform)) {
					foreach(FieldInfo field in Engine.Fields(copy.GetType())) {
						Object value = field.GetValue(copy) as Object;
						if(value != null && map.ContainsKey(value)) {
							field.SetValue(copy, map[value]);
						}
					}
				}
			}
			Engine.AwakeAll(clone);
			return (T)map[original];
		}
		public static GameObject Instantiate(GameObject original, Transform parent) {
			GameObject clone = Instantiate(original);
			clone.transform.SetParent(parent);
			return clone;
		}
		static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			var go = new GameObject(source.name);
			go.layer = source.layer;
			go.activeself = source.activeself;
			go.transform.SetParent(parent);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach(Component c in source.components) {
				if(!(c is Transform)) {
					var copy = (Component)c.MemberwiseClone();
					copy.Attach(go);
					map[c] = copy;
				}
			}
			foreach(Transform child in source.transform.children) {
				Clone(child.gameObject, go.transform, map);
			}
			return go;
		}
		/// <summary>
		/// Only components are searched, so asking for GameObject gives an empty array here, unlike
		/// Unity, which returns the GameObjects.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object {
			return Engine.components.Where(c => c is T && c && c.gameObject.activeInHierarchy).Cast<T>().ToArray();
		}
		public static T FindObjectOfType<T>() where T : Object {
			foreach(Component c in Engine.components) {
				if(c is T && c && c.gameObject.activeInHierarchy) {
					return c as T;
				}
			}
			return null;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool activeself = true;
		internal UnityEngine.SceneManagement.Scene sceneref;
		/// <summary>トランスフォーム</summary>
		public Transform transform { get; private set; }
		/// <summary>レイヤー</summary>
		public int layer { get; set; }
		public GameObject(string name) {
			this.name = name;
			sceneref = new UnityEngine.SceneManagement.Scene(Engine.loading ?? Engine.active);
			sceneref.info.roots.Add(this);
			transform = new Transform();
			transform.Attach(this);
		}
		public UnityEngine.SceneManagement.Scene scene {
			get { return sceneref; }
		}
		internal void SetScene(UnityEngine.SceneManagement.SceneInfo info) {
			sceneref = new UnityEngine.SceneManagement.Scene(info);
			foreach(Transform child in transform.children) {
				child.gameObject.SetScene(info);
			}
		}
		public bool activeSelf {
			get { return activeself; }
		}
		public bool activeInHierarchy {
			get { return activeself && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value) {
			if(activeself != value) {
				activeself = value;
				Engine.Refresh(this);
			}
		}
		public T GetComponent<T>() {
			return (T)(object)GetComponent(typeof(T));
		}
		public Component GetComponent(Type type) {
			foreach(Component c in components) {
				if(type.IsInstanceOfType(c) && !c.destroyed) {
					return c;
				}
			}
			return null;
		}
		public T[] GetComponents<T>() {
			return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
		}
		public T GetComponentInChildren<T>() {
			return GetComponentInChildren<T>(false);
		}
		public T GetComponentInChildren<T>(bool includeInactive) {
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			var list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}
		void Collect<T>(List<T> list, bool includeInactive) {
			if(!includeInactive && !activeInHierarchy) {
				return;
			}
			foreach(Component c in components) {
				if(c is T && !c.destroyed) {
					list.Add((T)(object)c);
				}
			}
			foreach(Transform child in transform.children) {
				child.gameObject.Collect(list, includeInactive);
			}
		}
		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}
		public Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type);
			c.Attach(this);
			Engine.AwakeAll(this);
			return c;
		}
		/// <summary>
		/// A message that no component receives is silently ignored here. Unity's default
		/// SendMessage logs an error when there is no receiver.
		/// </summary>
		public void SendMessage(string method) {
			foreach(Component c in components.ToArray()) {
				if(c is MonoBehaviour) {
					Engine.Call(c, method);
				}
			}
		}
		/// <summary>
		/// The name must match exactly, so a "parent/child" path finds nothing here. Unity's
		/// GameObject.Find accepts such paths.
		/// </summary>
		public static GameObject Find(string name) {
			foreach(Component c in Engine.components) {
				if(c is Transform && c.name == name && c.gameObject.activeInHierarchy) {
					return c.gameObject;
				}
			}
			return null;
		}
	}

	public class Component : Object {
		/// <summary>ゲームオブジェクト</summary>
		public GameObject gameObject { get; private set; }
		internal bool awoken, started, enabledstate;
		internal void Attach(GameObject go) {
			gameObject = go;
			awoken = started = enabledstate = false;
			go.components.Add(this);
			Engine.components.Add(this);
		}
		public Transform transform {
			get { return gameObject.transform; }
		}
		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}
		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}
		public Component GetComponent(Type type) {
			return gameObject.GetComponent(type);
		}
		public T GetComponentInChildren<T>() {
			return gameObject.GetComponentInChildren<T>(false);
		}
		public T GetComponentInChildren<T>(bool includeInactive) {
			return gameObject.GetComponentInChildren<T>(includeInactive);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			return gameObject.GetComponentsInChildren<T>(includeInactive);
		}
		public void SendMessage(string method) {
			gameObject.SendMessage(method);
		}
	}

	public class Transform : Component {
		internal List<Transform> children = new List<Transform>();
		/// <summary>親からの位置</summary>
		public Vector3 localPosition { get; set; }
		/// <summary>拡大率(保持のみ)</summary>
		public Vector3 localScale { get; set; }
		public Transform parent { get; private set; }
		public Transform() {
			localScale = Vector3.one;
		}
		public Vector3 position {
			// World position here is the sum of local positions, with parent scale ignored and no
			// rotation. Unity applies the parent's rotation and scale.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
		/// <summary>
		/// The local position is kept, so an object's world position changes when it is reparented.
		/// Unity's SetParent(parent) keeps the world position by default and adjusts the local
		/// position instead.
		/// </summary>
		public void SetParent(Transform newparent) {
			if(parent != null) {
				parent.children.Remove(this);
			} else {
				gameObject.scene.info.roots.Remove(gameObject);
			}
			parent = newparent;
			if(parent != null) {
				parent.children.Add(this);
				gameObject.SetScene(parent.gameObject.scene.info);
			} else {
				gameObject.scene.info.roots.Add(gameObject);
			}
			Engine.Refresh(gameObject);
		}
		public int childCount {
			get { return children.Count; }
		}
		public Transform GetChild(int index) {
			return children[index];
		}
		/// <summary>
		/// Only direct children with exactly this name are matched, so "a/b" paths find nothing
		/// here, unlike Unity.
		/// </summary>
		public Transform Find(string childname) {
			foreach(Transform child in children) {
				if(child.name == childname) {
					return child;
				}
			}
			return null;
		}
		public Transform root {
			get { return parent == null ? this : parent.root; }
		}
	}

	public class Behaviour : Component {
		bool isenabled = true;
		/// <summary>有効</summary>
		public bool enabled {
			get { return isenabled; }
			set {
				isenabled = value;
				Engine.Refresh(gameObject);
			}
		}
		public bool isActiveAndEnabled {
			get { return isenabled && gameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) {
			return Engine.StartRoutine(this, routine);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}
}

namespace UnityEngine.UI {
}
