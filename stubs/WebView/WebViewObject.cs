// Stand-in for the web view plug-in's WebViewObject: records what it is told; nothing is opened.
using UnityEngine;

/// <summary>
/// 画面に重ねるウェブビュー
/// </summary>
public class WebViewObject : MonoBehaviour {
	/// <summary>
	/// ページの JavaScript から呼ばれるコールバック
	/// </summary>
	private System.Action<string> callback;
	/// <summary>
	/// 表示中？
	/// </summary>
	public bool IsVisible { get; private set; }
	/// <summary>
	/// 余白（左、上、右、下）
	/// </summary>
	public int[] GetMargins { get; private set; }
	/// <summary>
	/// 読み込んだ URL
	/// </summary>
	public string GetURL { get; private set; }

	/// <summary>
	/// コールバックを受けて初期化
	/// </summary>
	public void Init(System.Action<string> cb) {
		callback = cb;
	}

	/// <summary>
	/// 表示を切り替える
	/// </summary>
	public void SetVisibility(bool visibility) {
		IsVisible = visibility;
	}

	/// <summary>
	/// 画面端からの余白を決める
	/// </summary>
	public void SetMargins(int left, int top, int right, int bottom) {
		GetMargins = new int[] { left, top, right, bottom };
	}

	/// <summary>
	/// URL を読み込む
	/// </summary>
	public void LoadURLWithData(string url) {
		GetURL = url;
	}
}
