using UnityEngine;

namespace EscapeSystem {
	/// <summary>
	/// タップできるオブジェクト
	/// </summary>
	public class IObjEvent : MonoBehaviour {
		/// <summary>
		/// オブジェクトの種類（Imageは同じフレームの二度押しを受けない）
		/// </summary>
		public enum ObjType {
			Image,
			Button
		}
		/// <summary>
		/// オブジェクトの種類
		/// </summary>
		public ObjType type = ObjType.Image;
		/// <summary>
		/// 押した時のイベント
		/// </summary>
		[SerializeField
		] private System.Action ondown = null;
		/// <summary>
		/// 離した時のイベント
		/// </summary>
		[SerializeField
		] private System.Action onup = null;
		/// <summary>
		/// ドラッグ中のイベント
		/// </summary>
		[SerializeField
		] private System.Action onmove = null;
		/// <summary>
		/// ドラッグで離れた時のイベント
		/// </summary>
		[SerializeField
		] private System.Action onmoved = null;
		/// <summary>
		/// 押し続けている時のイベント
		/// </summary>
		[SerializeField
		] private System.Action onstay = null;
		/// <summary>
		/// 押した時のイベントがあるか
		/// </summary>
		public bool IsButtonDown {
			get { return ondown != null; }
		}
		/// <summary>
		/// 離した時のイベントがあるか
		/// </summary>
		public bool IsButtonUp {
			get { return onup != null; }
		}
		/// <summary>
		/// 表示中か
		/// </summary>
		public bool IsActive {
			get { return gameObject.activeSelf; }
			set { gameObject.SetActive(value); }
		}
		/// <summary>
		/// ワールド座標
		/// </summary>
		public Vector3 Position {
			get { return transform.position; }
			set { transform.position = value; }
		}
		/// <summary>
		/// 押した
		/// </summary>
		public void ButtonDown() {
			Call(ondown);
		}
		/// <summary>
		/// 離した
		/// </summary>
		public void ButtonUp() {
			Call(onup);
		}
		/// <summary>
		/// ドラッグ中
		/// </summary>
		public void ButtonMove() {
			Call(onmove);
		}
		/// <summary>
		/// ドラッグで離れた
		/// </summary>
		public void ButtonMoved() {
			Call(onmoved);
		}
		/// <summary>
		/// 押し続けている
		/// </summary>
		public void ButtonStay() {
			Call(onstay);
		}
		/// <summary>
		/// イベント呼び出し
		/// </summary>
		void Call(System.Action action) {
			if(action != null) {
				action();
			}
		}
	}
}
