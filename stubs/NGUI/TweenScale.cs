// Stand-in for NGUI's TweenScale (scale tween of the NGUI UI library).
using UnityEngine;

/// <summary>
/// 大きさのトゥイーン
/// </summary>
public class TweenScale : UITweener {
	/// <summary>
	/// 開始の大きさ
	/// </summary>
	public Vector3 from = Vector3.one;
	/// <summary>
	/// 終了の大きさ
	/// </summary>
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor) {
		transform.localScale = from + (to - from) * factor;
	}
}
