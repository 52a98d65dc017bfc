/*
 * Routes touch input to scene objects that carry EscapeSystem.IObjEvent. Init must run first: it
 * caches the background, upper and UI cameras from the manager and adds an ObjectPool when the tap
 * effect is on. Each InputUpdate drops the frame if the first touch is over a UI-layer collider,
 * then tests every touch against background objects and, when the upper camera is active, against
 * upper objects with a 2D overlap or a 3D raycast. Touch phases map to ButtonDown, ButtonMove,
 * ButtonUp and ButtonStay, and leaving a matching object calls ButtonMoved; pre_downevent,
 * pre_dragevent and isdrag carry the current press and drag across frames.
 */
using UnityEngine;
using System.Collections;

public class InputEventTrigger : MonoBehaviour {
	/// <summary>
	/// 背景側
	/// </summary>
	[SerializeField
	] private LayerMask bgobjlayers = 0;
	/// <summary>
	/// 上側
	/// </summary>
	[SerializeField
	] private LayerMask upobjlayers = 0;
	/// <summary>
	/// Tapエフェクトの使用
	/// </summary>
	public enum TapEffectActive{
		OFF = 0,
		ON = 1
	}
	/// <summary>
	/// Tapエフェクトの使用
	/// </summary>
	[SerializeField
	] private TapEffectActive tapeffectactive = default(TapEffectActive);
	/// <summary>
	/// Tapエフェクト再生タイミング
	/// </summary>
	public enum TapEffectTiming{
		Down = 0,
		Release = 1
	}
	/// <summary>
	/// Tapエフェクト再生タイミング
	/// </summary>
	[SerializeField
	] private TapEffectTiming tapeffecttiming = default(TapEffectTiming);
	/// <summary>
	/// Tapエフェクト
	/// </summary>
	[SerializeField
	] private GameObject tapprefab = null;

	/// <summary>
	/// Must be set by Init before InputUpdate, as both tap paths read the collision state through
	/// it.
	/// </summary>
	private BaseGameManager manager = null;

	//ドラッグのコンポーネント時の記録中
	private EscapeSystem.IObjEvent pre_dragevent = null;

	private BgCamera bgcamera = null;
	private UpCamera upcamera = null;
	//UIのカメラ追加
	private Camera ui_camera = null;

	/// <summary>
	/// BGタップワールド座標
	/// </summary>
	public static Vector3 BgTapPoint{ get; private set; }
	/// <summary>
	/// 上側タップワールド座標
	/// </summary>
	public static Vector3 UpTapPoint{ get; private set; }
	/// <summary>
	/// UIタップワールド座標
	/// </summary>
	public static Vector3 UITapPoint{ get; private set; }

	/// <summary>
	/// ボタンの連打防止フラグ
	/// </summary>
	private bool istapdown = false;
	/// <summary>
	/// istapdown and istapup are set only for Image-type objects and cleared one frame later, so at
	/// most one Image down and one Image up are delivered per frame across all touches and both
	/// layers.
	/// </summary>
	private bool istapup = false;

	/// <summary>
	/// ドラック
	/// </summary>
	private bool isdrag = false;

	//ダウンオブジェクト
	private EscapeSystem.IObjEvent pre_downevent = null;

	public void Init(BaseGameManager _manager)
	{
		manager = _manager;
		istapdown = false;
		istapup = false;

		//カメラのキャッシュ
		bgcamera = manager.GetCameraCon.GetBgCamera;
		upcamera = manager.GetCameraCon.GetUpCamera;
		ui_camera = manager.GetUIManager.GetUICamera.cachedCamera;

		//TapEffectがオンの時だけ
		//ObjectPoolがあるかをチェック
		if(tapeffectactive == TapEffectActive.ON) {

			//コンポーネント取得
			if(gameObject.GetComponent<ObjectPool>() == null) {
				// The component is added only when missing, so repeated Init calls do not stack
				// pools.
				gameObject.AddComponent<ObjectPool>();
			}
			
			//プールにチェック
			ObjectPool.PoolCheck();
		}
	}

