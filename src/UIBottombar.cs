using UnityEngine;

namespace UI {
	/// <summary>
	/// ツールバーの下段
	/// </summary>
	public class UIBottombar : MonoBehaviour {
		/// <summary>
		/// 背景移動の矢印
		/// </summary>
		public enum ArrowType {
			Left,
			Right,
			All
		}
		/// <summary>
		/// 下段のボタン
		/// </summary>
		[System.Serializable]
		public class Button {
			public GameObject body = null;
			/// <summary>
			/// 押した時のイベント
			/// </summary>
			private System.Action<string> onclick;
			/// <summary>
			/// 表示中かどうか
			/// </summary>
			public bool IsActive {
				get { return body.activeSelf; }
				set { body.SetActive(value); }
			}
			/// <summary>
			/// 押せるかどうか（表示中で当たり判定が有効）
			/// </summary>
			public bool IsPress {
				get { return body.activeInHierarchy && body.GetComponent<Collider2D>().enabled; }
			}
			/// <summary>
			/// 表示切り替え（isanimaは演出の有無、演出なしで切り替える）
			/// </summary>
			public void SetActive(bool isanima, bool visible) {
				body.SetActive(visible);
			}
			/// <summary>
			/// 押した時のイベントを設定
			/// </summary>
			public void SetEvent(System.Action<string> call) {
				onclick = call;
			}
			/// <summary>
			/// 押した時
			/// </summary>
			public void OnClick(string bgtag) {
				if(IsPress && onclick != null) {
					onclick(bgtag);
				}
			}
		}
		[SerializeField]
		private Button left = null;
		[SerializeField]
		private Button right = null;
		[SerializeField]
		private Button upclose = null;
		[SerializeField]
		private Button bgupclose = null;
		/// <summary>
		/// ステージ5の左矢印
		/// </summary>
		public Button st5_left = null;
		/// <summary>
		/// ステージ5の右矢印
		/// </summary>
		public Button st5_right = null;
		/// <summary>
		/// 左矢印
		/// </summary>
		public Button Left { get { return left; } }
		/// <summary>
		/// 右矢印
		/// </summary>
		public Button Right { get { return right; } }
		/// <summary>
		/// 上画面を閉じるボタン
		/// </summary>
		public Button UpClose { get { return upclose; } }
		/// <summary>
		/// 背景アップを閉じるボタン
		/// </summary>
		public Button BgUpClose { get { return bgupclose; } }
		/// <summary>
		/// 矢印の表示切り替え
		/// </summary>
		public void IsArrowActive(ArrowType type, bool isactive) {
			if(type != ArrowType.Right) {
				left.IsActive = isactive;
			}
			if(type != ArrowType.Left) {
				right.IsActive = isactive;
			}
		}
	}
}
