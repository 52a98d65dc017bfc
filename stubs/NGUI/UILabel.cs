// Stand-in for NGUI's UILabel (text widget of the NGUI UI library).

/// <summary>
/// 文字の UI 部品
/// </summary>
public class UILabel : UIWidget {
	/// <summary>
	/// 表示する文字
	/// </summary>
	public string text = string.Empty;
}
