/*
 * Provides shared navigation, door and dialogue helpers for every stage manager, which calls Init
 * once with itself. Init copies the managers it needs, stores the level tag and subscribes to the
 * manager's background events and the stage-5 arrow buttons. Every move goes through IMoveBg,
 * which locks input, fades the camera, swaps the background inside the fade callback, then unlocks
 * and runs an optional finish callback. The Session string "pre_corridor" remembers which corridor
 * the player left when entering the room, so OnMoveCorridor can return there. Scene IDs and
 * Session flags decide whether the warehouse, end-vehicle and safe-box doors open.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using GameExtention;
using EscapeSystem;
using UI;


public class StageBehavior : MonoBehaviour
{
    /// <summary>
    /// Colour passed to CameraFade.Trans for every move fade.
    /// </summary>
    [SerializeField]
    private Color movecolor;

    [SerializeField]
    private BgObjEvent warehouse_door;

    [SerializeField]
    private BgObjEvent safebox_door;
	#region Define
    /// <summary>
    /// When set, replaces OnSafeBoxOpen's default of hiding the safe-box door.
    /// </summary>
    public Action OnSt5SafeBoxEvent;

    /// <summary>
    /// When set, replaces OnMoveEndVehicle's default move to the room.
    /// </summary>
    public Action OnSt5EndVehicleEvent;
    #endregion Define

    #region Field
    BaseGameManager manager;
    /// <summary>背景制御</summary>
    private BgObjManager GetBg;
    /// <summary>上部のスクリーン制御</summary>
    private UpScreenManager GetUpScreen;
	/// <summary>アイテム制御</summary>
	private ItemManager GetItem;
	/// <summary>ステージのタグ</summary>
	private string st_leveltag;
	#endregion Field
	#region Initialize
	/// <summary>
	/// Must run before any other member, since every field used below is set here. "pre_corridor"
	/// defaults to "廊下右", so returning to a corridor before ever leaving one lands there.
	/// </summary>
	public void Init(BaseGameManager _manager)
    {
        manager = _manager;
		GetBg = manager.GetBgObj;
		GetUpScreen = manager.GetUpScreen;
		GetItem = manager.GetItem;
		st_leveltag = SceneMerge.GetActiveSceneID("stage_");
		Session.SetString("pre_corridor", "廊下右");
        manager.OnBgShowEvent += (bgtag) => OnBgShow(bgtag);
        manager.OnBgCloseEvent += (bgtag) => OnBgClose(bgtag);

        manager.GetToolBar.Bottombar.st5_left.SetEvent(OnSt5LeftArrow);
        manager.GetToolBar.Bottombar.st5_right.SetEvent(OnSt5RightArrow);
    }
    #endregion Initialize
    #region EventFunction
    /// <summary>BGを上にあげた時</summary>
    public void OnBgUpShow(string bgtag)
    {
        manager.BgUp(bgtag);
    }

	private void OnBgShow(string bgtag)
	{
		// Reveals the warehouse or safe-box door when its view is shown; the null checks let
		// stages leave either field unassigned.
		if (bgtag == "他の客室" && warehouse_door != null)
		{
			warehouse_door.IsActive = true;
		}
		else if (bgtag == "食堂の金庫" && safebox_door != null)
		{
			safebox_door.IsActive = true;
		}
	}

	private void OnBgClose(string bgtag)
	{
	}
	#endregion EventFunction
	#region FunctionCall
	/// <summary>BGアップ時のセリフ</summary>
	private void BgUpSerif(string bgtag)
	{
		// Every listed tag opens the same "テスト" entry from the shared text set; any other tag
		// shows nothing.
		if (bgtag == "客室の椅子の下")
		{
			manager.TextWindowShow("共通", "テスト");
		}
		else if (bgtag == "客室の棚")
		{
			manager.TextWindowShow("共通", "テスト");
		}
		else if (bgtag == "客室の窓")
		{
			manager.TextWindowShow("共通", "テスト");
		}
		else if (bgtag == "部屋番号")
		{
			manager.TextWindowShow("共通", "テスト");
		}
		else if (bgtag == "廊下の絵画")
		{
			manager.TextWindowShow("共通", "テスト");
		}
		else if (bgtag == "廊下の絵画の拡大")
		{
			manager.TextWindowShow("共通", "テスト");
		}
		else if (bgtag == "他の客室")
		{
			manager.TextWindowShow("共通", "テスト");
		}
		else if (bgtag == "他の客室の入力装置拡大")
		{
			manager.TextWindowShow("共通", "テスト");
		}
		else if (bgtag == "焦げ跡")
		{
			manager.TextWindowShow("共通", "テスト");
		}
		else if (bgtag == "廊下右のドア")
		{
			manager.TextWindowShow("共通", "テスト");
		}
		else if (bgtag == "入力装置拡大")
		{
			manager.TextWindowShow("共通", "テスト");
		}
		else if (bgtag == "食堂の絵画")
		{
			manager.TextWindowShow("共通", "テスト");
		}
		else if (bgtag == "食堂の金庫")
		{
			manager.TextWindowShow("共通", "テスト");
		}
		else if (bgtag == "食堂のテーブル")
		{
			manager.TextWindowShow("共通", "テスト");
		}
		else if (bgtag == "食堂のテーブルの下")
		{
			manager.TextWindowShow("共通", "テスト");
		}
		else if (bgtag == "食堂の窓")
		{
			manager.TextWindowShow("共通", "テスト");
		}
	}

	/// <summary>手に入らない物を調べた時</summary>
	public void OnNoneGetItem()
    {
		// Random.Range with ints excludes the maximum, so the key is either "手に入らない物_1" or
		// "手に入らない物_2".
		var nonegetitem = "手に入らない物_" + UnityEngine.Random.Range(1, 3);
		manager.TextWindowShow("共通", nonegetitem);
    }

    /// <summary>背景移動</summary>
    public IEnumerator IMoveBg(string leveltag, string stagetag) { yield return IMoveBg(leveltag, stagetag, null, null); }

    /// <summary>背景移動、フェードで何かしたい時</summary>
    public IEnumerator IMoveBg(string leveltag, string stagetag, System.Action fadeevent) { yield return IMoveBg(leveltag, stagetag, fadeevent, null); }

    /// <summary>背景移動、フェードで何かしたい時、フェード終了時に何かしたい時</summary>
    public IEnumerator IMoveBg(string leveltag, string stagetag, System.Action fadeevent, System.Action fadefinishevent)
    {
        // The fade lasts a quarter of the move sound's clip length, or 0.25 s / 4 = 0.0625 s when
        // no clip is returned. The background is swapped inside the fade callback, and input is
        // unlocked one frame later, before the finish callback runs.
        manager.EventLock(true, true);
		var moveclip = AudioController.Play("btn_move");
		var time = moveclip != null ? moveclip.clipLength : 0.25f;
        yield return CameraFade.Trans(time / 4f, 0f, movecolor, () =>
        {
            manager.BgMove(leveltag, stagetag);
			manager.GetToolBar.SetLocation();
			if (fadeevent != null) { fadeevent(); }
		});
        yield return null;
        manager.EventLock(false, true);
		if (fadefinishevent != null) { fadefinishevent(); }
    }

	public void OnMoveCorridor()
	{
		// Reads the corridor saved by OnMoveRoom, or the default set in Init.
		var stagetag = Session.GetString("pre_corridor");     
		StartCoroutine(IMoveBg("列車", stagetag, () => 
		{
			// In scene 5, after "st5_endvehicle_release", st5_left gets true as its second
			// argument only when returning to "左側廊下".
			if (SceneMerge.GetActiveSceneID() == 5 && Session.GetBool("st5_endvehicle_release"))
			{
				bool isright = stagetag == "左側廊下";
				manager.GetToolBar.Bottombar.st5_left.SetActive(false, isright);
			}
		}));
	}

    public void OnMoveRoom()
	{
		// Saves the current background tag before leaving, so OnMoveCorridor returns to the same
		// corridor; scene 5 also hides the left arrow.
		Session.SetString("pre_corridor", GetBg.GetBgTag);
		if (SceneMerge.GetActiveSceneID() == 5) 
			manager.GetToolBar.Bottombar.st5_left.SetActive(false, false);
		StartCoroutine(IMoveBg("客室", "客室"));
    }

	public void OnMoveEndVehicle()
	{
		// Opens from scene 7 upward or once "endvehicle_release" is set; otherwise the "鍵がかかっている"
		// text is shown.
		if (SceneMerge.GetActiveSceneID() > 6 || Session.GetBool("endvehicle_release"))
		{
			if (OnSt5EndVehicleEvent != null) OnSt5EndVehicleEvent();
			else
				StartCoroutine(IMoveBg("客室", "客室"));
		}
		else
		{
			manager.TextWindowShow("共通", "鍵がかかっている");
		}
	}

    /// <summary>他の客室へ移動</summary>
    public void OnMoveWarehouse()
    {
		// Ignores taps while an assigned warehouse door is inactive, i.e. before its view has
		// revealed it in OnBgShow.
		if (warehouse_door != null && !warehouse_door.IsActive) return;

		// From scene 4 upward, or once Stage03 sets "warehouse_release", the door object is
		// hidden; earlier scenes show the locked text.
		if (SceneMerge.GetActiveSceneID() > 3 || Session.GetBool("warehouse_release"))
		{
			if (warehouse_door != null) warehouse_door.IsActive = false;
		}
		else
		{
			manager.TextWindowShow("共通", "鍵がかかっている");
		}
	}

	/// <summary>共通会話を開く</summary>
	public void OnCommonSerifPlace(string calltag)
	{
		manager.TextWindowShow("共通", calltag);
	}

	/// <summary>SerifPlaceを開く</summary>
	public void OnSerifPlace(string calltag)
    {
		manager.TextWindowShow(st_leveltag, calltag);
	}
	#region Stage05Event

	/// <summary>食堂の金庫を開ける</summary>
	public void OnSafeBoxOpen()
	{
		// From scene 5 upward the safe box opens, through OnSt5SafeBoxEvent when set; earlier
		// scenes show the locked text.
		if (SceneMerge.GetActiveSceneID() >= 5)
		{
			if (OnSt5SafeBoxEvent != null) OnSt5SafeBoxEvent();
			else if (safebox_door != null) safebox_door.IsActive = false;
		}
		else
		{
			manager.TextWindowShow("共通", "鍵がかかっている");
		}
	}

	/// <summary>左矢印の時</summary>
	private void OnSt5LeftArrow(string bgtag)
	{
		// Hides the left arrow before moving to "集合座席 B" and shows the right arrow only after the
		// move finishes; OnSt5RightArrow mirrors this back to "左側廊下".
		manager.GetToolBar.Bottombar.st5_left.SetActive(false, false);
		StartCoroutine(IMoveBg("追加_列車", "集合座席 B", null, 
			() => manager.GetToolBar.Bottombar.st5_right.SetActive(false, true)));
	}

	/// <summary>右矢印の時</summary>
	private void OnSt5RightArrow(string bgtag)
	{
		manager.GetToolBar.Bottombar.st5_right.SetActive(false, false);
		StartCoroutine(IMoveBg("列車", "左側廊下", null,
			() => manager.GetToolBar.Bottombar.st5_left.SetActive(false, true)));
	}
	#endregion
	#endregion FunctionCall
}
