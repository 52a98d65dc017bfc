using UnityEngine;

/// <summary>
/// Stage03 のシーン
/// </summary>
public static class Stage03Scene {
	public static void Create() {
	}
}
