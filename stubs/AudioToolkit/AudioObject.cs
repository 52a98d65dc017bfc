// Stand-in for the audio toolkit's AudioObject (ClockStone-style audio library).

/// <summary>
/// 鳴らしたオーディオ（音は出さず状態だけ持つ）
/// </summary>
public class AudioObject {
	/// <summary>
	/// 再生の状態
	/// </summary>
	public enum State {
		Playing,
		Paused,
		Stopped
	}

	/// <summary>
	/// 項目の ID
	/// </summary>
	public string id;
	/// <summary>
	/// クリップの長さ（秒）
	/// </summary>
	public float clipLength;
	/// <summary>
	/// 今の状態
	/// </summary>
	public State state;
}
