/*
 * Checks rules that the stage code relies on in Stage01, building each run from the shared
 * opening, screw and door commands in Stage01Tests.
 */
using UnityEngine;
using Xunit;
using static Stage01Tests;

/// <summary>
/// ステージの仕事が頼る決まり(Stage01 で)
/// </summary>
public class FrameworkTests {
	[Fact]
	public void ATapUnderAUIColliderIsNotRouted() {
		Start(opening, new[] { "tap ToCorridor", "wait 0.5", "press ToolBar OnRightArrow", "wait 0.5", "tap DiningWindow", "wait 2", "tap Cup", "wait 2" });
		Assert.Contains("暗くてよく見えない。", Shown);
		// While the text window covers the screen, the Cup tap is not routed. Once the window is
		// closed, the same tap shows one of the cup lines.
		Play.Do("press TextWindow OnPress", "tap Cup", "wait 2");
		Assert.Matches("Serif0: (これは持っていけない|取れそうにない)。", Shown);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BackgroundTapsAreIgnoredWhileLockedOrUnderAnUpScreen() {
		Play.Start("Stage01", "wait 2", "tap Chair");
		Assert.False(M.IsBgUp);
		Play.Do(opening);
		// Chair is tapped before the opening ends and again over the coin's up-screen, and neither
		// tap opens a close-up.
		Play.Do("tap Coin", "tap Chair");
		Assert.False(M.IsBgUp);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CloseUpsOpenedFromCloseUpsAreClosedBackThroughTheHistory() {
		Start(opening, new[] { "tap ToCorridor", "wait 0.5", "tap Painting", "tap PaintingZoom", "press ToolBar OnBgUpClose" });
		Assert.Equal("廊下の絵画", M.StageTag);
		Play.Do("press ToolBar OnBgUpClose");
		Assert.False(M.IsBgUp);
		Play.Do("tap Painting", "press Manager SelectBgShow 廊下の絵画の拡大", "press ToolBar OnBgUpClose");
		Assert.False(M.IsBgUp);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WithClearAnimaTheClearScreenWaitsTheFadeTime() {
		Start(new[] { "prefs clearanima on", "prefs fadetime 1.0,1.0" }, opening, screw, door);
		Assert.False(CameraFade.IsActive);
		// With clearanima and 1 s fades, the fade starts only after 1 s, and STAGE CLEAR shows 2 s
		// later.
		Play.Do("wait 1");
		Assert.True(CameraFade.IsActive);
		Play.Do("wait 2");
		Assert.Contains("STAGE CLEAR", Shown);
		Assert.Empty(Engine.Errors);
	}
}
