/*
 * Runs one escape-game stage scene. Start loads data, ads and the merged scenes, then IInit finds
 * and initialises the child managers (camera, backgrounds, up screen, UI, input, items), and
 * IFadeEnd turns on input once the opening fade ends. Background close-ups keep the shown tag in
 * StageTag and earlier tags in the bgtags stack, which OnBgUpClose walks back through. The
 * EventLock overloads switch collisions and toolbars across backgrounds, up screen, text window
 * and items during scripted events. Subclasses fill the virtual hooks, and destroy, pause and quit
 * all call Save.
 */
using UnityEngine;
using System.Collections;
using UI;
using EscapeSystem;
using System.Collections.Generic;
using SimpleJSON;
using ABData;
using GameExtention;
using System.Linq;

/// <summary>
/// ゲーム用管理
/// </summary>
public class BaseGameManager : Singleton<BaseGameManager> {
		/// <summary>
		/// 脱出演出
		/// </summary>
		protected IEnumerator escapedoor_event;
		/// <summary>
		/// 背景表示時のイベントデリゲート
		/// </summary>
		public BgEvent OnBgShowEvent;
		/// <summary>
		/// 背景を閉じる時のイベントデリゲート
		/// </summary>
		public BgEvent OnBgCloseEvent;
		/// <summary>
		/// 背景移動変更時のイベント
		/// </summary>
		public event System.Action<string> OnFadeMove;
		/// <summary>
		/// レベルタグ
		/// </summary>
		protected string st_leveltag;
		/// <summary>
		/// クリア時の演出オン
		/// </summary>
		protected bool clearanima;
		/// <summary>
		/// 画面切り替え時の暗転の間隔
		/// </summary>
		protected float fadetime;
		/// <summary>
		/// 管理システムの初期化
		/// </summary>
		public bool IsInit { get; private set; }
		/// <summary>
		/// UIマネージャー
		/// </summary>
		public UIManager GetUIManager { get; private set; }
		/// <summary>
		/// カメラの管理システム
		/// </summary>
		public GameExtention.CameraController GetCameraCon { get; private set; }
		/// <summary>
		/// 入力イベントトリガー
		/// </summary>
		public InputEventTrigger GetInputEvent { get; private set; }
		/// <summary>
		/// 背景オブジェクト管理
		/// </summary>
		public BgObjManager GetBgObj { get; private set; }
		/// <summary>
		/// 上画面管理
		/// </summary>
		public UpScreenManager GetUpScreen { get; private set; }
		/// <summary>
		/// アイテム管理
		/// </summary>
		public ItemManager GetItem { get; private set; }
		/// <summary>
		/// ゲームオブジェクト参照
		/// </summary>
		protected ObjReferenceGroup GetObjReference { get; private set; }
		/// <summary>
		/// StageClear
		/// </summary>
		public UIStageClear GetClear { get; private set; }
		/// <summary>
		/// ポーズ中かどうか
		/// </summary>
		public bool IsPause { get; private set; }
		/// <summary>
		/// クリア済みかどうか
		/// </summary>
		public bool IsCleared { get; protected set; }
		/// <summary>
		/// 脱出扉のオブジェクト
		/// </summary>
		protected ObjReference.EscapeDoor GetEscapeDoor { get; private set; }
		/// <summary>
		/// テキストウィンドウ
		/// </summary>
		public UITextWindow GetTextWindow { get; private set; }
		/// <summary>
		/// ツールバー
		/// </summary>
		public UIToolBar GetToolBar { get; private set; }
		/// <summary>
		/// 背景縦サイズ
		/// </summary>
		public float bgheight { get; private set; }
		/// <summary>
		/// キャラ切り替えボタン
		/// </summary>
		public UICharaSwitchButton GetCharaSwitch { get; private set; }
		/// <summary>
		/// Clears both background delegates so listeners do not outlive the manager, wipes Session,
		/// then forces a GC and unloads unused assets.
		/// </summary>
		private void OnDestroy() {
				Save();
				OnBgShowEvent = null;
				OnBgCloseEvent = null;
				Session.AllDelete();
				System.GC.Collect();
				Resources.UnloadUnusedAssets();
		}
		/// <summary>
		/// The order matters: XML data loads first, and SceneMerge.LoadScenes must finish before
		/// IInit, which looks up the "UI" scene by name. Ad and ABData setup runs only when those
		/// singletons exist.
		/// </summary>
		private IEnumerator Start() {
				yield return LoadXmlUtility.ILoad();
				if(Singleton<AdInterstitial>.Instance != null) {
						Singleton<AdInterstitial>.Instance.Init();
				}
				if(Singleton<AdManager>.Instance != null) {
						Singleton<AdManager>.Instance.Init();
						Singleton<AdManager>.Instance.BannerShow("上段バナー");
						Singleton<AdManager>.Instance.BannerShow("下段バナー");
				}
				if(Singleton<ABDataManager>.Instance != null) {
						yield return Singleton<ABDataManager>.Instance.Init();
				}
				yield return SceneMerge.LoadScenes();
				yield return StartCoroutine(IInit());
				yield return StartCoroutine(IFadeEnd());
				// Runs after IFadeEnd, so the bottom toolbar is set up once the manager is fully
				// initialised.
				GetUIManager.ToolBar.BottombarActiveSwitch();
		}
		/// <summary>
		/// Input is polled only after IFadeEnd sets IsInit, and is skipped while CameraFade is
		/// active, so taps during a transition are ignored.
		/// </summary>
		protected virtual void Update() {
				if(!IsInit) {
						return;
				}
				if(!CameraFade.IsActive) {
						GetInputEvent.InputUpdate();
				}
		}
		protected virtual IEnumerator IInit() {
				// Passing true also finds inactive children; each manager is used only when found.
				GetCameraCon = transform.GetComponentInChildren<GameExtention.CameraController>(true);
				if(GetCameraCon != null) {
						GetCameraCon.Init();
				}
				GetBgObj = transform.GetComponentInChildren<BgObjManager>(true);
				if(GetBgObj != null) {
						// The background manager's own init coroutine is awaited before the UI and
						// up screen are set up.
						yield return StartCoroutine(GetBgObj.Init());
				}
				GetUpScreen = transform.GetComponentInChildren<UpScreenManager>(true);
				var ui_scene = SceneMerge.GetScene("UI");
				// FirstOrDefault yields null when no root object is named "UI Root", in which case
				// the UI block below is skipped.
				var uiobj = ui_scene.GetRootGameObjects().Where(obj => obj.name == "UI Root").FirstOrDefault();
				if(uiobj != null) {
						GetUIManager = uiobj.GetComponent<UIManager>();
				}
				if(GetUIManager != null) {
						GetUIManager.Init(BaseGameManager.Instance);
						// The toolbar reports moves through the BgMovedEvent hook and the OnBgMove
						// button callback, which starts IBgMove.
						GetUIManager.ToolBar.SetBgMoveDelegate(BgMovedEvent);
						GetUIManager.ToolBar.OnBgMove = OnBgMove;
						GetToolBar = GetUIManager.ToolBar;
						GetClear = GetUIManager.GetStageClear;
				}
				if(GetUpScreen != null) {
						GetUpScreen.Init(BaseGameManager.Instance);
				}
				GetInputEvent = transform.GetComponentInChildren<InputEventTrigger>(true);
				if(GetInputEvent != null) {
						GetInputEvent.Init(BaseGameManager.Instance);
				}
				GetItem = transform.GetComponentInChildren<ItemManager>(true);
				if(GetItem != null) {
						GetItem.Init(BaseGameManager.Instance, ItemUpEvent);
				}
				
				// Saved state is pushed into scene objects only after every manager above has been
				// initialised.
				SaveDataToObj[] saveobj = transform.GetComponentsInChildren<SaveDataToObj>(true);
				for(int i = 0; i < saveobj.Length; i++) {
						saveobj[i].DataSet();
				}
				GameInit();
				yield return null;
		}
		protected virtual IEnumerator IFadeEnd() {
				// When the fade is locked, it is released and the coroutine waits for it to
				// finish, so IsInit, and with it Update, stays off until the screen is visible.
				if(CameraFade.IsFadeLock) {
						CameraFade.IsFadeLock = false;
						yield return new WaitWhile(() => CameraFade.IsActive);
				}
				IsInit = true;
		}
		/// <summary>
		/// ポーズ時の中断処理
		/// </summary>
		protected virtual void OnApplicationPause(bool pauseStatus) {
				// IsPause guards against repeated callbacks, so save and audio pause run once per
				// pause.
				if(pauseStatus) {
						if(!IsPause) {
								IsPause = true;
								Save();
								AudioController.PauseMusic(0f);
								AudioController.PauseAll(0f);
						}
				} else {
						if(IsPause) {
								IsPause = false;
								issave = false;
								// On resume an interstitial ad is shown unless the stage is
								// already cleared.
								if(Singleton<AdInterstitial>.Instance != null && !IsCleared) {
										Singleton<AdInterstitial>.Instance.FullScreenAdShow();
								}
								AudioController.UnpauseMusic(0f);
								AudioController.UnpauseAll(0f);
						}
				}
		}
		/// <summary>
		/// 終了時の中断処理
		/// </summary>
		private void OnApplicationQuit() {
				Save();
		}
		/// <summary>
		/// ゲームの初期化
		/// </summary>
		private void GameInit() {
				issave = false;
				GetUpScreen.OnShow = UpShowEvent;
				GetUpScreen.OnAllClose = UpAllCloseEvent;
				GetTextWindow = GetUIManager.GetComponentInChildren<UITextWindow>();
				st_leveltag = SceneMerge.GetActiveSceneID("stage_");
				// 地図の下地オブジェクト
				upframe = GetBgObj.GetUpFrame;
				// 背景アップのフレームクリック設定
				GetUIManager.ToolBar.SetBgUpCloseEvent(OnBgUpClose);
				// Only the exact string "on" enables it; a missing key falls back to "off".
				clearanima = PlayerPrefs.GetString("clearanima", "off") == "on";
				// The stored range is "min,max"; with the default "2.8,3.0" fadetime becomes a
				// random float from 2.8 to 3.0. A part that does not parse stays 0.
				string timetag = PlayerPrefs.GetString("fadetime", "2.8,3.0");
				float top_fadetime = 0f, bottom_fadetime = 0f;
				float.TryParse(timetag.Split(',')[0], out top_fadetime);
				float.TryParse(timetag.Split(',')[1], out bottom_fadetime);
				fadetime = UnityEngine.Random.Range(top_fadetime, bottom_fadetime);
				GetCharaSwitch = GetUIManager.GetComponentInChildren<UICharaSwitchButton>(true);
				// The handler is added with +=, so each GameInit call adds one more
				// SerifLabelChange per button press.
				GetCharaSwitch.buttonevent += () => {
						GetTextWindow.SerifLabelChange();
				};
		}
		
