using UnityEngine;

/// <summary>
/// Stage02 のシーン
/// </summary>
public static class Stage02Scene {
	public static void Create() {
	}
}
