using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 拡張メソッド
/// </summary>
public static class MyExtention {
	/// <summary>
	/// コンポーネントのオブジェクトの表示切り替え
	/// </summary>
	public static void SetActive(this Component component, bool isactive) {
		component.gameObject.SetActive(isactive);
	}
	/// <summary>
	/// 表示中か
	/// </summary>
	public static bool IsActive(this GameObject obj) {
		return obj.activeSelf;
	}
	/// <summary>
	/// 表示切り替え
	/// </summary>
	public static void IsActive(this GameObject obj, bool isactive) {
		obj.SetActive(isactive);
	}
	/// <summary>
	/// ビットが立っているか
	/// </summary>
	public static bool HasFlag(this int value, int flag) {
		return (value & flag) == flag;
	}
	/// <summary>
	/// 同じ順で同じ中身か
	/// </summary>
	public static bool ListEqual(this List<string> list, List<string> other) {
		return list.SequenceEqual(other);
	}
	/// <summary>
	/// xとyだけで範囲内か
	/// </summary>
	public static bool Point2DContains(this Bounds bounds, Vector3 point) {
		return point.x >= bounds.min.x && point.x <= bounds.max.x && point.y >= bounds.min.y && point.y <= bounds.max.y;
	}
	/// <summary>
	/// Collider2D取得
	/// </summary>
	public static Collider2D GetCollider2D(this Component component) {
		return component.GetComponent<Collider2D>();
	}
	/// <summary>
	/// スプライトの透明度設定
	/// </summary>
	public static void SetColor(this UI2DSprite sprite, float alpha) {
		sprite.alpha = alpha;
	}
}
