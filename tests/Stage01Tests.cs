/*
 * Plays Stage01 with Play commands from the opening lines to the clear screen, checking manager
 * state, shown text, sounds, banners, interstitial counts and that Engine logged no errors.
 * opening, screw and door are reusable command runs that Start joins in order into one Play.Start
 * call. Some tests swap in handlers with Build.Set, add objects with StageRig.Obj or set Session
 * flags directly to jump ahead.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Stage01 の仕事をプレイヤーから(開始からクリア画面まで)
/// </summary>
public class Stage01Tests {
	/// <summary>序章から イベント開始 まで送る</summary>
	internal static readonly string[] opening = Enumerable.Range(0, 7).SelectMany(i => new[] { "wait 4", "press TextWindow OnPress" }).Concat(new[] { "wait 1" }).ToArray();
	/// <summary>コインでネジを外す</summary>
	internal static readonly string[] screw = { "tap Coin", "press ToolBar OnUpClose", "tap Chair", "tap Screw", "wait 1", "tap Screw", "wait 1" };
	/// <summary>レンチで窓を割り、割れた窓のつっかえ棒を外し、ドアを開けてクリアの一言を閉じる</summary>
	internal static readonly string[] door = { "tap Wrench", "press ToolBar OnUpClose", "press ToolBar OnBgUpClose", "tap Window", "wait 2",
		"press TextWindow OnPress", "tap Window", "tap Stoper", "wait 3", "press TextWindow OnPress", "wait 0.5", "tap RoomDoor", "wait 3",
		"press TextWindow OnPress", "wait 0.5" };

	/// <summary>
	/// Read on each use, so after a new Play.Start it gives whatever BaseGameManager.Instance then
	/// holds.
	/// </summary>
	internal static BaseGameManager M { get { return BaseGameManager.Instance; } }
	internal static string Shown { get { return Look.Screen(); } }
	internal static void Start(params string[][] parts) {
		Play.Start("Stage01", parts.SelectMany(part => part).ToArray());
	}
	/// <summary>
	/// Sound ids in the order the AudioController recorded them.
	/// </summary>
	static List<string> Played() {
		return AudioController.Instance.GetPlayed.Select(audio => audio.id).ToList();
	}

	[Fact]
	public void StartPlaysTheOpeningAndOnlyThenGivesInputBack() {
		Play.Start("Stage01");
		CameraFade.IsFadeLock = true;
		// A locked fade is set up before the stage starts. The stage must release the lock, and
		// input comes back at M.IsInit, between 0.5 s and 2 s.
		CameraFade.Trans(0.5f, string.Empty);
		Play.Do("wait 0.5");
		Assert.False(CameraFade.IsFadeLock);
		Assert.True(CameraFade.IsActive);
		Assert.False(M.IsInit);
		Play.Do("wait 1.5");
		Assert.True(M.IsInit);
		Assert.Contains("夜行列車に揺られて", Shown);
		Assert.True(M.GetBgObj.IsColl);
		Assert.Equal(new[] { "上段バナー", "下段バナー" }, AdManager.Instance.GetBanners);
		Play.Do(opening);
		// Exactly these two sounds, in this order, over the whole opening.
		Assert.Equal(new[] { "op_run", "alarm" }, Played());
		Assert.Equal("op", GameObject.Find("Train").GetComponent<Animator>().CurrentState);
		Assert.NotNull(GameObject.Find("Coin"));
		Assert.True(Object.FindObjectOfType<TrainVibration>().IsPlay);
		Assert.False(M.GetBgObj.IsColl);
		Assert.Contains("BgTag: 客室の客室", Shown);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TouchesReachHandlersWithDragsAndTapEffect() {
		Start(opening);
		var calls = new List<string>();
		var window = GameObject.Find("Window").GetComponent<EscapeSystem.BgObjEvent>();
		foreach(string name in new[] { "ondown", "onmove", "onmoved", "onstay" }) {
			// Build.Set replaces the window's four handlers by field name so that each call is
			// logged.
			Build.Set(window, name, (System.Action)(() => calls.Add(name)));
		}
		Play.Do("down Window", "wait 0.1", "move 0 2.8", "move 0 0", "up");
		// The 0.1 s hold gives three onstay calls, matching the stub's 1/30 s frame step.
		Assert.Equal(new[] { "ondown", "onstay", "onstay", "onstay", "onmove", "onmoved" }, calls);
		Transform pool = ObjectPool.Instance.transform;
		Transform effect = pool.GetChild(pool.childCount - 1);
		Assert.True(effect.gameObject.activeSelf);
		// The tap effect is the newest pool child, centred at x 320, half the 640-pixel screen
		// width.
		Assert.Equal(320f, effect.position.x);
		Assert.InRange(effect.position.y, 900f, 915f);
		// Adds a CoinFace object to the コイン up-screen; tapping it runs the given action.
		StageRig.Obj("コイン", "CoinFace", 0f, 0f, 1f, 1f, () => calls.Add("up screen"));
		Play.Do("tap Coin", "tap CoinFace");
		Assert.Equal("up screen", calls.Last());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ArrowsMoveWithAFadeAndTheStageMovesWork() {
		Start(opening, new[] { "tap ToCorridor", "wait 1" });
		var moved = new List<string>();
		M.OnFadeMove += moved.Add;
		Play.Do("press ToolBar OnRightArrow");
		Assert.True(CameraFade.IsActive);
		Play.Do("wait 0.5");
		Assert.Equal("食堂", M.GetBgObj.GetBgTag);
		// OnFadeMove reports the destination once per move.
		Assert.Equal(new[] { "列車の食堂" }, moved);
		Play.Do("tap ToRoom", "wait 0.5", "tap ToCorridor", "wait 0.5");
		Assert.Equal("食堂", M.GetBgObj.GetBgTag);
		Play.Do("tap EndVehicle", "wait 2");
		Assert.Contains("鍵がかかっている", Shown);
		Play.Do("press TextWindow OnPress", "press ToolBar OnLeftArrow", "wait 0.5", "tap OtherRoom");
		// The flag is set directly, and with it set, tapping the warehouse door removes that door.
		Session.SetBool("warehouse_release", true);
		Play.Do("tap WarehouseDoor");
		Assert.Null(GameObject.Find("WarehouseDoor"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CloseUpsShowWithFrameAndBannerAndAnItemOverThem() {
		Start(opening, new[] { "tap Coin", "press ToolBar OnUpClose", "tap ToCorridor", "wait 0.5", "tap Painting" });
		Assert.Equal("廊下の絵画", M.StageTag);
		Assert.True(M.GetBgObj.GetUpFrame.IsActive);
		Assert.True(M.GetToolBar.Bottombar.BgUpClose.IsActive);
		Assert.False(M.GetToolBar.Bottombar.Left.IsActive);
		Assert.Equal(new[] { "上段バナー", "下段バナーアップ" }, AdManager.Instance.GetBanners);
		// Opening an item over a close-up hides its frame and zoom target, and closing the item
		// view brings both back.
		Play.Do("press ItemManager OnItem 0");
		Assert.False(M.GetBgObj.GetUpFrame.IsActive);
		Assert.Null(GameObject.Find("PaintingZoom"));
		Play.Do("press ToolBar OnUpClose");
		Assert.True(M.GetBgObj.GetUpFrame.IsActive);
		Assert.NotNull(GameObject.Find("PaintingZoom"));
		Assert.Equal("廊下の絵画", M.StageTag);
		// Closes every open close-up at once, restoring the left arrow and the normal banners.
		Play.Do("press Manager AllBgUpClose");
		Assert.False(M.IsBgUp);
		Assert.True(M.GetToolBar.Bottombar.Left.IsActive);
		Assert.Equal(new[] { "上段バナー", "下段バナー" }, AdManager.Instance.GetBanners);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AnItemIsPickedViewedFromTheBarAndClosed() {
		Start(opening, new[] { "tap Coin" });
		Assert.True(Session.GetBool("コイン"));
		Assert.Equal(new[] { "コイン" }, M.GetItem.GetItems);
		Assert.Equal("コイン", M.GetUpScreen.GetUpObjTag);
		Assert.True(M.GetCameraCon.GetUpCamera.IsActive);
		Play.Do("press ToolBar OnUpClose");
		Assert.False(M.GetCameraCon.GetUpCamera.IsActive);
		Play.Do("press ItemManager OnItem 0");
		Assert.Equal("コイン", M.GetUpScreen.GetUpObjTag);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void APlaceLineClosesOnPressAndFollowsTheCharacter() {
		Start(opening, new[] { "tap ToCorridor", "wait 0.5", "tap RoomPlate", "wait 2" });
		Assert.Contains("Serif0: ドアが開きそうだ。", Shown);
		// Switching character moves the open line from Serif0 to Serif1.
		Play.Do("press CharaSwitch OnClick");
		Assert.Contains("Serif1: ドアが開きそうだ。", Shown);
		Play.Do("press TextWindow OnPress");
		Assert.False(M.GetTextWindow.IsActive);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PausePausesTheSoundsAndResumeShowsOneInterstitial() {
		Start(opening, new[] { "pause", "pause" });
		Assert.True(M.IsPause);
		Assert.Equal(AudioObject.State.Paused, AudioController.Instance.GetPlayed[0].state);
		Play.Do("resume", "resume", "quit");
		Assert.Equal(AudioObject.State.Playing, AudioController.Instance.GetPlayed[0].state);
		// Two pauses and two resumes still give only one interstitial.
		Assert.Equal(1, AdInterstitial.Instance.GetShowCount);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Stage01IsPlayedToItsClearScreen() {
		Start(opening, new[] { "tap Chair", "tap Screw", "wait 1", "press ToolBar OnBgUpClose" });
		Assert.False(Session.GetBool("wrench_release"));
		Play.Do(screw);
		Assert.Contains("ネジが外れた。", Shown);
		Assert.False(Session.GetBool("コイン"));
		Assert.Empty(M.GetItem.GetItems);
		// The screw uses up the coin: its flag, its bar entry and its up-screen object are all
		// gone.
		Assert.Throws<KeyNotFoundException>(() => M.GetUpScreen.GetUpObj("コイン"));
		// door.Take(3) picks up the wrench and closes both close-up views before the room door is
		// tried.
		Play.Do(door.Take(3).Concat(new[] { "tap RoomDoor", "wait 2" }).ToArray());
		Assert.Contains("ドアが開きそうだ。", Shown);
		Assert.Null(GameObject.Find("Stoper"));
		// door.Skip(3).Take(2) taps the window and waits 2 s, which breaks the glass and uses up
		// the wrench.
		Play.Do(new[] { "press TextWindow OnPress" }.Concat(door.Skip(3).Take(2)).ToArray());
		Assert.Contains("ガラスが割れた。", Shown);
		Assert.Contains("st_1_glassbreak", Played());
		Assert.False(Session.GetBool("レンチ"));
		Play.Do("press TextWindow OnPress", "tap Window");
		Assert.Equal("客室の窓", M.StageTag);
		// door.Skip(7) runs from tapping Stoper to the end, opening the door and clearing the
		// stage, after which no banners show.
		Play.Do(door.Skip(7).ToArray());
		Assert.True(M.IsCleared);
		Assert.Empty(AdManager.Instance.GetBanners);
		Play.Do("wait 2", "pause", "resume");
		Assert.Contains("STAGE CLEAR", Shown);
		Assert.False(Object.FindObjectOfType<TrainVibration>().IsPlay);
		Assert.Equal(new[] { "レクタングル" }, AdManager.Instance.GetBanners);
		// Unlike the pause test, a pause and resume after the clear shows no interstitial.
		Assert.Equal(0, AdInterstitial.Instance.GetShowCount);
		Assert.Empty(Engine.Errors);
	}
}
