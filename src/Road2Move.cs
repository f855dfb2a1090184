using UnityEngine;

/// <summary>
/// Secondary scenery that slides 158 units left on each accepted tap and is destroyed past -390.
/// </summary>
public class Road2Move : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		//移動先の座標の定義
		Vector3 offestPosition = this.transform.position - new Vector3(158, 0 , 0);
		
		//キーを押した時
		if (Input.GetMouseButtonDown(0) && Player.Instance.isPause==false &&
		    GameControl.Instance.gameState==GameState.Runing && Road.roadNum>1 && Player.Instance.canMouseDown==true)
		{
			//移動
			iTween.MoveTo(gameObject,iTween.Hash("position",offestPosition,
			                                     "easetype", iTween.EaseType.linear,
			                                     "time",0.3f));
		}
		//画面より左であれば
		if(transform.position.x <= -390)
		{
			//廃棄
			Destroy(gameObject);
		}
		
	}
}
