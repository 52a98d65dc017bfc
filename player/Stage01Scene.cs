/*
 * Builds Stage01 through StageRig: backgrounds, close-up views and item names, then a table of
 * tappable background objects made into BgObjEvents kept by name. Chosen objects are then adjusted
 * and stored into Stage01 and StageBehavior fields by name, along with tweens for the screw,
 * stopper and door, an opening fader and a light sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using EscapeSystem;
using GameExtention;

/// <summary>
/// Stage01 のシーン(客室から出る。廊下と食堂は矢印で、アップは割れた窓、椅子の下、絵画、他の客室)
/// </summary>
public static class Stage01Scene {
	public static void Create() {
		var st = StageRig.Stage<Stage01>(new[] { "客室/客室", "列車/廊下右", "列車/食堂" },
			new[] { "客室の窓", "客室の椅子の下", "廊下の絵画", "廊下の絵画の拡大", "他の客室" }, new[] { "コイン", "レンチ" });
		var sb = st.GetComponent<StageBehavior>();
		GameObject m = st.gameObject;
		// Declared before the table so the Screw row's lambda can capture it; the lambda reads it
		// at tap time and so sees the component assigned below.
		TweenScrew screw = null;
		// 背景のタップできるもの: 置き場、名前、x、y、幅、高さ、タップの処理
		var objs = new Dictionary<string, BgObjEvent>();
		// Columns are read back by position and cast in the loop below, so every x, y, width and
		// height must be a float literal, since an int would fail to unbox.
		object[,] table = {
			{ "客室", "Coin", -1.5f, -1.5f, 1f, 1f, (System.Action)st.OnGetCOin },
			{ "客室", "Window", 0f, 3f, 2f, 1f, (System.Action)st.OnRoomWindow },
			{ "客室", "WindowBreak", 0f, 3f, 2f, 1f, null },
			{ "客室", "Chair", 1.5f, -1.5f, 1f, 1f, (System.Action)(() => sb.OnBgUpShow("客室の椅子の下")) },
			{ "客室", "RoomDoor", -2.2f, 1f, 1f, 2f, (System.Action)st.OnRoomDoor },
			{ "客室", "ToCorridor", 2f, 1f, 1f, 1f, (System.Action)sb.OnMoveCorridor },
			{ "客室の椅子の下", "Screw", -1f, 0f, 1f, 1f, (System.Action)(() => screw.OnTap()) },
			{ "客室の椅子の下", "Wrench", 1f, 0f, 1f, 1f, (System.Action)st.OnGetWrench },
			{ "客室の窓", "Stoper", 0f, 0f, 1f, 2f, (System.Action)st.OnStoper },
			{ "廊下右", "ToRoom", -1.5f, 1f, 1f, 2f, (System.Action)sb.OnMoveRoom },
			{ "廊下右", "Painting", 1f, 2f, 1.5f, 1f, (System.Action)(() => sb.OnBgUpShow("廊下の絵画")) },
			{ "廊下右", "OtherRoom", 1f, 0f, 1f, 1.5f, (System.Action)(() => sb.OnBgUpShow("他の客室")) },
			{ "廊下右", "RoomPlate", -1.5f, 2.5f, 0.8f, 0.5f, (System.Action)(() => sb.OnSerifPlace("ドア")) },
			{ "廊下の絵画", "PaintingZoom", 0f, 0f, 2f, 2f, (System.Action)(() => sb.OnBgUpShow("廊下の絵画の拡大")) },
			{ "他の客室", "WarehouseDoor", 0f, 0f, 1.5f, 3f, (System.Action)sb.OnMoveWarehouse },
			{ "食堂", "ToRoom", 2f, 1f, 1f, 2f, (System.Action)sb.OnMoveRoom },
			{ "食堂", "EndVehicle", -2f, 1f, 1f, 2f, (System.Action)sb.OnMoveEndVehicle },
			{ "食堂", "Cup", 0f, -3f, 1f, 1f, (System.Action)sb.OnNoneGetItem },
			{ "食堂", "DiningWindow", 1f, 2.5f, 1.5f, 1f, (System.Action)(() => sb.OnCommonSerifPlace("暗い場所")) },
		};
		// A repeated name overwrites the earlier entry: ToRoom is in both 廊下右 and 食堂, so
		// objs["ToRoom"] ends as the 食堂 one, though both objects are built.
		for(int i = 0; i < table.GetLength(0); i++) {
			objs[(string)table[i, 1]] = StageRig.Obj((string)table[i, 0], (string)table[i, 1], (float)table[i, 2], (float)table[i, 3],
				(float)table[i, 4], (float)table[i, 5], (System.Action)table[i, 6]);
		}
		var item = new Stage01.Item();
		item.coin = objs["Coin"];
		// The coin starts inactive.
		item.coin.IsActive = false;
		item.wrench = objs["Wrench"];
		Build.Set(st, "item", item);
		// The broken window shares Window's spot but has no collider and starts inactive.
		objs["WindowBreak"].IsColl = false;
		objs["WindowBreak"].IsActive = false;
		Build.Set(st, "windowbreak", objs["WindowBreak"]);
		Build.Set(sb, "warehouse_door", objs["WarehouseDoor"]);
		Build.Set(st, "train_anima", Build.Add<Animator>(Build.Obj("Train", m.transform, 0f, 0f)));
		// ネジは2回のタップで回る
		screw = Build.Add<TweenScrew>(objs["Screw"].gameObject);
		// The first tween moves the screw up 0.1 and the second up 0.2, each over 0.3 seconds.
		Build.Set(screw, "tweens", new List<UITweener> { StageRig.Slide(objs["Screw"], 0f, 0.1f, 0.3f), StageRig.Slide(objs["Screw"], 0f, 0.2f, 0.3f) });
		Build.Set(st, "screw", screw);
		// つっかえ棒は上へ動きながら消える
		StageRig.Slide(objs["Stoper"], 0f, 1f, 0.5f);
		TweenAlpha fade = Build.Add<TweenAlpha>(objs["Stoper"].gameObject);
		fade.to = 0f;
		// The slide and the fade both last 0.5 seconds.
		fade.duration = 0.5f;
		Build.Set(st, "stoper", new TweenObj(objs["Stoper"]));
		// ドアは横へ開き、開き終わるとクリア
		TweenPosition door = StageRig.Slide(objs["RoomDoor"], -0.8f, 0f, 1f);
		door.AddOnFinished(st.RoomDoorTweenFinish);
		Build.Set(st, "roomdoor", door);
		TweenAlpha opfader = Build.Add<TweenAlpha>(Build.Obj("OpFader", m.transform, 0f, 0f));
		// The opening fader goes from 1 to 0, opaque to clear.
		opfader.from = 1f;
		opfader.to = 0f;
		Build.Set(st, "opfader", opfader);
		SpriteRenderer light = Build.Sprite(Build.Obj("Light", m.transform, 0f, 0f), 6f, 10f);
		// The 6 by 10 light sprite starts disabled.
		light.enabled = false;
		Build.Set(st, "light", light);
	}
}
