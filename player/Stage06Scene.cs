/*
 * Builds Stage06: scissors and a scroll to combine, a case whose lid hides a sun emblem, a 4 by 4
 * button lock, and a hidden emblem on the door. Each of the 16 lock buttons is a tappable object
 * with a ToolBoxLockButton holding its collider and normal and pressed children, all set on
 * ToolBoxLock in index order.
 */
using System.Collections.Generic;
using UnityEngine;
using EscapeSystem;

/// <summary>
/// Stage06 のシーン(ハサミと巻物、ケースのボタンロック、太陽のエンブレム、ドア)
/// </summary>
public static class Stage06Scene {
	public static void Create() {
		Stage06 st = StageRig.Stage<Stage06>(new[] { "列車/集合座席 A", "列車/食堂" },
			new[] { "集合座席Aのケース", "集合座席Aのケースロック", "太陽のエンブレム", "集合座席Aのドア" },
			new[] { "ハサミ", "巻物", "カレンダー" });
		StageBehavior sb = st.GetComponent<StageBehavior>();
		var item = new Stage06.Item();
		item.scissors = StageRig.Obj("集合座席 A", "Scissors", -1.5f, -1f, 1f, 1f, st.OnGetScissors);
		StageRig.Obj("集合座席 A", "CaseSpot", 1f, -1f, 2f, 1f, () => sb.OnBgUpShow("集合座席Aのケース"));
		item.scroll = StageRig.Obj("食堂", "Scroll", 0f, 1f, 1f, 1f, st.OnGetScroll);
		// ケース: ふたの下にエンブレム
		item.emblem = StageRig.Obj("集合座席Aのケース", "Emblem", 0f, 0f, 1f, 1f, st.OnGetEmblem);
		Build.Set(st, "caselid", StageRig.Obj("集合座席Aのケース", "CaseLid", 0f, 0f, 3f, 2f, st.OnCase));
		Build.Set(st, "item", item);
		BgObjEvent dooremblem = StageRig.Obj("集合座席Aのドア", "DoorEmblem", 0f, 1f, 1f, 1f, null);
		// The door emblem starts inactive and has no handler.
		dooremblem.IsActive = false;
		Build.Set(st, "dooremblem", dooremblem);
		// ボタンロック: 4 x 4 のボタン、それぞれ通常と押した絵
		ToolBoxLock caselock = Build.Add<ToolBoxLock>(Build.Obj("CaseLock", st.transform, 0f, 0f));
		var buttons = new List<ToolBoxLockButton>();
		for(int i = 0; i < 16; i++) {
			// The for-loop variable is shared by every iteration, so capturing i directly would
			// give every button 16; the copy keeps each button's own index.
			int index = i;
			// Column i % 4 and row i / 4 run x from -1.5 to 1.5 and y from 1.5 down to -1.5; i = 6
			// lands at x 0.5, y 0.5.
			BgObjEvent key = StageRig.Obj("集合座席Aのケースロック", "Key" + i, -1.5f + i % 4, 1.5f - i / 4, 0.8f, 0.8f, () => caselock.OnButtonKey(index));
			ToolBoxLockButton button = Build.Add<ToolBoxLockButton>(key.gameObject);
			button.coll = key.GetComponent<Collider2D>();
			button.normal = Build.Obj("Normal", key.transform, 0f, 0f);
			button.push = Build.Obj("Push", key.transform, 0f, 0f);
			// Only the normal picture shows at first.
			button.push.SetActive(false);
			buttons.Add(button);
		}
		Build.Set(caselock, "buttons", buttons);
		Build.Set(st, "caselock", caselock);
		// アイテムの上画面: ハサミと巻物の組み合わせ
		StageRig.Obj("ハサミ", "ハサミの絵", 0f, 0f, 2f, 2f, st.OnScrollOrScissors);
		StageRig.Obj("巻物", "巻物の絵", 0f, 0f, 2f, 2f, st.OnScrollOrScissors);
	}
}
