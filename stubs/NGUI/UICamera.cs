// Stand-in for NGUI's UICamera (event camera of the NGUI UI library).
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UI を映すカメラ
/// </summary>
public class UICamera : MonoBehaviour {
	/// <summary>
	/// 起きた順の UI カメラ
	/// </summary>
	private static List<UICamera> list = new List<UICamera>();

	/// <summary>
	/// 最初に起きて今も残る UI カメラのカメラ
	/// </summary>
	public static Camera mainCamera {
		get {
			list.RemoveAll(uicamera => uicamera == null);
			return list.Count > 0 ? list[0].cachedCamera : null;
		}
	}

	/// <summary>
	/// 同じオブジェクトのカメラ
	/// </summary>
	public Camera cachedCamera {
		get { return GetComponent<Camera>(); }
	}

	void Awake() {
		list.Add(this);
	}
}
