// Stand-in for the maker's cipher, whose key the project does not hold: it decodes nothing.

/// <summary>
/// 保存した文字列の暗号
/// </summary>
public static class Crypt {
	/// <summary>
	/// 復号（鍵が無いので保存された値をそのまま返す）
	/// </summary>
	public static string Decrypt(string value) {
		return value;
	}
}
