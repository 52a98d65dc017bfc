/*
 * Plays stage 6 through Script command lines, covering the scissors and scroll, the case's button
 * lock, and the sun emblem through to the clear. The button lock is checked through Pushed, which
 * shows which buttons are down after each tap. Each test then checks the stage tag, items, visible
 * text and sounds.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Stage06: ハサミと巻物、ケースのボタンロック、太陽のエンブレムからクリアまで
/// </summary>
public class Stage06Tests {
	static BaseGameManager M { get { return BaseGameManager.Instance; } }

	/// <summary>
	/// push is the object shown while the button is down. GameObject.Find returns null for a
	/// missing key, so the call then throws.
	/// </summary>
	static bool Pushed(int index) {
		return GameObject.Find("Key" + index).GetComponent<ToolBoxLockButton>().push.activeSelf;
	}

	[Fact]
	public void ScissorsCutTheScrollIntoTheCalendar() {
		Script.Stage("Stage06", "tap Scissors|press ToolBar OnUpClose|wait 1.5");
		Assert.Contains("ハサミを手に入れた。", Look.Screen());
		Script.Do("press TextWindow OnPress|press ItemManager OnItem 0|press ToolBar OnUpClose|wait 1.5");
		// Showing the scissors again from the item bar gives no line.
		Assert.DoesNotContain("ハサミを手に入れた。", Look.Screen());
		Script.Do("press ToolBar OnRightArrow|wait 1|tap Scroll|wait 1.5");
		Assert.Contains("巻物を見つけた。", Look.Screen());
		Assert.NotNull(GameObject.Find("Scroll"));
		Script.Do("press TextWindow OnPress|wait 0.2|tap 巻物の絵|wait 1.5");
		// Cutting the scroll removes it from the scene and yields the calendar as both item and
		// close-up.
		Assert.Null(GameObject.Find("Scroll"));
		Assert.Equal("カレンダー", M.GetUpScreen.GetUpObjTag);
		Assert.Equal(new[] { "カレンダー" }, M.GetItem.GetItems);
		Assert.Contains("ハサミで巻物の紐を切った。", Look.Screen());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ToolBoxLockOpensOnlyOnTheExactSetInAnyOrder() {
		Script.Stage("Stage06", "tap CaseSpot|wait 1.5");
		Assert.Contains("ケースにはロックがかかっている。", Look.Screen());
		// 違う4つ、押し直し、多すぎる5つでは開かない
		Script.Do("tap CaseLid|tap Key13|tap Key8|tap Key6|tap Key0|tap Key13|tap Key1|tap Key12|wait 1");
		// Key13 was tapped twice and released, leaving Key8, Key6, Key0, Key1 and Key12 down. Five
		// buttons do not open the lock, and the close-up stays.
		Assert.Equal("集合座席Aのケースロック", M.StageTag);
		Assert.DoesNotContain("ケースには", Look.Screen());
		Assert.True(Pushed(1) && !Pushed(13));
		Assert.DoesNotContain(AudioController.Instance.GetPlayed, audio => audio.id == "lock_open");
		// Releasing Key1 leaves exactly Key0, Key6, Key8 and Key12 down, which opens the lock; the
		// last test presses the same four in another order.
		Script.Do("tap Key1|wait 0.6");
		Assert.False(Pushed(1));
		Assert.Contains(AudioController.Instance.GetPlayed, audio => audio.id == "lock_open");
		// Once the lock is open, the keys stop taking taps.
		Assert.False(GameObject.Find("Key0").GetComponent<Collider2D>().enabled);
		Script.Do("next|tap CaseLid|press ToolBar OnBgUpClose|tap CaseSpot|wait 1.5");
		// Afterwards the case spot goes straight to the open case without the lock line.
		Assert.Equal("集合座席Aのケース", M.StageTag);
		Assert.Null(GameObject.Find("CaseLid"));
		Assert.DoesNotContain("ケースには", Look.Screen());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SunEmblemIsSetInTheDoorAndTheStageClears() {
		// Opens the lock directly with Key0, Key6, Key8 and Key12, then takes the sun emblem from
		// the case.
		Script.Stage("Stage06", "tap CaseSpot|next|tap CaseLid|tap Key0|tap Key6|tap Key8|tap Key12|wait 1|next|tap CaseLid|tap Emblem|wait 1.5");
		Assert.Equal("太陽のエンブレム", M.StageTag);
		Assert.Contains("太陽のエンブレムを手に入れた。", Look.Screen());
		Script.Do("next|wait 1.3");
		Assert.Contains("車掌さんが追いついてきた。", Look.Screen());
		Script.Do("next|wait 2.2");
		// After the conductor line the view moves to the door, where the emblem is set in.
		Assert.Equal("集合座席Aのドア", M.StageTag);
		Assert.NotNull(GameObject.Find("DoorEmblem"));
		Assert.Contains("エンブレムがぴったりはまった。", Look.Screen());
		Script.Do("next|wait 0.5|next|wait 3");
		Assert.True(M.IsCleared);
		Assert.NotNull(GameObject.Find("StageClearBody"));
		Assert.Empty(Engine.Errors);
	}
}
