using UnityEngine;

namespace EscapeSystem {
	/// <summary>
	/// 背景のオブジェクト
	/// </summary>
	public class BgObjEvent : IObjEvent {
		/// <summary>
		/// タップの当たり判定の有効
		/// </summary>
		public bool IsColl {
			set { GetComponent<Collider2D>().enabled = value; }
		}
		/// <summary>
		/// 絵の表示
		/// </summary>
		public bool IsRender {
			get { return GetSpriteRenderer.enabled; }
			set { GetSpriteRenderer.enabled = value; }
		}
		/// <summary>
		/// 絵
		/// </summary>
		public SpriteRenderer GetSpriteRenderer {
			get { return GetComponent<SpriteRenderer>(); }
		}
		/// <summary>
		/// Transform
		/// </summary>
		public Transform CacheTransform {
			get { return transform; }
		}
	}
}
