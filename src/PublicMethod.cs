/// <summary>
/// 共通処理
/// </summary>
public static class PublicMethod {
	/// <summary>
	/// 文字列連結
	/// </summary>
	public static string StringBuild(object[] objs) {
		return string.Concat(objs);
	}
	/// <summary>
	/// URLエスケープ（UTF-8、空白は%20）
	/// </summary>
	public static string MyEscapeURL(string url) {
		return System.Uri.EscapeDataString(url);
	}
}
