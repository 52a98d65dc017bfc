using System.Collections.Generic;

/// <summary>
/// ステージ用のデリゲート
/// </summary>
public static class StageExtension {
	/// <summary>
	/// 押したキー（番号）の正解チェック
	/// </summary>
	public delegate void PushedKeyCheck(List<int> pushedkeys);
	/// <summary>
	/// 押したキー（文字）の正解チェック
	/// </summary>
	public delegate void PushedKeyCheckToString(List<string> pushedkeys);
}
