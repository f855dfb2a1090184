/*
 * Scrolls a background left at 40 units per second while the game is running, and moves it 2560
 * units right once it reaches x -1280. A click during a run with more than one road also tweens it
 * 40 units left.
 */
using UnityEngine;

public class BgMove : MonoBehaviour {

	public bool canMove = true;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		Vector3 offestPosition = this.transform.position - new Vector3(40,0,0);
		//キーを押した時
		if (Input.GetMouseButtonDown(0) && Player.Instance.isPause==false && GameControl.Instance.gameState==GameState.Runing && Road.roadNum>1
		   && Player.Instance.isInGame == true && canMove)
		{
			//移動
			iTween.MoveTo(gameObject,iTween.Hash("position",offestPosition,
			                                     "easetype", iTween.EaseType.linear,
			                                     "time",0.3f));
			// Blocks further click steps until Player's Change trigger sets canMove back to true.
			canMove = false;

		}
		//実行中の時
		if (GameControl.Instance.gameState == GameState.Runing)
		{
			//動き
			transform.Translate(Vector3.left * Time.deltaTime * 40); 
		}
		//画面より左であれば
		if(transform.position.x <= -1280)
		{
			//移動させる
			transform.position += new Vector3(2560,0,0);
		}
		
		
	}


}
