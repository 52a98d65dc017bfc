/*
 * Builds scene objects in code instead of scene files: Obj makes a positioned GameObject under an
 * optional parent, Add, Coll and Sprite attach components to it, and Set fills serialized fields
 * by reflection. The scene builders call Obj first, then the others on its result, and finish with
 * Set to hand the parts to the components that read them.
 */
using System.Reflection;
using UnityEngine;

/// <summary>
/// シーンのオブジェクトを組み立てる道具(シーンファイルの代わり)
/// </summary>
public static class Build {
	/// <summary>名前と位置を持つオブジェクト</summary>
	public static GameObject Obj(string name, Transform parent, float x, float y) {
		var go = new GameObject(name);
		// With a parent, the child takes the parent's layer, so UI parts made under a layer-5 root
		// stay on layer 5; with null the object stays at the scene root on the default layer.
		if(parent != null) {
			go.transform.SetParent(parent);
			go.layer = parent.gameObject.layer;
		}
		// The position is local, so with a parent x and y are offsets from it.
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}
	/// <summary>コンポーネント追加</summary>
	public static T Add<T>(GameObject go) where T : Component {
		return go.AddComponent<T>();
	}
	/// <summary>当たり判定</summary>
	public static BoxCollider2D Coll(GameObject go, float w, float h) {
		var coll = go.AddComponent<BoxCollider2D>();
		coll.size = new Vector2(w, h);
		return coll;
	}
	/// <summary>空の絵</summary>
	public static SpriteRenderer Sprite(GameObject go, float w, float h) {
		var sprite = go.AddComponent<SpriteRenderer>();
		sprite.size = new Vector2(w, h);
		sprite.sprite = new UnityEngine.Sprite { name = "blank" };
		return sprite;
	}
	/// <summary>シリアライズされた値(非公開・基底クラスも)</summary>
	public static void Set(object target, string member, object value) {
		// Walks from the runtime type up through each base type with DeclaredOnly, so private
		// members declared in a base class are found too; at each level a field wins over a
		// property of the same name, and the nearest declaring type wins.
		for(System.Type t = target.GetType(); t != null; t = t.BaseType) {
			var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			FieldInfo field = t.GetField(member, flags);
			if(field != null) {
				field.SetValue(target, value);
				return;
			}
			PropertyInfo property = t.GetProperty(member, flags);
			if(property != null) {
				property.SetValue(target, value);
				return;
			}
		}
		// Reached only when no type in the chain, up to object, declares a field or property named
		// member.
		throw new System.MissingMemberException(target.GetType().Name, member);
	}
}
