using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 画面を文字で表す(look 命令)
/// </summary>
public static class Look {
	public static string Screen() {
		var text = new StringBuilder();
		text.AppendLine("scene: " + SceneManager.GetActiveScene().name);
		text.AppendLine("fade: " + CameraFade.GetAlpha.ToString("F2") + (CameraFade.IsActive ? " (fading)" : ""));
		BaseGameManager manager = BaseGameManager.Instance;
		if(manager != null && manager.GetBgObj != null && manager.GetUpScreen != null && manager.GetItem != null) {
			text.AppendLine("background: " + manager.GetBgObj.GetLocation + " / " + manager.GetBgObj.GetBgTag);
			text.AppendLine("close-up: " + manager.StageTag);
			text.AppendLine("up screen: " + manager.GetUpScreen.GetUpObjTag);
			text.AppendLine("items: " + string.Join(", ", manager.GetItem.GetSlots.Select(slot => slot.tag + (slot.isframe ? " (used)" : ""))));
		}
		foreach(Component c in Object.FindObjectsOfType<Component>()) {
			string shown = c is UILabel && ((UILabel)c).alpha > 0f ? ((UILabel)c).text : (c is TextMesh ? ((TextMesh)c).text : "");
			if(shown != "") {
				text.AppendLine(c.name + ": " + shown.Replace("\n", "\\n"));
			}
		}
		if(AdManager.Instance != null) {
			text.AppendLine("banners: " + string.Join(", ", AdManager.Instance.GetBanners));
		}
		foreach(AdEscapeBaner escape in Object.FindObjectsOfType<AdEscapeBaner>().Where(escape => escape.IsShow)) {
			text.AppendLine("escape banner shown");
		}
		text.Append("opened URLs: " + string.Join(" ", Application.OpenedURLs));
		return text.ToString();
	}
}
