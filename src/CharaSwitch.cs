using UnityEngine;

namespace UI {
	/// <summary>
	/// キャラ切り替え
	/// </summary>
	public static class CharaSwitch {
		/// <summary>
		/// 現在のキャラ（0か1）
		/// </summary>
		public static int GetIndex {
			get { return PlayerPrefs.GetInt("chara", 0); }
		}
		/// <summary>
		/// キャラを切り替える
		/// </summary>
		public static void Change() {
			PlayerPrefs.SetInt("chara", 1 - GetIndex);
		}
	}
}
