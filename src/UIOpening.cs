/*
 * Pages through the opening with the same tween-callback scheme as UIEnding: a forward finish
 * shows the next button, OnNext reverses the page and advances pagecount, and the reverse finish
 * hides it and plays the next page. Once the last page has reversed, the opening-seen PlayerPrefs
 * flag is set and Stage01 loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIOpening : MonoBehaviour {
	
	[SerializeField
	] private GameObject body = null;

	[SerializeField
	] private GameObject nextbutton = null;
	[SerializeField
	] private GameObject skipbutton = null;

	//ページ再生
	[SerializeField
	] private List<TweenAlpha> pages = null;

	//ページ進ませる
	private int pagecount = 0;
	//次のページが進む？
	private bool isforward = false;

	public bool IsActive
	{
		get{ return body.activeSelf; }
		set{ body.SetActive (value); }
	}

	public void EventStart ()
	{
		// If the flag is already 1, a skip button appears after 2 seconds; OnSkip hides both
		// buttons and loads Stage01 at once.
		if (PlayerPrefs.GetInt ("オープニング見た", 0) == 1) {
			StartCoroutine (ISkipButton ());
		}

		//一括セット
		for(int i = 0; i < pages.Count; i++) {
			pages [i].SetOnFinished (PageTweenFinish);
		}

		//最初のページを発動
		isforward = true;
		pages [pagecount].PlayForward ();
	}

	/// <summary>
	/// 二週目以降の場合、スキップボタンを出してあげる
	/// </summary>
	private IEnumerator ISkipButton()
	{
		yield return new WaitForSeconds (2f);
		skipbutton.SetActive (true);
	}

	/// <summary>
	/// テキスト送り終わった時
	/// </summary>
	public void PageTweenFinish()
	{
		//ページが最後まで進んだ？
		if(pagecount > pages.Count - 1) {

			//オープニングを既読にして、ゲーム開始
			PlayerPrefs.SetInt ("オープニング見た", 1);
			StartCoroutine(IGameMove());

		}else{

			//進むか、戻るか
			if (!isforward) {

				//１つ前のページをdisableにする
				MyExtention.SetActive (pages [pagecount - 1], false);

				//次のページを進ませるフラグをオン
				isforward = true;

				//次のページの再生
				pages [pagecount].PlayForward ();

			} else {
				nextbutton.SetActive (true);

			}
		}
	}

	/// <summary>
	/// ボタン処理
	/// 次のページへ進む
	/// </summary>
	public void OnNext()
	{
		//次へボタンを消して、ページを前へ戻す
		nextbutton.SetActive (false);
		isforward = false;
		pages [pagecount].PlayReverse ();
		pagecount++;
	}

	/// <summary>
	/// ボタン処理
	/// スキップして、ゲーム開始
	/// </summary>
	public void OnSkip()
	{
		nextbutton.SetActive (false);
		skipbutton.SetActive (false);
		StartCoroutine (IGameMove ());
	}

	/// <summary>
	/// ステージ1へ遷移
	/// </summary>
	private IEnumerator IGameMove()
	{
		// The fade lock is set before the 1 second transition, so Stage01 starts with it locked.
		CameraFade.IsFadeLock = true;
		yield return CameraFade.Trans (1f, "Stage01", 0.1f);
	}
}
