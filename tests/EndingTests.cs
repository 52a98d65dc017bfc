/*
 * Drives the Ending and UIEnding scenes with Play commands and timed waits, then checks the typed
 * text, how often sounds played, fades, dialogs, opened URLs and the scene reached. The ed_type
 * pref picks the bad or clear ending, and ToQuestion is the lead-in shared by the two UIEnding
 * dialog tests.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EndingTests {
	/// <summary>
	/// The full bad-end text. Its last entry ends without blank lines, so a finished or skipped run
	/// must equal it exactly.
	/// </summary>
	const string badtext = "列車は止まらなかった。\n\n夜の闇の中を、どこまでも走り続けた。\n\nもう一度、やり直そう。";

	static T Find<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}
	/// <summary>
	/// Counts rather than testing presence, so a double press that plays the sound twice fails the
	/// Equal(1, ...) checks.
	/// </summary>
	static int Played(string id) {
		return AudioController.Instance.GetPlayed.Count(audio => audio.id == id);
	}
	/// <summary>
	/// Checks the active scene and also that Engine logged no errors along the way.
	/// </summary>
	static void Scene(string name) {
		Assert.Equal(name, SceneManager.GetActiveScene().name);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BadEndTypesEachEntryThenShowsRetryAndRetryGoesOnceToStage07() {
		// 3 s fade, 1 s, 2 s filter, 1 s: typing starts at about 7 s.
		Play.Start("Ending", "prefs ed_type 0", "wait 7.5");
		string text = Find<UILabel>("BadText").text;
		// Half a second into typing, only part of the first entry is out: 1 to 10 characters, and
		// a prefix of the full text.
		Assert.True(text.Length > 0 && text.Length < 11 && badtext.StartsWith(text));
		Play.Do("wait 2");
		Assert.Equal("列車は止まらなかった。\n\n", Find<UILabel>("BadText").text);
		Play.Do("wait 8.5");
		Assert.Equal(badtext, Find<UILabel>("BadText").text);
		Assert.Equal(0f, Find<UILabel>("Retry").alpha);
		// Retry is pressed twice once the label shows. A single item_up shows that the second
		// press is ignored.
		Play.Do("wait 6", "press Ending OnRetry", "press Ending OnRetry");
		Assert.Equal(1f, Find<UILabel>("Retry").alpha);
		Assert.Equal(1, Played("item_up"));
		Play.Do("wait 1");
		Scene("Stage07");
	}

	[Fact]
	public void BadEndSkipPutsTheWholeTextWithoutTrailingBlankLinesAndHomeGoesOnce() {
		Play.Start("Ending", "prefs ed_type 0", "wait 7.5", "press Ending BadEndSkip", "wait 0.1");
		Assert.Equal(badtext, Find<UILabel>("BadText").text);
		// Home then Retry: only the first press acts, since one item_up plays and Home is the
		// scene reached.
		Play.Do("press Ending OnHome", "press Ending OnRetry");
		Assert.Equal(1, Played("item_up"));
		Play.Do("wait 1");
		Scene("Home");
	}

	[Fact]
	public void ClearEndFadesInItselfRunsED1ToED7ThenFinAndReviewGoesHome() {
		Play.Start("Ending", "prefs ed_type 1", "prefs reviewurl https://review.example", "wait 0.7");
		Assert.Equal(0, Played("st_7_brake_stop"));
		Assert.True(CameraFade.GetAlpha > 0f);
		// Seconds to wait before checking each page from ED1 to ED7, on top of the 0.7 s already
		// waited.
		float[] waits = { 1.8f, 6.5f, 3.5f, 3.5f, 4.5f, 2.5f, 3f };
		for(int i = 0; i < 7; i++) {
			Play.Do("wait " + waits[i]);
			Assert.Equal(LoadXmlUtility.GetTextDataAsset.GetTextData("ED", "ED" + (i + 1)).dataobjs[0].text, Find<UILabel>("Serif0").text);
			// Page index 0 shows ClearBg1, 1 to 5 show ClearBg2 and 6 shows ClearBg3. Single
			// throws if more than one ClearBg sprite exists.
			Assert.Equal(i == 0 ? "ClearBg1" : (i < 6 ? "ClearBg2" : "ClearBg3"), Object.FindObjectsOfType<UI2DSprite>().Single(bg => bg.name.StartsWith("ClearBg")).name);
			// Black is opaque on ED5 and ED6 only.
			Assert.Equal(i == 4 || i == 5 ? 1f : 0f, Find<UI2DSprite>("Black").alpha);
			AudioObject music = AudioController.Instance.GetMusic;
			// No music through ED5, and end_01 on ED6 and ED7.
			Assert.Equal(i < 5 ? null : "end_01", music == null ? null : music.id);
			Play.Do("press TextWindow OnPress");
		}
		Assert.Equal(1, Played("st_7_brake_stop"));
		Play.Do("wait 2.2");
		Assert.Equal("end_02", AudioController.Instance.GetMusic.id);
		Assert.InRange(Find<UI2DSprite>("ClearFilter").alpha, 0.01f, 0.99f);
		Assert.False(Find<Animation>("Fin").isPlaying);
		Play.Do("wait 2");
		Assert.True(Find<Animation>("Fin").isPlaying);
		Play.Do("press Ending OnReview");
		// Review stores the pref, opens the address from the reviewurl pref and reaches Home with
		// no wait.
		Assert.Equal(1, PlayerPrefs.GetInt("レビュー"));
		Assert.Equal(new string[] { "https://review.example" }, Application.OpenedURLs);
		Scene("Home");
	}

	[Fact]
	public void ClearEndEnteredThroughALockedFadeReleasesItAndWaitsForThatFade() {
		Play.Start("Stage07", "prefs ed_type 1", "wait 0.1");
		CameraFade.IsFadeLock = true;
		CameraFade.Trans(1.5f, "Ending");
		// Dark at 1.5 s, then the same fade back over 1.5 s; a fade of its own would end 1 s after the load.
		Play.Do("wait 2.8");
		Scene("Ending");
		Assert.False(CameraFade.IsFadeLock);
		Assert.Equal(0, Played("st_7_brake_stop"));
		// The brake sound waits for the inherited fade: it has not played at 2.8 s, and it has
		// played once at 3.4 s, when the screen is clear.
		Play.Do("wait 0.6");
		Assert.Equal(1, Played("st_7_brake_stop"));
		Assert.Equal(0f, CameraFade.GetAlpha);
	}

	/// <summary>ページを3枚送り、夜の背景の後に最初のダイアログが開くまで</summary>
	static void ToQuestion() {
		// Waits of 1.2 s before the first Next and 2.2 s per page change, then 4.2 s to the night
		// background. The dialog pops in and takes taps between 7.0 s and 7.6 s after the third
		// Next.
		Play.Start("UIEnding", "prefs reviewurl https://review.example", "wait 1.2", "press UIEnding OnNext", "wait 2.2");
		Assert.Null(GameObject.Find("Page1"));
		Assert.Equal(1f, Find<UILabel>("Page2").alpha);
		Play.Do("press UIEnding OnNext", "wait 2.2", "press UIEnding OnNext", "wait 4.2");
		Assert.Equal(1f, Find<UILabel>("NightBg").alpha);
		Play.Do("wait 2.8");
		Assert.Equal(Vector3.zero, GameObject.Find("Question").transform.localScale);
		Assert.False(Find<Collider2D>("Question1Yes").enabled);
		Play.Do("wait 0.6");
		Assert.Equal(Vector3.one, GameObject.Find("Question").transform.localScale);
		Assert.True(Find<Collider2D>("Question1Yes").enabled);
	}

	[Fact]
	public void UIEndingYesThenReviewOpensTheUrlAndCloseShowsTheResultThenTitleGoesHome() {
		ToQuestion();
		Play.Do("press UIEnding OnQuestion1Yes");
		Assert.Null(GameObject.Find("Question1"));
		Play.Do("press UIEnding OnReview");
		Assert.Null(GameObject.Find("Question2"));
		Assert.NotNull(GameObject.Find("Question4"));
		Assert.Equal(new string[] { "https://review.example" }, Application.OpenedURLs);
		Play.Do("press UIEnding QuestionClose", "wait 1.1");
		Assert.Equal(1, Played("UI_Btn"));
		Assert.Null(GameObject.Find("Question"));
		Assert.Equal(1f, Find<UILabel>("Result").alpha);
		Play.Do("press UIEnding OnTitle", "wait 1.5");
		Scene("Home");
	}

	[Fact]
	public void UIEndingNoThenMailShowsTheLastDialogWithoutTheUrl() {
		ToQuestion();
		Play.Do("press UIEnding OnQuestion1No");
		Assert.NotNull(GameObject.Find("Question3"));
		Play.Do("press UIEnding OnMail");
		Assert.Null(GameObject.Find("Question3"));
		Assert.NotNull(GameObject.Find("Question4"));
		// The mail path opens no address through Application.OpenURL and leaves the scene
		// unchanged.
		Assert.Empty(Application.OpenedURLs);
		Scene("UIEnding");
	}
}
