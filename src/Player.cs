/*
 * Drives the player through a run. Each accepted click plays the move animation and footsteps. The
 * player tweens 158 units right while fewer than two roads exist, and otherwise stays in place
 * while the roads slide. The tween's callback, isDie, then drops the player onto the current road
 * when that road reports the game goes on. Touching a "Change" trigger adds 5 points and
 * re-enables the road and background steps. Touching anything else outside the Ending state raises
 * GameOver, which starts the death fall and slides in the result view before Ending.Show records
 * the score.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Player : MonoBehaviour {

	/// <summary>
	/// Set in Awake; Road, BgMove, Road2Move and Pause read the player's flags through it.
	/// </summary>
	public static Player Instance;
	//常時ジャンプ可
	public bool isRoadNeedFall;
	/// <summary>
	/// Recomputed every frame from the pointer position; while it is true, no script steps on a
	/// click.
	/// </summary>
	public bool isPause;
	
	//落下スピード
	private float fallspeed = 500;
	/// <summary>
	/// Also sets GameOver's result delay: from y 100 the view waits 1.65 + 367 / 500, about 2.38
	/// seconds.
	/// </summary>
	private float dieFallSpeed = 500;
	//落下停止
	public bool isInGame = true;
	//マウス入力可能の有無
	public bool canMouseDown = true;
	//ロードフォールの参照
	public Road road;
	//BGスクリプトの参照
	public BgMove bg1;
	public BgMove bg2;
	//リザルト画面の参照
	public GameObject EndingView;
	//スコアのテキストの参照
	public tk2dTextMesh Score;
	//現在のスコア
	public int nowscore;
	//リザルト表示を一度だけ行うためのフラグ
	private bool isResultShown = false;

	//アニメーションの参照
	private tk2dSpriteAnimator playerAnimation;
	//道の参照
	GameObject[] allRoads;
	//SEの参照
	public AudioClip SE_Foot_L;
	public AudioClip SE_Foot_R;
	public AudioClip BGM_InGame;
	public AudioClip SE_Death;
	public AudioClip SE_Fall;
	public AudioClip SE_Stop;
	public AudioClip BGM_Result;
	// Use this for initialization
	void Awake () {
	
		//スコアの初期化
		nowscore = 0;
		//参照の設定
		Instance = this;
		//常時ジャンプ可
		isRoadNeedFall = false;
		//アニメーターの取得
		playerAnimation = GetComponent<tk2dSpriteAnimator>();
		//BGMの再生
		BackgroundMusicController.Instance.Play(BGM_InGame);
		//初期値の設定
		Road.lastPosition = new Vector3(-250,232,0);
	}
	
	
	void OnEnable()
	{
		//スタートイベントの参加
		GameManager.GameStart += new GameManager.GameEvent(GameStart);
		//ゲームオーバーイベントの参加
		GameManager.GameOver += new GameManager.GameEvent(GameOver);
	}
	void OnDisable()
	{
		//スタートイベントの退出
		GameManager.GameStart -= new GameManager.GameEvent(GameStart);
		GameManager.GameOver -= new GameManager.GameEvent(GameOver);
	}
	
	//スタート時
	void GameStart()
	{
		// Lets Die call Ending.Show once in this run.
		isResultShown = false;
		//スコアの初期化
		nowscore = 0;
		//ダイ以外を再生
		playerAnimation.Play("Stay");
		//常時あり
		isRoadNeedFall = true;
		//リザルトを再度非表示
		EndingView.transform.position = new Vector3(0,1200,-1);
		
		
		
	}
	//ゲームオーバー時
	void GameOver()
	{
		//ゲーム終了
		isInGame = false;
		//コルーチン
		StartCoroutine("Die");
		//ゲーム状態の変更
		GameControl.Instance.gameState = GameState.Ending;
		//リザルトの表示
		iTween.MoveTo(EndingView,iTween.Hash("y",0,
		                                     "easetype",iTween.EaseType.easeOutBounce,
		                                     "time",1f,
		                                    "delay",1.65f + (transform.position.y + 267) / dieFallSpeed));
		//リザルトBGMの再生
		BackgroundMusicController.Instance.Play(BGM_Result);
		
		
		
		
				
		
	}

	// Update is called once per frame
	void Update () {
	
		
		//道の取得
		allRoads = GameObject.FindGameObjectsWithTag("Road");
		//プレイヤーの座標
		Vector3 PlayerPos = gameObject.transform.position;
		//移動先の座標
		Vector3 MovePos = new Vector3(PlayerPos.x + 158 , PlayerPos.y, PlayerPos.z);
		//ポーズ判定
		if(Camera.main.ScreenToWorldPoint(Input.mousePosition).x <= -180 && 
		   Camera.main.ScreenToWorldPoint(Input.mousePosition).y >= 380)
		{
			// A pointer at world x -180 or less and y 380 or more lies in the pause button's area,
			// so a click there does not step.
			isPause = true;
		}
		else
		{
			isPause = false;
		}
		//実行中
		if (GameControl.Instance.gameState == GameState.Runing &&canMouseDown && Input.GetMouseButtonDown(0) && isPause==false)
		{
			//マウス入力可能
			canMouseDown = false;
			// With two or more roads, the branch below tweens to the current position only to call
			// isDie after the same 0.3 seconds the roads take to slide 158 left.
			isInGame = true;
			//足場が生成されていないとき
			if(Road.roadNum < 2)
			{
				//アニメーションの再生
				playerAnimation.Play("Move");
				//足あと音
				StartCoroutine("MoveSound");
				//移動
				iTween.MoveTo(gameObject,iTween.Hash("position",MovePos,
				                                     "easetype", iTween.EaseType.linear,
				                                     "time",0.3f,
				                                     "oncomplete", "isDie"));
			}
			
			//足場が生成されているとき
			else if(Road.roadNum >= 2)
			{
				//アニメーションの再生
				playerAnimation.Play("Move");
				//足あと音
				StartCoroutine("MoveSound");
				//移動
				iTween.MoveTo(gameObject,iTween.Hash("position",transform.position,
				                                     "easetype", iTween.EaseType.linear,
				                                     "time",0.3f,
				                                     "oncomplete", "isDie"));
			}
			
			
		}
		//スコアの更新
		Score.text = nowscore + "";
		
		
		
		
	}
	//死亡判定
	void isDie()
	{
		//ゲームが続いていれば
		if(road.goonGame)
		{
			//落下
			playerAnimation.Play("Fall");
			//移動
			iTween.MoveTo(gameObject,iTween.Hash("y",Road.nowPosition.y + 50,
			                                     "easetype",iTween.EaseType.linear,
			                                     "time", (transform.position.y - Road.nowPosition.y) / fallspeed,
			                                     "oncomplete","ChangeToStay"));
		}
		
	}
	//ステイ状態に
	void ChangeToStay()
	{
		
		//SEの再生
		EffectMusicController.Instance.Play(SE_Stop);
		//アニメーションの変更
		playerAnimation.Play("Stay");
		//最終地点の変更
		Road.lastPosition = Road.nowPosition;
	}
	
	
	//死亡後処理
	IEnumerator Die()
	{
		//アニメーションの変更
		playerAnimation.Play("Die");
		//移動
		iTween.MoveTo(gameObject,iTween.Hash("y",-400,
		                                     "easetype",iTween.EaseType.linear,
		                                     "time",(transform.position.y + 400) / dieFallSpeed));
		// The wait matches the fall tween's length; from y 100 the 500-unit fall takes 500 / 500 =
		// 1 second.
		yield return new WaitForSeconds((transform.position.y + 400) / dieFallSpeed); 
		//アニメーションの変更
		playerAnimation.Play("Effect");
		//死亡SEの再生
		EffectMusicController.Instance.Play(SE_Death);
		yield return new WaitForSeconds(0.4f);
        
		//一回だけ呼ぶのをチェック
		if (!isResultShown)
		{
			// Stops a second GameOver in the same run from ranking the same score twice.
			isResultShown = true;
			//リザルトの表示処理
			Ending.Instance.Show(nowscore);
		}

	}
	
	//死亡後の少し移動処理
	public void DieAnimation()
	{
		// Called by Road at the Finish trigger; it walks one more road width with no isDie
		// callback, so no landing follows.
		Vector3 MovePos = transform.position + new Vector3(158,0,0);
		//アニメーションの変更
		playerAnimation.Play("Move");
		//足あと音
		StartCoroutine("MoveSound");
		//移動
		iTween.MoveTo(gameObject,iTween.Hash("position",MovePos,
		                                     "easetype", iTween.EaseType.linear,
		                                     "time",0.3f                                                                           ));
	}

	
	//常時足場を出す当たり判定
	void OnTriggerEnter2D(Collider2D other)
	{
		//足場の移動を解除
		if (other.tag == "Change")
		{
			//遅延処理
			StartCoroutine("EnableMouseDown");
			//足場の移動解除
			isRoadNeedFall = true;
			//背景の移動を解除
			bg1.canMove = true;
			// Clearing both flags lets each background take one more 40-unit step on the next
			// click.
			bg2.canMove = true;
			//クリアスコアの処理
			nowscore += 5;
			
			//ロードごとに処理
			foreach(GameObject objForeach in allRoads)
			{
				//Road取得
				Road RoadObj = objForeach.GetComponent<Road>();
				//足場の移動を解除
				RoadObj.canMove = true;
				
			}
			
			
			
		}
		//それ以外に当たった時(ゲームオーバー後は無視)
		else if (GameControl.Instance.gameState != GameState.Ending)
		{
			//ゲームオーバーイベントの実行
			GameManager.TriggerGameOver();
		}

	}
	
	//遅延変数
	IEnumerator EnableMouseDown()
	{
		//0.2秒待つ
		yield return new WaitForSeconds(0.2f);
		//入力可
		canMouseDown = true;
		
	}
	/// <summary>
	/// Plays left and right footsteps twice, 0.04 seconds apart, so all four sounds finish within
	/// the 0.3-second step.
	/// </summary>
	IEnumerator MoveSound()
	{
		//足音の再生
		for (int i = 0; i < 2; i++)
		{
			//足音(L)
			EffectMusicController.Instance.Play(SE_Foot_L);
			//指定秒待つ
			yield return new WaitForSeconds(0.04f);
			//足音(R)
			EffectMusicController.Instance.Play(SE_Foot_R);
			//指定秒待つ
			yield return new WaitForSeconds(0.04f); 
		}
	}

}
