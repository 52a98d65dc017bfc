/*
 * Each press flips a button between normal and pushed, keeps the pushed index list in step and
 * passes it to the Init callback. IsAnswer true disables all colliders.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToolBoxLock : MonoBehaviour {
	[SerializeField]private List<ToolBoxLockButton> buttons;
	private StageExtension.PushedKeyCheck chek;
	private bool isanser = false;
	private List<int> pushkeys = new List<int>();

	public bool IsAnswer{ get{return isanser;}
		set{
			isanser = value;
			if(isanser){
				for(int i = 0; i < buttons.Count; i ++){ buttons[i].coll.enabled = false; }
			}
		}
	}

	public void Init(StageExtension.PushedKeyCheck callback){
		chek = callback;
	}

	public void OnButtonKey(int index){
		AudioController.Play("lock_btn");
		if(buttons[index].normal.IsActive()){
			buttons[index].SetPush();
			pushkeys.Add(index);
		}else{
			buttons[index].SetNormal();
			pushkeys.Remove(index);
		}
		if(chek != null)chek(pushkeys);
	}

	/// <summary>
	/// Resets visuals and list without calling the callback.
	/// </summary>
	public void Clear(){
		for(int i = 0; i < buttons.Count; i ++){ buttons[i].SetNormal(); }
		pushkeys.Clear();
	}
}
