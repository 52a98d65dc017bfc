using UnityEngine;

/// <summary>
/// 背景カメラ
/// </summary>
public class BgCamera : MonoBehaviour {
	/// <summary>
	/// 画面座標からワールド座標
	/// </summary>
	public Vector3 ScreenToWorldPoint(Vector3 position) {
		return GetComponent<Camera>().ScreenToWorldPoint(position);
	}
}
