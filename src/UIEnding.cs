/*
 * Pages through the ending text, then shows a night background and a question dialog. Pages
 * advance through tween callbacks: a page fading in shows the next button, OnNext reverses it and
 * increments pagecount, and that reverse finish hides it and fades in the following page. After
 * the last page, bg fades in a second later, and BgTweenFinish opens the question tween three
 * seconds after that. Dialog colliders are disabled on each choice and re-enabled one frame later,
 * and OnTitle moves to Home.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIEnding : MonoBehaviour {

	[SerializeField
	] private GameObject body = null;

	[SerializeField
	] private GameObject nextbutton = null;

	/// <summary>
	/// ページ再生
	/// </summary>
	[SerializeField
	] private List<TweenAlpha> pages = null;

	/// <summary>
	/// 夜の背景
	/// </summary>
	[SerializeField
	] private TweenAlpha bg = null;

	/// <summary>
	/// アップダウンダイアログ
	/// </summary>
	[SerializeField
	] private TweenScale question = null;
	/// <summary>
	/// アップダウンダイアログ一覧
	/// </summary>
	[SerializeField
	] private List<GameObject> questions = null;

	/// <summary>
	/// ボタン
	/// </summary>
	[SerializeField
	] private List<Collider2D> buttons = null;

	/// <summary>
	/// ２つ目の結果
	/// </summary>
	[SerializeField
	] private TweenAlpha result = null;

	//ページ進ませる
	private int pagecount = 0;
	//次のページが進む？
	private bool isforward = false;

	/// <summary>
	/// ダイアログ閉じるフラグ
	/// </summary>
	private bool isclose = false;

	public bool IsActive
	{
		get{ return body.activeSelf; }
		set{ body.SetActive (value); }
	}

	public void EventStart ()
	{
		// Buttons start disabled and become usable only after the question tween's first finish.
		buttons.ForEach (button =>
		{
			button.enabled = false;
		});

		question.SetOnFinished (QuestionTweenFinish);

		//一括セット
		for(int i = 0; i < pages.Count; i++) {
			pages [i].SetOnFinished (PageTweenFinish);
		}

		//最初のページを発動
		isforward = true;
		pages [pagecount].PlayForward ();
	}

	/// <summary>
	/// テキスト送り終わった時
	/// </summary>
	public void PageTweenFinish()
	{

		//ページが最後まで進んだ？
		if(pagecount > pages.Count - 1) {

			//フェードループを挟む
			CoroutineCommon.Wait (1f, () =>
			{
				// Reached when the last page's reverse ends: with 3 pages OnNext leaves pagecount
				// at 3, and 3 > 2 selects this branch.
				bg.PlayForward ();
			});

		}else{

			//進むか、戻るか
			if (!isforward) {

				//１つ前のページをdisableにする
				MyExtention.SetActive (pages [pagecount - 1], false);

				//次のページを進ませるフラグをオン
				isforward = true;

				//２枚目の再生
				pages [pagecount].PlayForward ();

			} else {
				// A forward finish means the page is fully shown, so the next button appears and
				// waits for OnNext.
				nextbutton.SetActive (true);

			}
		}
	}

	public void OnNext()
	{
		//次へボタンを消して、ページを前へ戻す
		nextbutton.SetActive (false);
		isforward = false;
		// pagecount is incremented after PlayReverse, so the reverse finish sees the index of the
		// page to show next.
		pages [pagecount].PlayReverse ();
		pagecount++;
	}

	/// <summary>
	/// 夜の背景のテキスト送りを終えたら呼ばれるメソッド
	/// </summary>
	public void BgTweenFinish()
	{
		//ダイアログを出す
		CoroutineCommon.Wait (3f, () =>
		{
			question.PlayForward ();
		});
	}

	/// <summary>
	/// ダイアログのテキスト送りを終えたら呼ばれるメソッド
	/// </summary>
	private void QuestionTweenFinish()
	{
		//閉じ終わった
		if(isclose) {
			// The second finish, after QuestionClose plays the tween again, hides the dialog and
			// fades in the result.
			MyExtention.SetActive (question, false);
			result.PlayForward ();
			return;
		}

		//閉じる処理を事前に登録する
		isclose = true;

		//ボタン操作を少し後に
		StartCoroutine (IButtonCollActive ());
	}

	/// <summary>
	/// ボタンのアクティブ切り替え
	/// </summary>
	private IEnumerator IButtonCollActive()
	{
		// Waiting one frame keeps the colliders off for the rest of the frame in which they were
		// disabled.
		yield return null;

		buttons.ForEach (button =>
		{
			button.enabled = true;
		});
	}

	//3択：はい　どちらでもない　いいえ
	public void OnReview()
	{
		buttons.ForEach (button =>
		{
			button.enabled = false;
		});

		Application.OpenURL (PlayerPrefs.GetString("reviewurl"));
		// Opens the URL stored in PlayerPrefs, then shows the same closing panel as OnMail.
		Question2No ();
	}

	//3択：はい　どちらでもない　いいえ
	public void OnMail()
	{
		Question2No ();
	}

	/// <summary>
	/// １番目のダイアログ
	/// はい
	/// </summary>
	public void OnQuestion1Yes()
	{
		buttons.ForEach (button =>
		{
			button.enabled = false;
		});

		// questions needs at least four entries: index 0 is swapped for 1 here and for 2 in
		// OnQuestion1No, and Question2No hides both and shows 3.
		questions [0].SetActive (false);
		questions [1].SetActive (true);

		StartCoroutine (IButtonCollActive ());
	}

	/// <summary>
	/// １番目のダイアログ
	/// いいえ
	/// </summary>
	public void OnQuestion1No()
	{
		buttons.ForEach (button =>
		{
			button.enabled = false;
		});

		questions [0].SetActive (false);
		questions [2].SetActive (true);

		StartCoroutine (IButtonCollActive ());
	}

	/// <summary>
	/// ２番目のダイアログのレビュー処理
	/// 終了
	/// </summary>
	public void Question2No()
	{
		buttons.ForEach (button =>
		{
			button.enabled = false;
		});

		questions [1].SetActive (false);
		questions [2].SetActive (false);
		questions [3].SetActive (true);

		StartCoroutine (IButtonCollActive ());
	}

	public void QuestionClose()
	{
		AudioController.Play ("UI_Btn");
		question.PlayForward ();
	}

	//３番目のダイアログのタイトル
	public void OnTitle()
	{
		buttons.ForEach(button =>
		{
			button.enabled = false;
		});

		CameraFade.IsFadeLock = true;
		// The fade lock is set before the 1 second transition to Home, whose Start clears it.
		CameraFade.Trans (1f, "Home", 0.1f);
	}
}
