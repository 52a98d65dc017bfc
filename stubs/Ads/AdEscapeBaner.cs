// Stand-in for the ad library's AdEscapeBaner (the maker's banner for its other escape games).
using UnityEngine;

/// <summary>
/// 脱出ゲームのバナー
/// </summary>
public class AdEscapeBaner : MonoBehaviour {
	/// <summary>
	/// 表示中？
	/// </summary>
	public bool IsShow { get; private set; }

	/// <summary>
	/// 非表示で初期化
	/// </summary>
	public void Init() {
		IsShow = false;
	}

	/// <summary>
	/// 表示
	/// </summary>
	public void Show() {
		IsShow = true;
	}

	/// <summary>
	/// 非表示
	/// </summary>
	public void Hide() {
		IsShow = false;
	}
}
