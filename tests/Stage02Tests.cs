/*
 * Drives stage 2 through scripted player commands and checks the resulting scene, items, dialogue
 * and sounds. Begin, Taps, Says and Played are public static so Stage03Tests reuses them. Begin
 * opens a scene and closes its opening line before running the given commands. Taps builds
 * repeated tap commands, and Says and Played read the on-screen text and the audio history. Each
 * test runs its commands in order, then asserts on the state of BaseGameManager.Instance.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// ステージ2をプレイヤーで遊ぶ(ステージ3も使う道具つき)
/// </summary>
public class Stage02Tests {
	/// <summary>シーンから始めて最初のセリフを送り、命令を続ける</summary>
	public static BaseGameManager Begin(string scene, params string[] commands) {
		// The scene gets three seconds to load and show its first line, which one TextWindow press
		// closes, so the commands passed in start with no dialogue open.
		Play.Start(scene, "wait 3", "press TextWindow OnPress", "wait 0.5");
		Play.Do(commands);
		return BaseGameManager.Instance;
	}
	/// <summary>name を n 回タップする命令</summary>
	public static string[] Taps(string name, int n) {
		return Enumerable.Repeat("tap " + name, n).ToArray();
	}
	/// <summary>テキストウィンドウにそのセリフが出ているか</summary>
	public static bool Says(string level, string call) {
		GameObject serif = GameObject.Find("Serif0");
		// Compares against the first data entry for level and call, so a multi-part line matches
		// only while its first part is shown. With no Serif0 object, meaning no text is open, the
		// result is false.
		return serif != null && serif.GetComponent<UILabel>().text == LoadXmlUtility.GetTextDataAsset.GetTextData(level, call).dataobjs[0].text;
	}
	public static bool Played(string id) {
		// True if a sound with this id has played at any earlier point, not only as the latest
		// sound.
		return AudioController.Instance.GetPlayed.Any(audio => audio.id == id);
	}

	[Fact]
	public void StartsInTheRightCorridorWithTheOpeningLine() {
		Play.Start("Stage02", "wait 3");
		Assert.True(Says("stage_02", "イベント開始"));
		Assert.Equal("廊下右", BaseGameManager.Instance.GetBgObj.GetBgTag);
	}

	[Fact]
	public void PicksUpTheBottleClothAndMagnifier() {
		var m = Begin("Stage02", "tap Cloth", "press ToolBar OnUpClose", "press ToolBar OnRightArrow", "wait 1", "tap Bottle", "press ToolBar OnUpClose", "tap Glass");
		Assert.Equal(new[] { "布", "瓶", "虫眼鏡" }, m.GetItem.GetItems);
		Assert.Equal("虫眼鏡", m.GetUpScreen.GetUpObjTag);
		Assert.Null(GameObject.Find("Bottle"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ShownBottleWithClothHeldWetsTheCloth() {
		var m = Begin("Stage02", "tap Cloth", "tap ClothUp", "wait 2");
		// Showing the cloth on its own opens no dialogue; only the bottle shown while the cloth is
		// held starts the wetting lines below.
		Assert.Null(GameObject.Find("Serif0"));
		Play.Do("press ToolBar OnUpClose", "press ToolBar OnRightArrow", "wait 1", "tap Bottle", "tap BottleUp", "wait 2");
		Assert.True(Says("stage_02", "布に水をかける前"));
		Play.Do("press TextWindow OnPress", "wait 2");
		Assert.True(Says("stage_02", "布に水をかける"));
		// Wetting turns both held items into one, so the list shrinks from cloth and bottle to
		// just the wet cloth.
		Assert.Equal(new[] { "濡らした布" }, m.GetItem.GetItems);
		Assert.True(Played("st_2_water"));
	}

	[Fact]
	public void BottleOnlyHintsThenWetClothPutsOutTheFireAndItsTweensRun() {
		var m = Begin("Stage02", "press ToolBar OnRightArrow", "wait 1", "tap Bottle", "press ToolBar OnUpClose", "press ToolBar OnLeftArrow", "wait 1", "tap Fire", "wait 1.5");
		// With only the bottle held, the fire gives a hint line instead of going out.
		Assert.True(Says("stage_02", "炎に水"));
		Play.Do("press TextWindow OnPress", "tap Cloth", "tap ClothUp", "wait 2", "press TextWindow OnPress", "wait 2", "press TextWindow OnPress",
			"press ToolBar OnUpClose", "tap Fire", "wait 1.5");
		Assert.True(Says("stage_02", "火を消す"));
		Assert.Null(GameObject.Find("Flame"));
		Assert.Null(GameObject.Find("Fire2"));
		// Putting out the fire uses up the wet cloth, leaving no items.
		Assert.Empty(m.GetItem.GetItems);
		Play.Do("press TextWindow OnPress", "tap BurntCloth", "tap Charcoal", "wait 1");
		GameObject cloth = GameObject.Find("BurntCloth"), charcoal = GameObject.Find("Charcoal");
		// After one tap each, both colliders are off, so the burnt cloth and the charcoal react
		// only once. The checks below read where their tweens stand after one second: cloth at y =
		// -0.5 and fully transparent, charcoal at x = -2.
		Assert.False(cloth.GetComponent<Collider2D>().enabled || charcoal.GetComponent<Collider2D>().enabled);
		Assert.Equal(-0.5f, cloth.transform.localPosition.y, 3);
		Assert.Equal(0f, cloth.GetComponent<SpriteRenderer>().color.a, 3);
		Assert.Equal(-2f, charcoal.transform.localPosition.x, 3);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PictureOpensOnlyWithTheMagnifier() {
		var m = Begin("Stage02", "tap Picture", "wait 1");
		// Without the magnifier, tapping the picture opens no close-up.
		Assert.False(m.IsBgUp);
		Play.Do("press ToolBar OnRightArrow", "wait 1", "tap Glass", "press ToolBar OnUpClose", "press ToolBar OnLeftArrow", "wait 1", "tap Picture", "wait 2");
		Assert.Equal("廊下の絵画の拡大", m.StageTag);
		Assert.True(Says("stage_02", "絵画を拡大"));
	}

	[Fact]
	public void LockLettersCycleAndAreReportedAfterEveryTap() {
		Begin("Stage02", "tap Door");
		var reports = new List<string>();
		// Subscribed after Begin so only the taps below are recorded. Each report joins the four
		// key letters with commas, with unset keys left empty.
		Object.FindObjectOfType<Text3DLock>().OnPushedKeyCheck += inputs => reports.Add(string.Join(",", inputs));
		Play.Do(Taps("Key0", 27));
		Assert.Equal(27, reports.Count);
		// Each tap sends exactly one report, and 27 taps on Key0 end on B while the other three
		// keys stay empty.
		Assert.Equal("B,,,", reports.Last());
		Assert.Equal("B", GameObject.Find("Key0").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void MoonOpensTheDoorAndClears() {
		var m = Begin("Stage02", "tap Door");
		// These counts leave the lock one tap short on Key3 and Key0, so nothing opens yet.
		Play.Do(Taps("Key0", 12).Concat(Taps("Key1", 14)).Concat(Taps("Key2", 14)).Concat(Taps("Key3", 12)).ToArray());
		Assert.False(Played("lock_open"));
		// The unlock sound follows only the last of these two taps, once Key0 reaches M on its
		// 13th tap.
		Play.Do("tap Key3", "tap Key0", "wait 2");
		Assert.True(Played("lock_open"));
		Assert.Equal("M", GameObject.Find("Key0").GetComponent<TextMesh>().text);
		Assert.True(Says("共通", "入力_正解_1") || Says("共通", "入力_正解_2"));
		Play.Do("press TextWindow OnPress", "wait 3");
		Assert.False(m.IsBgUp);
		// Dismissing the correct-answer line closes the close-up and slides the door to x = 3.
		Assert.Equal(3f, GameObject.Find("Door").transform.localPosition.x, 3);
		Assert.True(Says("stage_02", "クリア"));
		Play.Do("press TextWindow OnPress", "wait 3");
		Assert.NotNull(GameObject.Find("StageClearBody"));
		// Reaching the clear screen stops the train vibration.
		Assert.False(Object.FindObjectOfType<TrainVibration>().IsPlay);
		Assert.Empty(Engine.Errors);
	}
}
