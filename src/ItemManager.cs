using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// アイテム管理（アイテム欄。タグは所持フラグのSessionキー）
/// </summary>
public class ItemManager : MonoBehaviour {
	/// <summary>
	/// アイテム欄の枠
	/// </summary>
	[System.Serializable
	] public class Slot {
		public string tag;
		public string tex;
		/// <summary>
		/// 使用済みの枠表示
		/// </summary>
		public bool isframe;
	}
	private BaseGameManager manager;
	/// <summary>
	/// アイテムを上画面に出した時のイベント
	/// </summary>
	private System.Action<string> itemupevent;
	/// <summary>
	/// アイテム欄のタップの有効
	/// </summary>
	private bool iscoll = true;
	/// <summary>
	/// アイテム欄（並び順）
	/// </summary>
	public List<Slot> GetSlots { get; private set; }
	/// <summary>
	/// アイテム欄のタグ（並び順）
	/// </summary>
	public List<string> GetItems {
		get { return GetSlots.Select(slot => slot.tag).ToList(); }
	}
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(BaseGameManager _manager, System.Action<string> _itemupevent) {
		manager = _manager;
		itemupevent = _itemupevent;
		GetSlots = new List<Slot>();
	}
	/// <summary>
	/// アイテム入手（issoundがtrueなら入手音）
	/// </summary>
	public void ItemGet(string tex, string tag, bool issound) {
		if(issound) {
			AudioController.Play("item_up");
		}
		Slot slot = new Slot();
		slot.tag = tag;
		slot.tex = tex;
		GetSlots.Add(slot);
		Session.SetBool(tag, true);
	}
	/// <summary>
	/// アイテム使用（欄から外す）
	/// </summary>
	public void ItemUsed(params string[] tags) {
		for(int i = 0; i < tags.Length; i++) {
			GetSlots.RemoveAll(slot => slot.tag == tags[i]);
			Session.SetBool(tags[i], false);
		}
	}
	/// <summary>
	/// アイテムの絵の変更
	/// </summary>
	public void ItemTexChange(string tex, string tag) {
		GetSlot(tag).tex = tex;
	}
	/// <summary>
	/// アイテムを使用済みの枠にする（持ったまま）
	/// </summary>
	public void ItemUsedToFrame(string tag) {
		GetSlot(tag).isframe = true;
	}
	/// <summary>
	/// アイテム欄のタップの切り替え
	/// </summary>
	public void IsItemColl(bool _iscoll) {
		iscoll = _iscoll;
	}
	/// <summary>
	/// アイテム欄の枠をタップ（空の枠は何もしない）
	/// </summary>
	public void OnItem(int index) {
		if(!iscoll || index >= GetSlots.Count) {
			return;
		}
		string tag = GetSlots[index].tag;
		manager.GetUpScreen.Show(tag);
		if(itemupevent != null) {
			itemupevent(tag);
		}
	}
	/// <summary>
	/// タグの枠
	/// </summary>
	Slot GetSlot(string tag) {
		return GetSlots.Find(slot => slot.tag == tag);
	}
}
