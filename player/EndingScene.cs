using UnityEngine;

/// <summary>
/// Ending のシーン
/// </summary>
public static class EndingScene {
	public static void Create() {
	}
}
