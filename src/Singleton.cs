using UnityEngine;

/// <summary>
/// シーンに一つだけのコンポーネント
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	/// <summary>
	/// 見つけたインスタンス
	/// </summary>
	private static T instance;
	/// <summary>
	/// インスタンス（シーンに無ければnull）
	/// </summary>
	public static T Instance {
		get {
			if(instance == null) {
				instance = FindObjectOfType<T>();
			}
			return instance;
		}
	}
}
