using UnityEngine;

/// <summary>
/// Stage06 のシーン
/// </summary>
public static class Stage06Scene {
	public static void Create() {
	}
}
