/// <summary>
/// State of a run, held by GameControl.
/// </summary>
public enum GameState {
	//実行中
	Runing,
	//ポーズ中
	Pause,
	//終了
	Ending
}
