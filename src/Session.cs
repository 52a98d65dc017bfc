using System.Collections.Generic;

/// <summary>
/// ステージ中だけの一時データ
/// </summary>
public static class Session {
	/// <summary>
	/// キーと値
	/// </summary>
	private static Dictionary<string, string> datas = new Dictionary<string, string>();
	/// <summary>
	/// フラグ取得（無ければfalse）
	/// </summary>
	public static bool GetBool(string key) {
		return GetString(key) == bool.TrueString;
	}
	/// <summary>
	/// フラグ設定
	/// </summary>
	public static void SetBool(string key, bool value) {
		SetString(key, value.ToString());
	}
	/// <summary>
	/// 文字列取得（無ければ空）
	/// </summary>
	public static string GetString(string key) {
		string value;
		return datas.TryGetValue(key, out value) ? value : string.Empty;
	}
	/// <summary>
	/// 文字列設定
	/// </summary>
	public static void SetString(string key, string value) {
		datas[key] = value;
	}
	/// <summary>
	/// すべて削除
	/// </summary>
	public static void AllDelete() {
		datas.Clear();
	}
}
