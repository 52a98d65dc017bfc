using UnityEngine;

namespace UI {
	/// <summary>
	/// UI管理（"UI Root"に付ける）
	/// </summary>
	public class UIManager : MonoBehaviour {
		/// <summary>
		/// ツールバー
		/// </summary>
		public UIToolBar ToolBar { get; private set; }
		/// <summary>
		/// クリア画面
		/// </summary>
		public UIStageClear GetStageClear { get; private set; }
		/// <summary>
		/// UIカメラ
		/// </summary>
		public UICamera GetUICamera { get; private set; }
		/// <summary>
		/// UIの初期化
		/// </summary>
		public void Init(BaseGameManager manager) {
			ToolBar = GetComponentInChildren<UIToolBar>(true);
			GetStageClear = GetComponentInChildren<UIStageClear>(true);
			GetUICamera = GetComponentInChildren<UICamera>(true);
			ToolBar.Init();
			GetComponentInChildren<UITextWindow>(true).Init(manager);
		}
	}
}
