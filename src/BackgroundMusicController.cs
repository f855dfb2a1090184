using UnityEngine;

/// <summary>
/// Plays one looping music track at a time through its AudioSource; lives across level loads.
/// </summary>
public class BackgroundMusicController : MonoBehaviour {

	public static BackgroundMusicController Instance;
	AudioSource source;

	void Awake () {
		//参照の定義
		Instance = this;
		source = GetComponent<AudioSource>();
		source.loop = true;
		//シーンをまたいで保持
		DontDestroyOnLoad(gameObject);
	}

	//再生中の曲と入れ替える
	public void Play(AudioClip clip)
	{
		source.clip = clip;
		source.Play();
	}
}
