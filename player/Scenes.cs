/*
 * Holds the scene table and the parts every scene shares. Register maps scene names to builder
 * methods and runs in Player.Start before each load; UIRoot lays down audio, the UI camera and the
 * root every builder starts from; Button makes UI parts and records in Buttons which methods they
 * trigger, which Press then checks.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// シーン名と組み立て処理の対応、シーン共通の部品
/// </summary>
public static class Scenes {
	/// <summary>鳴らせる音(IDと長さ)</summary>
	static string[] sounds = { "btn_move:0.4", "btn:0.3", "start:1.0", "item_up:0.5", "op_run:1.5", "alarm:2.0", "st_1_glassbreak:1.0",
		"st_2_water:1.0", "lock_open:0.5", "door:1.0", "st_4_matchfire:1.0", "lock_btn:0.2", "UI_Btn:0.3", "st_7_brake_stop:2.0",
		"end_01:60", "end_02:60" };
	/// <summary>UIボタンが呼ぶメソッドの名前とそのボタン</summary>
	public static Dictionary<string, List<GameObject>> Buttons = new Dictionary<string, List<GameObject>>();

	public static void Register() {
		// Cleared on each Start so button lists from an earlier run no longer gate Press.
		Buttons.Clear();
		LayerMask.Add("BgObj");
		LayerMask.Add("UpObj");
		Engine.Scenes["Home"] = HomeScene.Create;
		Engine.Scenes["Opening"] = OpeningScene.Create;
		Engine.Scenes["UI"] = UIScene.Create;
		Engine.Scenes["Stage01"] = Stage01Scene.Create;
		Engine.Scenes["Stage02"] = Stage02Scene.Create;
		Engine.Scenes["Stage03"] = Stage03Scene.Create;
		Engine.Scenes["Stage04"] = Stage04Scene.Create;
		Engine.Scenes["Stage05"] = Stage05Scene.Create;
		Engine.Scenes["Stage06"] = Stage06Scene.Create;
		Engine.Scenes["Ending"] = EndingScene.Create;
		Engine.Scenes["UIEnding"] = UIEndingScene.Create;
	}
	/// <summary>音の管理</summary>
	public static void Audio() {
		var items = new List<AudioItem>();
		foreach(string sound in sounds) {
			string[] pair = sound.Split(':');
			items.Add(new AudioItem { id = pair[0], clipLength = float.Parse(pair[1]) });
		}
		Build.Set(Build.Add<AudioController>(Build.Obj("AudioController", null, 0f, 0f)), "items", items);
	}
	/// <summary>UIカメラ(ワールドの x = 200)</summary>
	public static Camera UICamera(Transform parent) {
		GameObject go = Build.Obj("UI Camera", parent, 200f, 0f);
		// Layer 5 is Unity's built-in UI layer.
		go.layer = 5;
		Camera camera = Build.Add<Camera>(go);
		Build.Add<UICamera>(go);
		return camera;
	}
	/// <summary>音、UIカメラと "UI Root" だけのシーンの土台</summary>
	public static GameObject UIRoot() {
		Audio();
		UICamera(null);
		// The root sits at the camera's x = 200, so positions under it are offsets from the
		// camera's position.
		GameObject root = Build.Obj("UI Root", null, 200f, 0f);
		root.layer = 5;
		return root;
	}
	/// <summary>UIの部品(UIレイヤー、当たり判定つき)。methods はタップで呼ぶメソッド</summary>
	public static GameObject Button(string name, Transform parent, float x, float y, bool active, string label, params string[] methods) {
		GameObject go = Build.Obj(name, parent, x, y);
		go.layer = 5;
		// Every button gets a 2 by 0.8 collider, which Press needs enabled for a registered
		// method.
		Build.Coll(go, 2f, 0.8f);
		Build.Add<UILabel>(go).text = label;
		go.SetActive(active);
		// One object can be listed under several methods, as the dialog is under OnDialogYes and
		// OnDialogNo, and one method can collect several objects.
		foreach(string method in methods) {
			if(!Buttons.ContainsKey(method)) {
				Buttons[method] = new List<GameObject>();
			}
			Buttons[method].Add(go);
		}
		return go;
	}
}