	/// <summary>
	/// タップイベント
	/// </summary>
	public void InputUpdate()
	{
		UpdateButton();
	}

	/// <summary>
	/// Tapエフェクト
	/// </summary>
	/// <param name="timing">再生タイミング</param>
	/// <param name="tappoint">タップ座標</param>
	public void TapEffect(TapEffectTiming timing, Vector3 tappoint)
	{
		//Tapエフェクトが有効？
		if(tapeffectactive == TapEffectActive.ON) {

			//発動タイミング
			if(tapeffecttiming == timing) {

				//prefabが存在するか
				if(tapprefab != null) {
					// The pooled instance keeps its own z and takes the tap's x and y; a tap at
					// (2, 3, 0) with the effect at z = -1 places it at (2, 3, -1).
					Transform pool = ObjectPool.GetGameObject(tapprefab).transform;

					//Z座標に再生する
					tappoint.z = pool.position.z;
					pool.position = tappoint;
				}
			}

		}
	}

	/// <summary>
	/// UIの上に重なっている？
	/// </summary>
	public bool IsUIObject()
	{
		// Only the first touch is converted, through the UI camera; the loop breaks after one
		// pass.
		int tapcount = Input.touches.Length;
		if (tapcount == 0) {
			return false;
		}

		for (int i = 0; i < tapcount; i++) {
			Touch touch = Input.GetTouch (i);
			UITapPoint = ui_camera.ScreenToWorldPoint (touch.position);
			break;
		}

		// OverlapPoint returns a single collider, and only its layer name is compared with UI.
		Collider2D col = Physics2D.OverlapPoint (UITapPoint);

		if (col != null) {
			return LayerMask.LayerToName(col.gameObject.layer) == "UI";
		}

		return false;
	}

	/// <summary>
	/// 端末でボタンを操作
	/// ボタン取得専用
	/// </summary>
	private void UpdateButton()
	{
		if (IsUIObject ()) {
			return;
		}

		//BGの判定
		DeviceTapBg();

		//上側の判定がある
		DeviceTapUp();
	}

	/// <summary>
	/// タッチした時の処理
	/// </summary>
	private void DeviceTapBg()
	{
		//Collision2Dが発生中ならタップしない
		if(manager.GetBgObj.IsColl) {

			//BGObjのColl2DがTrueの状態であったので、タップを無視する
			return;

		}

		// Touches are handled in order, so BgTapPoint ends up holding the world point of the last
		// one.
		int tapcount = Input.touches.Length;
		if(Input.touches.Length == 0) {
			return;

		}else{

			//全タップを参照する
			for(int i = 0; i < tapcount; i++) {
					
				Touch touch = Input.GetTouch(i);
				BgTapPoint = bgcamera.ScreenToWorldPoint(touch.position);
				DeviceTap2D(BgTapPoint, touch, bgobjlayers);

			}//For

		}//If
	}

	/// <summary>
	/// タッチした時の処理
	/// </summary>
	private void DeviceTapUp()
	{
		//上側オブジェクトが発生してないならタップしない
		if (upcamera.IsActive == false) {
			return;
		}

		//Collision2Dが発生中ならタップしない
		if(manager.GetUpScreen.IsColl) {
			//UpObjのColl2DがTrueの状態であったので、タップを無視する
			return;

		}

		int tapcount = Input.touches.Length;
		if(Input.touches.Length == 0) {
			return;

		}else{

			//全タップを参照する
			for(int i = 0; i < tapcount; i++) {
					
				Touch touch = Input.GetTouch(i);
				RaycastHit hit;

				//3Dか2Dかで分ける
				UpTapPoint = upcamera.ScreenToWorldPoint(touch.position);

				//3Dか2Dかで分ける
				if(upcamera.cameratype == UpCamera.CameraType.Camera3D) {
					// Camera3D raycasts from the screen position; any other camera type uses the
					// 2D path at UpTapPoint.
					DeviceTap3D(touch);
				}else{
					DeviceTap2D(UpTapPoint, touch, upobjlayers);
				}

			}//For

		}//If
	}

