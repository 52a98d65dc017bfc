using UnityEngine;

/// <summary>
/// ログ出力
/// </summary>
public static class DebugEx {
	/// <summary>
	/// 広告の警告ログ
	/// </summary>
	public static void AdLogWarning(string message) {
		Debug.LogWarning(message);
	}
}
