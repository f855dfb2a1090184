using UnityEngine;

/// <summary>
/// Cloud layer drifts left at 30 units per second only while running and wraps back 1400 units past
/// -600.
/// </summary>
public class CloudMove : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		//実行中の時
		if (GameControl.Instance.gameState == GameState.Runing)
		{
			//動き
			transform.Translate(Vector3.left * Time.deltaTime * 30); 
			//画面より左であれば
			if(transform.position.x < -600)
			{
				//移動させる
				transform.position += new Vector3(1400,0,0);
			}
		}
	}
}
