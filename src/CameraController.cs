using UnityEngine;

namespace GameExtention {
	/// <summary>
	/// カメラの管理システム
	/// </summary>
	public class CameraController : MonoBehaviour {
		/// <summary>
		/// 背景カメラ
		/// </summary>
		public BgCamera GetBgCamera { get; private set; }
		/// <summary>
		/// 上画面カメラ
		/// </summary>
		public UpCamera GetUpCamera { get; private set; }
		/// <summary>
		/// 初期化（上画面カメラは閉じておく）
		/// </summary>
		public void Init() {
			GetBgCamera = GetComponentInChildren<BgCamera>(true);
			GetUpCamera = GetComponentInChildren<UpCamera>(true);
			GetUpCamera.IsActive = false;
		}
	}
}
