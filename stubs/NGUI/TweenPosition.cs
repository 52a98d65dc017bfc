// Stand-in for NGUI's TweenPosition (position tween of the NGUI UI library).
using UnityEngine;

/// <summary>
/// 位置のトゥイーン
/// </summary>
public class TweenPosition : UITweener {
	/// <summary>
	/// 開始の位置
	/// </summary>
	public Vector3 from;
	/// <summary>
	/// 終了の位置
	/// </summary>
	public Vector3 to;

	protected override void OnUpdate(float factor) {
		transform.localPosition = from + (to - from) * factor;
	}
}
