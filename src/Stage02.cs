/*
 * Runs the second stage's corridor puzzle. The player collects a bottle, a cloth and a magnifying
 * glass. Combining the cloth and bottle in either order produces the wet cloth, which puts out the
 * fire. The magnifying glass unlocks a zoom into the picture. Each key press on the door lock is
 * compared with doorlock_answer. A match plays the unlock sequence and the door tween, whose
 * finish starts IClear. Session bools named after items gate each interaction.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using GameExtention;
using EscapeSystem;
using UI;

public class Stage02 : BaseGameManager
{
	[Serializable]
	public class Item
	{
		public BgObjEvent bottle;

		public BgObjEvent cloth;

		public BgObjEvent glass;
	}

	/// <summary>
	/// OnFire indexes bodys[0] and bodys[1], so the list needs at least two entries.
	/// </summary>
	[Serializable]
	public class Fire
	{
		public List<BgObjEvent> bodys;

		public TweenObj cloth;

		public TweenObj charcoal;

		/// <summary>
		/// Called once from IInit so both tween objects are ready before they are played.
		/// </summary>
		public void Init()
		{
			cloth.Init();
			charcoal.Init();
		}
	}

	#region Field 2
	[SerializeField]
	private Item item;
	//火
	[SerializeField]
	private Fire fire;
	//ドアロック
	[SerializeField]
	private Text3DLock doorlock;
	//ドア
	[SerializeField]
	private TweenPosition door;
	/// <summary>ロックに答えを保管する配列</summary>
	private List<string> doorlock_answer = new List<string>() { "M", "O", "O", "N" };

	private StageBehavior stagebehavior;

	private TrainVibration trainvibration;
	#endregion Field 2
	#region Initialize 2
	/// <summary>
	/// Base initialization runs first; the stage then starts in the "廊下右" view of "列車" and hooks
	/// the lock's key check.
	/// </summary>
	protected override System.Collections.IEnumerator IInit()
	{
		yield return base.IInit();
		OnBgShowEvent += (bgtag) => OnBgShow(bgtag);

		stagebehavior = gameObject.GetComponent<StageBehavior>();
		stagebehavior.Init(this);

		trainvibration = gameObject.GetComponentInChildren<TrainVibration>();
		GetClear.OnClearShow += trainvibration.Stop;//クリアしたら止める

		BgMove("列車", "廊下右");
		GetToolBar.SetLocation();

		//クリアが切り替わる時間
		if (fadetime > 0f && clearanima)
			GetClear.FadeInit(fadetime, GetClear.EventStart);

		fire.Init();

		doorlock.OnPushedKeyCheck += DoorLockCheck;

		SetItemUpSerif();
	}

	#endregion Initialize 2

	#region EventFunction 2
	/// <summary>
	/// Vibration starts before the base fade ends, and input stays locked until the "イベント開始" text
	/// finishes.
	/// </summary>
	protected override System.Collections.IEnumerator IFadeEnd()
	{
		trainvibration.Play();
		EventLock(ToolBarType.All, true);
		yield return base.IFadeEnd();
		yield return TextWindowEventShow(st_leveltag, "イベント開始");
		EventLock(ToolBarType.All, false);
	}

	/// <summary>
	/// Same clear flow as the other stages: lock, 0.5 s wait, "クリア" text, banner hidden if an
	/// AdManager exists, one frame, then fade or direct clear screen.
	/// </summary>
	private System.Collections.IEnumerator IClear()
	{
		IsCleared = true;
		EventLock(ToolBarType.All, true);
		yield return CoroutineCommon.Wait(0.5f);
		yield return TextWindowEventShow(st_leveltag, "クリア");
		EventLock(ToolBarType.All, true);
		if(Singleton<AdManager>.Instance != null)Singleton<AdManager>.Instance.BannerHide(string.Empty);
		yield return null;
		if (fadetime > 0f && clearanima)
			GetClear.FadeStart();
		else GetClear.EventStart();
	}

	protected override void BgMovedEvent(string bgtag)
	{
		base.BgMovedEvent(bgtag);
	}
	#region ItemEvent
	/// <summary>背景を上にあげたら</summary>
	private void OnBgShow(string bgtag)
	{
	}
	/// <summary>アイテムのセリフを入れる</summary>
	private void SetItemUpSerif()
	{
	}
	#endregion

	#region Bottle
	public void OnGetBottole()
	{
		item.bottle.IsActive = false;
		GetItem.ItemGet("item_2_bottle", "瓶", true);//手に入れた
		GetUpScreen.Show("瓶");//一番上のボタン表示
	}
	#endregion Bottle

	#region Cloth
	public void OnGetCloth()
	{
		item.cloth.IsActive = false;
		GetItem.ItemGet("item_2_cloth_1", "布", true);//手に入れた
		GetUpScreen.Show("布");//一番上のボタン表示
	}
	#endregion Cloth

	#region Glass
	public void OnGetGlass()
	{
		item.glass.IsActive = false;
		GetItem.ItemGet("item_2_magnifying_glass", "虫眼鏡", true);//手に入れた
		GetUpScreen.Show("虫眼鏡");//一番上のボタン表示
	}
	#endregion Glass

	#region Cloth And Bottle
	/// <summary>
	/// Accepts either order. For example, with "瓶" on the up screen and the "布" flag true, b is
	/// true and the combine event starts. Any other up-screen item does nothing.
	/// </summary>
	public void OnClothAndBottole()
	{
		bool a = GetUpScreen.GetUpObjTag == "布" && Session.GetBool("瓶");
		bool b = GetUpScreen.GetUpObjTag == "瓶" && Session.GetBool("布");
		if(a || b)
			StartCoroutine(IClothAndBottoleEvent());
	}

	private IEnumerator IClothAndBottoleEvent()
	{
		EventLock(true, true);
		yield return TextWindowEventShow(st_leveltag, "布に水をかける前");
		EventLock(true, true);
		AudioController.Play("st_2_water");
		// The wet cloth is granted and shown before the cloth and bottle are consumed, so the up
		// screen moves to the new item.
		GetItem.ItemGet("item_2_cloth_2", "濡らした布", true);//濡らした布を手に入れた
		GetUpScreen.Show("濡らした布");
		GetItem.ItemUsed(new string[] { "布", "瓶" });
		GetUpScreen.RemoveUpObj(new string[] { "布", "瓶" });

		yield return TextWindowEventShow(st_leveltag, "布に水をかける");

		EventLock(false, true);
	}
	#endregion Cloth And Bottle

	#region Fire
	public void OnFire()
	{
		// With the wet cloth, the flames are hidden (the first child of body 0 and all of body 1),
		// the cloth tween object appears and the wet cloth is consumed. With only the bottle, the
		// "炎に水" hint is shown. Otherwise the tap does nothing.
		if(Session.GetBool("濡らした布"))
		{
			fire.bodys[0].CacheTransform.GetChild(0).SetActive(false);
			fire.bodys[1].IsActive = false;
			fire.cloth.IsActive = true;
			GetItem.ItemUsed(new string[] { "濡らした布" });
			GetUpScreen.RemoveUpObj(new string[] { "濡らした布" });
			TextWindowShow(st_leveltag, "火を消す");

		}
		else if(Session.GetBool("瓶"))
		{
			TextWindowShow(st_leveltag, "炎に水");
		}
	}

	public void OnFireEventCloth()
	{
		// Clearing IsColl before playing makes the tap a one-time action; the cloth both moves and
		// fades, while the charcoal below only moves.
		fire.cloth.IsColl = false;
		fire.cloth.Play(TweenObjExtention.TweenerType.Position | TweenObjExtention.TweenerType.Alpha, true);
	}

	public void OnCharcoal()
	{
		fire.charcoal.IsColl = false;
		fire.charcoal.Play(TweenObjExtention.TweenerType.Position, true);
	}
	#endregion Fire

	#region Picture
	public void OnPicture()
	{
		// Without the magnifying glass, tapping the picture does nothing.
		if (Session.GetBool("虫眼鏡"))
		{
			BgUp("廊下の絵画の拡大");
			TextWindowShow(st_leveltag, "絵画を拡大");
		}
	}
	#endregion Picture

	#region DoorLock
	/// <summary>
	/// Called on each key push; a non-matching sequence leaves the lock as it is.
	/// </summary>
	private void DoorLockCheck(List<string> inputs)
	{
		if (inputs.ListEqual(doorlock_answer))
		{
			StartCoroutine(IDoorOpenEvent());
		}
	}

	private IEnumerator IDoorOpenEvent()
	{
		AudioController.Play("lock_open");//ロック

		EventLock(ToolBarType.All, true);
		// Marks the lock as answered before the success text and zoom close.
		doorlock.IsAnswer = true;

		yield return CoroutineCommon.Wait(0.5f);
		yield return IInputSerif(true);
		OnBgUpClose();
		EventLock(ToolBarType.All, true);
		yield return CoroutineCommon.Wait(0.5f);
		AudioController.Play("door");//ドアを開ける
		// The finish handler is attached just before the door plays, so IClear starts when the
		// door finishes opening.
		door.AddOnFinished(DoorTweenFinish);
		door.PlayForward();
	}
	#endregion DoorLock

	#region Door
	private void DoorTweenFinish()
	{
		StartCoroutine(IClear());
	}
	#endregion Door

	#endregion EventFunction 2
}
