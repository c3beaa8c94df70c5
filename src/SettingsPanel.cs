/*
 * Loads the saved music volume, effects volume and mute choice into the UI controls, and its
 * handlers write changes to the audio mixer and PlayerPrefs. Volumes are whole mixer values that
 * default to -11, and mute switches between two snapshots instantly. The prefs are flushed to
 * storage when the panel is disabled.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;


public class SettingsPanel : MonoBehaviour
{
	public AudioMixer mainMixer;
	public AudioMixerSnapshot muteVolume;
	public AudioMixerSnapshot maxVolume;
	public Slider sliderMusicVol;
	public Slider sliderSfxVol;
	public Toggle checkboxMute;
	private AudioSource SfxPlay;
	private int iMusicVol;
	private int iSfxVol;
	private int iMusicVolDefault = -11;
	private int iSfxVolDefault = -11;
	private int cb_Mute;
	private int iMuteDefault;

    public GameObject UI_audio;
	private AudioSource[] aSource;
	public string description = "Объект содержит 2 AudioSource";

	private bool firstStart;

    
    void Start()
    {
        firstStart = true;
        aSource = UI_audio.GetComponents<AudioSource>();
        // The second AudioSource on UI_audio plays the effects preview, so the object needs at
        // least two.
        SfxPlay = aSource[1];
		// Settings: MusicVol
		iMusicVol = PlayerPrefs.HasKey ("KeyMusicVol") ? PlayerPrefs.GetInt("KeyMusicVol") : iMusicVolDefault;
		sliderMusicVol.value = iMusicVol;

		// Settings: SfxVol
		iSfxVol = PlayerPrefs.HasKey ("KeySfxVol") ? PlayerPrefs.GetInt("KeySfxVol") : iSfxVolDefault;
		sliderSfxVol.value = iSfxVol;

		cb_Mute = PlayerPrefs.HasKey ("cbMute") ? PlayerPrefs.GetInt("cbMute") : iMuteDefault;
		// Any nonzero saved value means muted; with no key, the default 0 leaves mute off.
		checkboxMute.isOn = System.Convert.ToBoolean(cb_Mute);
		firstStart = false;
	}

	public void SetMute (bool mute)
	{
		if (mute)
		{
			muteVolume.TransitionTo(0f);
			PlayerPrefs.SetInt ("cbMute", 1);
		}
		else
		{
			maxVolume.TransitionTo(0f);
			PlayerPrefs.SetInt ("cbMute", 0);
		}
	}

	public void SetMusicVol (float music) 
	{
		iMusicVol = (int)music;
		// The slider's lowest value, -50, becomes -80, the mixer's floor, so the bottom of the
		// slider silences the group.
		if (iMusicVol == -50) iMusicVol = -80;
		mainMixer.SetFloat ("MusicVol", iMusicVol);
		PlayerPrefs.SetInt ("KeyMusicVol", iMusicVol);
	}

	public void SetSFXVol (float sfx) 
	{
		iSfxVol = (int)sfx;
		if (iSfxVol == -50) iSfxVol = -80;
		mainMixer.SetFloat ("SfxVol", iSfxVol);
		PlayerPrefs.SetInt ("KeySfxVol", iSfxVol);
        // While firstStart is set, the first call skips the preview sound so that loading settings
        // stays silent; later slider moves play it after 0.5 s.
        if (firstStart)
        {
            firstStart = false;
            return;
        }
		SfxPlay.PlayDelayed(0.5f);
	}

	public void OnDisable ()
	{
		PlayerPrefs.Save ();
	}
}
