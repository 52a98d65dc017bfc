/*
 * Builds the additive UI scene: a UI Root at x 200 with its own camera, a toolbar, a text window,
 * a stage clear screen and a character switch button. Panel makes the tappable parts on layer 5
 * with a box collider and an optional label. The bars span the screen width at y 4.6 and -4.6, and
 * each bottom bar button is a Panel wrapped in a UIBottombar.Button.
 */
using UnityEngine;
using UI;

/// <summary>
/// 追加シーン"UI"："UI Root"とそのカメラ、ツールバー、テキストウィンドウ、クリア画面、キャラ切り替えボタン
/// </summary>
public static class UIScene {
	/// <summary>画面の横幅(ワールド)</summary>
	const float width = 5.63f;

	public static void Create() {
		GameObject root = Build.Obj("UI Root", null, 200f, 0f);
		// Layer 5 is Unity's built-in UI layer; Panel puts its parts on the same layer.
		root.layer = 5;
		Build.Add<UIManager>(root);
		GameObject camera = Build.Obj("Camera", root.transform, 0f, 0f);
		Build.Add<Camera>(camera);
		Build.Add<UICamera>(camera);
		ToolBar(root.transform);
		TextWindow(root.transform);
		GameObject clear = Build.Obj("StageClear", root.transform, 0f, 0f);
		GameObject body = Label("StageClearBody", clear.transform, 0f, 0f, "STAGE CLEAR").gameObject;
		// The STAGE CLEAR label starts hidden and is passed to UIStageClear as its body.
		body.SetActive(false);
		Build.Set(Build.Add<UIStageClear>(clear), "body", body);
		Build.Add<UICharaSwitchButton>(Panel("CharaSwitch", root.transform, 2.3f, 3.6f, 1f, 0.8f, "キャラ"));
	}
	/// <summary>ツールバー：上段(場所の名前と背景タグ)は画面の上端、下段(矢印、閉じるボタン、ステージ5の矢印)は下端</summary>
	public static UIToolBar ToolBar(Transform parent) {
		GameObject go = Build.Obj("ToolBar", parent, 0f, 0f);
		UIToolBar toolbar = Build.Add<UIToolBar>(go);
		UIToolBar.TopBar topbar = new UIToolBar.TopBar();
		topbar.body = Panel("Topbar", go.transform, 0f, 4.6f, width, 0.8f, null);
		topbar.namelabel = Label("BgName", topbar.body.transform, 0f, 0.2f, string.Empty);
		topbar.taglabel = Label("BgTag", topbar.body.transform, 0f, -0.2f, string.Empty);
		Build.Set(toolbar, "topbar", topbar);
		GameObject bottom = Panel("Bottombar", go.transform, 0f, -4.6f, width, 0.8f, null);
		UIBottombar bottombar = Build.Add<UIBottombar>(bottom);
		// Arrows sit at x ±2.3 near the bar ends; both close buttons share x 0, and the stage 5
		// arrows sit at ±1.2.
		Build.Set(bottombar, "left", Button("LeftArrow", bottom, -2.3f, "<"));
		Build.Set(bottombar, "right", Button("RightArrow", bottom, 2.3f, ">"));
		Build.Set(bottombar, "upclose", Button("UpClose", bottom, 0f, "閉じる"));
		Build.Set(bottombar, "bgupclose", Button("BgUpClose", bottom, 0f, "戻る"));
		bottombar.st5_left = Button("St5Left", bottom, -1.2f, "<<");
		bottombar.st5_right = Button("St5Right", bottom, 1.2f, ">>");
		Build.Set(toolbar, "bottombar", bottombar);
		return toolbar;
	}
	/// <summary>テキストウィンドウ：下段の上の帯、キャラごとのラベル</summary>
	public static UITextWindow TextWindow(Transform parent) {
		GameObject go = Build.Obj("TextWindow", parent, 0f, -3.4f);
		UITextWindow textwindow = Build.Add<UITextWindow>(go);
		GameObject window = Panel("Window", go.transform, 0f, 0f, width, 1.6f, null);
		Build.Set(textwindow, "window", window);
		Build.Set(textwindow, "labels", new UILabel[] {
			Label("Serif0", window.transform, 0f, 0f, string.Empty), Label("Serif1", window.transform, 0f, 0f, string.Empty) });
		// The window starts hidden.
		window.SetActive(false);
		return textwindow;
	}
	/// <summary>UIレイヤーの当たり判定つき部品(textがあれば文字も)</summary>
	static GameObject Panel(string name, Transform parent, float x, float y, float w, float h, string text) {
		GameObject go = Build.Obj(name, parent, x, y);
		go.layer = 5;
		Build.Coll(go, w, h);
		if(text != null) {
			Build.Add<UILabel>(go).text = text;
		}
		return go;
	}
	static UILabel Label(string name, Transform parent, float x, float y, string text) {
		UILabel label = Build.Add<UILabel>(Build.Obj(name, parent, x, y));
		label.text = text;
		return label;
	}
	static UIBottombar.Button Button(string name, GameObject bar, float x, string text) {
		UIBottombar.Button button = new UIBottombar.Button();
		// Each button is 1 wide and 0.8 high, the same height as its bar.
		button.body = Panel(name, bar.transform, x, 0f, 1f, 0.8f, text);
		return button;
	}
}
