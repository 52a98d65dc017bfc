/*
 * Builds the opening: three page labels under Body, each invisible with a TweenAlpha from 0, and a
 * UIOpening given Body, next and skip buttons and the page tweens in page order. StartTrigger is
 * handed opening.EventStart as its onstart callback.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// オープニングのシーン
/// </summary>
public static class OpeningScene {
	public static void Create() {
		GameObject root = Scenes.UIRoot();

		GameObject body = Build.Obj("Body", root.transform, 0f, 0f);
		var pages = new List<TweenAlpha>();
		for(int i = 1; i <= 3; i++) {
			GameObject page = Build.Obj("Page" + i, body.transform, 0f, 0f);
			UILabel label = Build.Add<UILabel>(page);
			// Page i shows its number, e.g. Page2 gets "（2ページ目）".
			label.text = "（" + i + "ページ目）";
			label.alpha = 0f;
			TweenAlpha tween = Build.Add<TweenAlpha>(page);
			tween.from = 0f;
			pages.Add(tween);
		}
		GameObject go = Build.Obj("UIOpening", root.transform, 0f, 0f);
		Build.Add<Opening>(go);
		var opening = Build.Add<UIOpening>(go);
		Build.Set(opening, "body", body);
		Build.Set(opening, "nextbutton", Scenes.Button("NextButton", root.transform, 2f, -4f, false, "次へ", "OnNext"));
		Build.Set(opening, "skipbutton", Scenes.Button("SkipButton", root.transform, -2f, -4f, false, "スキップ", "OnSkip"));
		Build.Set(opening, "pages", pages);
		Build.Add<StartTrigger>(go).onstart = opening.EventStart;
	}
}
