using UnityEngine;

/// <summary>
/// ゲームオブジェクト参照
/// </summary>
public class ObjReferenceGroup : MonoBehaviour {
}
