/*
 * Turns a row of TextMesh buttons into a lock: each tap moves one button to the next entry in
 * labels, and the answer-check event then receives the full list of current inputs. Setting
 * IsAnswer to true clears IsColl on every button.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// TextMeshだけのLockをイベントで介入
/// </summary>
public class Text3DLock : MonoBehaviour {
	/// <summary>
	/// 正解チェック
	/// </summary>
	public event StageExtension.PushedKeyCheckToString OnPushedKeyCheck;

	[SerializeField]
	private List<EscapeSystem.BgObjEvent> buttons = null;

	[SerializeField]
	private List<string> labels = null;
	private List<TextMesh> textmeshs = new List<TextMesh>();
	private List<int> tapcounts = new List<int>();
	private List<string> inputs = new List<string>();

	private bool isanswer = false;
	public bool IsAnswer
	{
		get { return isanswer; }
		set
		{
			isanswer = value;
			if (isanswer)
			{
				// Once solved, each button has IsColl set to false.
				for (int i = 0; i < buttons.Count; i++)
				{
					buttons[i].IsColl = false;
				}
			}
		}
	}

	void OnDestroy()
	{
		if (null == base.gameObject)
			return;

		OnPushedKeyCheck = null;
	}

	void Awake()
	{
		// Builds parallel lists, one entry per button that has a TextMesh, which OnTextMesh reads
		// by index.
		for (int i = 0; i < buttons.Count; i++)
		{
			TextMesh textMesh = buttons[i].GetComponent<TextMesh>();
			if (null == textMesh)
				continue;
			textmeshs.Add(textMesh);
			tapcounts.Add(0);
			inputs.Add(string.Empty);
		}
	}
	public void OnTextMesh(int index)
	{
		int count = tapcounts[index];
		// Counts start at 0, so with three labels successive taps show labels[1], labels[2], then
		// wrap to labels[0].
		count = (count >= labels.Count - 1) ? 0 : count + 1;
		textmeshs[index].text = labels[count];
		tapcounts[index] = count;
		inputs[index] = textmeshs[index].text;

		if (null != OnPushedKeyCheck)
			OnPushedKeyCheck(inputs);
	}
}
