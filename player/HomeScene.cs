using UnityEngine;

/// <summary>
/// タイトル画面のシーン
/// </summary>
public static class HomeScene {
	/// <summary>
	/// Builds the title screen: ad objects at the scene root, then buttons on the UI root handed to
	/// ActPackage and Home by field name. Only the package banner and the package frame start
	/// active; the title, dialog and escape banner start hidden.
	/// </summary>
	public static void Create() {
		GameObject root = Scenes.UIRoot();
		// AdManager and AdInterstitial have no parent, so they sit outside the UI root.
		Build.Add<AdManager>(Build.Obj("AdManager", null, 0f, 0f));
		Build.Add<AdInterstitial>(Build.Obj("AdInterstitial", null, 0f, 0f));
		// The empty params list means the banner registers no methods in Scenes.Buttons.
		GameObject banner = Scenes.Button("PackageBanner", root.transform, 0f, -3f, true, "");
		GameObject frame = Scenes.Button("PackageFrame", root.transform, 0f, 0f, true, "パッケージ", "OnActPackageClose");
		var package = Build.Add<ActPackage>(Build.Obj("ActPackage", root.transform, 0f, 0f));
		Build.Set(package, "frame", frame);
		Build.Set(package, "sprite", Build.Add<UI2DSprite>(banner));
		var home = Build.Add<Home>(Build.Obj("Home", root.transform, 0f, 0f));
		Build.Set(home, "actpackage", package);
		Build.Set(home, "escape", Build.Add<AdEscapeBaner>(Scenes.Button("EscapeBanner", root.transform, 0f, -4.5f, true, "", "OnOtherEscape")));
		Build.Set(home, "title", Scenes.Button("Title", root.transform, 0f, 2f, false, "夜行列車", "OnGameStart"));
		Build.Set(home, "dialog", Scenes.Button("Dialog", root.transform, 0f, 0f, false, "はじめてですか？", "OnDialogYes", "OnDialogNo"));
	}
}
