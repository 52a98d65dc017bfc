/*
 * Drives stage 3 with the helpers from Stage02Tests, starting every test through
 * Stage02Tests.Begin so the opening line is already closed. Some tests set Session flags, such as
 * warehouse_release or an item name, directly so a step can be checked without playing the steps
 * that normally set it. Each test then checks colliders, items, the up-screen tag, dialogue and
 * sounds after its commands.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// ステージ3をプレイヤーで遊ぶ
/// </summary>
public class Stage03Tests {
	/// <summary>
	/// Reads whether the named object still takes taps. GameObject.Find returns null for a missing
	/// or inactive object, so the call then throws instead of returning false.
	/// </summary>
	static bool Coll(string name) {
		return GameObject.Find(name).GetComponent<Collider2D>().enabled;
	}

	[Fact]
	public void NapkinIsTakenAndSpreadSilently() {
		var m = Stage02Tests.Begin("Stage03", "tap Napkin", "tap NapkinUp");
		// The napkin stays in the scene but stops taking taps once picked up. Opening its close-up
		// spreads it, so the held item is the spread napkin.
		Assert.False(Coll("Napkin"));
		Assert.Equal(new[] { "ナプキン広げる" }, m.GetItem.GetItems);
		Assert.Equal("ナプキン広げる", m.GetUpScreen.GetUpObjTag);
		// The pickup sound played exactly once across taking and spreading, so spreading adds no
		// second item_up.
		Assert.Single(AudioController.Instance.GetPlayed, audio => audio.id == "item_up");
	}

	[Fact]
	public void SpreadNapkinFollowsTheFingerInTheWindowOnceThePotIsMoved() {
		var m = Stage02Tests.Begin("Stage03", "down Window", "up", "tap Napkin", "tap NapkinUp", "press ToolBar OnUpClose", "down Window");
		// Before the pot is moved, pressing the window with the spread napkin held shows no line
		// and no napkin.
		Assert.Null(GameObject.Find("Serif0"));
		Assert.Null(GameObject.Find("BgNapkin"));
		Play.Do("up", "tap Pot");
		// Moving the pot sets the background's IsColl, and the next press on the window clears it
		// again.
		Assert.True(m.GetBgObj.IsColl);
		Assert.False(Coll("Pot"));
		Play.Do("wait 1", "down Window", "move 1.9 2.1");
		Assert.False(m.GetBgObj.IsColl);
		Vector3 napkin = GameObject.Find("BgNapkin").transform.position;
		// The napkin does not sit under the finger: a move to (1.9, 2.1) places it at (1.2, 2.2).
		Assert.Equal(1.2f, napkin.x, 3);
		Assert.Equal(2.2f, napkin.y, 3);
		Play.Do("move -2 -2");
		// Dragging to (-2, -2) removes the napkin, and a later press on the window does not bring
		// it back.
		Assert.Null(GameObject.Find("BgNapkin"));
		Play.Do("up", "down Window", "up");
		Assert.Null(GameObject.Find("BgNapkin"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SunOpensTheWarehouseLock() {
		var m = Stage02Tests.Begin("Stage03", "press ToolBar OnRightArrow", "wait 1", "tap OtherCabin", "tap WarehouseDoor", "wait 1.5");
		Assert.True(Stage02Tests.Says("共通", "鍵がかかっている"));
		// Key0, Key1 and Key2 are tapped 18, 20 and 13 times. The wait lets the unlock sound and
		// line run.
		Play.Do(new[] { "press TextWindow OnPress", "tap InputPanel" }.Concat(Stage02Tests.Taps("Key0", 18)).Concat(Stage02Tests.Taps("Key1", 20))
			.Concat(Stage02Tests.Taps("Key2", 13)).Concat(new[] { "wait 2" }).ToArray());
		Assert.True(Stage02Tests.Played("lock_open"));
		// Opening stores warehouse_release in Session, the same flag the broom test sets directly.
		Assert.True(Session.GetBool("warehouse_release"));
		Assert.True(Stage02Tests.Says("共通", "入力_正解_1") || Stage02Tests.Says("共通", "入力_正解_2"));
		Play.Do("press TextWindow OnPress", "wait 1");
		Assert.Equal("他の客室", m.StageTag);
		// After the correct-answer line the view returns to the cabin and the input panel stops
		// taking taps. The door then disappears on the first tap.
		Assert.False(Coll("InputPanel"));
		Play.Do("tap WarehouseDoor");
		Assert.Null(GameObject.Find("WarehouseDoor"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SameLettersInAnotherOrderStayShut() {
		var m = Stage02Tests.Begin("Stage03", "press ToolBar OnRightArrow", "wait 1", "tap OtherCabin", "tap InputPanel");
		// These are the same tap counts as the opening test with Key0 and Key2 swapped, so a match
		// needs each key's own count and not just the same letters.
		Play.Do(Stage02Tests.Taps("Key0", 13).Concat(Stage02Tests.Taps("Key1", 20)).Concat(Stage02Tests.Taps("Key2", 18)).Concat(new[] { "wait 1" }).ToArray());
		Assert.False(Stage02Tests.Played("lock_open"));
		Assert.Equal("他の客室の入力装置拡大", m.StageTag);
		// The close-up stays open and the keys still take taps.
		Assert.True(Coll("Key0"));
	}

	[Fact]
	public void BroomCloseUpSpeaksOnlyTheFirstTime() {
		var m = Stage02Tests.Begin("Stage03", "press ToolBar OnRightArrow", "wait 1", "tap OtherCabin");
		// Setting the flag here skips the lock, so the door opens on tap.
		Session.SetBool("warehouse_release", true);
		Play.Do("tap WarehouseDoor", "tap Bloom", "press ToolBar OnUpClose", "wait 1.5");
		Assert.True(Stage02Tests.Says("共通", "アイテム入手時_1") || Stage02Tests.Says("共通", "アイテム入手時_2"));
		Assert.False(m.IsBgUp);
		Play.Do("press TextWindow OnPress", "press ItemManager OnItem 0", "press ToolBar OnUpClose", "wait 1.5");
		Assert.Equal(new[] { "箒" }, m.GetItem.GetItems);
		// Reopening the broom from the item bar shows no line, so the acquisition line appears
		// only on the first close-up.
		Assert.Null(GameObject.Find("Serif0"));
	}

	[Fact]
	public void BroomKnocksTheKeyOffTheLightBulb() {
		var m = Stage02Tests.Begin("Stage03", "tap LightBulb", "wait 1.5");
		Assert.True(Stage02Tests.Says("stage_03", "電球"));
		// Holding the broom is read from a Session flag named after the item, and using it clears
		// that flag.
		Session.SetBool("箒", true);
		Play.Do("press TextWindow OnPress", "tap LightBulb", "wait 1.5");
		Assert.True(Stage02Tests.Says("共通", "これで"));
		Play.Do("press TextWindow OnPress", "wait 2");
		Assert.False(Session.GetBool("箒"));
		Assert.Null(GameObject.Find("Key"));
		Assert.Equal(new[] { "鍵" }, m.GetItem.GetItems);
		Assert.True(Stage02Tests.Says("stage_03", "箒で鍵取る"));
	}

	[Fact]
	public void KeyOpensTheDoorAndClears() {
		var m = Stage02Tests.Begin("Stage03", "tap Door", "wait 1");
		// Without the key flag the door stays locked and plays no unlock sound.
		Assert.False(Stage02Tests.Played("lock_open"));
		Session.SetBool("鍵", true);
		Play.Do("tap Door", "wait 2");
		Assert.True(Stage02Tests.Played("lock_open"));
		Play.Do("press TextWindow OnPress", "wait 3");
		// Dismissing the line slides the door to x = -2.9 before the clear line.
		Assert.Equal(-2.9f, GameObject.Find("Door").transform.localPosition.x, 3);
		Play.Do("press TextWindow OnPress", "wait 3");
		Assert.True(m.IsCleared);
		Assert.NotNull(GameObject.Find("StageClearBody"));
		Assert.Empty(Engine.Errors);
	}
}
