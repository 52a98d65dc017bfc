/*
 * Drives the game without a player: Main starts a scene and then runs each line of standard input
 * as a command until the input ends. Command splits a verb from its argument and turns touches
 * into frames through Frame using the shared finger position, or calls button methods by
 * reflection through Press. finger is the only state kept between commands: down sets it, move
 * changes it, and up, tap and Start clear it. Every exception inside a command is caught and
 * printed as "error: message", so a bad line never stops the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// エンジンの役: シーンを組み立ててフレームを進め、打ち込まれた命令で操作する
/// </summary>
public static class Player {
	/// <summary>押している指の位置</summary>
	static Vector2? finger;

	public static void Main(string[] args) {
		// With no argument the game starts at Home.
		Start(args.Length > 0 ? args[0] : "Home");
		string line;
		while((line = Console.ReadLine()) != null) {
			Command(line);
		}
	}
	/// <summary>シーンから始める(読み込みは最初のフレームなので、その前の prefs が効く)</summary>
	public static void Start(string scene) {
		// The engine is reset, the finger cleared and scenes registered again before loading, so a
		// restart keeps no objects or button lists from the last run.
		Engine.Reset();
		finger = null;
		Scenes.Register();
		SceneManager.LoadScene(scene);
	}
	/// <summary>命令を1つ実行</summary>
	public static void Command(string line) {
		// Splits only at the first space, so "prefs name some text" gives the verb prefs and the
		// rest "name some text".
		string[] words = line.Trim().Split(new char[] { ' ' }, 2);
		string rest = words.Length > 1 ? words[1].Trim() : "";
		float seconds;
		try {
			switch(words[0]) {
			case "":
				return;
			case "wait":
				if(!float.TryParse(rest, out seconds)) {
					throw new FormatException("wait SECONDS");
				}
				// Seconds become a frame count at the current delta time: wait 1 at 0.02 s per
				// frame runs 50 stationary frames, and less than half a frame, or a negative time,
				// runs none.
				for(int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) {
					Frame(TouchPhase.Stationary);
				}
				return;
			case "tap":
				finger = ScreenPoint(rest);
				// A tap is one Began frame and one Ended frame at the same point, then the finger
				// lifts.
				Frame(TouchPhase.Began);
				Frame(TouchPhase.Ended);
				finger = null;
				return;
			case "down":
				finger = ScreenPoint(rest);
				// down leaves the finger pressed, so later wait frames report it as Stationary.
				Frame(TouchPhase.Began);
				return;
			case "move":
				if(finger == null) {
					throw new InvalidOperationException("no finger is down");
				}
				finger = ScreenPoint(rest);
				Frame(TouchPhase.Moved);
				return;
			case "up":
				if(finger == null) {
					throw new InvalidOperationException("no finger is down");
				}
				Frame(TouchPhase.Ended);
				finger = null;
				return;
			case "press":
				Press(rest.Split(' '));
				return;
			case "pause":
			case "resume":
				// pause and resume send one message with a bool argument, then one frame runs so
				// the game can react.
				Engine.Send("OnApplicationPause", words[0] == "pause");
				Frame(TouchPhase.Stationary);
				return;
			case "quit":
				Engine.Send("OnApplicationQuit");
				return;
			case "prefs":
				string[] kv = rest.Split(new char[] { ' ' }, 2);
				int number;
				if(kv.Length < 2) {
					throw new FormatException("prefs KEY VALUE");
				}
				// A value that parses as an integer is stored with SetInt, anything else with
				// SetString, so "prefs a 01" stores the int 1.
				if(int.TryParse(kv[1], out number)) {
					PlayerPrefs.SetInt(kv[0], number);
				} else {
					PlayerPrefs.SetString(kv[0], kv[1]);
				}
				return;
			case "look":
				Console.WriteLine(Look.Screen());
				return;
			}
			throw new FormatException("unknown command " + words[0]);
		} catch(Exception e) {
			Console.WriteLine("error: " + e.Message);
		}
	}
	/// <summary>指の状態を入力に渡して1フレーム</summary>
	static void Frame(TouchPhase phase) {
		// Without a finger, no touch is set before the frame.
		if(finger != null) {
			Input.SetTouches(new Touch { position = finger.Value, phase = phase });
		}
		Engine.Frame();
	}
	/// <summary>名前のオブジェクト、またはワールド座標 X Y の画面上の位置</summary>
	static Vector2 ScreenPoint(string target) {
		string[] xy = target.Split(' ');
		float x, y;
		Vector3 point;
		// Two numbers are taken as world X Y; anything else is an object name, so "UI Root" fails
		// the number parse and is found by name.
		if(xy.Length == 2 && float.TryParse(xy[0], out x) && float.TryParse(xy[1], out y)) {
			point = new Vector3(x, y, 0f);
		} else {
			GameObject go = GameObject.Find(target);
			if(go == null) {
				throw new ArgumentException("no active object " + target);
			}
			Collider2D coll = go.GetComponent<Collider2D>();
			// An enabled 2D collider's centre is used before the transform position, so the touch
			// lands inside the area being hit.
			point = coll != null && coll.enabled ? coll.bounds.center : go.transform.position;
		}
		// The first camera, in Engine.Cameras order, that puts the point on screen, edges
		// included, gives the result.
		foreach(Camera camera in Engine.Cameras()) {
			Vector3 screen = camera.WorldToScreenPoint(point);
			if(screen.x >= 0 && screen.x <= UnityEngine.Screen.width && screen.y >= 0 && screen.y <= UnityEngine.Screen.height) {
				return screen;
			}
		}
		throw new ArgumentException("no camera sees " + target);
	}
	/// <summary>UIボタン: NAME の部品の公開メソッドを呼ぶ(そのボタンが見えていれば)</summary>
	static void Press(string[] args) {
		if(args.Length < 2) {
			throw new FormatException("press NAME METHOD [ARG]");
		}
		GameObject go = GameObject.Find(args[0]);
		if(go == null) {
			throw new ArgumentException("no active object " + args[0]);
		}
		// ボタンのあるメソッドは、そのどれかが当たり判定つきで見えている時だけ押せる
		List<GameObject> buttons;
		// The check applies only to methods registered by Scenes.Button with at least one object
		// still present; such a method needs one of those objects shown with its collider enabled,
		// while unregistered methods are never gated.
		if(Scenes.Buttons.TryGetValue(args[1], out buttons) && buttons.Any(button => button != null)
			&& !buttons.Any(button => Look.Shown(button) && button.GetComponent<Collider2D>().enabled)) {
			throw new ArgumentException("no button for " + args[1] + " is shown");
		}
		object[] values = new object[0];
		if(args.Length > 2) {
			int number;
			// An argument that parses as an integer is passed as int, otherwise as string.
			values = new object[] { int.TryParse(args[2], out number) ? (object)number : args[2] };
		}
		foreach(MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) {
			// Components are tried in order and the first public method, inherited ones included,
			// whose name, parameter count and first parameter type all match is used.
			MethodInfo method = mb.GetType().GetMethods().FirstOrDefault(m => m.Name == args[1] && m.GetParameters().Length == values.Length
				&& (values.Length == 0 || m.GetParameters()[0].ParameterType == values[0].GetType()));
			if(method != null) {
				try {
					method.Invoke(mb, values);
				} catch(TargetInvocationException e) {
					// An exception from the called method goes to Engine.Fail as its inner
					// exception, and one frame still runs afterwards.
					Engine.Fail(e.InnerException);
				}
				Engine.Frame();
				return;
			}
		}
		throw new ArgumentException(args[0] + " has no public " + args[1]);
	}
}
