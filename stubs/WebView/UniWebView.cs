// Stand-in for the UniWebView plug-in's UniWebView: a field type only, never used.
using UnityEngine;

/// <summary>
/// ウェブビュー（使われない）
/// </summary>
public class UniWebView : MonoBehaviour {
}
