/*
 * Between the GameStart and GameOver events, a coroutine spawns magma at maPos's x and at a random
 * height up to 140 above it. It alternates the two prefabs with waitTime seconds between spawns.
 * Subscriptions are added in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using System.Collections;

public class MagmaControl : MonoBehaviour {

	//マグマのプレハブ
	public Transform magma1Prefab;
	public Transform magma2Prefab;
	//生成位置
	public Transform maPos;
	private float waitTime = 4;
	// Use this for initialization
	void OnEnable () {
		//イベントの参加
		GameManager.GameStart += new GameManager.GameEvent(GameStart);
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
		StartCoroutine("CreatMagma");
	}
	//ゲームオーバー時の処理
	void GameOver()
	{
		//コルーチンの停止
		StopCoroutine("CreatMagma");
	}
	
	//マグマの生成
	IEnumerator CreatMagma()
	{
		int index = 1;
		//無限に生成
		while(true)
		{
			
			//高さのランダム化
			float randomY = Random.Range(maPos.position.y, maPos.position.y + 140);
			//生成位置の作成
			Vector3 magmaPosition = new Vector3(maPos.position.x,randomY,0);
			// index alternates 1, 2, 1, and so on; with waitTime 4, type 1 spawns at 0 s, type 2
			// at 4 s and type 1 again at 8 s.
			switch (index)
			{
			case 1:
				//溶岩のType1の生成
				Instantiate(magma1Prefab, magmaPosition, Quaternion.identity);
				index = 2;
				
				yield return new WaitForSeconds(waitTime);
				break;
				
			case 2:
				//溶岩のType2の生成
				Instantiate(magma2Prefab, magmaPosition, Quaternion.identity);
				index = 1;
				yield return new WaitForSeconds(waitTime);
				break;
			}
			
		}
		
	}
}
