using UnityEngine;

/// <summary>
/// Moves a lava object left at 60 units per second while running and destroys it once past -390.
/// </summary>
public class MagmaMove : MonoBehaviour {

	private float speed = 60;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		//実行中の時
		if (GameControl.Instance.gameState == GameState.Runing)
		{
			//マグマの移動
			transform.Translate(Vector3.left * speed * Time.deltaTime);
		}
		//画面より左側に移動していたら
		if(transform.position.x < -390)
		{
			//廃棄
			Destroy(gameObject);
		}
	}
}
