using UnityEngine;

namespace EscapeSystem {
	/// <summary>
	/// 背景一枚分のオブジェクトのまとまり（オブジェクト名が背景タグ、親の名前が場所）
	/// </summary>
	public class BgObjGroup : MonoBehaviour {
		/// <summary>
		/// GameObject
		/// </summary>
		public GameObject CacheGameObject {
			get { return gameObject; }
		}
	}
}
