/*
 * Holds dialogue lines grouped by level tag and call tag, and looks them up; each line carries its
 * text, a per-character delay in seconds and an optional action run when it starts showing.
 */
using System.Collections.Generic;

namespace EscapeSystem {
	/// <summary>
	/// セリフのデータ
	/// </summary>
	public class TextDataAsset {
		/// <summary>
		/// 表示開始時のイベント
		/// </summary>
		public class StartEvent {
			public System.Action action;
		}
		/// <summary>
		/// 1つのセリフ
		/// </summary>
		public class DataObj {
			public string text;
			public float sendspeed;
			/// <summary>
			/// Created up front so readers can test start.action without first checking start for
			/// null.
			/// </summary>
			public StartEvent start = new StartEvent();
		}
		/// <summary>
		/// 1回の呼び出しで出すセリフ
		/// </summary>
		public class TextData {
			public string call;
			public List<DataObj> dataobjs = new List<DataObj>();
		}
		/// <summary>
		/// レベルのセリフ
		/// </summary>
		public class LevelData {
			public List<TextData> textdatas = new List<TextData>();
		}
		/// <summary>
		/// レベルタグごとのデータ
		/// </summary>
		private Dictionary<string, LevelData> levels;

		public TextDataAsset(Dictionary<string, LevelData> levels) {
			this.levels = levels;
		}
		/// <summary>
		/// レベルのデータ取得（無ければnull）
		/// </summary>
		public LevelData GetLevelData(string level) {
			LevelData leveldata;
			return levels.TryGetValue(level, out leveldata) ? leveldata : null;
		}
		/// <summary>
		/// 呼び出しのデータ取得（無ければnull）
		/// </summary>
		public TextData GetTextData(string level, string call) {
			LevelData leveldata = GetLevelData(level);
			// Returns the first entry whose call matches, or null if the level or the call is
			// missing.
			return leveldata == null ? null : leveldata.textdatas.Find(textdata => textdata.call == call);
		}
	}
}
