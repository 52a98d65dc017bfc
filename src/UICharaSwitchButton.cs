using UnityEngine;

namespace UI {
	/// <summary>
	/// キャラ切り替えボタン
	/// </summary>
	public class UICharaSwitchButton : MonoBehaviour {
		/// <summary>
		/// 切り替えた時のイベント
		/// </summary>
		public event System.Action buttonevent;
		/// <summary>
		/// ボタンを押した時
		/// </summary>
		public void OnClick() {
			CharaSwitch.Change();
			if(buttonevent != null) {
				buttonevent();
			}
		}
	}
}
