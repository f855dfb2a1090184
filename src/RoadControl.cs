using UnityEngine;

/// <summary>
/// Places new platforms: the first two go 158 units apart, and later ones at one step behind the
/// spawner.
/// </summary>
public class RoadControl : MonoBehaviour {

	//足場
	public Road roadPrefab;
	//次生成される躯体
	private Vector3 nextPosition;
	//プレイヤーの参照
	Player player;
	
	
	void OnEnable()
	{
		//スタートのイベント参加
		GameManager.GameStart += new GameManager.GameEvent(gameStart);
		// The handlers are empty, so the subscriptions have no effect yet.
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
		
	}
	//ゲームオーバー
	void gameOver()
	{
		
	}
	
	// Use this for initialization
	void Start () {
		//プレイヤーの取得
		player = GameObject.FindWithTag("Player").GetComponent<Player>();
		//初期位置
		transform.localPosition = new Vector3(-92,10,0);
		//道の個数の初期化
		Road.roadNum=0;

	}
	
	// Update is called once per frame
	void Update () {
		//常時プレイヤーの足場が出す当たり判定が働いていたら、 & ゲームが実行中
		if (player.isRoadNeedFall == true && GameControl.Instance.gameState == GameState.Runing)
		{
			//足場が一つ以下であれば
			if(Road.roadNum <= 1)
			{
				//足場の生成
				Instantiate(roadPrefab,transform.position,Quaternion.identity);
				//道の個数のカウント
				Road.roadNum++;
				
				//足場を次の生成場所へ
				transform.position += new Vector3(158,0,0);
			}
			//足場が二つ以上あれば
			else if(Road.roadNum > 1)
			{
				//次の足場を生成位置の計算
				nextPosition = transform.position - new Vector3(158,0,0);
				//足場の生成
				Instantiate(roadPrefab,nextPosition,Quaternion.identity);
				//足場の数のカウント
				Road.roadNum++;
			}
			//足場をオフに
			player.isRoadNeedFall = false;
		}
	}
}
