/*
 * Runs onstart once from Unity's Start; the delegate must be assigned before that first frame.
 */
using UnityEngine;

/// <summary>
/// シーン開始時のトリガー(シーンが開始時に呼ぶイベントの代わり)
/// </summary>
public class StartTrigger : MonoBehaviour {
	/// <summary>開始時に呼ぶ処理</summary>
	public System.Action onstart;

	void Start() {
		onstart();
	}
}
