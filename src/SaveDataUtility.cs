using UnityEngine;

namespace EscapeSystem {
	/// <summary>
	/// セーブデータ管理
	/// </summary>
	public static class SaveDataUtility {
		/// <summary>
		/// ステージのセーブデータを削除
		/// </summary>
		public static void InitData(string[] stages) {
			for(int i = 0; i < stages.Length; i++) {
				PlayerPrefs.DeleteKey(stages[i]);
			}
		}
	}
}
