/*
 * Runs the next train stage, which grants the key at the start. The key unlocks the end-vehicle
 * door, setting a Session flag and moving to the added train background. It also opens the safe
 * box when StageBehavior raises OnSt5SafeBoxEvent. At the window hole, a handle animation leads
 * through the medal tween to the medal, and cleaning the medal with the napkin unlocks the clock
 * close-up. The jigsaw cuts the box chain, later taps open the lid, move three baggages in turn
 * and play the box tween, and taking the emblem runs the clear sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TweenExtension;

public class Stage05 : BaseGameManager {
    [SerializeField]private Item item;
    [SerializeField]private Animation handle_anima;
    [SerializeField]private List<EscapeSystem.BgObjEvent> bghandles;
    [SerializeField]private TweenObject medal;
    [SerializeField]private Box box;

    [System.Serializable]public class Item{ public EscapeSystem.BgObjEvent napkin, handle, jigsaw, medal, emblem;}
    [System.Serializable]public class Box{ public TweenObject body; public EscapeSystem.BgObjEvent chain, lid;
        /// <summary>
        /// baggage_count indexes baggages and grows only when a baggage tween finishes.
        /// </summary>
        public int baggage_count; public List<TweenObject> baggages;}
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
        stagebehavior.OnSt5SafeBoxEvent += OnSafeBoxOpen;
        GetItem.ItemGet("item_5_key","鍵",false);
        SetItemUpSerif();
    }
    protected override IEnumerator IFadeEnd(){
        trainvibration.Play();
        EventLock(UI.ToolBarType.All,true);
        yield return base.IFadeEnd();
        yield return TextWindowEventShow(st_leveltag,"イベント開始");
        EventLock(UI.ToolBarType.All,false);
    }

    /// <summary>
    /// Follows the same clear flow as the other stages, but first shows the moon emblem close-up
    /// and closes all close-ups after the dialog.
    /// </summary>
    IEnumerator IClear(){
        IsCleared = true;
        EventLock(UI.ToolBarType.All,true);
        stagebehavior.OnBgUpShow("月のエンブレム");
        EventLock(UI.ToolBarType.All,true);
        yield return CoroutineCommon.Wait(0.5f);
        yield return TextWindowEventShow(st_leveltag,"クリア");
        AllBgUpClose();
        EventLock(UI.ToolBarType.All,true);
        if(AdManager.Instance != null) AdManager.Instance.BannerHide(string.Empty);
        yield return null;
        if(fadetime > 0f && clearanima)GetClear.FadeStart();
        else GetClear.EventStart();
    }

    protected override void BgMovedEvent(string bgtag){
        base.BgMovedEvent(bgtag);
        // Once the end vehicle is released, every background move updates the left toolbar button.
        // The second argument is true only in "列車の左側廊下".
        if(Session.GetBool("st5_endvehicle_release"))
            GetToolBar.Bottombar.st5_left.SetActive(false,bgtag == "列車の左側廊下");
    }

    void OnBgShow(string bgtag){
    }

    void SetItemUpSerif(){
    }

    //Event 
    public void OnEndVehicleKeyHole(){ //最後尾列車の扉
        // The release flag keeps the unlock from running again once the door is open.
        if(Session.GetBool("鍵") && !Session.GetBool("st5_endvehicle_release"))
            StartCoroutine(IEndVehicleKeyHoleEvent());
    }
    IEnumerator IEndVehicleKeyHoleEvent(){
        AudioController.Play("lock_open");
        GetItem.ItemUsedToFrame("鍵");
        EventLock(true,true);
        yield return TextWindowEventShow(st_leveltag,"解錠");
        EventLock(true,true);
        AllBgUpClose();
        EventLock(true,true);
        Session.SetBool("st5_endvehicle_release",true);
        // The callback passed to IMoveBg updates the right toolbar button when the move completes.
        yield return stagebehavior.IMoveBg("追加_列車","集合座席 B",()=>{ 
            GetToolBar.Bottombar.st5_right.SetActive(false,true);});
        EventLock(true,true);
        yield return null;
        EventLock(false,true);
    }

    void OnSafeBoxOpen(){ //金庫
        if(Session.GetBool("鍵") && !Session.GetBool("st5_safebox_release"))
            StartCoroutine(ISafeBoxOpenEvent());
    }
    IEnumerator ISafeBoxOpenEvent(){
        AudioController.Play("lock_open");
        GetItem.ItemUsedToFrame("鍵");
        EventLock(true,true);
        AudioController.Play("lock_open");
        Session.SetBool("st5_safebox_release",true);
        yield return TextWindowEventShow(st_leveltag,"解錠");
        // After the dialog the handler is dropped, so later safe box events from StageBehavior no
        // longer reach OnSafeBoxOpen.
        stagebehavior.OnSt5SafeBoxEvent = null;
        stagebehavior.OnSafeBoxOpen();
        yield return null;
        EventLock(false,true);
    }

    public void OnSafeBox(){ 
        // The first tap plays the before-check dialog and sets safeboxevent; later taps show the
        // after-check text.
        if(!Session.GetBool("safeboxevent"))StartCoroutine(ISafeBoxEvent());
        else TextWindowShow(st_leveltag,"金庫の中確認後"); 
    }
    IEnumerator ISafeBoxEvent(){
        EventLock(true,true);
        Session.SetBool("safeboxevent",true);
        yield return TextWindowEventShow(st_leveltag,"金庫の中確認前");
        EventLock(true,true);
        yield return null;
        EventLock(false,true);
    }

    public void OnGetHandle(){ //ハンドル取得
        item.handle.IsActive = false;
        GetItem.ItemGet("item_5_handle","ハンドル",true);
        GetUpScreen.Show("ハンドル");
    }
    public void OnWindowHole(){ //窓の穴
        if(!Session.GetBool("ハンドル")){
            // Without the handle, the animation plays at most once, and only while the first
            // handle is rendered. With the handle, every handle is rendered and the item is
            // consumed.
            if(bghandles[0].IsRender && !Session.GetBool("handle_anima_start")){
                Session.SetBool("handle_anima_start",true);
                handle_anima.Play(); }
        }
        else{
            for(int i = 0; i < bghandles.Count; i ++) bghandles[i].IsRender = true;
            GetItem.ItemUsed("ハンドル");
            GetUpScreen.RemoveUpObj("ハンドル");
        }
    }
    /// <summary>
    /// Called from the animation: the medal tween plays, and its finish starts IGetMedal, which
    /// grants the medal after the window dialog.
    /// </summary>
    public void HandleAnimaEvent(){ medal.PlayForward(); }
    public void MedalTweenFinish(){ StartCoroutine(IGetMedal()); }
    IEnumerator IGetMedal(){
        EventLock(true,true);
        yield return CoroutineCommon.Wait(0.5f);
        yield return TextWindowEventShow(st_leveltag,"窓を開けたとき");
        EventLock(true,true);
        GetMedal();
        yield return null;
        EventLock(false,true);
    }
    void GetMedal(){
        item.medal.IsActive = false;
        GetItem.ItemGet("item_5_medal_01","メダル",true);
        GetUpScreen.Show("メダル");
    }

    public void OnGetNapkin(){ 
        item.napkin.IsColl = false;
        GetItem.ItemGet("item_3_napkin_01","ナプキン",true);
        GetUpScreen.Show("ナプキン");
    }

    public void OnMedal(){
        // Either item may be the shown close-up while the other is owned. The st5_napkin_use flag
        // is what OnClock checks.
        bool medalnapkin = GetUpScreen.GetUpObjTag == "メダル" && Session.GetBool("ナプキン");
        bool napkinmedal = GetUpScreen.GetUpObjTag == "ナプキン" && Session.GetBool("メダル");
        if(!medalnapkin && !napkinmedal)return;
        Session.SetBool("st5_napkin_use",true);
        GetItem.ItemGet("item_5_medal_02","綺麗なメダル",true);
        GetUpScreen.Show("綺麗なメダル");
        GetItem.ItemUsed("メダル","ナプキン");
        GetUpScreen.RemoveUpObj("メダル","ナプキン");
        TextWindowShow(st_leveltag,"メダルを綺麗にする");
    }

    public void OnClock(){ //時計イベント
        // The clock close-up opens when either medal_clean or st5_napkin_use is set.
        if(!Session.GetBool("medal_clean") && !Session.GetBool("st5_napkin_use"))return;
        stagebehavior.OnBgUpShow("集合座席Aの時計の裏");
    }

    public void OnGetJigSaw(){ //糸鋸取得
        item.jigsaw.IsActive = false;
        GetItem.ItemGet("item_5_jigsaw","糸鋸",true);
        GetUpScreen.Show("糸鋸");
    }
    public void OnChain(){ //箱の鎖イベント
        if(!Session.GetBool("糸鋸"))return;
        box.chain.IsActive = false;
        GetItem.ItemUsed("糸鋸");
        GetUpScreen.RemoveUpObj("糸鋸");
        TextWindowShow(st_leveltag,"鎖を切る");
    }
    public void OnBox(){ //箱イベント
        // Tap order on the box: cut the chain when the jigsaw is owned, remove the lid, move
        // baggages while fewer than three have finished, then play the body tween.
        if(box.chain.IsActive)OnChain();
        else if(box.lid.IsActive){ if(GetTextWindow.IsActive)GetTextWindow.OnClose(); box.lid.IsActive = false; }
        else if(box.baggage_count < 3)OnBaggage();
        else{ box.body.PlayForward(); }
    }
    public void BoxTweenFinish(){}
    public void OnBaggage(){
        // Tapping again before BaggageTweenFinish replays the same index, because the count rises
        // only on finish. For example, count 0 plays baggages[0], and its finish makes it 1.
        box.baggages[box.baggage_count].PlayForward();
    }
    public void BaggageTweenFinish(){
        box.baggage_count ++;
    }

    public void OnGetEmblem(){
        item.emblem.IsActive = false;
        AllBgUpClose();
        StartCoroutine(IClear());
    }
}
