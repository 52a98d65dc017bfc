using UnityEngine;

/// <summary>
/// 上画面カメラ
/// </summary>
public class UpCamera : MonoBehaviour {
	/// <summary>
	/// 2Dか3Dか
	/// </summary>
	public enum CameraType {
		Camera2D,
		Camera3D
	}
	/// <summary>
	/// 2Dか3Dか
	/// </summary>
	public CameraType cameratype = CameraType.Camera2D;
	/// <summary>
	/// 写しているか
	/// </summary>
	public bool IsActive {
		get { return GetComponent<Camera>().enabled; }
		set { GetComponent<Camera>().enabled = value; }
	}
	/// <summary>
	/// 画面座標からワールド座標
	/// </summary>
	public Vector3 ScreenToWorldPoint(Vector3 position) {
		return GetComponent<Camera>().ScreenToWorldPoint(position);
	}
	/// <summary>
	/// 画面座標からのレイ
	/// </summary>
	public Ray ScreenPointToRay(Vector3 position) {
		return GetComponent<Camera>().ScreenPointToRay(position);
	}
}