		/// <summary>
		/// 上画面を表示する時のイベント
		/// </summary>
		protected virtual void UpShowEvent() {
				if(!isup) {
						isup = true;
				}
		}
		/// <summary>
		/// 上画面を非表示にする時のイベント
		/// </summary>
		protected virtual void UpCloseEvent(string upobjtag) {
		}
		/// <summary>
		/// 上画面をすべて非表示にする時のイベント
		/// </summary>
		protected virtual void UpAllCloseEvent() {
				isup = false;
		}
		/// <summary>
		/// 背景移動ボタンを押した時のコールバック
		/// </summary>
		protected void OnBgMove(int nowbgid) {
				StartCoroutine(IBgMove(nowbgid));
		}
		/// <summary>
		/// 背景移動をする画面切り替えの演出
		/// 
		/// cliplength / 4 は、クリック音から暗転し始めるまでにかかる時間
		/// で、そのタイミングで背景を表示する
		/// </summary>
		IEnumerator IBgMove(int nowbgid) {
				string sessiontag = "移動量_" + GetBgObj.GetStageTag(nowbgid);
				// Locks input and shows the bottom lock state during the move. With the 0.25
				// second default clip, the fade starts after 0.0625 seconds, and the background
				// group and toolbar location are switched inside the fade callback.
				EventLock(true, true);
				CameraFade.IsLoadingTextShow = false;
				var audioclip = AudioController.Play("btn_move");
				float cliplength = audioclip != null ? audioclip.clipLength : 0.25f; // 効果音の長さを取得、無ければ既定値
				yield return CameraFade.Trans(cliplength / 4, 0, () => {
						GetBgObj.EventGroupActive(nowbgid);
						GetToolBar.SetLocation();
				});
				yield return null;
				// The lock is released one frame after the fade returns, and then OnFadeMove
				// listeners receive the new top-bar background label.
				EventLock(false, true);
				if(OnFadeMove != null) {
						OnFadeMove(GetToolBar.Topbar.BgTagLabel);
				}
		}
		public virtual void StageLeftMove(string bgtag) {
		}
		public virtual void StageRightMove(string bgtag) {
		}
		protected virtual void BgMovedEvent(string bgtag) {
		}
		protected virtual void ItemUpEvent(string itemuptag) {
		}
		/// <summary>
		/// UPフレームをクローズ
		/// </summary>
		public virtual void UpScreenClose() {
				GetUpScreen.Close();
		}
		/// <summary>
		/// 地図上の状態変化
		/// </summary>
		protected void ActiveChange(BgObjEvent defaultobj, BgObjEvent newobj) {
				// Turns the first object off before turning the second one on, so swapping one map
				// object for the other is a single call.
				defaultobj.IsActive = false;
				newobj.IsActive = true;
		}
		/// <summary>
		/// エスケープドアを開ける
		/// </summary>
		protected virtual void EscapeDoorOpen(bool isfirst = true) {
				// Hides every toolbar, locks background collisions and turns off the up camera
				// before the door coroutine starts, so nothing can be pressed during the sequence.
				GetUIManager.ToolBar.IsToolBarActive(ToolBarType.All, false);
				GetBgObj.IsCollLock = true;
				GetCameraCon.GetUpCamera.IsActive = false;
				StartCoroutine(IEscapeDoorOpen(isfirst));
		}
		IEnumerator IEscapeDoorOpen(bool isfirst) {
				// escapedoor_event is a protected coroutine that subclasses may set; it runs to
				// completion before the door opens.
				if(escapedoor_event != null) { // 特別演出が無いときはnull
						yield return StartCoroutine(escapedoor_event);
				}
				GetEscapeDoor.Open(isfirst);
		}
		/// <summary>
		/// イベントのロック
		/// </summary>
		public void EventLock(ToolBarType toolbar, bool islock) {
				// UPカメラとUPフレーム展開時は、背景オブジェクトを操作できないように
				if(!GetUpScreen.IsUp) {
						// UPカメラ展開時は、更に下段ボタンを使用不能に
						GetBgObj.IsColl = islock;
				}
				GetUpScreen.IsCollLock = islock;
				GetTextWindow.IsLock = islock;
				GetUIManager.ToolBar.IsToolBarActive(toolbar, !islock);
				// Only one close button is toggled: the up-screen one if an up screen is open,
				// otherwise the close-up one if a close-up is shown.
				if(GetUpScreen.IsUp) {
						GetUIManager.ToolBar.Bottombar.UpClose.IsActive = !islock;
				} else if(IsBgUp) {
						GetUIManager.ToolBar.Bottombar.BgUpClose.IsActive = !islock;
				}
				GetUIManager.ToolBar.IsToolBarCollActive(toolbar, !islock);

				// アイテム入手中は、アイテムを使用不能に
				GetItem.IsItemColl(!islock);
		}
		/// <summary>
		/// イベントのロック
		/// </summary>
		public void EventLock(bool islock, bool isbottom) {
				// UPカメラとUPフレーム展開時は、背景オブジェクトを操作できないように
				if(!GetUpScreen.IsUp) {
						// UPカメラ展開時は、更に下段ボタンを使用不能に
						GetBgObj.IsColl = islock;
				}
				GetUpScreen.IsCollLock = islock;
				// With isbottom true, the close buttons and the whole bottom toolbar's visibility
				// are switched. With false, the bottom toolbar stays visible and only its
				// collisions change. The top bar only ever has its collisions switched.
				if(isbottom) {
						if(GetUpScreen.IsUp) {
								GetUIManager.ToolBar.Bottombar.UpClose.IsActive = !islock;
						} else if(IsBgUp) {
								GetUIManager.ToolBar.Bottombar.BgUpClose.IsActive = !islock;
						}
				}
				if(!isbottom) {
						GetUIManager.ToolBar.IsToolBarCollActive(ToolBarType.Bottom, !islock);
				} else {
						GetUIManager.ToolBar.IsToolBarActive(ToolBarType.Bottom, !islock);
				}
				GetUIManager.ToolBar.IsToolBarCollActive(ToolBarType.Top, !islock);


				// アイテム入手中は、アイテムを使用不能に
				GetItem.IsItemColl(!islock);
		}
		/// <summary>
		/// イベントのロック
		/// </summary>
		public void EventLock(bool islock) {
				// Same as EventLock(islock, false), which leaves the bottom bar visible but not
				// clickable.
				EventLock(islock, false);
		}
		protected IEnumerator IEventLockRelease(bool isbottom) {
				// Waits one frame before unlocking.
				yield return null;
				EventLock(false, isbottom);
		}
		protected IEnumerator IEventLockRelease() {
				yield return null;
				EventLock(false);
		}
		/// <summary>
		/// 上画面の展開と取得
		/// </summary>
		public void DataSet(string itemname, string upobjtag) {
				// The item tag doubles as the up-screen tag, so the picked item is shown right
				// away.
				GetItem.ItemGet(itemname, upobjtag, true);
				GetUpScreen.Show(upobjtag);
		}
		/// <summary>
		/// テキストウィンドウ表示
		/// </summary>
		public Coroutine TextWindowShow(string leveltag, string calltag) {
				// The overloads return the window's Coroutine so callers can yield until the text
				// ends.
				return GetTextWindow.OnShow(leveltag, calltag);
		}
		/// <summary>
		/// テキストウィンドウ表示
		/// </summary>
		public Coroutine TextWindowShow(string leveltag, string calltag, bool issendbutton) {
				return GetTextWindow.OnShow(leveltag, calltag, issendbutton);
		}
		/// <summary>
		/// テキストウィンドウ表示
		/// </summary>
		public Coroutine TextWindowShow(string leveltag, string calltag, float waittime) {
				return GetTextWindow.OnShow(leveltag, calltag, waittime);
		}
		/// <summary>
		/// テキストウィンドウ表示
		/// </summary>
		public Coroutine TextWindowShow(bool isauto, string leveltag, string calltag) {
				return GetTextWindow.OnShow(isauto, leveltag, calltag);
		}
		/// <summary>
		/// テキストウィンドウ表示
		/// </summary>
		public Coroutine TextWindowEventShow(string leveltag, string calltag) {
				return GetTextWindow.OnEventShow(leveltag, calltag);
		}
		/// <summary>
		/// Empty hook that subclasses override; called on destroy, pause and quit.
		/// </summary>
		protected virtual void Save() {
		}
		/// <summary>
		/// クリア演出
		/// </summary>
		public virtual IEnumerator IStageClear(System.Action fadeevent) {
				if(Singleton<AdManager>.Instance != null) {
						Singleton<AdManager>.Instance.BannerHide(AdTag.NormalBanner);
				}
				CameraFade.IsLoadingTextShow = false;
				// Fades over 1 second with IFadeEvent as the work done during the fade; the
				// rectangle ad appears only after the fade returns.
				yield return CameraFade.Trans(1.0f, string.Empty, IFadeEvent(fadeevent));
				if(Singleton<AdManager>.Instance != null) {
						Singleton<AdManager>.Instance.BannerHide(AdTag.NormalBanner);
						Singleton<AdManager>.Instance.RectangleShow("レクタングル");
				}
		}
		/// <summary>
		/// すべての始末
		/// </summary>
		public IEnumerator IDustClean() {
				// Cleans up without a fade: trims the history stack, destroys up-screen objects
				// and empties the object pool.
				bgtags.TrimExcess();
				yield return GetUpScreen.IDestroy();
				yield return Singleton<ObjectPool>.Instance.IAllRemove();
		}
		IEnumerator IFadeEvent(System.Action fadeevent) {
				// The caller's callback runs first, before up-screen objects and the object pool
				// are cleared.
				if(fadeevent != null) {
						fadeevent();
				}
				yield return GetUpScreen.IDestroy();
				yield return Singleton<ObjectPool>.Instance.IAllRemove();
				bgtags.TrimExcess();
				if(Singleton<AdManager>.Instance != null) {
						Singleton<AdManager>.Instance.BannerHide(AdTag.NormalBanner);
				}
		}

