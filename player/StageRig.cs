/*
 * Builds the shared stage hierarchy under a manager object: a camera rig, the background tree, an
 * up screen with one child per item tag, an item manager, vibration and an input trigger. Create
 * clears and refills the static groups map, which links each background tag, up tag and item tag
 * to the Transform under which Obj and Lock place tappable objects. Obj and Lock therefore work
 * only after Create has run with those tags. Stage wraps Create with audio, ad objects and a
 * StageBehavior, then adds the game manager type.
 */
using System.Collections.Generic;
using UnityEngine;
using EscapeSystem;
using GameExtention;

/// <summary>
/// ステージ共通の部品(カメラ、背景、上画面、アイテム欄、揺れ、入力)
/// </summary>
public static class StageRig {
	/// <summary>名前(背景タグ、アップのタグ、アイテムのタグ)ごとのオブジェクトの置き場</summary>
	static Dictionary<string, Transform> groups = new Dictionary<string, Transform>();

	/// <summary>
	/// manager の下に組み立てる。bgs は "場所/背景"、ups はアップのタグ、items はアイテムのタグ。
	/// 背景は z 0、アップのフレームは z -1、アップは z -2 (z の小さい方がタップされる)
	/// </summary>
	public static void Create(GameObject manager, string[] bgs, string[] ups, string[] items) {
		// Entries from an earlier Create are dropped before this call registers its own tags.
		groups.Clear();
		Transform parent = manager.transform;
		// These layer indices become the bit masks that the input trigger gets below.
		int bglayer = LayerMask.NameToLayer("BgObj"), uplayer = LayerMask.NameToLayer("UpObj");
		GameObject cameras = Build.Obj("CameraController", parent, 0f, 0f);
		Build.Add<CameraController>(cameras);
		GameObject bgcamera = Build.Obj("BgCamera", cameras.transform, 0f, 0f);
		Build.Add<Camera>(bgcamera);
		Build.Add<BgCamera>(bgcamera);
		// The up camera is placed at x 100, the same x as UpScreenManager, away from the
		// backgrounds at x 0.
		GameObject upcamera = Build.Obj("UpCamera", cameras.transform, 100f, 0f);
		Build.Add<Camera>(upcamera);
		Build.Add<UpCamera>(upcamera);

		GameObject bgobj = Build.Obj("BgObjManager", parent, 0f, 0f);
		bgobj.layer = bglayer;
		foreach(string bg in bgs) {
			// Each entry must contain '/'. For example, "Room/North" gives location "Room" and
			// group tag "North"; a third part would be ignored.
			string[] pair = bg.Split('/');
			Group(Location(bgobj.transform, pair[0], 0f), pair[1]);
		}
		// The name matches BgObjManager's up location, so Init files these groups under it. If a
		// bgs entry already created "アップ" at z 0, Location reuses that node and z -2 is not
		// applied.
		Transform up = Location(bgobj.transform, "アップ", -2f);
		foreach(string tag in ups) {
			Group(up, tag);
		}
		GameObject frame = Build.Obj("UPフレーム", bgobj.transform, 0f, 0f);
		// The frame sits at z -1, between backgrounds at z 0 and ups at z -2, so up objects are
		// hit before the frame.
		frame.transform.localPosition = new Vector3(0f, 0f, -1f);
		Build.Coll(frame, 6f, 10f);
		Build.Sprite(frame, 6f, 10f);
		// The frame's BgObjEvent is handed to BgObjManager as "upframe", and BgObjManager.Init
		// hides it.
		Build.Set(Build.Add<BgObjManager>(bgobj), "upframe", Build.Add<BgObjEvent>(frame));

		GameObject upscreen = Build.Obj("UpScreenManager", parent, 100f, 0f);
		upscreen.layer = uplayer;
		Build.Add<UpScreenManager>(upscreen);
		foreach(string tag in items) {
			GameObject upobj = Build.Obj(tag, upscreen.transform, 0f, 0f);
			Build.Add<UpObj>(upobj);
			// Item tags share the map with background and up tags, so a repeated tag keeps only
			// the last Transform.
			groups[tag] = upobj.transform;
		}

		Build.Add<ItemManager>(Build.Obj("ItemManager", parent, 0f, 0f));
		Build.Set(Build.Add<TrainVibration>(Build.Obj("TrainVibration", parent, 0f, 0f)), "target", bgcamera.transform);
		var trigger = Build.Add<InputEventTrigger>(Build.Obj("InputEventTrigger", parent, 0f, 0f));
		// A layer index becomes a one-bit mask; for example, layer 8 gives 1 << 8 = 256.
		Build.Set(trigger, "bgobjlayers", (LayerMask)(1 << bglayer));
		Build.Set(trigger, "upobjlayers", (LayerMask)(1 << uplayer));
		Build.Set(trigger, "tapeffectactive", InputEventTrigger.TapEffectActive.ON);
		GameObject tap = Build.Obj("TapEffect", trigger.transform, 0f, 0f);
		// The tap effect is kept inactive and is passed to the trigger as its prefab.
		tap.SetActive(false);
		Build.Set(trigger, "tapprefab", tap);
	}
	/// <summary>
	/// ステージのシーン共通の部品: 音、広告、マネージャー(StageRig と StageBehavior つき)。ステージの部品を返す
	/// </summary>
	public static T Stage<T>(string[] bgs, string[] ups, string[] items) where T : BaseGameManager {
		Scenes.Audio();
		Build.Add<AdManager>(Build.Obj("AdManager", null, 0f, 0f));
		Build.Add<AdInterstitial>(Build.Obj("AdInterstitial", null, 0f, 0f));
		GameObject manager = Build.Obj("Manager", null, 0f, 0f);
		// The rig is built before StageBehavior and T are added, so those components are added to
		// a manager that already has its children.
		Create(manager, bgs, ups, items);
		Build.Set(Build.Add<StageBehavior>(manager), "movecolor", Color.black);
		return Build.Add<T>(manager);
	}
	/// <summary>
	/// group (背景タグ、アップのタグ、アイテムのタグ)にタップできるオブジェクトを置く。
	/// ontap は指を離した時に呼ばれる(null なら押しても何もしない)
	/// </summary>
	public static BgObjEvent Obj(string group, string name, float x, float y, float w, float h, System.Action ontap) {
		// Throws KeyNotFoundException unless Create registered group; x and y are relative to that
		// group's Transform.
		GameObject go = Build.Obj(name, groups[group], x, y);
		Build.Coll(go, w, h);
		Build.Sprite(go, w, h);
		var obj = Build.Add<BgObjEvent>(go);
		Build.Set(obj, "onup", ontap);
		return obj;
	}
	/// <summary>場所のオブジェクト</summary>
	static Transform Location(Transform bgobj, string name, float z) {
		Transform location = bgobj.Find(name);
		if(location == null) {
			location = Build.Obj(name, bgobj, 0f, 0f).transform;
			location.localPosition = new Vector3(0f, 0f, z);
		}
		return location;
	}
	/// <summary>背景一枚分のまとまり</summary>
	static void Group(Transform location, string tag) {
		GameObject go = Build.Obj(tag, location, 0f, 0f);
		Build.Add<BgObjGroup>(go);
		groups[tag] = go.transform;
	}
	/// <summary>位置のトゥイーン(今の位置から dx, dy 動く)</summary>
	public static TweenPosition Slide(Component obj, float dx, float dy, float time) {
		TweenPosition tween = Build.Add<TweenPosition>(obj.gameObject);
		tween.from = obj.transform.localPosition;
		tween.to = tween.from + new Vector3(dx, dy, 0f);
		tween.duration = time;
		return tween;
	}
	/// <summary>
	/// 文字ロック: group に count 個のボタン Key0.. (TextMesh つき、タップで OnTextMesh(i))
	/// </summary>
	public static Text3DLock Lock(string group, int count) {
		Text3DLock textlock = null;
		var buttons = new List<BgObjEvent>();
		for(int i = 0; i < count; i++) {
			int index = i;
			// Keys are centred on 0 at a 1.2 spacing; count 4 gives x = -1.8, -0.6, 0.6, 1.8. The
			// lambda reads textlock when tapped, after it is assigned below, and index is copied
			// per key so each key reports its own number.
			BgObjEvent button = StageRig.Obj(group, "Key" + i, (i - (count - 1) / 2f) * 1.2f, 0f, 1f, 1f, () => textlock.OnTextMesh(index));
			Build.Add<TextMesh>(button.gameObject).text = "A";
			buttons.Add(button);
		}
		// count must be at least 1 because the lock object is placed beside the first key, under
		// the same group.
		GameObject go = Build.Obj("Lock", buttons[0].transform.parent, 0f, 0f);
		// The object stays inactive while buttons and labels are set, so the component's
		// enable-time code sees filled fields once it is activated.
		go.SetActive(false);
		textlock = Build.Add<Text3DLock>(go);
		Build.Set(textlock, "buttons", buttons);
		var labels = new List<string>();
		// All 26 letters A–Z become the selectable labels.
		foreach(char letter in "ABCDEFGHIJKLMNOPQRSTUVWXYZ") {
			labels.Add(letter.ToString());
		}
		Build.Set(textlock, "labels", labels);
		go.SetActive(true);
		return textlock;
	}
}
