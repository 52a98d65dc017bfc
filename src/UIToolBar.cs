/*
 * Drives the two-part toolbar: the top bar shows the current place, built from BaseGameManager's
 * background object, and the bottom bar's arrows and close buttons forward presses to the manager
 * or to callbacks set from outside. OnBgMove and bgupclose are called without a null check, so
 * they must be set before their buttons can be pressed; bgmoved is optional.
 */
using UnityEngine;

namespace UI {
	/// <summary>
	/// ツールバー（上段は場所の表示、下段は移動と閉じるボタン）
	/// </summary>
	public class UIToolBar : MonoBehaviour {
		/// <summary>
		/// ツールバーの上段
		/// </summary>
		[System.Serializable]
		public class TopBar {
			public GameObject body = null;
			public UILabel namelabel = null;
			public UILabel taglabel = null;
			/// <summary>
			/// 背景タグ（「場所の背景」）
			/// </summary>
			public string BgTagLabel {
				get { return taglabel.text; }
			}
			/// <summary>
			/// 場所の名前
			/// </summary>
			public string BgNameLabel {
				set { namelabel.text = value; }
			}
		}
		[SerializeField]
		private TopBar topbar = null;
		[SerializeField]
		private UIBottombar bottombar = null;
		/// <summary>
		/// 背景移動ボタンのコールバック（移動先の背景番号）
		/// </summary>
		public System.Action<int> OnBgMove;
		/// <summary>
		/// 背景移動後のデリゲート
		/// </summary>
		private System.Action<string> bgmoved;
		/// <summary>
		/// 背景アップを閉じるボタンのイベント
		/// </summary>
		private System.Action bgupclose;
		/// <summary>
		/// 上段
		/// </summary>
		public TopBar Topbar {
			get { return topbar; }
		}
		/// <summary>
		/// 下段
		/// </summary>
		public UIBottombar Bottombar {
			get { return bottombar; }
		}
		/// <summary>
		/// 初期化（ラベルを空に、ボタンを非表示に）
		/// </summary>
		public void Init() {
			topbar.namelabel.text = string.Empty;
			topbar.taglabel.text = string.Empty;
			bottombar.IsArrowActive(UIBottombar.ArrowType.All, false);
			bottombar.UpClose.IsActive = false;
			bottombar.BgUpClose.IsActive = false;
			bottombar.st5_left.IsActive = false;
			bottombar.st5_right.IsActive = false;
		}
		/// <summary>
		/// 背景移動後のデリゲートを設定
		/// </summary>
		public void SetBgMoveDelegate(System.Action<string> call) {
			bgmoved = call;
		}
		/// <summary>
		/// 背景アップを閉じるボタンのイベントを設定
		/// </summary>
		public void SetBgUpCloseEvent(System.Action call) {
			bgupclose = call;
		}
		/// <summary>
		/// 場所の背景が2つ以上の時だけ矢印を出す
		/// </summary>
		public void BottombarActiveSwitch() {
			// Arrows appear only when the current location has at least two backgrounds; with one
			// there is nowhere to move.
			bottombar.IsArrowActive(UIBottombar.ArrowType.All, BaseGameManager.Instance.GetBgObj.GetBgCount > 1);
		}
		/// <summary>
		/// 上段を今の場所にして、背景タグを背景移動後のデリゲートに渡す
		/// </summary>
		public void SetLocation() {
			var bgobj = BaseGameManager.Instance.GetBgObj;
			topbar.BgNameLabel = bgobj.GetLocationName;
			// The tag label combines location and background tag, and that same text is what
			// bgmoved and the stage 5 buttons receive.
			topbar.taglabel.text = bgobj.GetLocation + "の" + bgobj.GetBgTag;
			if(bgmoved != null) {
				bgmoved(topbar.BgTagLabel);
			}
		}
		/// <summary>
		/// 移動した場所を上段に出す
		/// </summary>
		public void MovedLocation(string stagetag) {
			// Only the label changes here; bgmoved is not called.
			topbar.taglabel.text = stagetag;
		}
		/// <summary>
		/// 表示切り替え
		/// </summary>
		public void IsToolBarActive(ToolBarType type, bool isactive) {
			// All matches both checks, Top only the first and Bottom only the second.
			if(type != ToolBarType.Bottom) {
				topbar.body.SetActive(isactive);
			}
			if(type != ToolBarType.Top) {
				bottombar.gameObject.SetActive(isactive);
			}
		}
		/// <summary>
		/// 当たり判定の切り替え
		/// </summary>
		public void IsToolBarCollActive(ToolBarType type, bool isactive) {
			if(type != ToolBarType.Bottom) {
				CollActive(topbar.body, isactive);
			}
			if(type != ToolBarType.Top) {
				CollActive(bottombar.gameObject, isactive);
			}
		}
		void CollActive(GameObject bar, bool isactive) {
			// Inactive children are included, so colliders under hidden objects are switched as
			// well.
			Collider2D[] colls = bar.GetComponentsInChildren<Collider2D>(true);
			for(int i = 0; i < colls.Length; i++) {
				colls[i].enabled = isactive;
			}
		}
		/// <summary>
		/// 左矢印ボタン
		/// </summary>
		public void OnLeftArrow() {
			// IsPress is false for a hidden arrow or one whose collider is off, so such clicks are
			// ignored.
			if(bottombar.Left.IsPress) {
				BgMove(-1);
			}
		}
		/// <summary>
		/// 右矢印ボタン
		/// </summary>
		public void OnRightArrow() {
			if(bottombar.Right.IsPress) {
				BgMove(1);
			}
		}
		/// <summary>
		/// 隣の背景へ（端からは反対の端へ）
		/// </summary>
		void BgMove(int step) {
			var bgobj = BaseGameManager.Instance.GetBgObj;
			int count = bgobj.GetBgCount;
			// Adding count keeps the left side non-negative, since % keeps the sign: with 4
			// backgrounds, index 0 and step -1 give 3, and index 3 and step 1 give 0.
			OnBgMove((bgobj.GetBgIndex + step + count) % count);
		}
		/// <summary>
		/// 上画面を閉じるボタン
		/// </summary>
		public void OnUpClose() {
			if(bottombar.UpClose.IsPress) {
				BaseGameManager.Instance.UpScreenClose();
			}
		}
		/// <summary>
		/// 背景アップを閉じるボタン
		/// </summary>
		public void OnBgUpClose() {
			if(bottombar.BgUpClose.IsPress) {
				bgupclose();
			}
		}
		/// <summary>
		/// ステージ5の左矢印ボタン
		/// </summary>
		public void OnSt5LeftArrow() {
			// The button checks IsPress itself before calling its handler with the current tag
			// text.
			bottombar.st5_left.OnClick(topbar.BgTagLabel);
		}
		/// <summary>
		/// ステージ5の右矢印ボタン
		/// </summary>
		public void OnSt5RightArrow() {
			bottombar.st5_right.OnClick(topbar.BgTagLabel);
		}
	}
}
