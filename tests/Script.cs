/// <summary>
/// 命令を | で区切った一行で書く。next は「出ているセリフを読み終えて送る」
/// </summary>
public static class Script {
	/// <summary>ステージを始めて最初のセリフを送り、命令を実行</summary>
	public static void Stage(string scene, string commands) {
		Play.Start(scene);
		Do("wait 2|next|" + commands);
	}
	/// <summary>命令を実行</summary>
	public static void Do(string commands) {
		// Each next becomes wait 1.5, press TextWindow OnPress and wait 0.2 before the text is
		// split at each |.
		Play.Do(commands.Replace("next", "wait 1.5|press TextWindow OnPress|wait 0.2").Split('|'));
	}
}
