using UnityEngine;

/// <summary>
/// Title screen: plays the title music and pulses the logo scale between 1 and 1.1.
/// </summary>
public class ChangeScale : MonoBehaviour {
	//タイトルBGM
	public AudioClip BGM_Title;
	// Use this for initialization
	void Start () {
	
		//BGMの再生
		BackgroundMusicController.Instance.Play(BGM_Title);
		//拡大縮小を繰り返す
		iTween.ScaleTo(gameObject, iTween.Hash("scale",new Vector3(1.1f,1.1f,1.0f),
		                                       "time", 1.2f,
		                                       "looptype", "pingPong",
		                                       "easetype",iTween.EaseType.linear ));  
		
	}
	
	// Update is called once per frame
	void Update () {
		
		//戻るボタンで終了
		if (Input.GetKeyDown(KeyCode.Escape))
		{

			// Escape maps to the Android back button on the title screen.
			Application.Quit();
		}
		
	}

}
