using UnityEngine;
using System.Collections;

/// <summary>
/// どこからでも使えるコルーチン
/// </summary>
public static class CoroutineCommon {
	/// <summary>
	/// コルーチンを動かす隠しオブジェクト
	/// </summary>
	private class Host : MonoBehaviour {
	}
	/// <summary>
	/// 隠しオブジェクト
	/// </summary>
	private static Host host;
	/// <summary>
	/// 隠しオブジェクト（初回に作る）
	/// </summary>
	private static Host GetHost {
		get {
			if(host == null) {
				host = new GameObject("CoroutineCommon").AddComponent<Host>();
				Object.DontDestroyOnLoad(host.gameObject);
			}
			return host;
		}
	}
	/// <summary>
	/// コルーチン開始
	/// </summary>
	public static Coroutine Start(IEnumerator routine) {
		return GetHost.StartCoroutine(routine);
	}
	/// <summary>
	/// 秒数待つ
	/// </summary>
	public static Coroutine Wait(float time) {
		return Start(IWait(new WaitForSeconds(time), null));
	}
	/// <summary>
	/// 次のフレームで実行
	/// </summary>
	public static Coroutine Wait(System.Action action) {
		return Start(IWait(null, action));
	}
	/// <summary>
	/// 秒数待って実行
	/// </summary>
	public static Coroutine Wait(float time, System.Action action) {
		return Start(IWait(new WaitForSeconds(time), action));
	}
	/// <summary>
	/// 待ってから実行
	/// </summary>
	static IEnumerator IWait(object wait, System.Action action) {
		yield return wait;
		if(action != null) {
			action();
		}
	}
}
