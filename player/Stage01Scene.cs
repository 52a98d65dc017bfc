using UnityEngine;

/// <summary>
/// Stage01 のシーン
/// </summary>
public static class Stage01Scene {
	public static void Create() {
	}
}
