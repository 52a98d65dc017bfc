using UnityEngine;

namespace EscapeSystem {
	/// <summary>
	/// アイテム一つ分の上画面（オブジェクト名がアイテムのタグ）
	/// </summary>
	public class UpObj : MonoBehaviour {
		/// <summary>
		/// 閉じた時のイベント
		/// </summary>
		private System.Action closeevent;
		/// <summary>
		/// 閉じた時のイベント追加
		/// </summary>
		public void AddCloseEvent(System.Action action) {
			closeevent += action;
		}
		/// <summary>
		/// 閉じた時のイベント実行
		/// </summary>
		public void CloseEvent() {
			if(closeevent != null) {
				closeevent();
			}
		}
		/// <summary>
		/// 子オブジェクトのコンポーネント
		/// </summary>
		public T GetObjComponent<T>(string child) where T : Component {
			return transform.Find(child).GetComponent<T>();
		}
		/// <summary>
		/// 子オブジェクトのタップイベント
		/// </summary>
		public IObjEvent GetUpObjEvent(string child) {
			return GetObjComponent<IObjEvent>(child);
		}
	}
}
