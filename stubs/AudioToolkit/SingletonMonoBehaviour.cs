// Stand-in for the audio toolkit's SingletonMonoBehaviour<T> (ClockStone-style audio library).
using UnityEngine;

/// <summary>
/// シーンに一つだけ置かれるコンポーネントの基底
/// </summary>
public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {
	/// <summary>
	/// 見つけたインスタンス
	/// </summary>
	private static T instance;

	/// <summary>
	/// 生きているインスタンス（シーンに無ければ null）
	/// </summary>
	public static T Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<T>();
			}
			return instance;
		}
	}
}
