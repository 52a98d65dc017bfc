/*
 * Reuses inactive clones of each prefab before instantiating new ones under the singleton's
 * transform; the pool is static, so clones destroyed with an old scene stay listed until PoolCheck
 * drops them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// オブジェクトの使い回し
/// </summary>
public class ObjectPool : Singleton<ObjectPool> {
	/// <summary>
	/// プレハブとその複製
	/// </summary>
	private static List<KeyValuePair<GameObject, GameObject>> pool = new List<KeyValuePair<GameObject, GameObject>>();
	/// <summary>
	/// 前のシーンと共に破棄された複製をプールから外す
	/// </summary>
	public static void PoolCheck() {
		pool.RemoveAll(pair => pair.Value == null);
	}
	/// <summary>
	/// 非表示の複製を使い回すか、無ければプールの下に複製して表示
	/// </summary>
	public static GameObject GetGameObject(GameObject prefab) {
		GameObject obj = pool.Find(pair => pair.Key == prefab && !pair.Value.activeSelf).Value;
		if(obj == null) {
			obj = Instantiate(prefab, Instance.transform);
			pool.Add(new KeyValuePair<GameObject, GameObject>(prefab, obj));
		}
		obj.SetActive(true);
		return obj;
	}
	/// <summary>
	/// すべての複製を破棄
	/// </summary>
	public IEnumerator IAllRemove() {
		pool.ForEach(pair => Destroy(pair.Value));
		pool.Clear();
		// Destroy takes effect at the end of the frame, so waiting one frame lets callers resume
		// after the clones are gone.
		yield return null;
	}
}
