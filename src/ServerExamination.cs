/// <summary>
/// サーバー設定
/// </summary>
public static class ServerExamination {
	/// <summary>
	/// サーバーのURL
	/// </summary>
	public const string BaseURL = "https://games.example/nighttrain/";
}