	//マウスで2Dをタップ
	private void MouseTap2D(Vector2 point, LayerMask hitedlayer)
	{
		// Mouse counterpart of DeviceTap2D: button 0 down calls ButtonDown, held calls ButtonStay
		// then ButtonMove, and up calls ButtonUp.
		Collider2D col2d = Physics2D.OverlapPoint(point);

		if(col2d != null) {

			// The downward ray from the overlap point supplies the hit; its object's layer becomes
			// a bit, so layer 8 gives 256, which is tested against the mask with HasFlag.
			RaycastHit2D hit = Physics2D.Raycast(point, -Vector2.up, Mathf.Infinity);
			GameObject hit_obj = hit.collider.gameObject;
			int layer = 1 << hit_obj.layer;

			if(hitedlayer.value.HasFlag(layer)) {
				if(Input.GetMouseButtonDown (0)) {
					ButtonDown(hit.transform,point);
				}else if(Input.GetMouseButton (0)) {
					ButtonStay();
					ButtonMove(hit.transform);
				}else if(Input.GetMouseButtonUp (0)) {
					ButtonUp(hit.transform,point);
				}
			}else{
				ButtonMoved();
			}
		}else{
			ButtonMoved();
		}
	}

	//マウスで3Dをタップ
	//マウス操作確認方法
	private void MouseTap3D(Vector3 point)
	{
		RaycastHit hit;
		Ray ray = upcamera.ScreenPointToRay(point);

		bool check = Physics.Raycast(ray, out hit, Mathf.Infinity);
		if(check) {

			GameObject hit_obj = hit.transform.gameObject;
			int layer = 1 << hit_obj.layer;

			if(upobjlayers.value.HasFlag(layer)) {

				if(Input.GetMouseButtonDown (0)) {
					ButtonDown(hit.transform,point);
				}else if(Input.GetMouseButton (0)) {
					ButtonStay();
					ButtonMove(hit.transform);
				}else if(Input.GetMouseButtonUp (0)) {
					ButtonUp(hit.transform,point);
				}
			}else{
				ButtonMoved();
			}
		}else{
			ButtonMoved();
		}
	} 

	//端末で2Dをタップ
	private void DeviceTap2D(Vector3 point, Touch touch, LayerMask hitedlayer)
	{
		// Phases map one to one: Began to ButtonDown, Moved to ButtonMove, Ended to ButtonUp,
		// Stationary to ButtonStay; Canceled calls nothing.
		Collider2D col2d = Physics2D.OverlapPoint(point);

		if(col2d != null) {

			RaycastHit2D hit = Physics2D.Raycast(point, -Vector2.up, Mathf.Infinity);
			GameObject hit_obj = hit.collider.gameObject;
			int layer = 1 << hit_obj.layer;

			if(hitedlayer.value.HasFlag(layer)) {

				if(touch.phase == TouchPhase.Began) {
					ButtonDown(hit.transform,touch.position);
				}else if(touch.phase == TouchPhase.Moved) {
					ButtonMove(hit.transform);
				}else if(touch.phase == TouchPhase.Ended) {
					ButtonUp(hit.transform, touch.position);
				}else if(touch.phase == TouchPhase.Stationary) {
					ButtonStay();
				}

			}else{
				// A hit outside the layer mask, or no collider at all, counts as leaving the
				// current object and ends any drag.
				ButtonMoved();
			}

		}else{
			ButtonMoved();
		}
	}

