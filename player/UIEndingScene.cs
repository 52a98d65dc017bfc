/*
 * Builds the ending scene under the UI root: three fading page labels, a night background fade
 * that calls BgTweenFinish when it ends, a question dialog that scales in with one page per
 * dialogs entry, a result label and a next button. Every piece is then handed to UIEnding, and
 * StartTrigger runs EventStart once the scene starts.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UIEnding のシーン：ページ、夜の背景、ダイアログ(質問4つとボタン)、結果
/// </summary>
public static class UIEndingScene {
	/// <summary>ダイアログごとのボタン(名前:文字:呼ぶメソッド)</summary>
	static string[][] dialogs = {
		new string[] { "楽しめましたか？", "Question1Yes:はい:OnQuestion1Yes", "Question1No:いいえ:OnQuestion1No" },
		new string[] { "レビューを書いてください", "Review:レビュー:OnReview", "Review2No:いいえ:Question2No" },
		new string[] { "ご意見をお聞かせください", "Mail:メール:OnMail", "Mail2No:いいえ:Question2No" },
		new string[] { "ありがとうございました", "Close:閉じる:QuestionClose" } };

	public static void Create() {
		GameObject root = Scenes.UIRoot();
		UIEnding ending = Build.Add<UIEnding>(Build.Obj("UIEnding", root.transform, 0f, 0f));
		GameObject body = Build.Obj("Body", root.transform, 0f, 0f);
		var pages = new List<TweenAlpha>();
		for(int i = 1; i <= 3; i++) {
			pages.Add(Fade(Label("Page" + i, body, 0f, "（" + i + "ページ目）"), 1f));
		}
		TweenAlpha bg = Fade(Label("NightBg", body, 0f, "（夜の背景）"), 2f);
		bg.SetOnFinished(ending.BgTweenFinish);
		GameObject dialog = Build.Obj("Question", root.transform, 0f, 0f);
		TweenScale question = Build.Add<TweenScale>(dialog);
		question.from = Vector3.zero;
		question.duration = 0.3f;
		// The dialog starts collapsed, matching the tween's zero from-scale.
		dialog.transform.localScale = Vector3.zero;
		var questions = new List<GameObject>();
		var buttons = new List<Collider2D>();
		foreach(string[] texts in dialogs) {
			// Pages are named Question1 to Question4 from the count before each page is added.
			GameObject page = Label("Question" + (questions.Count + 1), dialog, 1f, texts[0]).gameObject;
			// Only the first question page starts visible.
			page.SetActive(questions.Count == 0);
			for(int i = 1; i < texts.Length; i++) {
				string[] button = texts[i].Split(':');
				// Button x is i*2-3: two buttons sit at -1 and 1, and a lone button at -1.
				buttons.Add(Scenes.Button(button[0], page.transform, i * 2f - 3f, -1f, true, button[1], button[2]).GetComponent<Collider2D>());
			}
			questions.Add(page);
		}
		GameObject result = Label("Result", root, 0f, "（結果）").gameObject;
		Build.Set(ending, "body", body);
		Build.Set(ending, "nextbutton", Scenes.Button("NextButton", root.transform, 2f, -4f, false, "次へ", "OnNext"));
		Build.Set(ending, "pages", pages);
		Build.Set(ending, "bg", bg);
		Build.Set(ending, "question", question);
		Build.Set(ending, "questions", questions);
		Build.Set(ending, "buttons", buttons);
		Build.Set(ending, "result", Fade(result.GetComponent<UILabel>(), 1f));
		// The trigger is added after every field is set, so EventStart sees a complete UIEnding.
		Build.Add<StartTrigger>(root).onstart = ending.EventStart;
	}
	static UILabel Label(string name, GameObject parent, float y, string text) {
		UILabel label = Build.Add<UILabel>(Build.Obj(name, parent.transform, 0f, y));
		label.text = text;
		return label;
	}
	/// <summary>透明から出てくるトゥイーン</summary>
	static TweenAlpha Fade(UILabel label, float duration) {
		// Each label is made transparent at once, so it shows nothing until its tween plays.
		label.alpha = 0f;
		TweenAlpha tween = Build.Add<TweenAlpha>(label.gameObject);
		tween.from = 0f;
		tween.duration = duration;
		return tween;
	}
}
