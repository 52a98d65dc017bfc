// Stand-in for the ad library's AdInterstitial (the maker's ad wrapper): counts the interstitials shown.

/// <summary>
/// 全画面広告の管理
/// </summary>
public class AdInterstitial : Singleton<AdInterstitial> {
	/// <summary>
	/// 出した全画面広告の数
	/// </summary>
	public int GetShowCount { get; private set; }

	/// <summary>
	/// 広告の初期化（ここでは繋ぐ広告網が無い）
	/// </summary>
	public void Init() {
	}

	/// <summary>
	/// 全画面広告を出す
	/// </summary>
	public void FullScreenAdShow() {
		GetShowCount++;
	}
}
