using UnityEngine;

namespace ObjReference {
	/// <summary>
	/// 脱出扉
	/// </summary>
	public class EscapeDoor : MonoBehaviour {
		/// <summary>
		/// 扉を開ける（初回は扉の音）
		/// </summary>
		public void Open(bool isfirst) {
			if(isfirst) {
				AudioController.Play("door");
			}
			GetComponent<UITweener>().PlayForward();
		}
	}
}
