using UnityEngine;

/// <summary>
/// Stage05 のシーン
/// </summary>
public static class Stage05Scene {
	public static void Create() {
	}
}
