using UnityEngine;

/// <summary>
/// Scene-wide game state holder; Instance is set in Awake so other scripts can read it from Start
/// or Update.
/// </summary>
public class GameControl : MonoBehaviour {

	//ポーズ位置
	public Transform MainHelp;
	public static GameControl Instance;
	/// <summary>
	/// Starts as Ending so nothing moves until the help overlay is dismissed.
	/// </summary>
	public GameState gameState = GameState.Ending;
	// Use this for initialization
	void Awake () {
	
		Instance = this;	
	}
	
	// Update is called once per frame
	void Update () {
	
		
		//チュートリアルの時
		if(MainHelp.gameObject.activeSelf && Input.GetMouseButtonUp(0))
		{
			//ポーズ画面を非表示
			MainHelp.gameObject.SetActive(false);
			//状態を変更
			gameState = GameState.Runing;
			//ゲームスタートの合図
			GameManager.TriggerGameStart();
			
		}

		//戻るボタンで終了
		if (Input.GetKeyDown(KeyCode.Escape))
		{

			// Escape maps to the Android back button.
			Application.Quit();
		}
	
	}
	


}
