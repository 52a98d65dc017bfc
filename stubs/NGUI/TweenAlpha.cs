// Stand-in for NGUI's TweenAlpha (alpha tween of the NGUI UI library).
using UnityEngine;

/// <summary>
/// 透明度のトゥイーン
/// </summary>
public class TweenAlpha : UITweener {
	/// <summary>
	/// 開始の透明度
	/// </summary>
	public float from = 1f;
	/// <summary>
	/// 終了の透明度
	/// </summary>
	public float to = 1f;

	/// <summary>
	/// 今の透明度（ウィジェットがあればその、無ければスプライトの）
	/// </summary>
	public float value {
		get {
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null) {
				return widget.alpha;
			}
			SpriteRenderer sprite = GetComponent<SpriteRenderer>();
			return sprite != null ? sprite.color.a : 1f;
		}
		set {
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null) {
				widget.alpha = value;
				return;
			}
			SpriteRenderer sprite = GetComponent<SpriteRenderer>();
			if (sprite != null) {
				Color color = sprite.color;
				color.a = value;
				sprite.color = color;
			}
		}
	}

	protected override void OnUpdate(float factor) {
		value = from + (to - from) * factor;
	}
}
