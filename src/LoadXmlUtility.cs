/*
 * Parses Resources/TextData XML into a cached TextDataAsset keyed by level name. The getter loads
 * only when nothing is cached, while ILoad always parses again and replaces the cache.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Xml.Linq;
using EscapeSystem;

/// <summary>
/// XMLデータの読み込み
/// </summary>
public static class LoadXmlUtility {
	private static TextDataAsset textdataasset;
	/// <summary>
	/// 読み込んだセリフのデータ（まだなら読み込む）
	/// </summary>
	public static TextDataAsset GetTextDataAsset {
		get {
			if(textdataasset == null) {
				Load();
			}
			return textdataasset;
		}
	}
	/// <summary>
	/// Resources/TextDataを読み込む
	/// </summary>
	public static IEnumerator ILoad() {
		Load();
		yield break;
	}
	/// <summary>
	/// Resources/TextDataを読み込んで持つ
	/// </summary>
	private static void Load() {
		XElement root = XElement.Parse(Resources.Load<TextAsset>("TextData").text);
		// Expects level elements that hold call elements, which hold data elements with a
		// sendspeed attribute. ToDictionary throws on a repeated or missing level name, and the
		// float cast throws when sendspeed is absent.
		textdataasset = new TextDataAsset(root.Elements("level").ToDictionary(level => (string)level.Attribute("name"), level => new TextDataAsset.LevelData {
			textdatas = level.Elements("call").Select(call => new TextDataAsset.TextData {
				call = (string)call.Attribute("name"),
				dataobjs = call.Elements("data").Select(data => new TextDataAsset.DataObj {
					text = data.Value,
					sendspeed = (float)data.Attribute("sendspeed")
				}).ToList()
			}).ToList()
		}));
	}
}
