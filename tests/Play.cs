/*
 * Runs test commands in order through Player, optionally after starting a scene. The assembly's
 * tests run one at a time because they share static engine state.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// テストからプレイヤーを操作する
/// </summary>
public static class Play {
	/// <summary>シーンから始めて命令を順に実行</summary>
	public static void Start(string scene, params string[] commands) {
		Player.Start(scene);
		Do(commands);
	}
	/// <summary>命令を順に実行</summary>
	public static void Do(params string[] commands) {
		foreach(string command in commands) {
			Player.Command(command);
		}
	}
}
