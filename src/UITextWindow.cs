/*
 * Shows a call's lines one at a time, typing each out character by character into the label of the
 * current character. Each show takes a new showid and runs as a coroutine; closing or starting
 * another show bumps showid, and a running show that sees a different id stops. OnPress sets
 * ispress, which either finishes the typing or advances to the next line.
 */
using UnityEngine;
using System.Collections;
using EscapeSystem;

namespace UI {
	/// <summary>
	/// テキストウィンドウ：セリフを1つずつ文字送りで出す
	/// </summary>
	public class UITextWindow : MonoBehaviour {
		/// <summary>
		/// ウィンドウ本体
		/// </summary>
		[SerializeField]
		private GameObject window = null;
		/// <summary>
		/// キャラごとのセリフのラベル
		/// </summary>
		[SerializeField]
		private UILabel[] labels = null;
		/// <summary>
		/// 自動送りの待ち時間
		/// </summary>
		[SerializeField]
		private float autotime = 1.5f;
		private BaseGameManager manager;
		/// <summary>
		/// 今のキャラのラベル
		/// </summary>
		private UILabel label;
		/// <summary>
		/// 表示の番号（表示し直すか閉じると変わり、前の表示は終わる）
		/// </summary>
		private int showid;
		private bool ispress, islock;
		/// <summary>
		/// セリフのデータ
		/// </summary>
		public TextDataAsset GetData {
			get { return LoadXmlUtility.GetTextDataAsset; }
		}
		/// <summary>
		/// 表示中かどうか
		/// </summary>
		public bool IsActive {
			get { return window.activeSelf; }
		}
		/// <summary>
		/// 押しても送らない
		/// </summary>
		public bool IsLock {
			set { islock = value; }
		}
		/// <summary>
		/// 初期化（ゲーム外ではmanagerはnull）
		/// </summary>
		public void Init(BaseGameManager _manager) {
			manager = _manager;
			// A starting label is needed because SerifLabelChange moves text out of the current
			// label before switching.
			label = labels[0];
			for(int i = 0; i < labels.Length; i++) {
				labels[i].gameObject.SetActive(false);
			}
			SerifLabelChange();
			window.SetActive(false);
		}
		/// <summary>
		/// セリフを今のキャラのラベルに移す
		/// </summary>
		public void SerifLabelChange() {
			string text = label.text;
			label.text = string.Empty;
			label.gameObject.SetActive(false);
			label = labels[CharaSwitch.GetIndex];
			label.gameObject.SetActive(true);
			label.text = text;
		}
		/// <summary>
		/// ウィンドウを押した時：残りを出すか次へ
		/// </summary>
		public void OnPress() {
			if(!islock) {
				ispress = true;
			}
		}
		/// <summary>
		/// すぐ閉じる
		/// </summary>
		public void OnClose() {
			// Bumping showid makes any running IShow coroutine stop at its next check.
			showid++;
			label.text = string.Empty;
			window.SetActive(false);
		}
		/// <summary>
		/// 表示（押して送る）
		/// </summary>
		public Coroutine OnShow(string leveltag, string calltag) {
			return StartCoroutine(IShow(leveltag, calltag, -1f, true));
		}
		/// <summary>
		/// 表示（issendbuttonがfalseなら押しても送らず、閉じるまで出す）
		/// </summary>
		public Coroutine OnShow(string leveltag, string calltag, bool issendbutton) {
			return StartCoroutine(IShow(leveltag, calltag, -1f, issendbutton));
		}
		/// <summary>
		/// 表示（waittime秒で自動で送る）
		/// </summary>
		public Coroutine OnShow(string leveltag, string calltag, float waittime) {
			return StartCoroutine(IShow(leveltag, calltag, waittime, true));
		}
		/// <summary>
		/// 表示（isautoなら自動で送る）
		/// </summary>
		public Coroutine OnShow(bool isauto, string leveltag, string calltag) {
			return StartCoroutine(IShow(leveltag, calltag, isauto ? autotime : -1f, true));
		}
		/// <summary>
		/// イベントの表示（終わると入力のロックを解く）
		/// </summary>
		public Coroutine OnEventShow(string leveltag, string calltag) {
			islock = false;
			return StartCoroutine(IEventShow(leveltag, calltag));
		}
		/// <summary>
		/// ゲーム外（エンディング）の表示
		/// </summary>
		public Coroutine OnGameOutShow(string leveltag, string calltag) {
			return OnShow(leveltag, calltag);
		}
		IEnumerator IEventShow(string leveltag, string calltag) {
			// Waits for the whole show, then unlocks every toolbar part through manager, which the
			// other OnShow overloads never touch.
			yield return IShow(leveltag, calltag, -1f, true);
			manager.EventLock(ToolBarType.All, false);
		}
		/// <summary>
		/// セリフを順に文字送りで出し、最後の後に閉じる（waittimeが負なら押して送る）
		/// </summary>
		IEnumerator IShow(string leveltag, string calltag, float waittime, bool issendbutton) {
			TextDataAsset.TextData textdata = GetData.GetTextData(leveltag, calltag);
			if(textdata == null) {
				Debug.LogWarning("セリフがありません: " + leveltag + " " + calltag);
				yield break;
			}
			// The id is taken only after the data is found, so a missing call leaves any show
			// already running untouched.
			int id = ++showid;
			window.SetActive(true);
			for(int i = 0; i < textdata.dataobjs.Count; i++) {
				TextDataAsset.DataObj data = textdata.dataobjs[i];
				if(data.start.action != null) {
					data.start.action();
				}
				ispress = false;
				// For the text abc this sets a, ab, abc, waiting sendspeed seconds after each; a
				// press ends the loop early.
				for(int j = 1; j <= data.text.Length && !ispress; j++) {
					label.text = data.text.Substring(0, j);
					yield return new WaitForSeconds(data.sendspeed);
					if(id != showid) {
						yield break;
					}
				}
				label.text = data.text;
				// Cleared so the press that skipped the typing does not also advance past the
				// line.
				ispress = false;
				if(waittime >= 0f) {
					yield return new WaitForSeconds(waittime);
				} else {
					// With issendbutton false a press never satisfies this, so only OnClose or a
					// new show ends the wait.
					yield return new WaitUntil(() => (ispress && issendbutton) || id != showid);
				}
				// A stopped show exits here without calling OnClose, leaving the window to
				// whichever call took over.
				if(id != showid) {
					yield break;
				}
			}
			OnClose();
		}
	}
}
