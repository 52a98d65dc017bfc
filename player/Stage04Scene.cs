using UnityEngine;

/// <summary>
/// Stage04 のシーン
/// </summary>
public static class Stage04Scene {
	public static void Create() {
	}
}
