/*
 * Fades the screen through one hidden Fader component that is made on first use and survives scene
 * loads. Every public member reads Fader's fields or starts a coroutine on it, and other code
 * draws the overlay from GetAlpha and GetColor. Trans fades to full, runs the action and then the
 * coroutine, loads the scene if one is named, waits, holds while IsFadeLock is set, fades back,
 * then restores black and the loading-text flag. Start fades in one direction only.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 画面の暗転
/// </summary>
public static class CameraFade {
	/// <summary>
	/// フェードの向き（In: 黒くする、Out: 黒から戻す）
	/// </summary>
	public enum Mode {
		In,
		Out
	}
	/// <summary>
	/// フェードを動かす隠しオブジェクト
	/// </summary>
	private class Fader : MonoBehaviour {
		public float alpha;
		public Color color = Color.black;
		public bool isactive, isfadelock;
		public bool iscamera = true, isloadingtext = true;

		/// <summary>
		/// 暗転、暗い間の処理、明転
		/// </summary>
		public IEnumerator ITrans(float time, string scenename, float wait, Color fadecolor, System.Action fadeevent, IEnumerator ifadeevent) {
			isactive = true;
			color = fadecolor;
			yield return IFade(0f, 1f, time);
			if(fadeevent != null) {
				fadeevent();
			}
			if(ifadeevent != null) {
				// Unity runs the nested enumerator to its end before the scene load below.
				yield return ifadeevent;
			}
			if(!string.IsNullOrEmpty(scenename)) {
				SceneMerge.LoadLevel(scenename);
			}
			yield return new WaitForSeconds(wait);
			// 次のシーンがロックを外すまで暗いまま
			yield return new WaitWhile(() => isfadelock);
			yield return IFade(1f, 0f, time);
			color = Color.black;
			// The loading-text flag goes back to true, so setting it false affects only one
			// transition.
			isloadingtext = true;
			isactive = false;
		}
		/// <summary>
		/// 片方向のフェード
		/// </summary>
		public IEnumerator IStart(Mode mode, float time) {
			isactive = true;
			// In darkens from 0 to 1; Out clears from 1 to 0.
			yield return mode == Mode.In ? IFade(0f, 1f, time) : IFade(1f, 0f, time);
			isactive = false;
		}
		/// <summary>
		/// 黒の濃さを時間で変える
		/// </summary>
		IEnumerator IFade(float from, float to, float time) {
			// With time 1 and t at 0.25, alpha is a quarter of the way from from to to. With time
			// 0 or less the loop is skipped and alpha jumps to its end value.
			for(float t = 0f; t < time; t += Time.deltaTime) {
				alpha = Mathf.Lerp(from, to, t / time);
				yield return null;
			}
			// The loop stops before t reaches time, so the exact end value is set here.
			alpha = to;
		}
	}
	/// <summary>
	/// 隠しオブジェクト
	/// </summary>
	private static Fader fader;
	/// <summary>
	/// 隠しオブジェクト（初回に作る）
	/// </summary>
	private static Fader GetFader {
		get {
			if(fader == null) {
				// Any getter can create the Fader, not only a call that starts a fade.
				fader = new GameObject("CameraFade").AddComponent<Fader>();
				Object.DontDestroyOnLoad(fader.gameObject);
			}
			return fader;
		}
	}
	/// <summary>
	/// フェード中か暗いまま待っているか
	/// </summary>
	public static bool IsActive {
		get { return GetFader.isactive; }
	}
	/// <summary>
	/// シーン移動の暗転を次のシーンが外すまで保つロック
	/// </summary>
	public static bool IsFadeLock {
		get { return GetFader.isfadelock; }
		set { GetFader.isfadelock = value; }
	}
	/// <summary>
	/// 暗い間にローディング表示を出すか（次の暗転の終わりで戻る）
	/// </summary>
	public static bool IsLoadingTextShow {
		get { return GetFader.isloadingtext; }
		set { GetFader.isloadingtext = value; }
	}
	/// <summary>
	/// 画面を覆う黒の濃さ（0で透明、1で真っ黒）
	/// </summary>
	public static float GetAlpha {
		// While the fade camera is switched off, callers read 0, but the stored alpha keeps
		// changing.
		get { return GetFader.iscamera ? GetFader.alpha : 0f; }
	}
	/// <summary>
	/// 暗転の色
	/// </summary>
	public static Color GetColor {
		get { return GetFader.color; }
	}
	/// <summary>
	/// フェード用カメラの表示切り替え
	/// </summary>
	public static void SetCameraActive(bool isactive) {
		GetFader.iscamera = isactive;
	}
	/// <summary>
	/// 片方向のフェード
	/// </summary>
	public static Coroutine Start(Mode mode, float time) {
		return GetFader.StartCoroutine(GetFader.IStart(mode, time));
	}
	/// <summary>
	/// シーン移動の暗転
	/// </summary>
	public static Coroutine Trans(float time, string scenename) {
		return Trans(time, scenename, 0f);
	}
	/// <summary>
	/// シーン移動の暗転、暗い間に待つ
	/// </summary>
	public static Coroutine Trans(float time, string scenename, float wait) {
		return GetFader.StartCoroutine(GetFader.ITrans(time, scenename, wait, Color.black, null, null));
	}
	/// <summary>
	/// シーン移動の暗転、暗い間にイベント（sceneが空なら移動しない）
	/// </summary>
	public static Coroutine Trans(float time, string scenename, IEnumerator ifadeevent) {
		// An empty or null scenename skips the load, leaving only the fade and the event.
		return GetFader.StartCoroutine(GetFader.ITrans(time, scenename, 0f, Color.black, null, ifadeevent));
	}
	/// <summary>
	/// 暗転、暗い間にイベント、待って明転
	/// </summary>
	public static Coroutine Trans(float time, float wait, System.Action fadeevent) {
		return Trans(time, wait, Color.black, fadeevent);
	}
	/// <summary>
	/// 色を指定して暗転、暗い間にイベント、待って明転
	/// </summary>
	public static Coroutine Trans(float time, float wait, Color color, System.Action fadeevent) {
		// An empty scene name means no scene is loaded.
		return GetFader.StartCoroutine(GetFader.ITrans(time, string.Empty, wait, color, fadeevent, null));
	}
}
