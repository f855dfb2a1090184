/// <summary>
/// Static game events: GameStart after the tutorial tap, GameOver when the run ends.
/// </summary>
public class GameManager {

	public delegate void GameEvent();
	public static event GameEvent GameStart;
	public static event GameEvent GameOver;

	//スタートの合図
	public static void TriggerGameStart()
	{
		if(GameStart != null)
		{
			GameStart();
		}
	}

	//ゲームオーバーの合図
	public static void TriggerGameOver()
	{
		if(GameOver != null)
		{
			GameOver();
		}
	}
}
