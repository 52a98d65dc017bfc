/*
 * Keeps one close-up screen per item tag, found among its children at Init and keyed by object
 * name, and shows at most one at a time. Show and AllClose switch the up camera, background taps,
 * close button and arrows through the manager so the rest of the scene reacts, then fire OnShow or
 * OnAllClose.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EscapeSystem;
using UI;

/// <summary>
/// 上画面管理（アイテムのタグごとに一つの上画面）
/// </summary>
public class UpScreenManager : MonoBehaviour {
	/// <summary>
	/// 上画面を表示した時のイベント
	/// </summary>
	public System.Action OnShow;
	/// <summary>
	/// 上画面をすべて閉じた時のイベント
	/// </summary>
	public System.Action OnAllClose;
	private BaseGameManager manager;
	/// <summary>
	/// タグごとの上画面
	/// </summary>
	private Dictionary<string, UpObj> upobjs = new Dictionary<string, UpObj>();
	/// <summary>
	/// 表示中の上画面
	/// </summary>
	private UpObj nowupobj = null;
	private bool iscolllock;
	/// <summary>
	/// 上画面を表示中か
	/// </summary>
	public bool IsUp {
		get { return nowupobj != null; }
	}
	/// <summary>
	/// trueの間はタップを無視
	/// </summary>
	public bool IsColl {
		get { return iscolllock; }
	}
	/// <summary>
	/// タップのロック
	/// </summary>
	public bool IsCollLock {
		set { iscolllock = value; }
	}
	/// <summary>
	/// 表示中の上画面のタグ（無ければ空）
	/// </summary>
	public string GetUpObjTag {
		get { return IsUp ? nowupobj.name : string.Empty; }
	}
	/// <summary>
	/// 初期化（上画面をすべて隠す）
	/// </summary>
	public void Init(BaseGameManager _manager) {
		manager = _manager;
		UpObj[] objs = GetComponentsInChildren<UpObj>(true);
		for(int i = 0; i < objs.Length; i++) {
			// Dictionary.Add throws on a second child with the same name, so names must be unique.
			upobjs.Add(objs[i].name, objs[i]);
			objs[i].SetActive(false);
		}
	}
	/// <summary>
	/// 上画面を開く
	/// </summary>
	public void Show(string tag) {
		SelectShow(tag);
		manager.GetCameraCon.GetUpCamera.IsActive = true;
		manager.GetBgObj.IsColl = true;
		// The close button stays hidden while taps are locked.
		manager.GetToolBar.Bottombar.UpClose.IsActive = !iscolllock;
		manager.GetToolBar.Bottombar.IsArrowActive(UIBottombar.ArrowType.All, false);
		manager.UpToBgUpSwicth(true);
		manager.St5ArrowActiveSwitch();
		if(OnShow != null) {
			OnShow();
		}
	}
	/// <summary>
	/// 表示する上画面の切り替え
	/// </summary>
	public void SelectShow(string tag) {
		if(nowupobj != null) {
			nowupobj.SetActive(false);
		}
		// The indexer throws for a tag never registered or already removed by RemoveUpObj.
		nowupobj = upobjs[tag];
		nowupobj.SetActive(true);
	}
	/// <summary>
	/// 上画面を閉じる
	/// </summary>
	public void Close() {
		AllClose(true);
	}
	/// <summary>
	/// 上画面をすべて閉じる（iscloseeventがtrueなら閉じた時のイベントも）
	/// </summary>
	public void AllClose(bool iscloseevent) {
		if(!IsUp) {
			return;
		}
		// nowupobj is cleared before the callbacks, so IsUp is already false inside them; the
		// local keeps the screen for its close event.
		UpObj upobj = nowupobj;
		upobj.SetActive(false);
		nowupobj = null;
		manager.GetCameraCon.GetUpCamera.IsActive = false;
		manager.GetBgObj.IsColl = false;
		manager.GetToolBar.Bottombar.UpClose.IsActive = false;
		if(!manager.IsBgUp) {
			manager.GetToolBar.Bottombar.IsArrowActive(UIBottombar.ArrowType.All, true);
			// Arrows are shown only outside the background close-up view, and this call hides them
			// again when there is a single background.
			manager.GetToolBar.BottombarActiveSwitch();
		}
		manager.UpToBgUpSwicth(false);
		manager.St5ArrowActiveSwitch();
		if(OnAllClose != null) {
			OnAllClose();
		}
		// The screen's own close event runs last, after OnAllClose.
		if(iscloseevent) {
			upobj.CloseEvent();
		}
	}
	/// <summary>
	/// 使ったアイテムの上画面を外す
	/// </summary>
	public void RemoveUpObj(params string[] tags) {
		for(int i = 0; i < tags.Length; i++) {
			// Removing a tag only drops it from the lookup; a screen shown under that tag stays
			// open.
			upobjs.Remove(tags[i]);
		}
	}
	/// <summary>
	/// 上画面をすべて破棄
	/// </summary>
	public IEnumerator IDestroy() {
		foreach(UpObj upobj in upobjs.Values) {
			Destroy(upobj.gameObject);
		}
		upobjs.Clear();
		nowupobj = null;
		yield return null;
	}
	/// <summary>
	/// タグの上画面
	/// </summary>
	public UpObj GetUpObj(string tag) {
		return upobjs[tag];
	}
	/// <summary>
	/// タグの上画面の子オブジェクトのタップイベント
	/// </summary>
	public IObjEvent GetUpObjEvent(string tag, string child) {
		return GetUpObj(tag).GetUpObjEvent(child);
	}
}
