/*
 * Runs the home screen: Start loads XML data, initialises the ad singletons when present and the
 * escape banner, asks actpackage whether to display, clears the fade lock and waits for the
 * incoming fade before ActpackageShow. Either the package view opens, with the title appearing
 * only if it fails to load or is closed, or the title appears directly. Button handlers share
 * istap so that only one scene change starts, and isotherescape blocks the start handlers once the
 * external link has been opened. Every scene change goes through IOnButton.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Home : MonoBehaviour {

	/// <summary>
	/// パッケージ
	/// </summary>
	[SerializeField
	] private ActPackage actpackage = null;

	/// <summary>
	/// 脱出バナー
	/// </summary>
	[SerializeField
	] private AdEscapeBaner escape = null;

	/// <summary>
	/// タイトル
	/// </summary>
	[SerializeField
	] private GameObject title = null;

	/// <summary>
	/// 初回起動？
	/// </summary>
	[SerializeField
	] private GameObject dialog = null;

	/// <summary>
	/// タップ出来る？
	/// </summary>
	private bool istap = false;

	/// <summary>
	/// パッケージに移動して良い？
	/// </summary>
	private bool ispackage = false;

	/// <summary>
	/// 脱出バナー外部リンク
	/// </summary>
	private bool isotherescape = false;

	// Use this for initialization
	IEnumerator Start () {

		yield return CoroutineCommon.Start(LoadXmlUtility.ILoad());

		//Instanceがあるのチェック
		if(Singleton<AdInterstitial>.Instance != null) {
			Singleton<AdInterstitial>.Instance.Init ();
		}

		//Instanceがあるのチェック
		if(Singleton<AdManager>.Instance != null) {
			Singleton<AdManager>.Instance.Init ();
		}

		escape.Init ();

		ispackage = actpackage.EnableDisplay ();

		// Clears the lock set by the previous scene's transition; the package and title are not
		// shown until CameraFade.IsActive is false.
		CameraFade.IsFadeLock = false;

		//フェードが終わるまで待つ
		yield return new WaitWhile (() =>
		{
			
			return CameraFade.IsActive;
		});

		ActpackageShow ();
	}

	public void ActpackageShow()
	{
		if (ispackage) {
			// On a successful load nothing happens here and the title appears only through
			// OnActPackageClose; on failure the banners and the title are shown.
			actpackage.OnUniWebComplete = (success) =>
			{
				if(!success) {
				
					AdShow ();
					TitleShow ();
				}
			};

			actpackage.LoadUniWebView ();


		}else {
		
			// Without the package no banners are requested, only the escape banner and title.
			TitleShow ();
		}
	}

	private void AdShow()
	{
		//バナー広告表示
		//Instanceがあるのチェック
		if(Singleton<AdManager>.Instance != null) {
			Singleton<AdManager>.Instance.BannerShow ("上段バナー");
			Singleton<AdManager>.Instance.BannerShow ("下段バナー");
		}
	}

	private void TitleShow()
	{
		escape.Show ();
		title.SetActive (true);
	}

	public void OnActPackageClose()
	{
		AudioController.Play ("item_up");
		actpackage.Close ();
		TitleShow ();
	}

	/// <summary>
	/// ゲームを始める事が出来る
	/// Buttonから呼ぶ
	/// </summary>
	public void OnGameStart()
	{
		// The first accepted tap sets istap, so later taps on any guarded handler return early
		// until the scene changes.
		if (CameraFade.IsActive || istap || isotherescape) {
			return;
		}

		istap = true;

		//ダイアログを表示する？
		if(PlayerPrefs.GetInt("gameplay") == 0) {

			PlayerPrefs.SetInt ("gameplay", 1);

			//ダイアログを表示
			dialog.SetActive(true);

		}else{

			//ステージセレクトへ
			StartCoroutine (IOnButton("Select", true));

		}
	}

	/// <summary>
	/// The dialog handlers have no guard; both go to Stage01, and OnDialogNo first calls
	/// UI.CharaSwitch.Change.
	/// </summary>
	public void OnDialogYes()
	{
		StartCoroutine (IOnButton ("Stage01", true));
	}

	public void OnDialogNo()
	{
		UI.CharaSwitch.Change ();
		StartCoroutine (IOnButton ("Stage01", true));
	}

	/// <summary>
	/// ステージ選択
	/// Buttonから呼ぶ
	/// </summary>
	public void OnStageSelect()
	{
		if (CameraFade.IsActive || istap || isotherescape) {
			return;
		}

		istap = true;
		StartCoroutine (IOnButton("Select", false));
	}

	public void OnOtherEscape()
	{
		// The flag is never cleared, so after the link opens, start, select, continue and yes are
		// ignored for the rest of this scene.
		isotherescape = true;

		string actionname = string.Empty;

		actionname = "https://games.example/escape/other";

		Application.OpenURL(actionname);
	}

	/// <summary>
	/// シーン移動
	/// </summary>
	/// <param name="scenename">移動先のシーン名</param>
	private IEnumerator IOnButton(string scenename, bool isstart = false)
	{
		//広告の非表示
		if (Singleton<AdManager>.Instance != null) {

			// With an AdManager present, AdManager.IsAd decides whether only the escape banner is
			// hidden or BannerHide is called with an empty name.
			if (AdManager.IsAd) {
				escape.Hide ();
			} else {
				Singleton<AdManager>.Instance.BannerHide (string.Empty);
			}
		}

		//Bgm停止
		if (SingletonMonoBehaviour<AudioController>.Instance != null) {
			AudioController.StopMusic (0.1f);
		}

		// Plays start when isstart is true and item_up otherwise; the wait uses its clip length,
		// or 0.2 seconds if Play returns null.
		AudioObject audio = AudioController.Play(isstart ? "start" : "item_up");
		yield return new WaitForSeconds(audio == null ? 0.2f : audio.clipLength);

		CameraFade.IsFadeLock = true;
		yield return CameraFade.Trans (0.5f, scenename);
	}

	/// <summary>
	/// 不具合報告
	/// </summary>
	public void OnMail()
	{
		//フェード状態、またはタップ演出中はタップ出来ない
		if (CameraFade.IsActive || istap) {
			return;
		}

		AudioController.Play ("item_up");

		string to = "support@games.example";
		string subject = PublicMethod.StringBuild (new object[] {
			"android", " ",
			"1.0.0", " ",
			"夜行列車", "：不具合報告"
		});

		// The subject is passed through MyEscapeURL before it is appended after ?subject= in the
		// mailto URI.
		subject = PublicMethod.StringBuild (new object[] {
			PublicMethod.MyEscapeURL(subject)
		});

		string uri = PublicMethod.StringBuild (new object[] {
			"mailto:", to,
			"?subject=", subject
		});

		Application.OpenURL (uri);
	}

	/// <summary>
	/// Buttonから呼ぶ
	/// はじめから
	/// </summary>
	public void OnContinue()
	{
		//フェード状態、またはタップ演出、脱出バナーからのジャンプ中はタップ出来ない
		if (CameraFade.IsActive || istap || isotherescape) {
			return;
		}

		istap = true;
		StartCoroutine (IOnButton ("Stage01"));
	}

	/// <summary>
	/// Dialogボタンから呼ぶ
	/// はい
	/// </summary>
	public void OnYes()
	{
		//フェード状態、またはタップ演出、脱出バナーからのジャンプ中はタップ出来ない
		if (CameraFade.IsActive || istap || isotherescape) {
			return;
		}

		istap = true;
		// Save data is reset through InitData with Stage01 before moving to Stage01.
		EscapeSystem.SaveDataUtility.InitData (new string[] {
			"Stage01"
		});

		StartCoroutine (IOnButton("Stage01", true));
	}

	/// <summary>
	/// Dialogボタンから呼ぶ
	/// いいえ
	/// </summary>
	public void OnNo()
	{
		//フェード状態、またはタップ演出中はタップ出来ない
		if (CameraFade.IsActive || istap || isotherescape) {
			// Beyond the guard the method does nothing.
			return;
		}
	}

	public void OpenPolicy()
	{
		Application.OpenURL ("https://games.example/api/template/escape/privacypolicy.html");
	}
}
