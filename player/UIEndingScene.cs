using UnityEngine;

/// <summary>
/// UIEnding のシーン
/// </summary>
public static class UIEndingScene {
	public static void Create() {
	}
}
