using UnityEngine;
using System.Collections;

/// <summary>
/// Title start button: fades View to opaque, then loads scene 1.
/// </summary>
public class StartGame : MonoBehaviour {

	public tk2dSprite View;
	//決定SE
	public AudioClip SE_Coin;
	bool canDown = true;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	//スタートボタンを押した時(Unity側から呼ばれる)
	public void StartClick () {
		
		//入力解除
		if (canDown)
		{
			//コルーチンの開始
			StartCoroutine("ChangeColor");
			//SEの再生
			EffectMusicController.Instance.Play(SE_Coin);
			// canDown stays false, so repeated taps during the fade never start a second load.
			canDown = false;
		}
	}
	
	IEnumerator ChangeColor()
	{
		//透明から不透明に
		for(int i=0;i<10;i++)
		{
			if(View.color.a < 1f)
			{
				View.color += new Color(0,0,0,0.1f);
				yield return new WaitForSeconds(0.1f);
			}
		}
		//シーンの読み込み
		Application.LoadLevel(1);
	}
}
