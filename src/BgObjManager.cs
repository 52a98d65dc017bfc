using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EscapeSystem;

/// <summary>
/// 背景オブジェクト管理（場所ごとの背景、アップは場所「アップ」）
/// </summary>
public class BgObjManager : MonoBehaviour {
	/// <summary>
	/// 背景アップの場所
	/// </summary>
	private const string uplocation = "アップ";
	/// <summary>
	/// 背景アップのフレーム
	/// </summary>
	[SerializeField
	] private BgObjEvent upframe = null;
	/// <summary>
	/// 場所ごとの背景
	/// </summary>
	private Dictionary<string, List<BgObjGroup>> locations = new Dictionary<string, List<BgObjGroup>>();
	/// <summary>
	/// 表示中の背景
	/// </summary>
	private BgObjGroup nowgroup = null;
	private bool iscoll, iscolllock;
	/// <summary>
	/// 背景アップのフレーム
	/// </summary>
	public BgObjEvent GetUpFrame {
		get { return upframe; }
	}
	/// <summary>
	/// 表示中の背景アップ
	/// </summary>
	public BgObjGroup NowBgUp { get; private set; }
	/// <summary>
	/// 現在の場所
	/// </summary>
	public string GetLocation { get; private set; }
	/// <summary>
	/// 現在の背景タグ
	/// </summary>
	public string GetBgTag { get; private set; }
	/// <summary>
	/// 現在の場所の表示名
	/// </summary>
	public string GetLocationName {
		get { return GetLocation.Replace("追加_", string.Empty); }
	}
	/// <summary>
	/// 現在の場所での背景の番号
	/// </summary>
	public int GetBgIndex {
		get { return locations[GetLocation].IndexOf(nowgroup); }
	}
	/// <summary>
	/// 現在の場所の背景の数
	/// </summary>
	public int GetBgCount {
		get { return locations[GetLocation].Count; }
	}
	/// <summary>
	/// trueの間はタップを無視
	/// </summary>
	public bool IsColl {
		get { return iscoll || iscolllock; }
		set { iscoll = value; }
	}
	/// <summary>
	/// trueの間はIsCollに関係なくタップを無視
	/// </summary>
	public bool IsCollLock {
		set { iscolllock = value; }
	}
	/// <summary>
	/// 初期化（背景をすべて隠す）
	/// </summary>
	public IEnumerator Init() {
		GetLocation = string.Empty;
		GetBgTag = string.Empty;
		BgObjGroup[] groups = GetComponentsInChildren<BgObjGroup>(true);
		for(int i = 0; i < groups.Length; i++) {
			string location = groups[i].transform.parent.name;
			if(!locations.ContainsKey(location)) {
				locations.Add(location, new List<BgObjGroup>());
			}
			locations[location].Add(groups[i]);
			groups[i].CacheGameObject.SetActive(false);
		}
		upframe.IsActive = false;
		yield return null;
	}
	/// <summary>
	/// 場所と背景タグで背景を表示
	/// </summary>
	public void ActiveStage(string location, string bgtag) {
		if(nowgroup != null) {
			nowgroup.CacheGameObject.SetActive(false);
		}
		nowgroup = GetGroup(location, bgtag);
		nowgroup.CacheGameObject.SetActive(true);
		GetLocation = location;
		GetBgTag = bgtag;
	}
	/// <summary>
	/// 背景アップを表示
	/// </summary>
	public void Show(string bgtag) {
		if(NowBgUp != null) {
			NowBgUp.CacheGameObject.SetActive(false);
		}
		NowBgUp = GetGroup(uplocation, bgtag);
		NowBgUp.CacheGameObject.SetActive(true);
	}
	/// <summary>
	/// 場所の背景をすべて隠す
	/// </summary>
	public void LocationHide(string location) {
		locations[location].ForEach(group => group.CacheGameObject.SetActive(false));
		if(location == uplocation) {
			NowBgUp = null;
		}
	}
	/// <summary>
	/// 現在の場所の番号の背景タグ
	/// </summary>
	public string GetStageTag(int index) {
		return locations[GetLocation][index].name;
	}
	/// <summary>
	/// 現在の場所の番号の背景を表示
	/// </summary>
	public void EventGroupActive(int index) {
		ActiveStage(GetLocation, GetStageTag(index));
	}
	/// <summary>
	/// 場所と背景タグの背景
	/// </summary>
	BgObjGroup GetGroup(string location, string bgtag) {
		return locations[location].Find(group => group.name == bgtag);
	}
}
