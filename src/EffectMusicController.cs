using UnityEngine;

/// <summary>
/// Plays one-shot sound effects over the music; lives across level loads.
/// </summary>
public class EffectMusicController : MonoBehaviour {

	public static EffectMusicController Instance;
	AudioSource source;

	void Awake () {
		//参照の定義
		Instance = this;
		source = GetComponent<AudioSource>();
		//シーンをまたいで保持
		DontDestroyOnLoad(gameObject);
	}

	//SEの再生
	public void Play(AudioClip clip)
	{
		source.PlayOneShot(clip);
	}
}