		/// <summary>
		/// 地図上の現在位置変更
		/// </summary>
		/// <param name="location">staticid</param>
		/// <param name="stagetag">タグ</param>
		public void StageActiveChange(string location, string stagetag) {
				GetBgObj.ActiveStage(location, stagetag);
				GetUIManager.ToolBar.MovedLocation(location);
				GetUIManager.ToolBar.Topbar.BgNameLabel = GetBgObj.GetLocationName;
		}
		/// <summary>
		/// ボタンロックロック
		/// </summary>
		/// <param name="islock">Islock.</param>
		public void ButtonLock(bool islock) {
				// Items are disabled, the bottom bar is hidden and the top bar stays visible but
				// not clickable.
				GetItem.IsItemColl(!islock);
				GetUIManager.ToolBar.IsToolBarActive(ToolBarType.Bottom, !islock);
				GetUIManager.ToolBar.IsToolBarCollActive(ToolBarType.Top, !islock);
		}
		/// <summary>
		/// BG移動時の処理
		/// </summary>
		public void BgMove(string stagetag, string bgtag) {
				GetBgObj.ActiveStage(stagetag, bgtag);
				// The toolbar location comes from the background manager after ActiveStage, not
				// from the passed tags.
				GetUIManager.ToolBar.MovedLocation(GetBgObj.GetBgTag);
				GetUIManager.ToolBar.BottombarActiveSwitch();
		}
		/// <summary>
		/// 背景拡大フラグ
		/// </summary>
		public bool IsBgUp { get; private set; }
		/// <summary>
		/// 表示中の背景アップタグ
		/// </summary>
		public string StageTag { get; private set; }
		/// <summary>
		/// 背景アップ
		/// </summary>
		/// <param name="stagetag">背景タグ</param>
		public void BgUp(string stagetag) {
				// The current tag is pushed only when it is non-empty and not already on the
				// stack. Example: BgUp("A") from nothing pushes nothing; BgUp("B") then pushes
				// "A", so a later close returns to "A".
				if(!string.IsNullOrEmpty(StageTag) && !bgtags.Contains(StageTag)) {
						bgtags.Push(StageTag);
				}
				BgShow(stagetag);
				if(!IsBgUp) {
						IsBgUp = true;
				}
				GetUIManager.ToolBar.Bottombar.IsArrowActive(UIBottombar.ArrowType.All, false);
				GetUIManager.ToolBar.Bottombar.BgUpClose.IsActive = true;
				// Called after IsBgUp is set, so the stage 5 arrows see the close-up as open.
				St5ArrowActiveSwitch();
				if(Singleton<AdManager>.Instance != null && !IsCleared) {
						Singleton<AdManager>.Instance.BannerHide("下段バナー");
						Singleton<AdManager>.Instance.BannerShow("下段バナーアップ");
				}
		}
		/// <summary>
		/// 移動先の背景を表示
		/// </summary>
		public void SelectBgShow(string stagetag) {
				// Clearing StageTag and the history first makes the following BgUp start a fresh
				// history with nothing pushed.
				StageTag = string.Empty;
				bgtags.Clear();
				GetBgObj.LocationHide("アップ");
				BgUp(stagetag);
		}
		/// <summary>
		/// 背景表示
		/// </summary>
		/// <param name="stagetag">Stagetag.</param>
		void BgShow(string stagetag) {
				if(GetTextWindow.IsActive) {
						GetTextWindow.OnClose();
				}
				// The up frame is turned on when a close-up is shown, and the shown group is kept
				// in nowbgup for UpToBgUpSwicth.
				if(!upframe.IsActive) {
						upframe.IsActive = true;
				}
				StageTag = stagetag; // 背景閉じた時用に覚えておく
				GetBgObj.Show(stagetag);
				nowbgup = GetBgObj.NowBgUp; // 現在表示中の背景を記憶
				if(OnBgShowEvent != null) {
						OnBgShowEvent(stagetag);
				}
		}
		/// <summary>
		/// 背景アップ閉じる
		/// </summary>
		public void OnBgUpClose() {
				// With history, listeners get the tag being closed, then the previous tag is
				// popped and shown; without history, the close-up is closed fully. Example: stack
				// ["A"] with "B" shown returns to "A" with an empty stack, and the next call
				// closes everything.
				if(bgtags.Count >= 1) {
						if(bgtags.Count == 0) {
								BgUpClose();
								St5ArrowActiveSwitch();
								return;
						}
						if(GetTextWindow.IsActive) {
								GetTextWindow.OnClose();
						}
						if(OnBgCloseEvent != null) {
								OnBgCloseEvent(StageTag);
						}
						string bgtag = bgtags.Pop();
						StageTag = bgtag;
						GetBgObj.Show(bgtag);
						nowbgup = GetBgObj.NowBgUp;
				} else {
						BgUpClose();
						St5ArrowActiveSwitch();
				}
		}
		/// <summary>
		/// 背景アップを閉じる
		/// </summary>
		void BgUpClose() {
				if(GetTextWindow.IsActive) {
						GetTextWindow.OnClose();
				}
				// The close event fires before StageTag is cleared, so listeners still receive the
				// closing tag.
				if(OnBgCloseEvent != null) {
						OnBgCloseEvent(StageTag);
				}
				StageTag = string.Empty; // 初期化
				GetBgObj.LocationHide("アップ");
				nowbgup = null;
				if(upframe.IsActive) {
						upframe.IsActive = false;
				}
				IsBgUp = false;

				// 履歴の全削除
				bgtags.Clear();
				// Toolbarの表示切り替え
				GetUIManager.ToolBar.Bottombar.BgUpClose.IsActive = false;
				// Arrows come back and the bottom bar is rebuilt, then the banners are switched
				// back unless the stage is cleared.
				GetUIManager.ToolBar.Bottombar.IsArrowActive(UIBottombar.ArrowType.All, true);
				GetUIManager.ToolBar.BottombarActiveSwitch();
				// 広告を元の表示に戻す
				if(Singleton<AdManager>.Instance != null && !IsCleared) {
						Singleton<AdManager>.Instance.BannerHide("下段バナーアップ");
						Singleton<AdManager>.Instance.BannerShow("下段バナー");
				}
		}
		/// <summary>
		/// すべての背景アップを閉じる
		/// </summary>
		public void AllBgUpClose() {
				// Does the same teardown as BgUpClose but never raises OnBgCloseEvent, and also
				// updates the stage 5 arrows.
				if(GetTextWindow.IsActive) {
						GetTextWindow.OnClose();
				}
				StageTag = string.Empty; // 初期化
				GetBgObj.LocationHide("アップ");
				nowbgup = null;
				if(upframe.IsActive) {
						upframe.IsActive = false;
				}
				IsBgUp = false;

				// 履歴の全削除
				bgtags.Clear();
				// Toolbarの表示切り替え
				GetUIManager.ToolBar.Bottombar.BgUpClose.IsActive = false;
				GetUIManager.ToolBar.Bottombar.IsArrowActive(UIBottombar.ArrowType.All, true);
				GetUIManager.ToolBar.BottombarActiveSwitch();
				St5ArrowActiveSwitch();
				// 広告を元の表示に戻す
				if(Singleton<AdManager>.Instance != null && !IsCleared) {
						Singleton<AdManager>.Instance.BannerHide("下段バナーアップ");
						Singleton<AdManager>.Instance.BannerShow("下段バナー");
				}
		}
		/// <summary>
		/// アップ背景と背景アップの表示状態切替
		/// </summary>
		public void UpToBgUpSwicth(bool isupshow) {
				// Does nothing when no close-up is shown. With true, the shown group is hidden and
				// the up frame turned off. With false, a hidden group is shown again through
				// BgShow, which also turns the frame back on.
				if(nowbgup != null) {
						if(nowbgup.CacheGameObject.IsActive() == isupshow) {
								if(isupshow) {
										nowbgup.CacheGameObject.SetActive(false);
								} else {
										BgShow(StageTag);
								}
						}
						if(upframe.IsActive == isupshow) {
								upframe.IsActive = !isupshow;
						}
				}
		}
		/// <summary>
		/// アイテム入手時に発生するイベント
		/// </summary>
		protected virtual IEnumerator IGetItemEvent() {
				// The lock is applied again after AllBgUpClose, because that call re-enables the
				// arrows and rebuilds the bottom bar. The integer Random.Range excludes the upper
				// bound, so the line suffix is 1 or 2.
				EventLock(true, true);
				GetUpScreen.AllClose(false);
				AllBgUpClose();
				EventLock(true, true);
				string calltag = "アイテム入手時_" + UnityEngine.Random.Range(1, 3);
				yield return TextWindowEventShow("共通", calltag);
				EventLock(false, true);
		}
		/// <summary>
		/// アイテム入手時に演出する処理
		/// </summary>
		/// <param name="savetag">セーブ用ID</param>
		protected void GetItemSeif(string savetag) {
				GetItemSeif(savetag, null);
		}
		/// <summary>
		/// アイテム入手時に演出する処理
		/// </summary>
		/// <param name="savetag">セーブ用ID</param>
		/// <param name="calltag">呼び出すCallID</param>
		protected void GetItemSeif(string savetag, string calltag) {
				// The Session flag makes the reaction play only once per savetag. A null or empty
				// calltag picks a random common line; otherwise the given line is read from the
				// current stage's level tag.
				if(!Session.GetBool(savetag)) {
						Session.SetBool(savetag, true);
						GetUpScreen.AllClose(false);
						AllBgUpClose();
						string leveltag = string.Empty;
						if(string.IsNullOrEmpty(calltag)) {
								leveltag = "共通";
								calltag = "アイテム入手時_" + UnityEngine.Random.Range(1, 3);
						} else {
								leveltag = st_leveltag;
						}
						TextWindowShow(leveltag, calltag);
				}
		}
		/// <summary>
		/// 入力成功イベントでセリフを再生
		/// </summary>
		protected IEnumerator IInputSerif(bool issuccess) {
				string calltag = issuccess ? "入力_正解_" : "入力_間違う_";
				calltag += UnityEngine.Random.Range(1, 3);
				yield return TextWindowEventShow("共通", calltag);
		}
		public delegate void BgEvent(string bgtag);
		/// <summary>
		/// ステージ5専用
		/// </summary>
		public void St5ArrowActiveSwitch() {
				// Only for scene ID 5: while an up screen or close-up is open, each shown stage
				// arrow is hidden and remembered in isleft or isright, and it is restored once
				// both are closed.
				if(SceneMerge.GetActiveSceneID() == 5) {
						if(GetToolBar.Bottombar.st5_left.IsActive) {
								if(GetUpScreen.IsUp || IsBgUp) {
										isleft = true;
										GetToolBar.Bottombar.st5_left.SetActive(false, false);
								}
						} else {
								if(!GetToolBar.Bottombar.st5_left.IsActive && isleft && !GetUpScreen.IsUp && !IsBgUp) {
										isleft = false;
										GetToolBar.Bottombar.st5_left.SetActive(false, true);
								}
						}
						if(GetToolBar.Bottombar.st5_right.IsActive) {
								if(GetUpScreen.IsUp || IsBgUp) {
										isright = true;
										GetToolBar.Bottombar.st5_right.SetActive(false, false);
								}
						} else {
								if(!GetToolBar.Bottombar.st5_right.IsActive && isright && !GetUpScreen.IsUp && !IsBgUp) {
										isright = false;
										GetToolBar.Bottombar.st5_right.SetActive(false, true);
								}
						}
				}
		}
		/// <summary>
		/// isup tracks whether an up screen is open; isleft and isright remember the stage 5 arrows
		/// that were hidden.
		/// </summary>
		bool isup, issave, isleft, isright;
		/// <summary>
		/// upframe is the map backing object taken from the background manager in GameInit; nowbgup
		/// is the close-up group now shown, or null.
		/// </summary>
		EscapeSystem.BgObjEvent upframe;
		EscapeSystem.BgObjGroup nowbgup;
		/// <summary>
		/// Close-up history used by BgUp and OnBgUpClose; it is cleared on a full close and on
		/// SelectBgShow.
		/// </summary>
		StackString bgtags = new StackString();
}
