/*
 * Plays one of two end sequences chosen by the ed_type PlayerPrefs value: 0 gives the bad ending
 * and any other value the clear ending. Start stops all audio, hides both bodies and initialises
 * the toolbar and text window, then waits one frame before choosing a branch. The bad branch is
 * split across entry points: BadFilterTweenFinish starts the typing coroutine, and BadEndSkip sets
 * a flag that the coroutine polls. The clear branch runs IClearEventStart as one long coroutine of
 * text pages, background swaps and fades. OnRetry and OnHome share istap so that only one scene
 * change starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Ending : MonoBehaviour {

	/// <summary>
	/// Scene references for the bad ending; IsSkip is set by BadEndSkip and read between characters
	/// by IBadEventStart.
	/// </summary>
	[System.Serializable
	] public class Bad
	{
		public GameObject body = null;
		public GameObject gui = null;
		public List<GameObject> bgs = null;
		public TweenExtension.TweenObject filter = null;
		public UILabel label = null;
		public TweenExtension.TweenObject labelalpha = null;

		public bool IsSkip{ get; set; }
	}

	/// <summary>
	/// Scene references for the clear ending; bgs needs at least three entries because
	/// IClearEventStart switches between indices 0, 1 and 2.
	/// </summary>
	[System.Serializable
	] public class Clear
	{
		public GameObject body = null;
		public List<GameObject> bgs = null;
		public UI2DSprite black = null;
		public TweenExtension.TweenObject filter = null;
		public Animation fin = null;
	}

	[SerializeField
	] private Animator anima = null;

	[SerializeField
	] private Bad bad = null;

	[SerializeField
	] private Clear clear = null;

	[SerializeField
	] private UI.UIToolBar toolbar = null;

	[SerializeField
	] private UI.UITextWindow textwindow = null;

	//連打防止
	private bool istap = false;
	// Use this for initialization
	IEnumerator Start () {

		//NewMusic取得後は、
		//BGMが鳴り止まない
		AudioController.StopMusic ();

		//SE鳴り止まない
		AudioController.StopAll ();

		CameraFade.SetCameraActive (true);
		bad.body.SetActive (false);
		clear.body.SetActive (false);

		toolbar.Init ();
		textwindow.Init (null);

		yield return null;
		// GetInt returns 0 when the key is missing, so an unset ed_type also leads to the bad
		// ending.
		if (PlayerPrefs.GetInt ("ed_type") == 0) {

			//ゲームオーバー
			bad.body.SetActive (true);
			bad.gui.SetActive (true);

			yield return CameraFade.Start (CameraFade.Mode.Out, 3f);
			yield return CoroutineCommon.Wait (1f);
			bad.filter.PlayForward();

		} else {

			//クリア時
			clear.body.SetActive (true);
			clear.bgs[0].SetActive (true);

			// When the previous scene left the fade lock set, the lock is cleared and the
			// coroutine waits for the fade already running instead of starting its own 1 second
			// fade.
			if(CameraFade.IsFadeLock) {
				CameraFade.IsFadeLock = false;
				yield return new WaitWhile(()=> {
					return CameraFade.IsActive;
				});
			}else{
				yield return CameraFade.Start (CameraFade.Mode.Out, 1f);
			}

			yield return IClearEventStart ();
		}
	}

	/// <summary>
	/// Each call starts a new, independent IBadEventStart coroutine.
	/// </summary>
	public void BadFilterTweenFinish()
	{
		StartCoroutine (IBadEventStart ());
	}

	/// <summary>
	/// The flag is checked only after a character is appended, so a skip during a wait still lets
	/// one more character be added before the loops end.
	/// </summary>
	public void BadEndSkip()
	{
		if(!bad.IsSkip) {
			bad.IsSkip = true;
		}
	}

	/// <summary>
	/// バッドエンドイベント
	/// </summary>
	private IEnumerator IBadEventStart()
	{
		//黒から待つ
		yield return CoroutineCommon.Wait (1f);

		// Text comes from the BAD_END level data; each TextData is one block, and each DataObj
		// supplies a string plus its per-character delay sendspeed.
		EscapeSystem.TextDataAsset.LevelData baded = textwindow.GetData.GetLevelData ("BAD_END");

		//テキスト演出
		for(int n = 0; n < baded.textdatas.Count; n++) {
			EscapeSystem.TextDataAsset.TextData textdata = baded.textdatas[n];
			for (int i = 0; i < textdata.dataobjs.Count; i++) {
				EscapeSystem.TextDataAsset.DataObj data = textdata.dataobjs [i];

				for (int j = 0; j < data.text.Length; j++) {
					// Appends one character per step; with sendspeed 0.05, a 20-character string
					// takes about 1 second to type.
					string text = PublicMethod.StringBuild (new object[] {
						bad.label.text, data.text [j].ToString()
					});
					bad.label.text = text;

					//スキップしてないならウェイトを挟む
					if(bad.IsSkip) {
						break;
					}else{
						yield return CoroutineCommon.Wait(data.sendspeed);
					}
				}

				//スキップしてたら抜ける
				if(bad.IsSkip) {
					break;
				}
			}

			//スキップしてたら抜ける
			if(bad.IsSkip) {
				break;
			}

			//1テキスト送りする
			//最後以外は改行
			bool check = n < baded.textdatas.Count - 1;
			// After every block except the last, a blank line is added and a 3 second pause
			// follows; the last block gets an empty string and no pause.
			bad.label.text = PublicMethod.StringBuild (new object[] {
				bad.label.text,
				check ? "\n\n" : string.Empty
			});

			//テキストABの切り替わりタイミング待ち
			if(check) {
				yield return CoroutineCommon.Wait (3f);
			}
		}

		//スキップ処理
		if(bad.IsSkip) {

			// The skip path discards the partly typed text and rebuilds it from every DataObj
			// string followed by a blank line, so blocks AB and CD give AB\n\nCD\n\n, trimmed to
			// AB\n\nCD.
			string alltext = string.Empty;
			for(int n = 0; n < baded.textdatas.Count; n++) {
				for (int i = 0; i < baded.textdatas[n].dataobjs.Count; i++) {
					string textdata = baded.textdatas [n].dataobjs [i].text;
					alltext = PublicMethod.StringBuild (new object[] {
						alltext, textdata, "\n\n"
					});
				}
			}

			//アウトプット後の末尾をトリミング
			alltext = alltext.TrimEnd (new char[] { '\n' }).TrimEnd (new char[] { '\n' });
			bad.label.text = alltext;
		}

		//5秒待ってリトライが出る
		yield return CoroutineCommon.Wait(5f);
		// Runs after a 5 second pause whether or not the text was skipped.
		bad.labelalpha.PlayForward();
	}

	#region エンド

	/// <summary>
	/// クリアイベント
	/// </summary>
	private IEnumerator IClearEventStart()
	{
		// Each OnGameOutShow call is awaited, so every ED page finishes before the next step runs.
		AudioController.Play ("st_7_brake_stop");

		//テキスト演出
		yield return textwindow.OnGameOutShow ("ED", "ED1");

		//仕切り直し
		yield return CameraFade.Trans (2f, 1f, () =>
			{
				// The background swap is done in the callback passed to CameraFade.Trans rather
				// than before the call.
				clear.bgs[0].SetActive(false);
				clear.bgs[1].SetActive(true);
			});

		//休まないテキスト送り
		yield return textwindow.OnGameOutShow ("ED", "ED2");
		yield return CoroutineCommon.Wait (2f);

		yield return textwindow.OnGameOutShow ("ED", "ED3");
		yield return CoroutineCommon.Wait (2f);

		//テキストログが入ります
		yield return textwindow.OnGameOutShow ("ED", "ED4");

		//テキスト送りを終わり少し休む
		yield return CameraFade.Start (CameraFade.Mode.In, 2f);
		// The black sprite is set to 1 after the fade in, back to 0 just before bgs[2] is shown,
		// and to 1 again after ED7.
		clear.black.SetColor (1f);
		yield return CoroutineCommon.Wait (1f);
		yield return textwindow.OnGameOutShow ("ED", "ED5");
		yield return CoroutineCommon.Wait (1f);

		AudioController.PlayMusic ("end_01");

		yield return textwindow.OnGameOutShow ("ED", "ED6");

		clear.bgs[1].SetActive(false);
		clear.bgs[2].SetActive(true);
		clear.black.SetColor (0f);
		yield return CameraFade.Start (CameraFade.Mode.Out, 1f);

		yield return textwindow.OnGameOutShow ("ED", "ED7");
		clear.black.SetColor (1f);

		AudioController.PlayMusic ("end_02");

		yield return CoroutineCommon.Wait (2f);
		clear.filter.PlayForward ();
	}

	/// <summary>
	/// クリアダイアログのアニメーションが終わったら呼ばれる
	/// </summary>
	public void ClearCongTweenFinish()
	{
		clear.fin.Play ();
	}
	#endregion

	/// <summary>
	/// istap is never reset here, so after one Retry or Home tap every later tap returns early.
	/// </summary>
	public void OnRetry()
	{
		//フェード状態、またはタップ演出中はタップ出来ない
		if (CameraFade.IsActive || istap) {
			return;
		}

		AudioController.Play ("item_up");
		istap = true;
		StartCoroutine(IOnButton("Stage07"));
	}

	public void OnHome()
	{
		//フェード状態、またはタップ演出中はタップ出来ない
		if (CameraFade.IsActive || istap) {
			return;
		}

		AudioController.Play ("item_up");
		istap = true;
		StartCoroutine(IOnButton("Home"));
	}

	/// <summary>
	/// Has no fade or istap guard; plays a sound only when the AudioController instance exists,
	/// sets a PlayerPrefs flag to 1, opens the URL stored in PlayerPrefs and loads Home.
	/// </summary>
	public void OnReview()
	{
		if (SingletonMonoBehaviour<AudioController>.Instance != null) {
			AudioController.Play ("item_up");
		}

		PlayerPrefs.SetInt("レビュー", 1);
		Application.OpenURL(PlayerPrefs.GetString("reviewurl"));
		SceneMerge.LoadLevel ("Home");
	}

	/// <summary>
	/// Waits for the btn clip length, or 0.2 seconds when Play returns null, then sets the fade
	/// lock and starts a 0.5 second transition; Start in Ending and Home checks or clears that
	/// lock.
	/// </summary>
	private IEnumerator IOnButton(string scenename, IEnumerator ienumerator = null)
	{
		AudioObject audio = AudioController.Play("btn");
		yield return new WaitForSeconds(audio == null ? 0.2f : audio.clipLength);
        
		CameraFade.IsFadeLock = true;
		yield return CameraFade.Trans (0.5f, scenename);
	}
}
