/*
 * Runs a train stage built around scissors, a scroll, a case closed by a ToolBoxLock and a sun
 * emblem. Cutting the scroll with the scissors yields the calendar. The lock reports its pushed
 * buttons to CaseLockCheck after every press, and a match lets the case lid be removed. Taking the
 * emblem starts a long clear sequence that shows the emblem, then the door, then the emblem set in
 * the door, each with its dialog, before the clear screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Stage06 : BaseGameManager {
    [SerializeField]private Item item;
    [SerializeField]private EscapeSystem.BgObjEvent dooremblem;
    [SerializeField]private EscapeSystem.BgObjEvent caselid;
    [SerializeField]private ToolBoxLock caselock;
    /// <summary>
    /// These are the button indexes that must be pushed; CaseLockCheck ignores order.
    /// </summary>
    private List<int> caseanswer = new List<int>(){0,6,8,12};

    [System.Serializable]public class Item{ public EscapeSystem.BgObjEvent scissors, scroll, emblem; }
    private StageBehavior stagebehavior;
    private TrainVibration trainvibration;

    protected override IEnumerator IInit(){
        yield return base.IInit();
        OnBgShowEvent += (bgtag)=>{ OnBgShow(bgtag); };
        stagebehavior = this.gameObject.GetComponent<StageBehavior>();
        stagebehavior.Init(this);
        trainvibration = this.gameObject.GetComponentInChildren<TrainVibration>();
        GetClear.OnClearShow += trainvibration.Stop;
        BgMove("列車","集合座席 A");
        GetToolBar.SetLocation();
        if(fadetime > 0f && clearanima) GetClear.FadeInit(fadetime,GetClear.EventStart);
        
        // Stores CaseLockCheck as the lock's callback.
        caselock.Init(CaseLockCheck);
        SetItemUpSerif();
    }
    protected override IEnumerator IFadeEnd(){
        trainvibration.Play();
        EventLock(UI.ToolBarType.All,true);
        yield return base.IFadeEnd();
        yield return TextWindowEventShow(st_leveltag,"イベント開始");
        EventLock(UI.ToolBarType.All,false);
    }

    IEnumerator IClear(){
        IsCleared = true;
        EventLock(UI.ToolBarType.All,true);
        stagebehavior.OnBgUpShow("太陽のエンブレム");
        yield return CoroutineCommon.Wait(0.5f);
        yield return TextWindowEventShow(st_leveltag,"エンブレムゲット");
        AllBgUpClose();
        EventLock(UI.ToolBarType.All,true);
        yield return CoroutineCommon.Wait(0.5f);
        yield return TextWindowEventShow(st_leveltag,"車掌と合流");
        EventLock(UI.ToolBarType.All,true);
        AllBgUpClose();
        EventLock(UI.ToolBarType.All,true);
        yield return CoroutineCommon.Wait(0.5f);
        stagebehavior.OnBgUpShow("集合座席Aのドア");
        EventLock(UI.ToolBarType.All,true);
        yield return CoroutineCommon.Wait(0.5f);
        // The emblem appears in the door close-up before its dialog plays.
        dooremblem.IsActive = true;
        yield return TextWindowEventShow(st_leveltag,"エンブレムセット");
        EventLock(UI.ToolBarType.All,true);
        yield return CoroutineCommon.Wait(0.5f);
        AllBgUpClose();
        EventLock(UI.ToolBarType.All,true);
        yield return TextWindowEventShow(st_leveltag,"クリア");
        EventLock(UI.ToolBarType.All,true);
        if(AdManager.Instance != null) AdManager.Instance.BannerHide(string.Empty);
        yield return null;
        if(fadetime > 0f && clearanima)GetClear.FadeStart();
        else GetClear.EventStart();
    }

    protected override void BgMovedEvent(string bgtag){
        base.BgMovedEvent(bgtag);
    }

    void OnBgShow(string bgtag){
        // Tracked by st6_case, the case dialog appears only the first time this background is
        // shown.
        if(bgtag == "集合座席Aのケース" && !Session.GetBool("st6_case")){
            Session.SetBool("st6_case",true);
            TextWindowShow(st_leveltag,"ケース");
        }
    }

    void SetItemUpSerif(){
        EscapeSystem.UpObj sc_upobj = GetUpScreen.GetUpObj("ハサミ");
        sc_upobj.AddCloseEvent(()=>{ GetItemSeif("scissors_get","ハサミ取得"); });
    }

    //Event
    public void OnGetScissors(){ //ハサミ入手
        item.scissors.IsActive = false;
        GetItem.ItemGet("item_6_scissors","ハサミ",true);
        GetUpScreen.Show("ハサミ");
    }

    public void OnGetScroll(){
        StartCoroutine(IGetScroll());
    }
    IEnumerator IGetScroll(){
        EventLock(true,true);
        // The scroll is granted only after its dialog, with input locked.
        yield return TextWindowEventShow(st_leveltag,"巻物取得");
        item.scroll.IsActive = false;
        GetItem.ItemGet("item_6_scroll","巻物",true);
        GetUpScreen.Show("巻物");
        EventLock(false,true);
    }

    public void OnScrollOrScissors(){ //巻物入手
        // Either item may be the shown close-up while the other is owned. Both are consumed into
        // the calendar.
        bool scroll = GetUpScreen.GetUpObjTag == "巻物" && Session.GetBool("ハサミ");
        bool scissors = GetUpScreen.GetUpObjTag == "ハサミ" && Session.GetBool("巻物");
        if(!scroll && !scissors)return;
        GetItem.ItemGet("item_6_calendar","カレンダー",true);
        GetUpScreen.Show("カレンダー");
        GetItem.ItemUsed("巻物","ハサミ");
        GetUpScreen.RemoveUpObj("巻物","ハサミ");
        TextWindowShow(st_leveltag,"ハサミで切る");
    }

    void CaseLockCheck(List<int> pushedkeys){ //ケースのロックのイベント
        // Requires exactly as many pushed keys as answers, then checks that each answer index
        // appears somewhere in the pushed list. For example, [8,0,12,6] opens the case, while
        // [0,6,8,5] returns when 12 is not found.
        if(pushedkeys.Count != caseanswer.Count)return;
        bool check = false;
        for(int i = 0; i < caseanswer.Count; i++){
            for(int j = 0; j < pushedkeys.Count; j ++){
                if(caseanswer[i] == pushedkeys[j]){ check = true; break;}
                else check = false;
            }
            if(!check)return;
        }
        if(check)StartCoroutine(ICaseOpen());
    }
    IEnumerator ICaseOpen(){ //ケースのロック解除
        // Setting IsAnswer disables every lock button collider in ToolBoxLock.
        caselock.IsAnswer = true;
        EventLock(true,true);
        AudioController.Play("lock_open");
        yield return CoroutineCommon.Wait(0.5f);
        yield return IInputSerif(true);
        OnBgUpClose();
        EventLock(true,true);
        yield return null;
        EventLock(false,true);
    }

    public void OnCase(){
        // While locked, this closes any text window and opens the lock close-up; once unlocked, it
        // removes the lid.
        if(!caselock.IsAnswer){ if(GetTextWindow.IsActive)GetTextWindow.OnClose(); stagebehavior.OnBgUpShow("集合座席Aのケースロック"); }
        else caselid.IsActive = false;
    }

    public void OnGetEmblem(){
        item.emblem.IsActive = false;
        AllBgUpClose();
        StartCoroutine(IClear());
    }
}
