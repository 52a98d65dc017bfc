// Stand-in for the ad library's AdTag (the maker's ad wrapper).

/// <summary>
/// まとめて扱う広告の種類
/// </summary>
public enum AdTag {
	NormalBanner
}
