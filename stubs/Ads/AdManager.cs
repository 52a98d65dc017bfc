// Stand-in for the ad library's AdManager (the maker's ad wrapper): keeps which banners are shown.
using System.Collections.Generic;

/// <summary>
/// バナー広告の管理
/// </summary>
public class AdManager : Singleton<AdManager> {
	/// <summary>
	/// 広告を出す？（何も購入されていない。テストだけが変える）
	/// </summary>
	public static bool IsAd { get; set; } = true;
	/// <summary>
	/// 表示中のバナー
	/// </summary>
	private List<string> banners = new List<string>();

	/// <summary>
	/// 表示中のバナー（出した順）
	/// </summary>
	public List<string> GetBanners {
		get { return banners; }
	}

	/// <summary>
	/// 広告の初期化（ここでは繋ぐ広告網が無い）
	/// </summary>
	public void Init() {
	}

	/// <summary>
	/// バナーを出す
	/// </summary>
	public void BannerShow(string tag) {
		if (!banners.Contains(tag)) {
			banners.Add(tag);
		}
	}

	/// <summary>
	/// バナーを隠す（string.Empty で全て）
	/// </summary>
	public void BannerHide(string tag) {
		if (tag == string.Empty) {
			banners.Clear();
		} else {
			banners.Remove(tag);
		}
	}

	/// <summary>
	/// 通常バナー（上段・下段のバナー）を隠す
	/// </summary>
	public void BannerHide(AdTag tag) {
		BannerHide("上段バナー");
		BannerHide("下段バナー");
		BannerHide("下段バナーアップ");
	}

	/// <summary>
	/// レクタングル広告を出す
	/// </summary>
	public void RectangleShow(string tag) {
		BannerShow(tag);
	}
}
