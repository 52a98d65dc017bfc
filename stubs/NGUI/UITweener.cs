// Stand-in for NGUI's UITweener (tween base class of the NGUI UI library).
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 毎フレーム進むトゥイーンの基底
/// </summary>
public abstract class UITweener : MonoBehaviour {
	/// <summary>
	/// 再生にかかる秒数
	/// </summary>
	public float duration = 1f;
	/// <summary>
	/// 進み具合（0 で開始値、1 で終了値）
	/// </summary>
	private float factor;
	/// <summary>
	/// 再生中？
	/// </summary>
	private bool isplaying;
	/// <summary>
	/// 前へ進む？
	/// </summary>
	private bool isforward;
	/// <summary>
	/// 再生が終わった時のコールバック
	/// </summary>
	private List<System.Action> onfinished = new List<System.Action>();

	/// <summary>
	/// 終了値へ向けて再生
	/// </summary>
	public void PlayForward() {
		isforward = true;
		isplaying = true;
	}

	/// <summary>
	/// 開始値へ向けて逆再生
	/// </summary>
	public void PlayReverse() {
		isforward = false;
		isplaying = true;
	}

	/// <summary>
	/// 終わった時のコールバックを置き換える
	/// </summary>
	public void SetOnFinished(System.Action callback) {
		onfinished.Clear();
		onfinished.Add(callback);
	}

	/// <summary>
	/// 終わった時のコールバックを足す
	/// </summary>
	public void AddOnFinished(System.Action callback) {
		onfinished.Add(callback);
	}

	/// <summary>
	/// 再生中なら進めて値を当て、端に着いたら止めてコールバックを呼ぶ
	/// </summary>
	void Update() {
		if (!isplaying) {
			return;
		}
		float delta = Time.deltaTime / duration;
		factor = Mathf.Clamp01(isforward ? factor + delta : factor - delta);
		OnUpdate(factor);
		if (factor == (isforward ? 1f : 0f)) {
			isplaying = false;
			foreach (System.Action callback in new List<System.Action>(onfinished)) {
				callback();
			}
		}
	}

	/// <summary>
	/// 進み具合の値を当てる
	/// </summary>
	protected abstract void OnUpdate(float factor);
}
