/*
 * Builds Stage03: a napkin, a light bulb whose key drops, a window wiped by dragging the napkin, a
 * pot, a door with a keyhole, and in the other cabin a broom, a warehouse door and a
 * three-character lock. Objects come from StageRig.Obj and go to Stage03 and StageBehavior by
 * field name.
 */
using UnityEngine;
using EscapeSystem;
using GameExtention;

/// <summary>
/// Stage03 のシーン
/// </summary>
public static class Stage03Scene {
	public static void Create() {
		Stage03 stage = StageRig.Stage<Stage03>(new[] { "列車/食堂", "列車/廊下右" }, new[] { "他の客室", "他の客室の入力装置拡大" }, new[] { "ナプキン", "ナプキン広げる", "箒", "鍵" });
		StageBehavior behavior = stage.GetComponent<StageBehavior>();
		var item = new Stage03.Item();
		item.napkin = StageRig.Obj("食堂", "Napkin", 1.2f, -1.5f, 1f, 0.6f, stage.OnGetNapkin);
		StageRig.Obj("ナプキン", "NapkinUp", 0f, 0f, 3f, 3f, stage.OnNapkin);
		StageRig.Obj("食堂", "LightBulb", -1.5f, 3f, 1f, 1f, stage.OnLightBulb);
		// The key shares the bulb's spot and tap handler.
		item.key = StageRig.Obj("食堂", "Key", -1.5f, 3f, 0.5f, 0.5f, stage.OnLightBulb);
		// The key drops 4 over 0.5 seconds, then KeyTweenFinish runs.
		item.keyeffect = StageRig.Slide(item.key, 0f, -4f, 0.5f);
		item.keyeffect.AddOnFinished(stage.KeyTweenFinish);

		// 窓: 押すと OnWindow、離すと OnWindowRelease。ナプキンは窓の当たり判定の中を指について動く
		BgObjEvent window = StageRig.Obj("食堂", "Window", 0.5f, 1.5f, 2.4f, 2f, stage.OnWindowRelease);
		Build.Set(window, "ondown", (System.Action)stage.OnWindow);
		// The window's collider becomes napkinpoint, the area the napkin may move in.
		Build.Set(stage, "napkinpoint", window.GetCollider2D());
		// BgNapkin is centred on the window but smaller, with no handler, no collider, and
		// inactive.
		BgObjEvent napkin = StageRig.Obj("食堂", "BgNapkin", 0.5f, 1.5f, 1f, 0.6f, null);
		napkin.IsColl = false;
		napkin.IsActive = false;
		Build.Set(stage, "bgnapkin", napkin);
		BgObjEvent pot = StageRig.Obj("食堂", "Pot", 0.5f, 0.5f, 1f, 0.8f, stage.OnPot);
		// The pot moves 1.5 to the left over 0.5 seconds, then PotTweenFinish runs.
		TweenPosition potslide = StageRig.Slide(pot, -1.5f, 0f, 0.5f);
		potslide.AddOnFinished(stage.PotTweenFinish);
		Build.Set(stage, "pot", potslide);
		BgObjEvent door = StageRig.Obj("食堂", "Door", -1.9f, -0.5f, 1f, 2.5f, stage.OnKeyHole);
		StageRig.Slide(door, -1f, 0f, 1f);
		Build.Set(stage, "door", new TweenObj(door));

		StageRig.Obj("廊下右", "OtherCabin", 1.5f, 0f, 1f, 2f, () => behavior.OnBgUpShow("他の客室"));
		item.bloom = StageRig.Obj("他の客室", "Bloom", 0f, 0f, 1f, 2f, stage.OnGetBloom);
		Build.Set(stage, "item", item);
		// The warehouse door is stored in StageBehavior, not in Stage03.
		Build.Set(behavior, "warehouse_door", StageRig.Obj("他の客室", "WarehouseDoor", 0f, 0f, 2f, 3f, behavior.OnMoveWarehouse));
		BgObjEvent panel = StageRig.Obj("他の客室", "InputPanel", 1.8f, 0f, 0.6f, 0.6f, () => behavior.OnBgUpShow("他の客室の入力装置拡大"));
		Build.Set(stage, "inputcoll", panel.GetCollider2D());
		Build.Set(stage, "doorlock", StageRig.Lock("他の客室の入力装置拡大", 3));
	}
}
