/*
 * Describes the current screen as text for the look command: scene name and camera fade, stage
 * state from BaseGameManager, every visible label or text mesh, then web views, music, vibration,
 * playing animations, ad state and finally the opened URLs. Each section is left out when its
 * source is missing or idle, so the order is fixed but the length varies.
 */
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
		// All four of manager, background, up screen and item must be non-null, otherwise the four
		// stage lines are left out.
		if(manager != null && manager.GetBgObj != null && manager.GetUpScreen != null && manager.GetItem != null) {
			text.AppendLine("background: " + manager.GetBgObj.GetLocation + " / " + manager.GetBgObj.GetBgTag);
			// "(hidden)" is added when a close-up exists but its object is inactive.
			text.AppendLine("close-up: " + manager.StageTag + (manager.GetBgObj.NowBgUp != null && !manager.GetBgObj.NowBgUp.CacheGameObject.activeSelf ? " (hidden)" : ""));
			text.AppendLine("up screen: " + manager.GetUpScreen.GetUpObjTag);
			text.AppendLine("items: " + string.Join(", ", manager.GetItem.GetSlots.Select(slot => slot.tag + (slot.isframe ? " (used)" : ""))));
		}
		foreach(Component c in Object.FindObjectsOfType<Component>()) {
			// A UILabel counts only with alpha above 0, a TextMesh counts at any alpha, and every
			// other component gives "" and is skipped.
			string shown = c is UILabel && ((UILabel)c).alpha > 0f ? ((UILabel)c).text : (c is TextMesh ? ((TextMesh)c).text : "");
			if(shown != "" && Shown(c.gameObject)) {
				// Newlines become a literal backslash-n, so each component stays on one output
				// line.
				text.AppendLine(c.name + ": " + shown.Replace("\n", "\\n"));
			}
		}
		// The fade colour is printed only when it differs from black.
		if(!CameraFade.GetColor.Equals(Color.black)) {
			Color color = CameraFade.GetColor;
			text.AppendLine("fade colour: " + color.r + ", " + color.g + ", " + color.b);
		}
		// A web view is listed when it is visible or has any URL, even while hidden.
		foreach(WebViewObject web in Object.FindObjectsOfType<WebViewObject>().Where(web => web.IsVisible || web.GetURL != null)) {
			text.AppendLine("web view: " + (web.IsVisible ? "shown " : "hidden ") + web.GetURL + (web.GetMargins != null ? " margins " + string.Join(", ", web.GetMargins) : ""));
		}
		AudioObject music = AudioController.Instance != null ? AudioController.Instance.GetMusic : null;
		if(music != null && music.state != AudioObject.State.Stopped) {
			text.AppendLine("music: " + music.id + (music.state == AudioObject.State.Paused ? " (paused)" : ""));
		}
		if(Object.FindObjectsOfType<TrainVibration>().Any(vibration => vibration.IsPlay)) {
			text.AppendLine("train vibration playing");
		}
		foreach(Animation animation in Object.FindObjectsOfType<Animation>().Where(animation => animation.isPlaying)) {
			text.AppendLine("animation playing: " + animation.name);
		}
		// Interstitials appear only after at least one has been shown.
		if(AdInterstitial.Instance != null && AdInterstitial.Instance.GetShowCount > 0) {
			text.AppendLine("interstitials shown: " + AdInterstitial.Instance.GetShowCount);
		}
		if(AdManager.Instance != null) {
			text.AppendLine("banners: " + string.Join(", ", AdManager.Instance.GetBanners));
		}
		foreach(AdEscapeBaner escape in Object.FindObjectsOfType<AdEscapeBaner>().Where(escape => escape.IsShow)) {
			text.AppendLine("escape banner shown");
		}
		// The last line gets no trailing newline.
		text.Append("opened URLs: " + string.Join(" ", Application.OpenedURLs));
		return text.ToString();
	}
	/// <summary>画面に出ている(自分も親もアクティブで、大きさが0でない)</summary>
	public static bool Shown(GameObject go) {
		// A zero x or y scale on the object or any ancestor hides it even when active; a parent
		// scaled (0, 1, 1) makes every child not shown.
		for(Transform t = go.transform; t != null; t = t.parent) {
			if(t.localScale.x == 0f || t.localScale.y == 0f) {
				return false;
			}
		}
		return go.activeInHierarchy;
	}
}