	//端末で3Dをタップ
	private void DeviceTap3D(Touch touch)
	{
		RaycastHit hit;
		// The ray uses the touch's screen position directly, not UpTapPoint.
		Ray ray = upcamera.ScreenPointToRay(touch.position);

		bool check = Physics.Raycast(ray, out hit, Mathf.Infinity);

		if(check) {

			GameObject hit_obj = hit.transform.gameObject;
			int layer = 1 << hit_obj.layer;

			if(upobjlayers.value.HasFlag(layer)) {

				if(touch.phase == TouchPhase.Began) {
					ButtonDown(hit.transform, touch.position);
				}else if(touch.phase == TouchPhase.Moved) {
					ButtonMove(hit.transform);
				}else if(touch.phase == TouchPhase.Ended) {
					ButtonUp(hit.transform, touch.position);
				}else if(touch.phase == TouchPhase.Stationary) {
					ButtonStay();
				}

			}else{
				ButtonMoved();
			}

		}else{
			ButtonMoved();
		}
	}

	//ボタンダウン
	private void ButtonDown(Transform other, Vector3 touchpos)
	{
		// Once an Image object has set istapdown, further downs in the same frame are dropped.
		if(istapdown) {
			return;
		}

		//Tapエフェクト
		TapEffect(TapEffectTiming.Down, touchpos);

		EscapeSystem.IObjEvent iobj = other.gameObject.GetComponent<EscapeSystem.IObjEvent>();
		if(iobj != null) {

			// The object is recorded as pressed even when IsButtonDown is false, so ButtonStay can
			// still reach it.
			pre_downevent = iobj;

			if(iobj.IsButtonDown) {
				if(iobj.type == EscapeSystem.IObjEvent.ObjType.Image) {
					istapdown = true;
				}
				iobj.ButtonDown();
			}
		}

		if(istapdown) {
			StartCoroutine(IDownDetection());
		}
	}

	//ボタンダウンフリッカー防止
	private IEnumerator IDownDetection()
	{
		// Clearing after one frame re-opens ButtonDown for the next frame.
		yield return null;
		istapdown = false;
	}

	//ボタンアップ
	private void ButtonUp(Transform other, Vector3 touchpos)
	{
		if(istapup) {
			return;
		}

		//Tapエフェクト
		TapEffect(TapEffectTiming.Release, touchpos);
		// Both tracked objects are released before the up event, so a later Stationary touch has
		// nothing to stay on.
		pre_dragevent = null;
		pre_downevent = null;

		EscapeSystem.IObjEvent iobj = other.gameObject.GetComponent<EscapeSystem.IObjEvent>();
		if(iobj != null) {
			if(iobj.IsButtonUp) {
				if(iobj.type == EscapeSystem.IObjEvent.ObjType.Image) {
					istapup = true;
				}
				iobj.ButtonUp();
			}
		}

		if(istapup) {
			StartCoroutine(IUpDetection());
		}
	}

	//ボタンアップフリッカー防止
	private IEnumerator IUpDetection()
	{
		yield return null;
		istapup = false;
	}

	//ボタン動いた
	private void ButtonMove(Transform other)
	{
		EscapeSystem.IObjEvent iobj = other.gameObject.GetComponent<EscapeSystem.IObjEvent>();
		if(iobj != null) {

			// When the finger moves onto a different IObjEvent, the previous one receives
			// ButtonMoved before the new one becomes the drag target.
			if(pre_dragevent == null) {
				pre_dragevent = iobj;
			}else{
				if(pre_dragevent != iobj) {
					pre_dragevent.ButtonMoved();
					pre_dragevent = iobj;
				}
			}

			isdrag = true;
			iobj.ButtonMove();
		}
	}

	//ボタンが離れた時
	private void ButtonMoved()
	{
		// Does nothing unless a drag is active with a tracked object, so leaving an object without
		// dragging is ignored.
		if(isdrag && pre_dragevent != null) {
			isdrag = false;
			pre_dragevent.ButtonMoved();
			pre_dragevent = null;
			pre_downevent = null;
		}
	}

	//ボタンが滞在中
	//判定枠から出ない限り発動
	private void ButtonStay()
	{
		// Without a drag the pressed object gets ButtonStay; during a drag the current drag target
		// gets it.
		if(!isdrag && pre_downevent != null) {
			pre_downevent.ButtonStay();
		}else if(isdrag && pre_dragevent != null) {
			pre_dragevent.ButtonStay();
		}
	}
}
