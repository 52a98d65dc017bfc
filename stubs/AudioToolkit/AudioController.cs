// Stand-in for the audio toolkit's AudioController (ClockStone-style audio library).
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// シーンが持つオーディオ項目を鳴らす管理（音は出さず状態だけ変える）
/// </summary>
public class AudioController : SingletonMonoBehaviour<AudioController> {
	/// <summary>
	/// シーンが渡すオーディオ項目
	/// </summary>
	[SerializeField] private List<AudioItem> items = new List<AudioItem>();
	/// <summary>
	/// 渡したオーディオ
	/// </summary>
	private List<AudioObject> played = new List<AudioObject>();

	/// <summary>
	/// 渡したオーディオ（鳴らした順）
	/// </summary>
	public List<AudioObject> GetPlayed {
		get { return played; }
	}

	/// <summary>
	/// 今の BGM
	/// </summary>
	public AudioObject GetMusic { get; private set; }

	/// <summary>
	/// 効果音を鳴らす（無い ID や管理が無ければ null）
	/// </summary>
	public static AudioObject Play(string id) {
		AudioController controller = Instance;
		if (controller == null) {
			return null;
		}
		AudioItem item = controller.items.Find(audioitem => audioitem.id == id);
		if (item == null) {
			Debug.LogWarning("Audio item with name '" + id + "' does not exist");
			return null;
		}
		AudioObject audio = new AudioObject { id = id, clipLength = item.clipLength, state = AudioObject.State.Playing };
		controller.played.Add(audio);
		return audio;
	}

	/// <summary>
	/// 今の BGM を止めて BGM を鳴らす
	/// </summary>
	public static AudioObject PlayMusic(string id) {
		StopMusic();
		AudioObject audio = Play(id);
		if (audio != null) {
			Instance.GetMusic = audio;
		}
		return audio;
	}

	/// <summary>
	/// その ID のオーディオを止める
	/// </summary>
	public static void Stop(string id, float fadeout) {
		if (Instance == null) {
			return;
		}
		foreach (AudioObject audio in Instance.played) {
			if (audio.id == id) {
				audio.state = AudioObject.State.Stopped;
			}
		}
	}

	/// <summary>
	/// BGM を止める
	/// </summary>
	public static void StopMusic() {
		StopMusic(0f);
	}

	/// <summary>
	/// BGM を止める
	/// </summary>
	public static void StopMusic(float fadeout) {
		if (Instance == null || Instance.GetMusic == null) {
			return;
		}
		Instance.GetMusic.state = AudioObject.State.Stopped;
	}

	/// <summary>
	/// 全てのオーディオを止める
	/// </summary>
	public static void StopAll() {
		if (Instance == null) {
			return;
		}
		foreach (AudioObject audio in Instance.played) {
			audio.state = AudioObject.State.Stopped;
		}
	}

	/// <summary>
	/// BGM を一時停止
	/// </summary>
	public static void PauseMusic(float fadeout) {
		if (Instance == null) {
			return;
		}
		Change(new AudioObject[] { Instance.GetMusic }, AudioObject.State.Playing, AudioObject.State.Paused);
	}

	/// <summary>
	/// 全てのオーディオを一時停止
	/// </summary>
	public static void PauseAll(float fadeout) {
		if (Instance == null) {
			return;
		}
		Change(Instance.played, AudioObject.State.Playing, AudioObject.State.Paused);
	}

	/// <summary>
	/// BGM の一時停止を解く
	/// </summary>
	public static void UnpauseMusic(float fadein) {
		if (Instance == null) {
			return;
		}
		Change(new AudioObject[] { Instance.GetMusic }, AudioObject.State.Paused, AudioObject.State.Playing);
	}

	/// <summary>
	/// 全てのオーディオの一時停止を解く
	/// </summary>
	public static void UnpauseAll(float fadein) {
		if (Instance == null) {
			return;
		}
		Change(Instance.played, AudioObject.State.Paused, AudioObject.State.Playing);
	}

	/// <summary>
	/// from の状態のオーディオを to にする
	/// </summary>
	private static void Change(IEnumerable<AudioObject> audios, AudioObject.State from, AudioObject.State to) {
		foreach (AudioObject audio in audios) {
			if (audio != null && audio.state == from) {
				audio.state = to;
			}
		}
	}
}
