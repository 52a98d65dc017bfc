/*
 * Plays stage 4 through the pipe-separated command lines of Script.Stage and Script.Do, and reads
 * visible text through Look.Screen. Gather and Strike are shared command prefixes that tests
 * extend with further steps. Gather collects the flashlight, the match rod under the chair and the
 * match box, ending with the box close-up shown. Strike puts the rod in the box and drags it
 * through the striking area twice. Each check therefore starts from the state these prefixes
 * leave.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Stage04: 懐中電灯、マッチ、メモ、カバンのロック、車掌
/// </summary>
public class Stage04Tests {
	/// <summary>懐中電灯で照らした椅子の下のマッチ棒、食堂のマッチ箱を取る(マッチ箱の上画面が出ている)</summary>
	const string Gather = "tap Light|press ToolBar OnUpClose|tap ToRoom|wait 1|tap Chair|tap Dark0|tap MatchRod|press ToolBar OnUpClose|press ToolBar OnBgUpClose|tap ToCorridor|wait 1|press ToolBar OnRightArrow|wait 1|tap MatchBox";
	/// <summary>棒を箱に入れ、擦る所に2回入れて出す</summary>
	const string Strike = "tap 本体|down マッチ棒|move 101.5 0|move 99 0|move 101.5 0|move 99 0";
	static BaseGameManager M { get { return BaseGameManager.Instance; } }

	/// <summary>
	/// Unlike Stage02Tests.Taps, this returns one pipe-joined string to splice into a Script
	/// command line; a count of zero gives an empty string.
	/// </summary>
	static string Taps(string name, int count) {
		return string.Join("|", Enumerable.Repeat("tap " + name, count));
	}

	[Fact]
	public void LightPointsNeedTheFlashlightAndHideAgain() {
		Script.Stage("Stage04", "tap ToRoom|wait 1|tap Chair|tap Dark0|wait 1");
		// Without the flashlight the dark spot only shows a line, and neither the light point nor
		// the rod appears.
		Assert.Contains("暗くてよく見えない。", Look.Screen());
		Assert.Null(GameObject.Find("LightPoint0"));
		Assert.Null(GameObject.Find("MatchRod"));
		Script.Do("press ToolBar OnBgUpClose|tap ToCorridor|wait 1|tap Light|press ToolBar OnUpClose|tap ToRoom|wait 1|tap Chair|tap Dark0|wait 1");
		Assert.NotNull(GameObject.Find("MatchRod"));
		Script.Do("press ToolBar OnBgUpClose|tap Chair");
		// Leaving the dark spot hides the light point again.
		Assert.Null(GameObject.Find("LightPoint0"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WarehouseIsOpenWithoutADoorFromStage04() {
		// Passes when moving to the warehouse from this stage logs no engine error.
		Script.Stage("Stage04", "press Manager OnMoveWarehouse");
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RodShownWithTheBoxHeldGoesIntoTheBox() {
		// OnItem 1 shows the held match box, and tapping the rod item puts the rod into it. The
		// rod leaves the item list, the box body stops taking taps, and the in-box rod object
		// appears.
		Script.Stage("Stage04", Gather + "|press ToolBar OnUpClose|press ItemManager OnItem 1|tap 棒");
		Assert.Equal("マッチ箱", M.GetUpScreen.GetUpObjTag);
		Assert.False(M.GetUpScreen.GetUpObj("マッチ箱").GetObjComponent<Collider2D>("本体").enabled);
		Assert.NotNull(GameObject.Find("マッチ棒"));
		Assert.Equal(new[] { "懐中電灯", "マッチ箱" }, M.GetItem.GetItems);
	}

	[Fact]
	public void ThirdEntryIntoTheStrikeAreaLightsTheClampedRod() {
		// After the two passes in Strike, the move to x = 97.5 is held at 98 and does not light
		// the rod. The move to 102.5 is held at 102 and, as the third entry, lights it.
		Script.Stage("Stage04", Gather + "|" + Strike + "|move 97.5 0.5");
		Assert.Null(GameObject.Find("マッチ棒(火)"));
		Assert.Equal(new Vector3(98f, 0f, 0f), GameObject.Find("マッチ棒").transform.position);
		Script.Do("move 102.5 0");
		Assert.Equal(102f, GameObject.Find("マッチ棒(火)").transform.position.x);
		Assert.Contains(AudioController.Instance.GetPlayed, audio => audio.id == "st_4_matchfire");
		// Lifting the finger and waiting replaces the box with the lit match, both as an item and
		// as the close-up.
		Script.Do("up|wait 1.2");
		Assert.Equal("マッチ棒(火)", M.GetUpScreen.GetUpObjTag);
		Assert.Equal(new[] { "懐中電灯", "マッチ棒(火)" }, M.GetItem.GetItems);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LitMatchBurnsTheMemo() {
		// Here the move to 101.5 is the third entry, so the match is already lit when the memo is
		// shown.
		Script.Stage("Stage04", Gather + "|" + Strike + "|move 101.5 0|up|wait 1.2|press ToolBar OnUpClose|press ToolBar OnLeftArrow|wait 1|tap ToRoom|wait 1|tap Memo|press ToolBar OnUpClose|press ItemManager OnItem 1|tap 火|wait 1");
		Assert.Contains("火があれば何か浮かびそうだ。", Look.Screen());
		Script.Do("press TextWindow OnPress|wait 0.6");
		// Burning uses up the lit match and leaves the memo close-up.
		Assert.Equal("メモ", M.GetUpScreen.GetUpObjTag);
		Assert.Equal(new[] { "懐中電灯", "メモ" }, M.GetItem.GetItems);
		Script.Do("wait 2.6");
		// After 2.6 more seconds the 焙り overlay is fully opaque and the memo's slot shows a new
		// texture.
		Assert.Equal(1f, GameObject.Find("焙り").GetComponent<SpriteRenderer>().color.a);
		Assert.Equal("item_4_paper_02", M.GetItem.GetSlots[1].tex);
		Assert.Contains("あぶると文字が浮かんできた。", Look.Screen());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ConductorWithoutTheKeyIsOnlyTroubled() {
		Script.Stage("Stage04", "tap Conductor|wait 1.5");
		Assert.Contains("手錠の鍵がなくて困っているようだ。", Look.Screen());
		Assert.False(M.IsCleared);
	}

	[Fact]
	public void FireOpensTheCaseLockAndTheKeyFreesTheConductor() {
		// F, I, E, R: 正しい文字でも順が違えば開かない
		Script.Stage("Stage04", "tap Seat|tap Case|" + Taps("Key0", 5) + "|" + Taps("Key1", 8) + "|" + Taps("Key2", 4) + "|" + Taps("Key3", 17));
		Assert.DoesNotContain(AudioController.Instance.GetPlayed, audio => audio.id == "lock_open");
		// Thirteen more taps on Key2 and Key3 reach the opening code. next dismisses the line so
		// the view returns to the seat.
		Script.Do(Taps("Key2", 13) + "|" + Taps("Key3", 13) + "|wait 0.5|next");
		Assert.Contains(AudioController.Instance.GetPlayed, audio => audio.id == "lock_open");
		Assert.Equal("集合座席Aの座席", M.StageTag);
		Script.Do("tap Case|tap CaseOpen|press ToolBar OnUpClose|wait 1");
		Assert.Contains("手錠の鍵を見つけた。", Look.Screen());
		// With the handcuff key found, tapping the conductor leads to the clear.
		Script.Do("press TextWindow OnPress|tap Conductor|wait 1.6|next|wait 2");
		Assert.True(M.IsCleared);
		Assert.NotNull(GameObject.Find("StageClearBody"));
		Assert.Empty(Engine.Errors);
	}
}
