using UnityEngine;

/// <summary>
/// 列車の揺れ（targetを上下に揺らす）
/// </summary>
public class TrainVibration : MonoBehaviour {
	/// <summary>
	/// 揺らすもの
	/// </summary>
	[SerializeField
	] private Transform target = null;
	/// <summary>
	/// 揺れ幅
	/// </summary>
	[SerializeField
	] private float range = 0.02f;
	/// <summary>
	/// 揺らす前の位置
	/// </summary>
	private Vector3 basepos;
	/// <summary>
	/// 揺れているか
	/// </summary>
	public bool IsPlay { get; private set; }
	/// <summary>
	/// 揺らす
	/// </summary>
	public void Play() {
		if(!IsPlay) {
			basepos = target.localPosition;
			IsPlay = true;
		}
	}
	/// <summary>
	/// 止める
	/// </summary>
	public void Stop() {
		if(IsPlay) {
			IsPlay = false;
			target.localPosition = basepos;
		}
	}
	void Update() {
		if(IsPlay) {
			target.localPosition = basepos + Vector3.up * (Time.frameCount % 2 == 0 ? range : -range);
		}
	}
}
