/*
 * Starts the Home and Opening scenes with prefs set by commands, then checks which panels exist,
 * the package web view's URL and margins, sounds, prefs, fades and the scene reached.
 * AdManager.IsAd and InstallCheckPlugin.GetPackages are static and shared by every test, so the
 * test that changes them restores them in a finally block.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class HomeTests {
	static T Find<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}
	/// <summary>
	/// Tests presence only, so unlike a count it cannot tell one play from two.
	/// </summary>
	static bool Played(string id) {
		return AudioController.Instance.GetPlayed.Any(audio => audio.id == id);
	}

	[Fact]
	public void TitleShowsAfterTheFadeWhenThePackageDoesNot() {
		// With actadRate at 1 the package view stays closed, so the title and escape banner show
		// after the 1 s wait.
		Play.Start("Home", "prefs actadRate 1", "wait 1");
		Assert.NotNull(GameObject.Find("Title"));
		Assert.True(Find<AdEscapeBaner>("EscapeBanner").IsShow);
		Assert.Null(GameObject.Find("PackageFrame"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PackageViewLoadsTheAccessUrlInsideTheBannerMargins() {
		Play.Start("Home", "prefs クッキー abc", "wait 1");
		var web = Find<WebViewObject>("ActPackage");
		Assert.True(web.IsVisible);
		Assert.NotNull(GameObject.Find("PackageFrame"));
		Assert.Null(GameObject.Find("Title"));
		// The value abc from the クッキー pref is sent as unique_id.
		Assert.Equal("https://games.example/api/escape/actpackage.php?fid=10196&os=android&version=100&unique_id=abc", web.GetURL);
		// The 2 x 0.8 banner at (0, -3) seen by a camera 10 units high on a 640 x 1136 screen.
		Assert.Equal(new int[] { 206, 864, 207, 181 }, web.GetMargins);
		Play.Do("press Home OnActPackageClose");
		Assert.False(web.IsVisible);
		Assert.NotNull(GameObject.Find("Title"));
		Play.Do("press ActPackage Display");
		Assert.True(web.IsVisible);
	}

	[Fact]
	public void PackageIsNotShownWithAdsOffOrThePackageInstalled() {
		try {
			AdManager.IsAd = false;
			Play.Start("Home", "wait 1");
			Assert.NotNull(GameObject.Find("Title"));
			AdManager.IsAd = true;
			// An installed package named by actadPackage also keeps the title on screen and stops
			// Display from showing the view.
			InstallCheckPlugin.GetPackages.Add("jp.example.train");
			Play.Start("Home", "prefs actadPackage jp.example.train", "wait 1");
			Assert.NotNull(GameObject.Find("Title"));
			Play.Do("press ActPackage Display");
			Assert.False(Find<WebViewObject>("ActPackage").IsVisible);
		} finally {
			AdManager.IsAd = true;
			InstallCheckPlugin.GetPackages.Clear();
		}
	}

	[Fact]
	public void FirstStartOpensTheDialogOnceAndYesGoesToStage01() {
		Play.Start("Home", "prefs actadRate 1", "wait 1", "press Home OnGameStart");
		Assert.NotNull(GameObject.Find("Dialog"));
		// The gameplay pref is set as soon as the dialog opens, before any answer.
		Assert.Equal(1, PlayerPrefs.GetInt("gameplay"));
		Play.Do("press Home OnDialogYes", "wait 0.5");
		Assert.True(Played("start"));
		Assert.False(Find<AdEscapeBaner>("EscapeBanner").IsShow);
		Assert.False(CameraFade.IsActive);
		Play.Do("wait 0.7");
		// The fade starts between 0.5 s and 1.2 s after Yes and is locked, and Stage01 is active
		// by 2.2 s.
		Assert.True(CameraFade.IsFadeLock && CameraFade.IsActive);
		Play.Do("wait 1");
		Assert.Equal("Stage01", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void NoSwitchesTheCharacterBeforeStage01() {
		Play.Start("Home", "prefs actadRate 1", "wait 1", "press Home OnGameStart", "press Home OnDialogNo", "wait 2");
		Assert.Equal(1, UI.CharaSwitch.GetIndex);
		Assert.Equal("Stage01", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void LaterStartAndStageSelectGoToSelectOnce() {
		Play.Start("Home", "prefs gameplay 1", "prefs actadRate 1", "wait 1", "press Home OnGameStart", "press Home OnStageSelect");
		Assert.True(Played("start"));
		// No item_up plays: with gameplay set, the start press heads straight for Select and the
		// Stage Select press after it adds no sound.
		Assert.False(Played("item_up"));
		Play.Do("wait 2");
		Assert.Equal("Select", SceneManager.GetActiveScene().name);
		Play.Start("Home", "wait 1", "press Home OnStageSelect", "wait 2");
		Assert.Equal("Select", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ContinueAndYesGoToStage01AndYesDeletesItsSave() {
		Play.Start("Home", "wait 1", "press Home OnContinue", "press Home OnContinue");
		Assert.Single(AudioController.Instance.GetPlayed, audio => audio.id == "item_up");
		Play.Do("wait 2");
		Assert.Equal("Stage01", SceneManager.GetActiveScene().name);
		// With a Stage01 save present, Yes deletes the key and still loads Stage01.
		Play.Start("Home", "prefs Stage01 3", "wait 1", "press Home OnYes", "wait 2");
		Assert.False(PlayerPrefs.HasKey("Stage01"));
		Assert.Equal("Stage01", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void LinksOpenTheirUrlsAndBlockTheStart() {
		// The three link presses open their URLs in this order, and the start press after them
		// does not leave Home within 2 s.
		Play.Start("Home", "prefs actadRate 1", "wait 1", "press Home OnOtherEscape", "press Home OpenPolicy", "press Home OnMail", "press Home OnGameStart", "wait 2");
		Assert.Equal(new string[] { "https://games.example/escape/other", "https://games.example/api/template/escape/privacypolicy.html",
			"mailto:support@games.example?subject=android%201.0.0%20%E5%A4%9C%E8%A1%8C%E5%88%97%E8%BB%8A%EF%BC%9A%E4%B8%8D%E5%85%B7%E5%90%88%E5%A0%B1%E5%91%8A" },
			Application.OpenedURLs);
		Assert.Equal("Home", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void FadeLockHoldsTheScreenDarkUntilReleased() {
		Play.Start("Home", "wait 1");
		CameraFade.IsFadeLock = true;
		CameraFade.Trans(0.5f, "Select");
		Play.Do("wait 2");
		Assert.True(CameraFade.IsActive);
		// While locked, a 0.5 s fade is still fully dark after 2 s. Once unlocked, it clears
		// within 1 s.
		Assert.Equal(1f, CameraFade.GetAlpha);
		CameraFade.IsFadeLock = false;
		Play.Do("wait 1");
		Assert.False(CameraFade.IsActive);
		Assert.Equal(0f, CameraFade.GetAlpha);
	}

	[Fact]
	public void OpeningPlaysEveryPageThenMarksItSeenAndStartsStage01() {
		Play.Start("Opening", "wait 1.2");
		Assert.Null(GameObject.Find("SkipButton"));
		for(int i = 0; i < 3; i++) {
			Assert.NotNull(GameObject.Find("NextButton"));
			Play.Do("press UIOpening OnNext", "wait 2.2");
		}
		Assert.Equal(1, PlayerPrefs.GetInt("オープニング見た"));
		Assert.Equal("Stage01", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void LaterOpeningShowsSkipAfterTwoSeconds() {
		Play.Start("Opening", "prefs オープニング見た 1", "wait 1.8");
		Assert.Null(GameObject.Find("SkipButton"));
		// The skip button is absent at 1.8 s and can be pressed by 2.2 s. Resetting the pref first
		// shows that skipping does not set it again.
		Play.Do("wait 0.4", "prefs オープニング見た 0", "press UIOpening OnSkip", "wait 2");
		Assert.Equal(0, PlayerPrefs.GetInt("オープニング見た"));
		Assert.Equal("Stage01", SceneManager.GetActiveScene().name);
	}
}
