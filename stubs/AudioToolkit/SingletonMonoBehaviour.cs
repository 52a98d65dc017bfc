// Stand-in for the audio toolkit's SingletonMonoBehaviour<T> (ClockStone-style audio library): the game's Singleton<T> does its work.

/// <summary>
/// シーンに一つだけ置かれるコンポーネントの基底
/// </summary>
public abstract class SingletonMonoBehaviour<T> : Singleton<T> where T : UnityEngine.MonoBehaviour {
}
