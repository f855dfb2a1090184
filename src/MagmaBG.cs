using UnityEngine;
using System.Collections;

/// <summary>
/// Lava background scrolls only between GameStart and GameOver, through a coroutine rather than the
/// game state.
/// </summary>
public class MagmaBG : MonoBehaviour {

	private float speed = 80;
	// Use this for initialization
	void OnEnable () {
		//イベントの参加
		GameManager.GameStart += new GameManager.GameEvent(GameStart);
		// Subscribing in OnEnable and removing in OnDisable keeps static events from holding
		// destroyed objects.
		GameManager.GameOver += new GameManager.GameEvent(GameOver);
	}
	void OnDisable()
	{
		//イベントの退出
		GameManager.GameStart -= new GameManager.GameEvent(GameStart);
		GameManager.GameOver -= new GameManager.GameEvent(GameOver);
	}
	//スタートの時のメソッド
	void GameStart()
	{
		//コルーチンの開始
		StartCoroutine("BGMove");
	}
	//ゲームオーバー時の処理
	void GameOver()
	{
		//コルーチンの停止
		StopCoroutine("BGMove");
	}
	
	// Update is called once per frame
	void Update () {
		//画面より左であれば
		if(transform.position.x <= -640)
		{
			//移動させる
			transform.position += new Vector3(1280,0,0);
		}
	}
	
	//溶岩の移動
	IEnumerator BGMove()
	{
		//動き続ける
		while(true)
		{
			//左に移動
			transform.Translate(Vector3.left * speed * Time.deltaTime);
			// Yielding 0 waits one frame, so the speed stays per second through deltaTime.
			yield return 0;
		}
	}
}
