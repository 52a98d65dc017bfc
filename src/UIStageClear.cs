using UnityEngine;

namespace UI {
	/// <summary>
	/// ステージクリア画面
	/// </summary>
	public class UIStageClear : MonoBehaviour {
		/// <summary>
		/// クリア画面本体
		/// </summary>
		[SerializeField]
		private GameObject body = null;
		/// <summary>
		/// クリア画面を出した時のイベント（暗転中）
		/// </summary>
		public event System.Action OnClearShow;
		/// <summary>
		/// クリア演出までの待ち時間
		/// </summary>
		private float fadetime;
		/// <summary>
		/// 待ち時間の後のイベント
		/// </summary>
		private System.Action fadeevent;
		/// <summary>
		/// 待ち時間とその後のイベントを設定
		/// </summary>
		public void FadeInit(float time, System.Action action) {
			fadetime = time;
			fadeevent = action;
		}
		/// <summary>
		/// 待ち時間の後にイベントを始める
		/// </summary>
		public void FadeStart() {
			CoroutineCommon.Wait(fadetime, fadeevent);
		}
		/// <summary>
		/// クリア演出：暗転の間にクリア画面を出す
		/// </summary>
		public void EventStart() {
			StartCoroutine(BaseGameManager.Instance.IStageClear(() => {
				body.SetActive(true);
				if(OnClearShow != null) {
					OnClearShow();
				}
			}));
		}
	}
}
