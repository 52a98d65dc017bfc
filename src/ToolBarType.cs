namespace UI {
	/// <summary>
	/// ツールバーの種類
	/// </summary>
	public enum ToolBarType {
		All,
		Top,
		Bottom
	}
}
