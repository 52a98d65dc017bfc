using UnityEngine;

/// <summary>
/// セーブデータをオブジェクトに反映（フラグが立っていれば隠す）
/// </summary>
public class SaveDataToObj : MonoBehaviour {
	/// <summary>
	/// セーブ用ID
	/// </summary>
	[SerializeField
	] private string savetag = string.Empty;
	/// <summary>
	/// セーブデータを反映
	/// </summary>
	public void DataSet() {
		if(Session.GetBool(savetag)) {
			gameObject.SetActive(false);
		}
	}
}
