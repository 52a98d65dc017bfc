/*
 * Builds the ending scene on the shared UI root: an Ending component, then a bad group and a clear
 * group filled as Ending.Bad and Ending.Clear and stored into Ending's fields by name. Each fading
 * widget starts transparent with a TweenAlpha from 0 and a TweenObject handle. When their tweens
 * end, the bad filter calls ending.BadFilterTweenFinish and the clear filter calls
 * ending.ClearCongTweenFinish.
 */
using System.Collections.Generic;
using UnityEngine;
using TweenExtension;

/// <summary>
/// エンディングのシーン：バッド(文字、フィルター、リトライ)とクリア(背景3枚、黒、fin)、ツールバーとテキストウィンドウ
/// </summary>
public static class EndingScene {
	public static void Create() {
		GameObject root = Scenes.UIRoot();
		Ending ending = Build.Add<Ending>(Build.Obj("Ending", root.transform, 0f, 0f));
		// The Animator goes on the same object as Ending.
		Build.Set(ending, "anima", Build.Add<Animator>(ending.gameObject));
		Build.Set(ending, "toolbar", UIScene.ToolBar(root.transform));
		Build.Set(ending, "textwindow", UIScene.TextWindow(root.transform));

		var bad = new Ending.Bad();
		bad.body = Build.Obj("Bad", root.transform, 0f, 0f);
		bad.filter = Fade(Build.Add<UI2DSprite>(Build.Obj("BadFilter", bad.body.transform, 0f, 0f)), 2f, ending.BadFilterTweenFinish);
		bad.gui = Build.Obj("BadGui", bad.body.transform, 0f, 0f);
		// The bad text and the retry label sit under BadGui, which starts inactive, so they stay
		// hidden until something activates it.
		bad.gui.SetActive(false);
		bad.label = Build.Add<UILabel>(Build.Obj("BadText", bad.gui.transform, 0f, 1f));
		UILabel retry = Build.Add<UILabel>(Build.Obj("Retry", bad.gui.transform, 0f, -3f));
		retry.text = "リトライ";
		// The retry fade lasts 1 second and has no finish callback.
		bad.labelalpha = Fade(retry, 1f, null);
		Build.Set(ending, "bad", bad);

		var clear = new Ending.Clear();
		clear.body = Build.Obj("Clear", root.transform, 0f, 0f);
		clear.bgs = new List<GameObject>();
		// Makes ClearBg1 to ClearBg3 in order, each inactive with a UI2DSprite, so bgs[0] is
		// ClearBg1.
		for(int i = 1; i <= 3; i++) {
			GameObject bg = Build.Obj("ClearBg" + i, clear.body.transform, 0f, 0f);
			Build.Add<UI2DSprite>(bg);
			bg.SetActive(false);
			clear.bgs.Add(bg);
		}
		clear.black = Build.Add<UI2DSprite>(Build.Obj("Black", clear.body.transform, 0f, 0f));
		// Black starts fully transparent and gets no tween here.
		clear.black.alpha = 0f;
		clear.filter = Fade(Build.Add<UI2DSprite>(Build.Obj("ClearFilter", clear.body.transform, 0f, 0f)), 2f, ending.ClearCongTweenFinish);
		clear.fin = Build.Add<Animation>(Build.Obj("Fin", clear.body.transform, 0f, 0f));
		clear.fin.length = 2f;
		Build.Set(ending, "clear", clear);
	}
	/// <summary>透明から出てくるトゥイーン(終わりにonfinished)</summary>
	static TweenObject Fade(UIWidget widget, float duration, System.Action onfinished) {
		// Alpha 0 keeps the widget invisible before its tween runs; the tween's to value is left
		// at its default.
		widget.alpha = 0f;
		TweenAlpha tween = Build.Add<TweenAlpha>(widget.gameObject);
		tween.from = 0f;
		tween.duration = duration;
		if(onfinished != null) {
			tween.SetOnFinished(onfinished);
		}
		// The returned TweenObject sits on the same object as the TweenAlpha.
		return Build.Add<TweenObject>(widget.gameObject);
	}
}
