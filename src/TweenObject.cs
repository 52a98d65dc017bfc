/*
 * Plays forward every tweener on this object itself; the search also returns children and inactive
 * objects, and the loop keeps only this object's own.
 */
using UnityEngine;

namespace TweenExtension {
	/// <summary>
	/// オブジェクトのトゥイーンをまとめて再生
	/// </summary>
	public class TweenObject : MonoBehaviour {
		/// <summary>
		/// このオブジェクトのトゥイーンをすべて再生（子は含まない）
		/// </summary>
		public void PlayForward() {
			UITweener[] tweens = GetComponentsInChildren<UITweener>(true);
			for(int i = 0; i < tweens.Length; i++) {
				if(tweens[i].gameObject == gameObject) {
					tweens[i].PlayForward();
				}
			}
		}
	}
}
