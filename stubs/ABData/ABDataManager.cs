// Stand-in for the ABData server client: the server has no data here, so Init ends at once.
using System.Collections;

namespace ABData {
	/// <summary>
	/// サーバーのデータの管理
	/// </summary>
	public class ABDataManager : Singleton<ABDataManager> {
		/// <summary>
		/// サーバーのデータを読む（ここには無いのですぐ終わる）
		/// </summary>
		public IEnumerator Init() {
			yield break;
		}
	}
}
