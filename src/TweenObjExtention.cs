namespace GameExtention {
	/// <summary>
	/// TweenObjの拡張
	/// </summary>
	public class TweenObjExtention {
		/// <summary>
		/// トゥイーンの種類
		/// </summary>
		[System.Flags
		] public enum TweenerType {
			Position = 1,
			Alpha = 2
		}
	}
}
