/*
 * Runs one escape stage set on a train. IInit wires the background-show handler, the clear screen,
 * a Match helper for the matchbox close-up, an alpha tween for burning the memo and the case lock
 * callback. Pickup handlers hide the scene object, add the item and open its close-up. The puzzles
 * then chain: the rod joins the matchbox and is struck by dragging it across a strike area, the
 * lit match burns the memo, the case lock leads to the key, and the key used on the man plays a
 * tween whose finish callback runs IClear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Stage04 : BaseGameManager {
    [SerializeField]private Item item;
    [SerializeField]private List<EscapeSystem.BgObjEvent> lightpoints;
    [SerializeField]private Text3DLock caselock;
    [SerializeField]private List<EscapeSystem.BgObjEvent> cases;
    [SerializeField]private TweenAlpha bgman;
    
    //case lock
    private List<string> caselock_answer = new List<string>{"F","I","R","E"};
    //memo fire
    private GameExtention.TweenObj memo_fire;
    //match
    [System.Serializable]public class Item{ public EscapeSystem.BgObjEvent matchbox, light, matchrod, memo, key;}
    /// <summary>
    /// Holds the matchbox close-up parts, found by tag. rods[0] is the unlit rod the player drags
    /// and rods[1] is the lit rod swapped in after striking. ranges[0] and ranges[1] are the x
    /// positions of the minimum and maximum marker objects that bound the drag.
    /// </summary>
    [System.Serializable]public class Match {
        public Collider2D body;
        public Collider2D slidecoll;
        public List<EscapeSystem.IObjEvent> rods;
        public List<float> ranges;
        /// <summary>
        /// ishit stays true while the rod is inside the strike collider, so one continuous pass
        /// counts once in hicount.
        /// </summary>
        public bool ishit;
        public bool istap;
        public int hicount;

        BaseGameManager manager;
        /// <summary>
        /// Init runs in the constructor, so the matchbox close-up must already be reachable through
        /// GetUpScreen.
        /// </summary>
        public Match(BaseGameManager _manager){ manager = _manager; Init(); }
        void Init(){
            EscapeSystem.UpObj upobj = manager.GetUpScreen.GetUpObj("マッチ箱");
            body = upobj.GetObjComponent<Collider2D>("本体");
            slidecoll = upobj.GetObjComponent<Collider2D>("判定");
            rods = new List<EscapeSystem.IObjEvent>();
            rods.Add(upobj.GetUpObjEvent("マッチ棒"));
            rods.Add(upobj.GetUpObjEvent("マッチ棒(火)"));
            ranges = new List<float>();
            ranges.Add(upobj.GetUpObjEvent("最小目標").Position.x);
            ranges.Add(upobj.GetUpObjEvent("最大目標").Position.x);
        }
    }
    private Match match;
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
        match = new Match(this);
        // The alpha finish of this tween is routed to MemoFireTweenFinish, which continues the
        // burn in IMemoFireEvent.
        memo_fire = new GameExtention.TweenObj(GetUpScreen.GetUpObjEvent("メモ","焙り"));
        memo_fire.Init();
        memo_fire.SetFinishEvent(GameExtention.TweenObjExtention.TweenerType.Alpha,MemoFireTweenFinish);
        // The lock calls CaseLockCheck on every key push, not only when a full code is entered.
        caselock.OnPushedKeyCheck += CaseLockCheck;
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
    /// Marks the stage cleared, locks the toolbar and shows the clear dialog. It hides the banner
    /// when an AdManager exists, then either starts the fade set up in IInit, whose callback is
    /// EventStart, or calls EventStart directly.
    /// </summary>
    IEnumerator IClear(){
        IsCleared = true;
        EventLock(UI.ToolBarType.All,true);
        yield return CoroutineCommon.Wait(0.5f);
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
        // Each visit to these backgrounds turns its light point off again, so it must be lit
        // again. Showing the seat background resets the case to its closed object.
        if(bgtag == "客室の椅子の下")lightpoints[0].IsActive = false;
        else if(bgtag == "食堂のテーブルの下")lightpoints[1].IsActive = false;
        else if(bgtag == "集合座席Aの座席"){ 
            cases[0].IsActive = true; cases[1].IsActive = false;
        }
    }

    void SetItemUpSerif(){
        EscapeSystem.UpObj sc_upobj = GetUpScreen.GetUpObj("鍵");
        sc_upobj.AddCloseEvent(()=>{ GetItemSeif("handcuffs_key_get","鍵"); });
    }

    protected override void Update(){
        base.Update();
        // match is created in IInit, so the drag logic waits for initialization.
        if(!IsInit) return;
        MatchboxUpdate();
    }

    //Event 

    public void OnMan(){
        // Without the key only the conductor dialog appears. With it, the text window closes and
        // bgman plays forward, leaving the rest to its tween finish.
        if(!Session.GetBool("鍵")){ TextWindowShow(st_leveltag,"困る車掌"); return; }
        AudioController.Play("lock_open");
        EventLock(true,true);
        if(GetTextWindow.IsActive)GetTextWindow.OnClose();
        bgman.PlayForward();
    }

    public void ManTweenFinish(){ StartCoroutine(IClear()); }
    void DoorTweenFinish(){ StartCoroutine(IClear()); }
    public void OnGetLight(){
        item.light.IsActive = false;
        GetItem.ItemGet("item_4_light","懐中電灯",true);
        GetUpScreen.Show("懐中電灯");
    }
    public void OnLightPoint(int index){
        // With the flashlight owned the tap lights the point; without it the dark-place dialog
        // appears only while the point is unlit.
        if(Session.GetBool("懐中電灯")){ 
            if(GetTextWindow.IsActive)GetTextWindow.OnClose();
            lightpoints[index].IsActive = true; 
        }
        else if(!lightpoints[index].IsActive)stagebehavior.OnCommonSerifPlace("暗い場所"); 
    }
    public void OnGetMatchBox(){
        item.matchbox.IsActive = false;
        GetItem.ItemGet("item_4_match_box","マッチ箱",true);
        GetUpScreen.Show("マッチ箱");
    }
    public void OnGetMatchRod(){
        item.matchrod.IsActive = false;
        GetItem.ItemGet("item_4_match_bar_01","マッチ棒",true);
        GetUpScreen.Show("マッチ棒");
    }
    public void OnMatchBox(){ // マッチ箱とマッチ棒の組み合わせイベント
        if(!Session.GetBool("マッチ棒")) return;
        // Turning off the body collider stops the box taking taps. The unlit rod appears in the
        // close-up and the loose rod item is consumed.
        match.body.enabled = false;
        match.rods[0].IsActive = true;
        GetItem.ItemUsed("マッチ棒");
        GetUpScreen.RemoveUpObj("マッチ棒");
    }
    public void OnMatchRod(){ // マッチ棒とマッチ箱の組み合わせイベント
        if(!Session.GetBool("マッチ箱")) return;
        GetUpScreen.Show("マッチ箱");
        match.body.enabled = false;
        match.rods[0].IsActive = true;
        GetItem.ItemUsed("マッチ棒");
        GetUpScreen.RemoveUpObj("マッチ棒");
    }
    public void OnUpMatchrodDown(){ match.istap = true; }
    public void OnUpMatchrodRelease(){ match.istap = false; }
    /// <summary>
    /// While pressed, the rod follows only the tap x, clamped to the markers; with ranges -2 and 2,
    /// a tap at x 3 puts it at 2. Each entry into the strike collider adds one to hicount, and the
    /// rod must leave before the next entry counts. On the third entry the lit rod replaces the
    /// unlit one at the same spot.
    /// </summary>
    void MatchboxUpdate(){
        if(!match.rods[0].IsActive || !match.istap)return;
        Vector3 pos = InputEventTrigger.UpTapPoint;
        pos.y = match.rods[0].Position.y;
        pos.z = match.rods[0].Position.z;
        if(pos.x <= match.ranges[0])pos.x = match.ranges[0];
        else if(pos.x >= match.ranges[1])pos.x = match.ranges[1];
        match.rods[0].Position = pos;
        if(match.slidecoll.bounds.Point2DContains(match.rods[0].Position)){
            if(!match.ishit){
                match.ishit = true;
                match.hicount ++;
                if(match.hicount >= 3){
                    // Hiding rods[0] also stops further updates through the guard at the top.
                    match.rods[0].IsActive = false;
                    match.rods[1].Position = match.rods[0].Position;
                    match.rods[1].IsActive = true;
                    StartCoroutine(IGetMatchrodFire());
                }
            }
        }
        else match.ishit = false;
    }
    /// <summary>
    /// Input stays locked for the strike sound's clip length. Then the lit rod replaces both the
    /// rod and the matchbox.
    /// </summary>
    IEnumerator IGetMatchrodFire(){
        EventLock(true,true);
        AudioObject audio = AudioController.Play("st_4_matchfire");
        yield return CoroutineCommon.Wait(audio.clipLength);
        GetItem.ItemGet("item_4_match_bar_02","マッチ棒(火)",true);
        GetUpScreen.Show("マッチ棒(火)");
        GetItem.ItemUsed("マッチ棒","マッチ箱");
        GetUpScreen.RemoveUpObj("マッチ棒","マッチ箱");
        EventLock(false,true);
    }

    public void OnMatchrodAndMemo(){
        // Either item may be the shown close-up, as long as the other is owned.
        bool matchmemo = GetUpScreen.GetUpObjTag == "マッチ棒(火)" && Session.GetBool("メモ");
        bool memomatch = GetUpScreen.GetUpObjTag == "メモ" && Session.GetBool("マッチ棒(火)");
        if(matchmemo || memomatch)StartCoroutine(IMatchrodAndMemoEvent());
    }
    IEnumerator IMatchrodAndMemoEvent(){
        EventLock(true,true);
        yield return TextWindowEventShow(st_leveltag,"紙を燃やす前");
        EventLock(true,true);
        // The memo close-up is shown and selected before the lit match is consumed, so the burn
        // tween plays on the visible memo.
        GetUpScreen.Show("メモ");
        GetUpScreen.SelectShow("メモ");
        GetItem.ItemUsed("マッチ棒(火)");
        GetUpScreen.RemoveUpObj("マッチ棒(火)");
        EventLock(true,true);
        yield return CoroutineCommon.Wait(0.5f);
        memo_fire.Play(GameExtention.TweenObjExtention.TweenerType.Alpha,true);
    }
    void MemoFireTweenFinish(){ StartCoroutine(IMemoFireEvent()); }
    IEnumerator IMemoFireEvent(){ //紙を燃やす
        // Runs after the alpha tween finishes and swaps the memo's item texture before the burn
        // dialog.
        GetItem.ItemTexChange("item_4_paper_02","メモ");
        yield return CoroutineCommon.Wait(0.5f);
        yield return TextWindowEventShow(st_leveltag,"紙を燃やす");
        EventLock(true,true);
        yield return null;
        EventLock(false,true);
    }

    public void OnGetMemo(){
        item.memo.IsActive = false;
        GetItem.ItemGet("item_4_paper_01","メモ",true);
        GetUpScreen.Show("メモ");
    }

    void CaseLockCheck(List<string> pushedkey){
        if(pushedkey.ListEqual(caselock_answer))StartCoroutine(ICaseOpen());
    }

    IEnumerator ICaseOpen(){ //アタッシュケースのロック解除
        AudioController.Play("lock_open");
        // Setting IsAnswer marks the lock solved; after the dialog the lock close-up closes.
        caselock.IsAnswer = true;
        EventLock(true,true);
        yield return CoroutineCommon.Wait(0.5f);
        yield return IInputSerif(true);
        EventLock(true,true);
        OnBgUpClose();
        yield return null;
        EventLock(false,true);
    }

    public void OnCase(){ 
        // Checked in order: still locked opens the lock close-up; unlocked and closed switches to
        // the open case object; open with the key still present picks it up.
        if(!caselock.IsAnswer)stagebehavior.OnBgUpShow("集合座席Aのカバンのロック");
        else if(cases[0].IsActive){ cases[0].IsActive = false; cases[1].IsActive = true; }
        else if(item.key.IsActive)OnGetKey();
    }
    public void OnGetKey(){
        item.key.IsActive = false;
        GetItem.ItemGet("item_4_key","鍵",true);
        GetUpScreen.Show("鍵");
    }
}
