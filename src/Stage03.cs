/*
 * Runs the third stage in the dining car. A folded napkin is unfolded into "ナプキン広げる". Once the pot
 * has been moved, tapping the window activates bgnapkin, which Update drags under the finger,
 * clamped inside napkinpoint. Releasing it there plays the napkin text. Solving the warehouse lock
 * sets "warehouse_release", which StageBehavior.OnMoveWarehouse reads. Using the broom on the
 * light bulb plays the key effect, and KeyTweenFinish grants the key. The key hole then opens the
 * door, whose position tween finish starts IClear.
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

public class Stage03 : BaseGameManager
{
	#region Define3
	[Serializable]
	public class Item
	{
		public BgObjEvent napkin;
		public BgObjEvent bloom;
		public BgObjEvent key;
		public TweenPosition keyeffect;
	}
	#endregion Define
	#region Field3
	/// <summary>
	/// keyeffect is played by ILightBulb; KeyTweenFinish then grants the key.
	/// </summary>
	[SerializeField]
	private Item item;
	//鍋
	[SerializeField]
	private TweenPosition pot;
	//窓に合わせる用のナプキン
	[SerializeField]
	private BgObjEvent bgnapkin;
	//ナプキンをおける場所
	[SerializeField]
	private Collider2D napkinpoint;
	/// <summary>
	/// Disabled once the warehouse lock is solved, in IWarehouseDoorOpen.
	/// </summary>
	[SerializeField]
	private Collider2D inputcoll;
	[SerializeField]
	private TweenObj door;
	//倉庫ドアロック
	[SerializeField]
	private Text3DLock doorlock;
	/// <summary>ロックに答えを保管する配列</summary>
	private List<string> doorlock_answer = new List<string>() { "S", "U", "N" };

	private StageBehavior stagebehavior;

	private TrainVibration trainvibration;
	#endregion Field
	#region Initialize3
	/// <summary>
	/// Starts in the "食堂" view and routes the door's position tween finish to DoorTweenFinish.
	/// </summary>
	protected override System.Collections.IEnumerator IInit()
	{
		yield return base.IInit();
		OnBgShowEvent += (bgtag) => OnBgShow(bgtag);

		stagebehavior = gameObject.GetComponent<StageBehavior>();
		stagebehavior.Init(this);

		trainvibration = gameObject.GetComponentInChildren<TrainVibration>();
		GetClear.OnClearShow += trainvibration.Stop;//クリアしたら止める

		BgMove("列車", "食堂");
		GetToolBar.SetLocation();

		//クリアが切り替わる時間
		if (fadetime > 0f && clearanima)
			GetClear.FadeInit(fadetime, GetClear.EventStart);

		door.Init();
		door.SetFinishEvent(TweenObjExtention.TweenerType.Position, DoorTweenFinish);

		doorlock.OnPushedKeyCheck += WarehouseLockCheck;

		SetItemUpSerif();
	}
	#endregion Initialize
	#region EventFunction3
	protected override System.Collections.IEnumerator IFadeEnd()
	{
		trainvibration.Play();
		EventLock(ToolBarType.All, true);
		yield return base.IFadeEnd();
		yield return TextWindowEventShow(st_leveltag, "イベント開始");
		EventLock(ToolBarType.All, false);
	}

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
		// The close event is added to the broom's up object, so closing it calls GetItemSeif with
		// "bloom".
		var bloom_up = GetUpScreen.GetUpObj("箒");
		bloom_up.AddCloseEvent(() => GetItemSeif("bloom"));
	}
	#endregion

	/// <summary>
	/// Base update always runs; the napkin drag is skipped until initialization has finished.
	/// </summary>
	protected override void Update()
	{
		base.Update();
		if (!IsInit) return;
		WindowNapkinDrag();
	}

	#region Napkin
	public void OnGetNapkin()
	{
		// Only the napkin's collision is turned off here, unlike the other pickups, which
		// deactivate the object.
		item.napkin.IsColl = false;
		GetItem.ItemGet("item_3_napkin_01", "ナプキン", true);//手に入れた
		GetUpScreen.Show("ナプキン");//一番上のボタン表示
	}

	public void OnNapkin()
	{
		// Grants the unfolded napkin with false as the last argument, where the other pickups pass
		// true, and then consumes the folded one.
		GetItem.ItemGet("item_3_napkin_02", "ナプキン広げる", false);//広げたナプキンを手に入れた
		GetUpScreen.Show("ナプキン広げる");//一番上のボタン表示
		GetItem.ItemUsed(new string[] { "ナプキン" });
		GetUpScreen.RemoveUpObj(new string[] { "ナプキン" });
	}
	#endregion Napkin

	#region Bloom
	public void OnGetBloom()
	{
		item.bloom.IsActive = false;
		GetItem.ItemGet("item_3_broom", "箒", true);//手に入れた
		GetUpScreen.Show("箒");//一番上のボタン表示
	}
	#endregion Bloom

	#region Pot
	/// <summary>
	/// Locks input and records "pot_moved", which OnWindow needs before the napkin can be placed;
	/// the collider is disabled so the pot moves only once.
	/// </summary>
	public void OnPot()
	{
		EventLock(true, true);
		Session.SetBool("pot_moved", true);
		pot.GetCollider2D().enabled = false;
		pot.PlayForward();

	}

	/// <summary>
	/// Hands the unlock to a CoroutineCommon.Wait callback instead of unlocking immediately.
	/// </summary>
	public void PotTweenFinish()
	{
		CoroutineCommon.Wait(() => { EventLock(false, true); });
	}
	#endregion Pot

	#region Window
	/// <summary>
	/// Without the unfolded napkin, a text with an empty tag is shown. With it but before the pot
	/// is moved, nothing happens. With both, the napkin drag starts.
	/// </summary>
	public void OnWindow()
	{
		if (!Session.GetBool("ナプキン広げる")) TextWindowShow(st_leveltag, string.Empty);
		else if(Session.GetBool("pot_moved"))
		{
			bgnapkin.IsActive = true;
		}

	}

	public void OnWindowRelease()
	{
		// The event fires only if the napkin is still active at release. Dragging it outside the
		// window deactivates it in WindowNapkinDrag, so such a release does nothing.
		if(bgnapkin.IsActive)
		{
			bgnapkin.IsActive = false;
			StartCoroutine(IWindowNapkinEvent());
		}
	}
	#region ItemDrag
	/// <summary>
	/// Offsets the napkin by (-half width, +half height) from the tap point, keeping the napkin's
	/// depth. If that centre lies inside the window bounds, it is clamped so the whole sprite stays
	/// inside; otherwise the drag ends. For example, with the window spanning x 0 to 10 and W = 2,
	/// a tap at x = 3 gives x = 1, and since 1 - 2 &lt;= 0 it is clamped to x = 2.
	/// </summary>
	private void WindowNapkinDrag()
	{
		if (!bgnapkin.IsActive) return;
			float WIDTH = bgnapkin.GetSpriteRenderer.bounds.size.x / 2;
		float HEIGHT = bgnapkin.GetSpriteRenderer.bounds.size.y / 2;//ナプキンの大きさ
		Vector3 pointmin = napkinpoint.bounds.min;//窓のサイズ
		Vector3 pointmax = napkinpoint.bounds.max;
		Vector3 target = Vector3.left * WIDTH + Vector3.up * HEIGHT;
		Vector3 movepos = InputEventTrigger.BgTapPoint + target;
		movepos.z = bgnapkin.Position.z;
		if(napkinpoint.bounds.Point2DContains(movepos))
		{
			if (movepos.x - WIDTH <= pointmin.x) movepos.x = pointmin.x + WIDTH;
			else if (movepos.x + WIDTH >= pointmax.x) movepos.x = pointmax.x - WIDTH;

			if (movepos.y - HEIGHT <= pointmin.y) movepos.y = pointmin.y + HEIGHT;
			else if (movepos.y + HEIGHT >= pointmax.y) movepos.y = pointmax.y - HEIGHT;

			bgnapkin.Position = movepos;
		}
		else
		{
			bgnapkin.IsActive = false;
		}

	}
	#endregion ItemDrag
	private IEnumerator IWindowNapkinEvent()
	{
		EventLock(true, true);

		yield return CoroutineCommon.Wait(0.5f);
		yield return TextWindowEventShow(st_leveltag, "窓にナプキン");
		EventLock(false, true);
	}
	#endregion Window

	#region Door3

	/// <summary>
	/// Success sets "warehouse_release", which StageBehavior.OnMoveWarehouse checks to open the
	/// warehouse door.
	/// </summary>
	private void WarehouseLockCheck(List<string> pushedkeys)
	{
		if (pushedkeys.ListEqual(doorlock_answer))
		{
			AudioController.Play("lock_open");//ロック
			doorlock.IsAnswer = true;
			Session.SetBool("warehouse_release", true);
			StartCoroutine(IWarehouseDoorOpen());
		}
	}

	private IEnumerator IWarehouseDoorOpen()
	{
		// The input device's collider is disabled first, then the success text plays and the zoom
		// closes before input returns.
		inputcoll.enabled = false;

		EventLock(true, true);
		yield return CoroutineCommon.Wait(0.5f);
		yield return IInputSerif(true);

		EventLock(true, true);
		OnBgUpClose();
		yield return null;
		EventLock(false, true);
	}

	public void OnLightBulb()
	{
		if (!Session.GetBool("箒"))
		{
			TextWindowShow(st_leveltag, "電球");
		}
		else
		{
			StartCoroutine(ILightBulb());
		}
	}

	/// <summary>
	/// Input stays locked from here until IGetKey ends. The key's collision is cleared, the shared
	/// "これで" text plays, and the broom is consumed once the key effect starts.
	/// </summary>
	private IEnumerator ILightBulb()
	{
		item.key.IsColl = false;

		EventLock(true, true);
		yield return TextWindowEventShow("共通", "これで");
		item.keyeffect.PlayForward();
		GetItem.ItemUsed(new string[] { "箒" });
		GetUpScreen.RemoveUpObj(new string[] { "箒" });
	}

	public void KeyTweenFinish()
	{
		StartCoroutine(IGetKey());
	}

	/// <summary>
	/// Hides the scene key, grants "鍵", shows it on the up screen and plays "箒で鍵取る" before
	/// unlocking.
	/// </summary>
	private IEnumerator IGetKey()
	{
		EventLock(true, true);
		yield return CoroutineCommon.Wait(0.5f);
		item.key.IsActive = false;
		GetItem.ItemGet("item_door_key", "鍵", true);//手に入れた
		GetUpScreen.Show("鍵");//一番上のボタン表示

		yield return TextWindowEventShow(st_leveltag, "箒で鍵取る");
		yield return null;
		EventLock(false, true);
	}

	public void OnKeyHole()
	{
		// Without the key, tapping the key hole does nothing.
		if(Session.GetBool("鍵"))
		{
			StartCoroutine(IDoorOpenEvent());
		}
	}

	private IEnumerator IDoorOpenEvent()
	{
		AudioController.Play("lock_open");//ロック
		EventLock(ToolBarType.All, true);

		yield return CoroutineCommon.Wait(0.5f);
		yield return IInputSerif(true);
		EventLock(ToolBarType.All, true);
		yield return CoroutineCommon.Wait(0.5f);
		AudioController.Play("door");//ドアを開ける
		// The position tween's finish was wired to DoorTweenFinish in IInit, so the clear starts
		// when the door has opened.
		door.Play(TweenObjExtention.TweenerType.Position, true);
	}

	private void DoorTweenFinish()
	{
		StartCoroutine(IClear());
	}
	#endregion Door
	#endregion EventFunction
}
