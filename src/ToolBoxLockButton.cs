/*
 * Switches a lock button between its normal and pushed objects.
 */
using UnityEngine;

public class ToolBoxLockButton : MonoBehaviour {
    public Collider2D coll;
    public GameObject normal, push;

	public void SetNormal(){
		normal.IsActive(true);
		push.IsActive(false);
	}

	public void SetPush(){
		normal.IsActive(false);
		push.IsActive(true);
	}
}
