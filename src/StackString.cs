using System.Collections.Generic;

/// <summary>
/// 文字列のスタック
/// </summary>
public class StackString : Stack<string> {
}
