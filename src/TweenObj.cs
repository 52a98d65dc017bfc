/*
 * Wraps an object's TweenPosition and TweenAlpha so both can be driven by one flags value; Init
 * must run before SetFinishEvent or Play, because the two tweener fields stay null until it
 * fetches them.
 */
using UnityEngine;
using EscapeSystem;

namespace GameExtention {
	/// <summary>
	/// 位置と透明度のトゥイーンを持つオブジェクト
	/// </summary>
	[System.Serializable
	] public class TweenObj {
		/// <summary>
		/// オブジェクト
		/// </summary>
		[SerializeField
		] private IObjEvent obj;
		private UITweener position, alpha;
		public TweenObj(IObjEvent _obj) {
			obj = _obj;
		}
		/// <summary>
		/// タップの当たり判定の有効
		/// </summary>
		public bool IsColl {
			// Reads and writes the collider on each access, with no cached copy.
			get { return obj.GetCollider2D().enabled; }
			set { obj.GetCollider2D().enabled = value; }
		}
		/// <summary>
		/// 表示
		/// </summary>
		public bool IsActive {
			set { obj.IsActive = value; }
		}
		/// <summary>
		/// 初期化（トゥイーン取得）
		/// </summary>
		public void Init() {
			position = obj.GetComponent<TweenPosition>();
			alpha = obj.GetComponent<TweenAlpha>();
		}
		/// <summary>
		/// トゥイーンが終わった時のイベント
		/// </summary>
		public void SetFinishEvent(TweenObjExtention.TweenerType type, System.Action action) {
			// The two checks are independent, so Position | Alpha applies the action to both
			// tweeners and a value with neither flag does nothing.
			if(type.HasFlag(TweenObjExtention.TweenerType.Position)) {
				position.SetOnFinished(action);
			}
			if(type.HasFlag(TweenObjExtention.TweenerType.Alpha)) {
				alpha.SetOnFinished(action);
			}
		}
		/// <summary>
		/// 再生（isforwardがfalseなら逆再生）
		/// </summary>
		public void Play(TweenObjExtention.TweenerType type, bool isforward) {
			if(type.HasFlag(TweenObjExtention.TweenerType.Position)) {
				Play(position, isforward);
			}
			if(type.HasFlag(TweenObjExtention.TweenerType.Alpha)) {
				Play(alpha, isforward);
			}
		}
		/// <summary>
		/// トゥイーン一つの再生
		/// </summary>
		void Play(UITweener tween, bool isforward) {
			if(isforward) {
				tween.PlayForward();
			} else {
				tween.PlayReverse();
			}
		}
	}
}
