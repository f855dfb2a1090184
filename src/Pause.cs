/*
 * Shows the pause panel by moving PauseView to x 0 and hides it at x -1000. The pause button's
 * collider is enabled only between GameStart and GameOver. PauseGame stops time and sets
 * GameControl's state to Pause; BackToGame restores both. Each checks the current state first, so
 * a repeated click does nothing.
 */
using UnityEngine;

public class Pause : MonoBehaviour {

	//ポーズ画面
	public Transform PauseView;
	public BoxCollider PauseButton;
	public AudioClip SE_Coin;
	// Use this for initialization
	void Start () {
	
		//当たり判定の解除
		PauseButton.enabled = false;
		//ポーズ画面の非表示
		PauseView.position = new Vector3(-1000,0,-1);
	}
	
	void OnEnable()
	{
		//スタートイベントの参加
		GameManager.GameStart += new GameManager.GameEvent(gameStart);
		//ゲームオーバーイベントの参加
		GameManager.GameOver += new GameManager.GameEvent(gameOver);
	}
	void OnDisable()
	{
		
		//スタートイベントの退出
		GameManager.GameStart -= new GameManager.GameEvent(gameStart);
		//ゲームオーバーイベントの退出
		GameManager.GameOver -= new GameManager.GameEvent(gameOver);
	}
	//ゲームスタート時
	void gameStart()
	{
		//ポーズ画面の非表示
		PauseView.position = new Vector3(-1000,0,-1);
		//当たり判定の許可
		PauseButton.enabled = true;
		
	}
	//ゲームオーバー時
	void gameOver()
	{
		//当たり判定の解除
		PauseButton.enabled = false;
		
	}
	//ポーズ
	public void PauseGame()
	{
		//実行中ならば
		if(GameControl.Instance.gameState==GameState.Runing)
		{
			//SEの再生
			EffectMusicController.Instance.Play(SE_Coin);
			//タイムスケール
			Time.timeScale = 0f;
			//ゲームモードの変更
			GameControl.Instance.gameState = GameState.Pause;
			//ポーズ画面の表示
			PauseView.position = new Vector3(0,0,-1);
			//当たり判定の解除
			PauseButton.enabled = false;
			// With isInGame false, Road and BgMove skip their click-step tweens; Player.Update
			// sets it true again on its next accepted click.
			Player.Instance.isInGame = false;
			
		}
	}
	
	//戻る
	public void BackToGame()
	{
		//ポーズ中であれば
		if(GameControl.Instance.gameState == GameState.Pause)
		{
			//SE再生
			EffectMusicController.Instance.Play(SE_Coin);
			//タイムスケール
			Time.timeScale = 1f;
			//ゲームモードの変更
			GameControl.Instance.gameState = GameState.Runing;
			//ポーズ画面の非表示
			PauseView.position = new Vector3(-1000,0,-1);
			//当たり判定の許可
			PauseButton.enabled = true;
			
		}
	}
}
