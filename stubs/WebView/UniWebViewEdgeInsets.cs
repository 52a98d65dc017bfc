// Stand-in for the UniWebView plug-in's UniWebViewEdgeInsets: a field type only, never used.

/// <summary>
/// ウェブビューの余白（使われない）
/// </summary>
public class UniWebViewEdgeInsets {
}
