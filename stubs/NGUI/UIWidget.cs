// Stand-in for NGUI's UIWidget (base of the NGUI UI library's widgets).
using UnityEngine;

/// <summary>
/// 色を持つ UI 部品
/// </summary>
public class UIWidget : MonoBehaviour {
	/// <summary>
	/// 色
	/// </summary>
	public Color color = Color.white;

	/// <summary>
	/// 透明度
	/// </summary>
	public float alpha {
		get { return color.a; }
		set { color.a = value; }
	}
}
