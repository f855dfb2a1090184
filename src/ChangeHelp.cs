using UnityEngine;
using System.Collections;

public class ChangeHelp : MonoBehaviour {
	
	tk2dSprite Title;
	
	// Use this for initialization
	void Start () {
		//タイトルロゴの取得
		Title = GetComponent<tk2dSprite>();
		//コルーチンの開始
		StartCoroutine("TitleChange");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	//タイトルロゴの変更
	IEnumerator TitleChange()
	{
		//無限に透明度の変更
		while(true)
		{
			//透明度が0より大きければ
			if(Title.color.a > 0f)
			{
				//透明度を下げる
				Title.color -= new Color(0,0,0,0.1f);
				//待ち時間
				yield return new WaitForSeconds(0.1f);
			}
			//透明度が0以下であれば
			if(Title.color.a <= 0f)
			{
				//透明度をマックスに
				Title.color = new Color(1f,1f,1f,1f);
			}
		}
		
	}
}
