// Stand-in for the Unity engine's cameras, colliders, hit tests, layers and touch input.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Camera : Behaviour {
		/// <summary>画面の縦半分のワールド長</summary>
		public float orthographicSize = 5f;
		float aspect {
			get { return (float)Screen.width / Screen.height; }
		}
		/// <summary>
		/// Always maps as an orthographic camera, with the aspect taken from Screen. Unity also
		/// handles perspective projection and the camera's viewport rect.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 point) {
			Vector3 pos = transform.position;
			return new Vector3(pos.x + (point.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
				pos.y + (point.y / Screen.height - 0.5f) * 2f * orthographicSize, pos.z + point.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 point) {
			Vector3 pos = transform.position;
			return new Vector3(((point.x - pos.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
				((point.y - pos.y) / (2f * orthographicSize) + 0.5f) * Screen.height, point.z - pos.z);
		}
		public Ray ScreenPointToRay(Vector3 point) {
			point.z = 0f;
			return new Ray(ScreenToWorldPoint(point), Vector3.forward);
		}
	}

	public class Collider2D : Behaviour {
		protected virtual Bounds Box() {
			return new Bounds(transform.position, Vector3.zero);
		}
		/// <summary>無効な時は空</summary>
		public Bounds bounds {
			get { return isActiveAndEnabled ? Box() : new Bounds(); }
		}
		public bool OverlapPoint(Vector2 point) {
			Bounds b = bounds;
			return isActiveAndEnabled && point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
		}
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1f, 1f);
		public Vector2 offset;
		protected override Bounds Box() {
			Vector3 pos = transform.position;
			return new Bounds(new Vector3(pos.x + offset.x, pos.y + offset.y, pos.z), new Vector3(size.x, size.y, 0f));
		}
	}

	public class Collider : Behaviour {
		public Vector3 size = Vector3.one;
		public Vector3 center;
		public Bounds bounds {
			// Uses size and center as given and ignores the transform's scale and rotation, which
			// Unity's world-space bounds include.
			get { return new Bounds(transform.position + center, size); }
		}
	}

	public class BoxCollider : Collider {
	}

	public struct RaycastHit {
		public Collider collider;
		public float distance;
		public Transform transform {
			get { return collider == null ? null : collider.transform; }
		}
	}

	public struct RaycastHit2D {
		public Collider2D collider;
		public float distance;
		public Transform transform {
			get { return collider == null ? null : collider.transform; }
		}
		public static implicit operator bool(RaycastHit2D hit) {
			return hit.collider != null;
		}
	}

	public static class Physics2D {
		/// <summary>点を含む有効な当たり判定(zの小さい方、同じなら後から作られた方)</summary>
		public static Collider2D OverlapPoint(Vector2 point) {
			return Engine.components.OfType<Collider2D>().Where(c => c.OverlapPoint(point))
				.OrderBy(c => c.transform.position.z).ThenByDescending(c => Engine.components.IndexOf(c)).FirstOrDefault();
		}
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) {
			var hit = new RaycastHit2D();
			float best = float.PositiveInfinity, bestz = 0f;
			foreach(Collider2D c in Engine.components.OfType<Collider2D>().Reverse()) {
				if(!c.isActiveAndEnabled) {
					continue;
				}
				float d = Physics.Slab(c.bounds, new Vector3(origin.x, origin.y, c.transform.position.z), new Vector3(direction.x, direction.y, 0f));
				float z = c.transform.position.z;
				if(d <= distance && (d < best || (d == best && z < bestz))) {
					best = d;
					bestz = z;
					hit.collider = c;
					hit.distance = d;
				}
			}
			return hit;
		}
	}

	public static class Physics {
		/// <summary>
		/// A box that contains the ray's origin counts as hit at distance 0, whereas Unity's
		/// Physics.Raycast does not detect colliders the ray starts inside.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) {
			hit = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach(Collider c in Engine.components.OfType<Collider>().Reverse()) {
				if(!c.isActiveAndEnabled) {
					continue;
				}
				float d = Slab(c.bounds, ray.origin, ray.direction);
				if(d <= distance && d < best) {
					best = d;
					hit.collider = c;
					hit.distance = d;
				}
			}
			return hit.collider != null;
		}
		/// <summary>光線が箱に入る距離(当たらなければ無限)</summary>
		internal static float Slab(Bounds b, Vector3 origin, Vector3 dir) {
			float near = 0f, far = float.PositiveInfinity;
			float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z };
			float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
			for(int i = 0; i < 3; i++) {
				if(Math.Abs(d[i]) < 1e-9) {
					if(o[i] < lo[i] || o[i] > hi[i]) {
						return float.PositiveInfinity;
					}
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far ? near : float.PositiveInfinity;
		}
	}

	public struct LayerMask {
		static string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
		public int value;
		public static implicit operator LayerMask(int value) {
			return new LayerMask { value = value };
		}
		public static implicit operator int(LayerMask mask) {
			return mask.value;
		}
		public static string LayerToName(int layer) {
			return names[layer];
		}
		public static int NameToLayer(string name) {
			return Array.IndexOf(names, name);
		}
		/// <summary>レイヤー名を追加(プレイヤー用)</summary>
		public static int Add(string name) {
			int layer = NameToLayer(name);
			if(layer < 0) {
				layer = Array.IndexOf(names, "", 8);
				names[layer] = name;
			}
			return layer;
		}
	}

	public enum TouchPhase {
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch {
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input {
		static Touch[] current = new Touch[0], next = new Touch[0];
		/// <summary>次のフレームのタッチ(プレイヤー用)</summary>
		public static void SetTouches(params Touch[] touches) {
			next = touches;
		}
		internal static void NextFrame() {
			current = next;
			next = new Touch[0];
		}
		public static Touch[] touches {
			get { return current; }
		}
		public static Touch GetTouch(int index) {
			return current[index];
		}
		public static bool GetMouseButton(int button) {
			// Mouse buttons always read as not pressed here, while Unity reports the real button
			// state.
			return false;
		}
		public static bool GetMouseButtonDown(int button) {
			return false;
		}
		public static bool GetMouseButtonUp(int button) {
			return false;
		}
	}
}
