/*
 * Builds Stage05 across four backgrounds: a napkin and clock in seating A with a jigsaw behind the
 * clock, the rear door, a safe holding a handle, window-hole handles and a falling medal in the
 * dining car, and a chained box hiding an emblem in seating B. Moving pieces come from the local
 * Slide, which gives each a one-second position tween with a finish callback and returns a
 * TweenObject handle.
 */
using System.Collections.Generic;
using UnityEngine;
using EscapeSystem;
using TweenExtension;

/// <summary>
/// Stage05 のシーン(最後尾の扉、金庫、窓の穴とハンドル、メダル、時計、鎖の箱)
/// </summary>
public static class Stage05Scene {
	public static void Create() {
		Stage05 st = StageRig.Stage<Stage05>(new[] { "列車/集合座席 A", "列車/食堂", "列車/左側廊下", "追加_列車/集合座席 B" },
			new[] { "食堂の金庫", "集合座席Aの時計の裏", "月のエンブレム" },
			new[] { "鍵", "ハンドル", "メダル", "ナプキン", "綺麗なメダル", "糸鋸" });
		StageBehavior sb = st.GetComponent<StageBehavior>();
		var item = new Stage05.Item();
		item.napkin = StageRig.Obj("集合座席 A", "Napkin", -1.5f, -1f, 1f, 1f, st.OnGetNapkin);
		StageRig.Obj("集合座席 A", "Clock", 1f, 1.5f, 1f, 1f, st.OnClock);
		item.jigsaw = StageRig.Obj("集合座席Aの時計の裏", "JigSaw", 0f, 0f, 1.5f, 1f, st.OnGetJigSaw);
		StageRig.Obj("左側廊下", "RearDoor", 0f, 0f, 1.5f, 3f, st.OnEndVehicleKeyHole);
		// 食堂: 金庫、窓の穴(ハンドル)、窓から落ちるメダル
		StageRig.Obj("食堂", "Safe", -1.5f, -1f, 1.5f, 1.5f, () => sb.OnBgUpShow("食堂の金庫"));
		StageRig.Obj("食堂の金庫", "SafeInside", 0f, 0f, 3f, 3f, st.OnSafeBox);
		item.handle = StageRig.Obj("食堂の金庫", "Handle", 1f, 0f, 0.8f, 0.8f, st.OnGetHandle);
		// The safe door goes to StageBehavior and calls its OnSafeBoxOpen; it covers the same 3 by
		// 3 area as SafeInside.
		Build.Set(sb, "safebox_door", StageRig.Obj("食堂の金庫", "SafeDoor", 0f, 0f, 3f, 3f, sb.OnSafeBoxOpen));
		// 窓の穴のハンドルは、金庫のハンドルをはめるまで見えない
		var handles = new List<BgObjEvent> { StageRig.Obj("食堂", "Handle0", 1f, 1f, 0.5f, 0.5f, st.OnWindowHole), StageRig.Obj("食堂", "Handle1", 1.5f, 1f, 0.5f, 0.5f, st.OnWindowHole) };
		// The window-hole handles keep their colliders but are not rendered.
		handles.ForEach(handle => handle.IsRender = false);
		Build.Set(st, "bghandles", handles);
		Animation anima = Build.Add<Animation>(st.gameObject);
		// HandleAnimaEvent is added to the animation's event names.
		anima.events.Add("HandleAnimaEvent");
		Build.Set(st, "handle_anima", anima);
		item.medal = StageRig.Obj("食堂", "Medal", 1f, 2f, 0.5f, 0.5f, null);
		// The medal has no tap handler; its tween drops it 2, then MedalTweenFinish runs.
		Build.Set(st, "medal", Slide(item.medal, 0f, -2f, st.MedalTweenFinish));
		// 集合座席 B: 箱(本体、荷物3つ、ふた、鎖)の奥にエンブレム
		item.emblem = StageRig.Obj("集合座席 B", "Emblem", 0f, -1f, 0.8f, 0.8f, st.OnGetEmblem);
		var box = new Stage05.Box();
		// The box slides 2.2 to the right.
		box.body = Slide(StageRig.Obj("集合座席 B", "Box", 0f, -1f, 2f, 1.5f, st.OnBox), 2.2f, 0f, st.BoxTweenFinish);
		box.baggages = new List<TweenObject>();
		for(int i = 0; i < 3; i++) {
			// Baggage i moves up 3 and sideways by -1.5 + 1.5 i, so baggage 0 goes -1.5, baggage 1
			// stays at 0 and baggage 2 goes +1.5.
			box.baggages.Add(Slide(StageRig.Obj("集合座席 B", "Baggage" + i, 0f, -1f, 1.5f, 1f, st.OnBox), -1.5f + 1.5f * i, 3f, st.BaggageTweenFinish));
		}
		// The lid, chain, box and baggages all call OnBox.
		box.lid = StageRig.Obj("集合座席 B", "Lid", 0f, -1f, 2f, 1.5f, st.OnBox);
		box.chain = StageRig.Obj("集合座席 B", "Chain", 0f, -1f, 2f, 0.5f, st.OnBox);
		Build.Set(st, "box", box);
		Build.Set(st, "item", item);
		// アイテムの上画面: メダルとナプキンの組み合わせ
		StageRig.Obj("メダル", "メダルの絵", 0f, 0f, 2f, 2f, st.OnMedal);
		StageRig.Obj("ナプキン", "ナプキンの絵", 0f, 0f, 2f, 2f, st.OnMedal);
	}
	/// <summary>位置のトゥイーン(今の位置から dx, dy 動く)を TweenObject で再生する物にする</summary>
	static TweenObject Slide(BgObjEvent obj, float dx, float dy, System.Action finish) {
		// The duration is always 1 second.
		StageRig.Slide(obj, dx, dy, 1f).AddOnFinished(finish);
		return Build.Add<TweenObject>(obj.gameObject);
	}
}
