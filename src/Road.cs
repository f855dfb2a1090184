using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A falling platform; the static fields are shared by every platform and the runner.
/// </summary>
public class Road : MonoBehaviour {

	//常に一つ保持する足場の数
	
	public static int roadNum = 0;
	//現在の位置
	public static Vector3 nowPosition;
	//最終地点の位置
	public static Vector3 lastPosition;

	/// <summary>
	/// Set by isDie on each tap; false means the runner stepped while this platform sat higher than
	/// the last landing height.
	/// </summary>
	public bool goonGame = true;
	//プレイヤーの参照
	Player player;
	//足場の移動が可能な時
	public bool canMove = true;
	//速度
	private float speed = 250;
	//落下中かどうか
	private bool isFall = true;
	//死亡判定で使うbool
	bool isOver;
	// Use this for initialization
	void OnEnable()
	{
		//スタートのイベント参加
		GameManager.GameStart += new GameManager.GameEvent(gameStart);
		GameManager.GameOver += new GameManager.GameEvent(gameOver);
	}
	
	void OnDisable()
	{
		//スタートのイベント退出
		GameManager.GameStart -= new GameManager.GameEvent(gameStart);
		//ゲームオーバーの退出
		GameManager.GameOver -= new GameManager.GameEvent(gameOver);
	}
	//ゲームスタート
	void gameStart()
	{
		//速度調整
		speed = 250;
		//死亡判定の解除
		isOver = false;
	}
	//ゲームオーバー時
	void gameOver()
	{
		// Stops only this platform's coroutines, such as TriggerFinish; the iTween moves are
		// separate.
		StopAllCoroutines();
	}
	void Start ()
	{
		//プレイヤーの取得
		player = GameObject.FindWithTag("Player").GetComponent<Player>();
		//死亡判定の解除
		isOver = false;
		// Fall speed grows by 10 every five platforms, so roadNum 12 gives 2 times 10 plus 250,
		// which is 270.
		goonGame = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		//現在の位置
		nowPosition = transform.position;
		//1マス分スライドした座標の取得
		Vector3 MovePos = nowPosition - new Vector3(158, 0 , 0);
		
		
		//落下中だったら
		if (isFall)
		{
			//速度調整
			int lvNum = roadNum / 5;
			speed = lvNum * 10 + 250;
			//足場が落下
			transform.Translate(Vector3.down * speed * Time.deltaTime);
		}
		//落下中でなければ
		else
		{
			//静止
			transform.Translate(Vector3.zero);
		}
		
		//マウスを押した時
		if (Input.GetMouseButtonDown(0) && player.isPause==false &&
		    GameControl.Instance.gameState==GameState.Runing)
		{
			//落下中の判定を解除
			isFall = false;
			// Uses the static nowPosition, which holds the position of whichever platform ran
			// Update last, not always this one.
			isDie();
			//ゲームが実行中 & 移動可能 & 足場が二つ以上生成されていた時
			if (Player.Instance.isInGame == true && canMove == true && roadNum >= 2)
			{
				//移動
				iTween.MoveTo(gameObject,iTween.Hash("position",MovePos,
				                                     "easetype", iTween.EaseType.linear,
				                                     "time",0.3f));
				//足場の移動する
				canMove = false;
			}
		}
		
		//ゲームが続いているかどうかの判定
		if(goonGame==false)
		{
			//移動がストップしたら
			if(player.transform.position.x == nowPosition.x && !isOver)
			{
				//ゲームオーバーの呼び出し
				GameManager.TriggerGameOver();
				// isOver makes GameOver fire once per platform even though the check runs every
				// frame.
				isOver = true;
			}
			
			
		}

		//画面より左側に移動していたら
		if(transform.position.x <= -390)
		{
			//廃棄
			Destroy(gameObject);
		}
		
		
	}

	
	//死亡判定
	void isDie()
	{
		//最終地点の開始位置の方が大きければ
		if(nowPosition.y > lastPosition.y)
		{
			//死亡
			goonGame = false;
		}
		//最終地点の開始位置の方が同じであれば
		if(nowPosition.y <= lastPosition.y)
		{
			//死亡回避
			goonGame = true;
		}
	}
	/// <summary>
	/// Reaching the finish ends the run 0.3 seconds later, after the runner's last step.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
		//ゴールとの当たり判定
		if(other.tag=="Finish")
		{
			//マウス入力を解除
			player.canMouseDown = false;
			//ゲーム状態を変更
			GameControl.Instance.gameState = GameState.Ending;
			//もう少し移動させる
			player.DieAnimation();
			//コルーチンの開始
			StartCoroutine("TriggerFinish");
		}
	}
	//0.3秒後にゲームオーバー
	IEnumerator TriggerFinish()
	{
		//0.3秒間立ったら
		yield return new WaitForSeconds(0.3f);
		//ゲームオーバーの呼びだし
		GameManager.TriggerGameOver();
	}
}
