// Stand-in for the audio toolkit's AudioItem (ClockStone-style audio library).

/// <summary>
/// 鳴らせるオーディオの項目
/// </summary>
[System.Serializable]
public class AudioItem {
	/// <summary>
	/// 項目の ID
	/// </summary>
	public string id;
	/// <summary>
	/// クリップの長さ（秒）
	/// </summary>
	public float clipLength;
}
