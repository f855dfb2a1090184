using UnityEngine;

public class Help : MonoBehaviour {

	//ヘルプのビュー
	public Transform HelpView;
	//SE
	public AudioClip SE_Coin;
	//その他のコライダー
	public BoxCollider sound;
	public BoxCollider start;
	
	/// <summary>
	/// Shows the help view and disables the title buttons so a tap behind it is ignored.
	/// </summary>
	public void NeedHelp () {
		//やり方の表示
		HelpView.gameObject.SetActive(true);
		//SEの再生
		EffectMusicController.Instance.Play(SE_Coin);
		//ボタンの無効化
		GetComponent<BoxCollider>().enabled = false;
		sound.enabled = false;
		start.enabled = false;
	
	
	}
	
	// Update is called once per frame
	void Update () {
	
		
		//HelpTextが表示された時にマウスの左クリックをしたら
		if(HelpView.gameObject.activeSelf && Input.GetMouseButtonUp(0))
		{
			//やり方の非表示
			HelpView.gameObject.SetActive(false);
			//ボタンの有効化
			GetComponent<BoxCollider>().enabled = true;
			// Dismissing on mouse up lets the tap that opened help finish without closing it.
			sound.enabled = true;
			start.enabled = true;
		}
	}
}
