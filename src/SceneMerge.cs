/*
 * Thin wrappers over SceneManager that load the additive UI scene, switch scenes and derive a
 * stage number and tag from the active scene's name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;

/// <summary>
/// シーンの読み込みと参照
/// </summary>
public static class SceneMerge {
	/// <summary>
	/// UIシーンを加算で読み込む
	/// </summary>
	public static AsyncOperation LoadScenes() {
		return SceneManager.LoadSceneAsync("UI", LoadSceneMode.Additive);
	}
	/// <summary>
	/// 読み込み済みのシーン取得
	/// </summary>
	public static Scene GetScene(string scenename) {
		return SceneManager.GetSceneByName(scenename);
	}
	/// <summary>
	/// アクティブなシーンの番号（Stage05なら5、番号が無ければ0）
	/// </summary>
	public static int GetActiveSceneID() {
		int id = 0;
		// All digits in the name are joined, so Stage05 gives 5; with no digits, or too many for
		// an int, TryParse fails and id is 0.
		int.TryParse(new string(SceneManager.GetActiveScene().name.Where(char.IsDigit).ToArray()), out id);
		return id;
	}
	/// <summary>
	/// アクティブなシーンのレベルタグ（"stage_"ならstage_01）
	/// </summary>
	public static string GetActiveSceneID(string prefix) {
		// Pads to two digits, so 5 becomes 05.
		return prefix + GetActiveSceneID().ToString("00");
	}
	/// <summary>
	/// シーン移動
	/// </summary>
	public static void LoadLevel(string scenename) {
		SceneManager.LoadScene(scenename);
	}
}
