// Stand-in for the install-check plug-in: answers from a list of installed packages, empty unless a test adds to it.
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 端末にアプリが入っているか調べる
/// </summary>
public class InstallCheckPlugin : MonoBehaviour {
	/// <summary>
	/// 端末に入っているパッケージ
	/// </summary>
	private static List<string> packages = new List<string>();

	/// <summary>
	/// 端末に入っているパッケージ（テストが足さない限り空）
	/// </summary>
	public static List<string> GetPackages {
		get { return packages; }
	}

	/// <summary>
	/// パッケージが入っている？
	/// </summary>
	public bool isInstalled(string package) {
		return packages.Contains(package);
	}
}
