/*
 * Builds Stage04: a flashlight and a conductor in seating area A, matches and a memo, dark spots
 * lit by the flashlight, a bag with a four-character lock holding a key, a matchbox view where the
 * match is struck, and item views for combining. Objects come from StageRig.Obj; those the stage
 * reads later are set on Stage04 by field name, some grouped in Stage04.Item.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EscapeSystem;

/// <summary>
/// Stage04 のシーン(懐中電灯、マッチ、メモ、カバンの文字ロック、車掌)
/// </summary>
public static class Stage04Scene {
	public static void Create() {
		Stage04 st = StageRig.Stage<Stage04>(new[] { "列車/集合座席 A", "列車/食堂", "客室/客室" },
			new[] { "集合座席Aの座席", "集合座席Aのカバンのロック", "客室の椅子の下", "食堂のテーブルの下" },
			new[] { "懐中電灯", "マッチ箱", "マッチ棒", "マッチ棒(火)", "メモ", "鍵" });
		StageBehavior sb = st.GetComponent<StageBehavior>();
		var item = new Stage04.Item();
		item.light = StageRig.Obj("集合座席 A", "Light", -2f, -1f, 1f, 1f, st.OnGetLight);
		StageRig.Obj("集合座席 A", "Seat", 0f, -1f, 2f, 1f, () => sb.OnBgUpShow("集合座席Aの座席"));
		StageRig.Obj("集合座席 A", "ToRoom", 2f, 1f, 1f, 2f, sb.OnMoveRoom);
		TweenAlpha man = Build.Add<TweenAlpha>(StageRig.Obj("集合座席 A", "Conductor", -1f, 1.5f, 1f, 2f, st.OnMan).gameObject);
		// The conductor fades to alpha 0, then ManTweenFinish runs.
		man.to = 0f;
		man.AddOnFinished(st.ManTweenFinish);
		Build.Set(st, "bgman", man);
		item.matchbox = StageRig.Obj("食堂", "MatchBox", 1f, 0f, 1f, 1f, st.OnGetMatchBox);
		StageRig.Obj("食堂", "Table", -1f, -1f, 2f, 1f, () => sb.OnBgUpShow("食堂のテーブルの下"));
		item.memo = StageRig.Obj("客室", "Memo", 1f, 1f, 1f, 1f, st.OnGetMemo);
		StageRig.Obj("客室", "Chair", -1f, -1f, 2f, 1f, () => sb.OnBgUpShow("客室の椅子の下"));
		StageRig.Obj("客室", "ToCorridor", 2f, -1f, 1f, 1f, sb.OnMoveCorridor);
		// Index 0 is under the room chair and index 1 under the dining table; Dark passes the same
		// index to OnLightPoint.
		var points = new List<BgObjEvent> { Dark("客室の椅子の下", 0, st), Dark("食堂のテーブルの下", 1, st) };
		Build.Set(st, "lightpoints", points);
		// マッチ棒は椅子の下を照らすと見える
		item.matchrod = StageRig.Obj("客室の椅子の下", "MatchRod", 0f, 0f, 1f, 1f, st.OnGetMatchRod);
		// As a child of light point 0, which starts inactive, the match stays hidden until that
		// point is activated.
		item.matchrod.transform.SetParent(points[0].transform);
		// カバン: 閉じた物、開いた物(中に鍵)
		BgObjEvent open = StageRig.Obj("集合座席Aの座席", "CaseOpen", 0f, 0f, 2f, 1.5f, st.OnCase);
		item.key = StageRig.Obj("集合座席Aの座席", "Key", 0.5f, 0f, 0.5f, 0.5f, st.OnCase);
		// The key likewise stays hidden inside the inactive open bag.
		item.key.transform.SetParent(open.transform);
		open.IsActive = false;
		// cases[0] is the closed bag and cases[1] the open one; the key and both bags all call
		// OnCase.
		Build.Set(st, "cases", new List<BgObjEvent> { StageRig.Obj("集合座席Aの座席", "Case", 0f, 0f, 2f, 1.5f, st.OnCase), open });
		Build.Set(st, "item", item);
		// 文字ロック: 4つの文字、タップで A から Z へ
		Text3DLock caselock = StageRig.Lock("集合座席Aのカバンのロック", 4);
		Build.Set(st, "caselock", caselock);
		// マッチ箱の上画面: 本体、擦る所(判定)、棒と火のついた棒、棒の動ける範囲
		StageRig.Obj("マッチ箱", "本体", 0f, 0f, 5f, 3f, st.OnMatchBox);
		// 判定 has no handler; it only marks the strike area.
		StageRig.Obj("マッチ箱", "判定", 1.5f, 0f, 1f, 1f, null);
		BgObjEvent rod = StageRig.Obj("マッチ箱", "マッチ棒", -1.5f, 0f, 1f, 1f, st.OnUpMatchrodRelease);
		Build.Set(rod, "ondown", (System.Action)st.OnUpMatchrodDown);
		rod.IsActive = false;
		// The lit match starts inactive, in the same place as the unlit one.
		StageRig.Obj("マッチ箱", "マッチ棒(火)", -1.5f, 0f, 1f, 1f, null).IsActive = false;
		StageRig.Obj("マッチ箱", "最小目標", -2f, -2f, 0.2f, 0.2f, null);
		// Two small 0.2 markers at y = -2, x = -2 and x = 2.
		StageRig.Obj("マッチ箱", "最大目標", 2f, -2f, 0.2f, 0.2f, null);
		// アイテムの上画面: 組み合わせのタップ、メモの焙り
		StageRig.Obj("マッチ棒", "棒", 0f, 0f, 2f, 2f, st.OnMatchRod);
		StageRig.Obj("マッチ棒(火)", "火", 0f, 0f, 2f, 2f, st.OnMatchrodAndMemo);
		StageRig.Obj("メモ", "紙", 0f, 0f, 2f, 2f, st.OnMatchrodAndMemo);
		TweenAlpha burn = Build.Add<TweenAlpha>(StageRig.Obj("メモ", "焙り", 0f, 2f, 2f, 0.5f, null).gameObject);
		// The scorch marks start at alpha 0.
		burn.from = 0f;
	}
	/// <summary>暗い所(タップで照らす)と、照らすと見える物</summary>
	static BgObjEvent Dark(string group, int index, Stage04 st) {
		// The lambda captures the index parameter, so each dark spot passes its own number.
		StageRig.Obj(group, "Dark" + index, -1f, 0f, 1f, 1f, () => st.OnLightPoint(index));
		BgObjEvent point = StageRig.Obj(group, "LightPoint" + index, 1f, -1f, 1f, 1f, null);
		point.IsActive = false;
		return point;
	}
}
