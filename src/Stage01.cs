/*
 * Runs the first stage's opening and escape puzzle on top of BaseGameManager. IInit wires the
 * screw, stopper and opening fader callbacks, and IFadeEnd starts the opening fader. Its finish
 * runs the scripted IOP intro, which reveals the coin and then unlocks input. From there, Session
 * bools chain the puzzle: the "コイン" flag lets the screw be tapped, and the screw tween's finish
 * sets "wrench_release", which gates picking up the wrench. The "レンチ" flag breaks the window.
 * Removing the stopper clears stoper.IsColl, which OnRoomDoor checks before opening the door.
 * RoomDoorTweenFinish then starts IClear.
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


public class Stage01 : BaseGameManager
{
	/// <summary>
	/// Serialized so the coin and wrench scene objects can be assigned in the inspector; both are
	/// hidden again when picked up.
	/// </summary>
	[Serializable]
	public class Item
	{
		public BgObjEvent coin;

		public BgObjEvent wrench;
	}
	#region Define
	#endregion
	#region Property
	#endregion
	#region Field

	[SerializeField]
	private Item item;

	[SerializeField]
	private Animator train_anima;

	[SerializeField]
	private TweenScrew screw;

	[SerializeField]
	private BgObjEvent windowbreak;

	[SerializeField]
	private TweenObj stoper;

	[SerializeField]
	private TweenPosition roomdoor;

	[SerializeField]
	private TweenAlpha opfader;

	/// <summary>
	/// Switched on half a second after the "op" train animation starts and switched off again
	/// before "OP4".
	/// </summary>
	[SerializeField]
	private SpriteRenderer light;

	/// <summary>周りの背景</summary>
	private StageBehavior stagebehavior;

	/// <summary>
	/// Found among the children in IInit; it is started in IFadeEnd and stopped through
	/// GetClear.OnClearShow.
	/// </summary>
	private TrainVibration trainvibration;
	#endregion Field
	#region Initialize
	/// <summary>
	/// Runs the base initialization to completion before any handlers are attached.
	/// </summary>
	protected override System.Collections.IEnumerator IInit()
	{
		yield return base.IInit();
		
        OnBgShowEvent += (bgtag) => OnBgShow(bgtag);

		// StageBehavior must sit on the same GameObject; otherwise GetComponent returns null and
		// the Init call throws a NullReferenceException.
		stagebehavior = gameObject.GetComponent<StageBehavior>();
		stagebehavior.Init(this);

		trainvibration = gameObject.GetComponentInChildren<TrainVibration>();
		GetClear.OnClearShow += trainvibration.Stop;//クリアしたら止める

		BgMove("客室", "客室");
		GetToolBar.SetLocation();

		//クリアが切り替わる時間
		if (fadetime > 0f && clearanima)
			GetClear.FadeInit(fadetime, GetClear.EventStart);

		screw.Init();
		screw.OnTapEbent += () => OnScrew();
		// The finish callback receives a tap count, and only when it equals 2 is the coin removed
		// from the inventory and the up screen.
		screw.OnTapFinishEbent += (count) => { if (count == 2) { GetItem.ItemUsed(new string[] { "コイン" }); GetUpScreen.RemoveUpObj(new string[] { "コイン" });  } };
		screw.OnFinish += ScrewTweenFinish;

		stoper.Init();
		// Only the stopper's alpha tween reports completion, so StoperTweenFinish runs once the
		// fade-out ends, not when the movement ends.
		stoper.SetFinishEvent(TweenObjExtention.TweenerType.Alpha, StoperTweenFinish);

		opfader.AddOnFinished(OPFadeOut);

		SetItemUpSerif();
	}
	#endregion Initialize
	#region EventFunction
	protected override System.Collections.IEnumerator IFadeEnd()
	{
		// The fader is activated and input locked before the base fade ends, so nothing can be
		// tapped during the intro.
		opfader.SetActive(true);
		EventLock(ToolBarType.All, true);
		yield return base.IFadeEnd();
		yield return TextWindowEventShow(st_leveltag, "序章");
		// The lock is set again after each text window in these sequences, keeping every toolbar
		// locked until IOP finishes.
		EventLock(ToolBarType.All, true);
		trainvibration.Play();
		// When this tween finishes, OPFadeOut starts the IOP coroutine.
		opfader.PlayForward();
	}

	private void OPFadeOut()
	{
		StartCoroutine(IOP());
	}

	/// <summary>
	/// Intro timeline: 2 s, "OP1", 2 s, "OP2" (with a sound on its second entry), alarm and train
	/// animation, light on after 0.5 s, "OP3", 1 s, alarm stop, coin shown and light off, "OP4", 1
	/// s, then "イベント開始" and finally unlock.
	/// </summary>
	private IEnumerator IOP()
	{
		yield return CoroutineCommon.Wait(2f);
		yield return TextWindowEventShow(st_leveltag, "OP1");
		EventLock(ToolBarType.All, true);
		yield return CoroutineCommon.Wait(2f);


		var op2 = GetTextWindow.GetData.GetTextData(st_leveltag, "OP2");
		// Indexes the second data entry, so the "OP2" text data needs at least two entries; the
		// sound plays when that entry starts.
		op2.dataobjs[1].start.action += () =>
		{
			AudioController.Play("op_run");
		};

		yield return TextWindowEventShow(st_leveltag, "OP2");

		EventLock(ToolBarType.All, true);
		AudioController.Play("alarm");//ジリジリジリ
		train_anima.Play("op");//列車内照明点灯
		yield return CoroutineCommon.Wait(0.5f);
		light.enabled = true;
		yield return TextWindowEventShow(st_leveltag, "OP3");
		EventLock(ToolBarType.All, true);
		yield return CoroutineCommon.Wait(1f);
		AudioController.Stop("alarm", 0.1f);
		item.coin.IsActive = true;
		light.enabled = false;
		yield return TextWindowEventShow(st_leveltag, "OP4");
		EventLock(ToolBarType.All, true);
		yield return CoroutineCommon.Wait(1f);
		yield return TextWindowEventShow(st_leveltag, "イベント開始");

		EventLock(ToolBarType.All, false);

	}

	/// <summary>
	/// Marks the stage cleared and locks input, waits 0.5 s, shows the "クリア" text, hides the
	/// banner, waits one frame, then starts the clear screen.
	/// </summary>
	private IEnumerator IClear()
	{
		IsCleared = true;
		EventLock(ToolBarType.All, true);
		yield return CoroutineCommon.Wait(0.5f);
		yield return TextWindowEventShow(st_leveltag, "クリア");
		EventLock(ToolBarType.All, true);
		// The banner is hidden only when an AdManager instance exists.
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

	#region Coin
	public void OnGetCOin()
	{
		item.coin.IsActive = false;
		GetItem.ItemGet("item_1_coin", "コイン", true);//手に入れた
		GetUpScreen.Show("コイン");//一番上のボタン表示
	}

	/// <summary>コインがアップられた時</summary>
	private void UpCoinCloseEvent()
	{
		if (!Session.GetBool("coin_serif"))
		{
			Session.SetBool("coin_serif", true);
			StartCoroutine(IGetItemEvent());
		}

	}
	#endregion Coin

	#region Window
	/// <summary>
	/// With the wrench, the glass breaks and the wrench is consumed. Once broken, a tap without the
	/// wrench zooms into "客室の窓". With neither, the tap does nothing.
	/// </summary>
	public void OnRoomWindow()
	{
		if(Session.GetBool("レンチ"))
		{
			AudioController.Play("st_1_glassbreak");//ガラス割る
			windowbreak.IsActive = true;
			GetItem.ItemUsed(new string[] { "レンチ" });
			GetUpScreen.RemoveUpObj(new string[] { "レンチ" });
			TextWindowShow(st_leveltag, "ガラスを割る");
		}
		else if(windowbreak.IsActive) BgUp("客室の窓");
	}
	#endregion Windows

	public void OnStoper()
	{
		// Input stays locked until IStoperFinishEvent ends; clearing IsColl is what OnRoomDoor
		// reads to allow the door to open.
		EventLock(true, true);
		stoper.IsColl = false;
		stoper.Play(TweenObjExtention.TweenerType.Position | TweenObjExtention.TweenerType.Alpha, true);
	}

	private void StoperTweenFinish()
	{
		StartCoroutine(IStoperFinishEvent());
	}

	private IEnumerator IStoperFinishEvent()
	{
		EventLock(true, true);

		yield return CoroutineCommon.Wait(0.5f);

		// After a 0.5 s pause, every up screen and zoomed background is closed before the text
		// plays, returning the view to the room.
		GetUpScreen.AllClose(false);
		AllBgUpClose();
		EventLock(true, true);

		yield return CoroutineCommon.Wait(0.5f);
		yield return TextWindowEventShow(st_leveltag, "つっかえ棒を外す");
		EventLock(false, true);
	}

	/// <summary>ネジ外しのタップイベント</summary>
	private bool OnScrew()
	{
		if (GetTextWindow.IsActive) GetTextWindow.OnClose();
		return Session.GetBool("コイン");
	}
	#region Screw
	/// <summary>ネジ外しの完了時</summary>
	private void ScrewTweenFinish()
	{
		// This flag is the only gate checked by OnGetWrench.
		Session.SetBool("wrench_release", true);
		TextWindowShow(st_leveltag, "ネジを外す");
	}

	public void OnGetWrench()
	{
		if (!Session.GetBool("wrench_release")) return;
		item.wrench.IsActive = false;
		GetItem.ItemGet("item_1_rod", "レンチ", true);//手に入れた
		GetUpScreen.Show("レンチ");//一番上のボタン表示
	}

	/// <summary>レンチがアップられた時</summary>
	private void UpWrenchCloseEvent()
	{
		if (!Session.GetBool("wrench_serif"))
		{
			Session.SetBool("wrench_serif", true);
			StartCoroutine(IGetItemEvent());
		}

	}
	#endregion Screw

	#region Door
	public void OnRoomDoor()
	{
		// IsColl is false only after OnStoper has run. The door's collider is disabled so the
		// opening tween cannot be retriggered; otherwise the "ドア" hint is shown.
		if(!stoper.IsColl)
		{
			roomdoor.GetCollider2D().enabled = false;
			roomdoor.PlayForward();
		}
		else
		{
			TextWindowShow(st_leveltag, "ドア");
		}
	}

	public void RoomDoorTweenFinish()
	{
		StartCoroutine(IClear());
	}
	#endregion Door

	#endregion EventFunction
	#region FunctionCall

	#endregion FunctionCall
}
