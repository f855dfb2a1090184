/*
 * Stores the sound setting in PlayerPrefs as 1 for on and 0 for off. OnEnable applies the stored
 * value, defaulting to on, to AudioListener.volume and the speaker sprite. SoundOnOff flips the
 * volume, the sprite and the stored value together.
 */
using UnityEngine;

public class SoundControl : MonoBehaviour
{

	public tk2dSlicedSprite sound;

    void OnEnable()
    {
        if (PlayerPrefs.GetInt("13783_vol", 1) == 1)
        {
			AudioListener.volume = 1;
            sound.SetSprite("title_icon_speaker_on");
        }
        else if (PlayerPrefs.GetInt("13783_vol", 1) == 0)
        {
			AudioListener.volume = 0;
            sound.SetSprite("title_icon_speaker_off");
        }
    }

    public void SoundOnOff()
    {
        if (AudioListener.volume == 1)
        {
			PlayerPrefs.SetInt("13783_vol", 0);
			AudioListener.volume = 0;
            sound.SetSprite("title_icon_speaker_off");
        }
        else if (AudioListener.volume == 0)
        {
			PlayerPrefs.SetInt("13783_vol", 1);
			AudioListener.volume = 1;
            sound.SetSprite("title_icon_speaker_on");
        }
    }
}
