/*
 * Builds Stage02: items in the dining car and corridor, views for combining cloth and bottle, the
 * fire puzzle, a picture, and a door opened through a four-character lock. Objects come from
 * StageRig.Obj and are set on Stage02 by field name, grouped as Stage02.Item and Stage02.Fire.
 */
using System.Collections.Generic;
using UnityEngine;
using EscapeSystem;
using GameExtention;

/// <summary>
/// Stage02 のシーン(瓶と布、火と炭、絵画、ドアの文字ロック)
/// </summary>
public static class Stage02Scene {
	public static void Create() {
		Stage02 stage = StageRig.Stage<Stage02>(new[] { "列車/廊下右", "列車/食堂" }, new[] { "廊下の絵画の拡大", "入力装置拡大" }, new[] { "瓶", "布", "濡らした布", "虫眼鏡" });
		StageBehavior behavior = stage.GetComponent<StageBehavior>();
		var item = new Stage02.Item();
		item.bottle = StageRig.Obj("食堂", "Bottle", -1f, 1f, 1f, 1f, stage.OnGetBottole);
		item.glass = StageRig.Obj("食堂", "Glass", 1f, 1f, 1f, 1f, stage.OnGetGlass);
		item.cloth = StageRig.Obj("廊下右", "Cloth", -1.5f, 2.5f, 1f, 1f, stage.OnGetCloth);
		Build.Set(stage, "item", item);
		// ClothUp and BottleUp use the item names as their group, and both call OnClothAndBottole.
		StageRig.Obj("布", "ClothUp", 0f, 0f, 3f, 3f, stage.OnClothAndBottole);
		StageRig.Obj("瓶", "BottleUp", 0f, 0f, 3f, 3f, stage.OnClothAndBottole);

		var fire = new Stage02.Fire();
		BgObjEvent body = StageRig.Obj("廊下右", "Fire", -1.2f, -1.5f, 1f, 1f, stage.OnFire);
		// A blank 1 by 1 flame sprite sits 0.5 above the first fire object only.
		Build.Sprite(Build.Obj("Flame", body.transform, 0f, 0.5f), 1f, 1f);
		// Both fire objects call OnFire.
		fire.bodys = new List<BgObjEvent> { body, StageRig.Obj("廊下右", "Fire2", 0f, -1.5f, 1f, 1f, stage.OnFire) };
		BgObjEvent cloth = StageRig.Obj("廊下右", "BurntCloth", 1.2f, -1.5f, 1f, 1f, stage.OnFireEventCloth);
		StageRig.Slide(cloth, 0f, 1f, 0.5f);
		TweenAlpha fade = Build.Add<TweenAlpha>(cloth.gameObject);
		fade.from = 1f;
		fade.to = 0f;
		fade.duration = 0.5f;
		// The burnt cloth rises 1 while fading from opaque to clear over 0.5 seconds, and starts
		// inactive.
		cloth.IsActive = false;
		fire.cloth = new TweenObj(cloth);
		BgObjEvent charcoal = StageRig.Obj("廊下右", "Charcoal", -1.2f, -0.3f, 1f, 0.6f, stage.OnCharcoal);
		// The charcoal slides 0.8 to the left over 0.5 seconds.
		StageRig.Slide(charcoal, -0.8f, 0f, 0.5f);
		fire.charcoal = new TweenObj(charcoal);
		Build.Set(stage, "fire", fire);

		StageRig.Obj("廊下右", "Picture", 0f, 2.5f, 1.5f, 1f, stage.OnPicture);
		BgObjEvent door = StageRig.Obj("廊下右", "Door", 1.8f, 0.5f, 1f, 2f, () => behavior.OnBgUpShow("入力装置拡大"));
		// The stored value is the door's slide of 1.2 to the right, not the door object.
		Build.Set(stage, "door", StageRig.Slide(door, 1.2f, 0f, 1f));
		Build.Set(stage, "doorlock", StageRig.Lock("入力装置拡大", 4));
	}
}
