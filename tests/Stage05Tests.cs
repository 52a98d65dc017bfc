/*
 * Plays stage 5 through Script command lines, checking items, Session flags, toolbar arrows and
 * scene objects after each step. Medal is a shared prefix that opens the safe with the starting
 * key, takes the handle, sets it into the window hole and taps the hole again. It ends with the
 * medal dropped and a line on screen, and two tests continue from there.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Stage05: 窓の穴とメダル、金庫とハンドル、最後尾の扉と矢印、時計と鎖の箱
/// </summary>
public class Stage05Tests {
	/// <summary>金庫のハンドルを食堂の窓の穴にはめ、もう一度穴をタップしてメダルを得る</summary>
	const string Medal = "press ToolBar OnRightArrow|wait 1|tap Safe|tap SafeDoor|next|tap SafeInside|next|tap Handle|press ToolBar OnUpClose|press ToolBar OnBgUpClose|tap Handle0|tap Handle0|wait 3.5";
	static BaseGameManager M { get { return BaseGameManager.Instance; } }

	[Fact]
	public void WindowHoleDropsTheMedalOnceOnlyWithTheHandleSetIn() {
		// Without the handle set in, tapping the hole leaves the medal in place and adds nothing.
		Script.Stage("Stage05", "press ToolBar OnRightArrow|wait 1|tap Handle0|wait 3.5");
		Assert.NotNull(GameObject.Find("Medal"));
		Assert.Equal(new[] { "鍵" }, M.GetItem.GetItems);
		Script.Do("press ToolBar OnLeftArrow|wait 1|" + Medal);
		Assert.Contains("窓から冷たい風が入ってきた。", Look.Screen());
		// Another tap on the hole after the medal has fallen plays no animation, so the medal
		// drops only once. The medal has also been taken into the items.
		Script.Do("press TextWindow OnPress|wait 0.2|press ToolBar OnUpClose|tap Handle0");
		Assert.False(M.GetComponent<Animation>().isPlaying);
		Assert.Equal(new[] { "鍵", "メダル" }, M.GetItem.GetItems);
		Assert.Null(GameObject.Find("Medal"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void KeyOpensTheSafeOnceAndTheHandleFillsTheWindowHole() {
		Script.Stage("Stage05", "press ToolBar OnRightArrow|wait 1|tap Safe|tap SafeDoor|next");
		Assert.Null(GameObject.Find("SafeDoor"));
		// Opening the safe keeps the key: slot 0 still reports isframe, and the key's Session flag
		// stays set.
		Assert.True(M.GetItem.GetSlots[0].isframe && Session.GetBool("鍵"));
		Script.Do("tap SafeInside|wait 1.5");
		Assert.Contains("金庫の中に何か入っている。", Look.Screen());
		Script.Do("press TextWindow OnPress|wait 0.2|tap SafeInside|wait 1.5");
		// A second look inside the emptied safe gives the empty line.
		Assert.Contains("金庫の中はもう空だ。", Look.Screen());
		// 扉は背景を出し直すと閉じるが、鍵の演出はもう無い
		Script.Do("press TextWindow OnPress|tap Handle|press ToolBar OnUpClose|tap SafeDoor|wait 1");
		Assert.Null(GameObject.Find("SafeDoor"));
		Assert.DoesNotContain("鍵が開いた。", Look.Screen());
		Script.Do("press ToolBar OnBgUpClose|tap Handle0");
		// Setting the handle shows the Handle1 sprite and uses up the handle, leaving only the
		// key.
		Assert.True(GameObject.Find("Handle1").GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(new[] { "鍵" }, M.GetItem.GetItems);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RearDoorOpensOnceAndTheStage5ArrowsTakeTurns() {
		Script.Stage("Stage05", "press ToolBar OnLeftArrow|wait 1|tap RearDoor|next|wait 1");
		// bar is read once and checked across later moves, so the same bottom bar carries both
		// stage 5 arrows throughout.
		UI.UIBottombar bar = M.GetToolBar.Bottombar;
		Assert.Equal("集合座席 B", M.GetBgObj.GetBgTag);
		Assert.True(Session.GetBool("st5_endvehicle_release") && M.GetItem.GetSlots[0].isframe);
		// In 集合座席 B only the right stage 5 arrow is active.
		Assert.True(bar.st5_right.IsActive && !bar.st5_left.IsActive);
		Script.Do("tap Box|wait 1");
		Assert.NotNull(GameObject.Find("Chain"));
		Script.Do("press ToolBar OnSt5RightArrow|wait 1|press ItemManager OnItem 0");
		Assert.Equal("左側廊下", M.GetBgObj.GetBgTag);
		// After crossing to the corridor the left arrow stays off until the rear door is tapped
		// there.
		Assert.False(bar.st5_left.IsActive);
		Script.Do("press ToolBar OnUpClose|tap RearDoor|wait 1");
		Assert.Equal("左側廊下", M.GetBgObj.GetBgTag);
		// Tapping the rear door from the corridor does not move the view, but it turns the left
		// arrow on and the right one off.
		Assert.True(bar.st5_left.IsActive && !bar.st5_right.IsActive);
		Script.Do("press ToolBar OnSt5LeftArrow|wait 1");
		Assert.Equal("集合座席 B", M.GetBgObj.GetBgTag);
		Assert.True(bar.st5_right.IsActive && !bar.st5_left.IsActive);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CleanMedalOpensTheClockAndTheJigsawEmptiesTheBoxToTheMoonEmblem() {
		Script.Stage("Stage05", Medal + "|press TextWindow OnPress|wait 0.2|press ToolBar OnUpClose|press ToolBar OnLeftArrow|wait 1|tap Clock");
		// Before the medal is cleaned, the clock opens no close-up, leaving StageTag null or
		// empty.
		Assert.True(string.IsNullOrEmpty(M.StageTag));
		Script.Do("tap Napkin|tap ナプキンの絵|wait 1.5");
		Assert.Contains("メダルの汚れが落ちた。", Look.Screen());
		Assert.Equal(new[] { "鍵", "綺麗なメダル" }, M.GetItem.GetItems);
		Script.Do("press TextWindow OnPress|press ToolBar OnUpClose|tap Clock|tap JigSaw|press ToolBar OnUpClose|press ToolBar OnBgUpClose|press ToolBar OnLeftArrow|wait 1|tap RearDoor|next|wait 1|tap Box|wait 1");
		Assert.Contains("鎖を切った。", Look.Screen());
		// Cutting the chain uses up the jigsaw.
		Assert.DoesNotContain("糸鋸", M.GetItem.GetItems);
		// Five box taps, with waits between them, move the three baggage pieces to y = 2 and the
		// box to x = 2.2 before the emblem is tapped.
		Script.Do("press TextWindow OnPress|tap Box|tap Box|wait 1.1|tap Box|wait 1.1|tap Box|wait 1.1|tap Box|wait 1.1");
		for(int i = 0; i < 3; i++) {
			Assert.Equal(2f, GameObject.Find("Baggage" + i).transform.position.y);
		}
		Assert.Equal(2.2f, GameObject.Find("Box").transform.position.x);
		Script.Do("tap Emblem|wait 0.2");
		Assert.Equal("月のエンブレム", M.StageTag);
		Script.Do("wait 0.5|next|wait 3");
		Assert.True(M.IsCleared);
		Assert.NotNull(GameObject.Find("StageClearBody"));
		Assert.Empty(Engine.Errors);
	}
}
