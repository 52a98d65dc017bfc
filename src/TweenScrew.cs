using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// タップごとにトゥイーンで回して外すネジ
/// </summary>
public class TweenScrew : MonoBehaviour {
	/// <summary>
	/// 1タップごとのトゥイーン（数がタップ回数）
	/// </summary>
	[SerializeField
	] private List<UITweener> tweens = null;
	/// <summary>
	/// タップした時のイベント（falseならタップを数えない）
	/// </summary>
	public event System.Func<bool> OnTapEbent;
	/// <summary>
	/// 1タップ分のトゥイーンが終わった時のイベント（タップ回数）
	/// </summary>
	public event System.Action<int> OnTapFinishEbent;
	/// <summary>
	/// 外れた時のイベント
	/// </summary>
	public event System.Action OnFinish;
	/// <summary>
	/// 数えたタップ回数
	/// </summary>
	private int count;
	/// <summary>
	/// トゥイーン中
	/// </summary>
	private bool isplay;
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init() {
		count = 0;
		isplay = false;
		for(int i = 0; i < tweens.Count; i++) {
			tweens[i].SetOnFinished(TweenFinish);
		}
	}
	/// <summary>
	/// ネジをタップ
	/// </summary>
	public void OnTap() {
		if(isplay || count >= tweens.Count) {
			return;
		}
		if(OnTapEbent != null && !OnTapEbent()) {
			return;
		}
		isplay = true;
		count++;
		tweens[count - 1].PlayForward();
	}
	/// <summary>
	/// 1タップ分のトゥイーン終了
	/// </summary>
	void TweenFinish() {
		isplay = false;
		if(OnTapFinishEbent != null) {
			OnTapFinishEbent(count);
		}
		if(count >= tweens.Count && OnFinish != null) {
			OnFinish();
		}
	}
}
