// Stand-in for the Unity engine's services: PlayerPrefs, Debug, Application, Screen, Time, Resources, renderers, text meshes and animation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class PlayerPrefs {
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static T Get<T>(string key, T defaultvalue) {
			object value;
			return values.TryGetValue(key, out value) && value is T ? (T)value : defaultvalue;
		}
		public static string GetString(string key) {
			return Get(key, "");
		}
		public static string GetString(string key, string defaultvalue) {
			return Get(key, defaultvalue);
		}
		public static int GetInt(string key) {
			return Get(key, 0);
		}
		public static int GetInt(string key, int defaultvalue) {
			return Get(key, defaultvalue);
		}
		public static void SetString(string key, string value) {
			values[key] = value;
		}
		public static void SetInt(string key, int value) {
			values[key] = value;
		}
		public static bool HasKey(string key) {
			return values.ContainsKey(key);
		}
		public static void DeleteKey(string key) {
			values.Remove(key);
		}
		public static void DeleteAll() {
			values.Clear();
		}
		/// <summary>
		/// Does nothing, so values live only in this process's memory, whereas Unity's Save writes
		/// them to disk.
		/// </summary>
		public static void Save() {
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
		public static void LogWarning(object message) {
			Console.WriteLine("warning: " + message);
		}
	}

	public static class Application {
		/// <summary>開いたURL(ここでは何も開かない)</summary>
		public static List<string> OpenedURLs = new List<string>();
		public static bool isPlaying = true;
		/// <summary>
		/// Records and prints the URL instead of opening it, as Unity would.
		/// </summary>
		public static void OpenURL(string url) {
			OpenedURLs.Add(url);
			Console.WriteLine("open URL: " + url);
		}
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 640 x 1136, unlike Unity's Screen, which reports the actual display size.
		/// </summary>
		public const int width = 640;
		public const int height = 1136;
	}

	public static class Time {
		/// <summary>
		/// A fixed step of 1/30 s, where Unity measures each real frame.
		/// </summary>
		public const float deltaTime = 1f / 30f;
		public static float time;
		public static int frameCount;
	}

	public class TextAsset : Object {
		public string text;
	}

	public class Sprite : Object {
	}

	public static class Resources {
		public static T Load<T>(string path) where T : Object {
			foreach(string ext in new string[] { ".txt", ".xml", ".json", ".bytes" }) {
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if(File.Exists(file)) {
					return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } as T;
				}
			}
			return null;
		}
		public static AsyncOperation UnloadUnusedAssets() {
			return new AsyncOperation();
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public virtual Bounds bounds {
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}

	public class SpriteRenderer : Renderer {
		public Color color = Color.white;
		/// <summary>絵の大きさ</summary>
		public Vector2 size = new Vector2(1f, 1f);
		/// <summary>空の絵(仮置き)</summary>
		public Sprite sprite;
		public override Bounds bounds {
			get { return new Bounds(transform.position, new Vector3(size.x, size.y, 0f)); }
		}
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class Animator : Behaviour {
		/// <summary>最後に再生した状態</summary>
		public string CurrentState;
		public void Play(string state) {
			CurrentState = state;
		}
	}

	public class Animation : Behaviour {
		/// <summary>クリップの長さ</summary>
		public float length = 1f;
		/// <summary>終わりに呼ぶイベント名</summary>
		public List<string> events = new List<string>();
		public bool isPlaying { get; private set; }
		public bool Play() {
			isPlaying = true;
			Engine.StartRoutine(this, IPlay());
			return true;
		}
		IEnumerator IPlay() {
			yield return new WaitForSeconds(length);
			isPlaying = false;
			foreach(string name in events) {
				SendMessage(name);
			}
		}
	}
}
