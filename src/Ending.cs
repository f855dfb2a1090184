/*
 * Keeps a three-place high score table, loaded from PlayerPrefs in Start. Show is called once per
 * run from Player's Die coroutine; it ranks the score into the table, saves the table, and writes
 * the current score and all three places to the text meshes.
 */
using UnityEngine;

public class Ending : MonoBehaviour {

	//リザルトのスコアの参照
	public tk2dTextMesh nowScore;
	public tk2dTextMesh top1Score;
	public tk2dTextMesh top2Score;
	public tk2dTextMesh top3Score;
	public Transform NewRecord;
	//スコアを格納する変数
	private int FirstScore;
	private int ScendScore;
	private int ThirdScore;
	
	
	public static Ending Instance;

	void Awake()
	{
		//参照の定義
		Instance = this;
		//ニューレコード文字は非表示
		NewRecord.gameObject.SetActive(false);
		
	}
	
	// Use this for initialization
	void Start () {
		
		//プレイヤーのプリフレスかっら取ったスコアを取得
		GetScore();
	}
	
	//スコアの更新
	public void Show(int score)
	{
		//ファーストの場合
		if(score > FirstScore)
		{
			//ニューレコード文字の表示
			NewRecord.gameObject.SetActive(true);
			//スコアの更新
			ThirdScore = ScendScore;
			ScendScore = FirstScore;
			FirstScore = score;
			
		}
			//セカンドの場合
		else if(score >= ScendScore)
		{
			// With a table of 500/300/100, a score of 300 is not above 500 but is at least 300, so
			// the table becomes 500/300/300.
			ThirdScore = ScendScore;
			ScendScore = score;
		}
			//サードの場合
		else if(score >= ThirdScore)
		{
			ThirdScore = score;
		}
		
		//スコアの保存
		SetScore();
		
		//現在のスコアの表記
		nowScore.text = score + "";
		//それぞれのランキングのスコアの表記
		top1Score.text = FirstScore + "";
		top2Score.text = ScendScore + "";
		top3Score.text = ThirdScore + "";
		
	}
	
	//プレイヤーのプリフレスかっら取ったスコアを取得
	void GetScore()
	{
		// Missing keys read as 0, so on a first run any positive score goes above first place and
		// shows NewRecord.
		FirstScore = PlayerPrefs.GetInt("13783_1st",0);
		ScendScore = PlayerPrefs.GetInt("13783_2nd",0);
		ThirdScore = PlayerPrefs.GetInt("13783_3rd",0);
	}
	
	//プレイヤーのプリフレスにスコアを記録
	void SetScore()
	{
		PlayerPrefs.SetInt("13783_1st",FirstScore);
		PlayerPrefs.SetInt("13783_2nd",ScendScore);
		PlayerPrefs.SetInt("13783_3rd",ThirdScore);
	}
}
