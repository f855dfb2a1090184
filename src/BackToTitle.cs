/*
 * Two button handlers play a coin sound, then fade the View sprite toward opaque, adding 0.1 alpha
 * every 0.1 seconds, before loading a scene: scene 0 for BackClick and scene 1 for TryAgain.
 * BackClick first sets timeScale to 1 because WaitForSeconds runs on scaled time and would not
 * finish at timeScale 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BackToTitle : MonoBehaviour {

	public tk2dSprite View;
	public AudioClip SE_Coin;

	public void BackClick()
	{
		//SEの再生
		EffectMusicController.Instance.Play(SE_Coin);
		//タイムスケール
		Time.timeScale  = 1f;
		//コルーチンの開始
		StartCoroutine("ChangeColor");

	}
	
	public void TryAgain()
	{
		//SEの再生
		EffectMusicController.Instance.Play(SE_Coin);
		//コルーチンの開始
		StartCoroutine("TryChange");
		
	}
	
	IEnumerator ChangeColor()
	{
		//透明から不透明
		for(int i=0;i<10;i++)
		{
			// Steps are skipped once alpha reaches 1, so from alpha 0 the fade takes about one
			// second.
			if(View.color.a < 1f)
			{
				View.color += new Color(0,0,0,0.1f);
				yield return new WaitForSeconds(0.1f);
			}
		}
		//シーンの読み込み
		Application.LoadLevel(0);
	}
    IEnumerator TryChange()
    {
		//透明から不透明
		for (int i = 0; i < 10; i++)
		{
			if (View.color.a < 1f)
			{
				View.color += new Color(0, 0, 0, 0.1f);
				yield return new WaitForSeconds(0.1f);
			}
		}
		//シーンの読み込み
		Application.LoadLevel(1);
    }
  
}
