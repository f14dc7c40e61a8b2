/*
 * Keeps music and sound-effect volume in step across the UI sliders, their text labels, an
 * AudioMixer and PlayerPrefs. Start pushes the saved linear volumes (default 1) into the mixer as
 * decibels. The Load methods then read those decibels back into slider positions and labels, so
 * the mixer has to be set first. The Adjust methods take a new slider value, update the mixer and
 * label, and save the linear value, which Start converts again on the next run.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using TMPro;

public class AudioManager : MonoBehaviour
{
    [Header("Volume Adjustments")]
    [SerializeField] private Slider musicVolumeSlider;
    public TextMeshProUGUI musicText;
    [SerializeField] private Slider soundEffectsSlider;
    public TextMeshProUGUI sfxText;

    [Space]
    [Header("Music")]
    private AudioSource musicSource;

    [Space]
    [Header("Audio Mixer Settings")]
    public AudioMixer audioMixer;

    // Start is called before the first frame update
    void Start()
    {
        //Load volume settings for audio files
        audioMixer.SetFloat("MusicVolume", Mathf.Log10(PlayerPrefs.GetFloat("MusicVolume", 1)) * 20);
        audioMixer.SetFloat("SFXVolume", Mathf.Log10(PlayerPrefs.GetFloat("SFXVolume", 1)) * 20);

        musicText.text = musicVolumeSlider.value.ToString();
        LoadMusicVolume();
        LoadSFXVolume();

    }

    public void AdjustMusicVolume(float volume)
    {
        musicVolumeSlider.value = volume;
        // Linear to decibels is 20·log10(volume), so 1 gives 0 dB and 0.5 gives about -6 dB.
        audioMixer.SetFloat("MusicVolume", Mathf.Log10(volume) * 20);
        
        musicText.text = musicVolumeSlider.value.ToString();
        // The label is the slider value times 50 with no decimals, e.g. 0.5 shows 25; it replaces
        // the raw text set just above.
        musicText.text = string.Format("{0:#}", musicVolumeSlider.value * 50);
        SaveMusicVolume(volume);
    }

    private void LoadMusicVolume()
    {
        audioMixer.GetFloat("MusicVolume", out float vol);
        // Inverse of the decibel conversion: -6 dB gives 10^(-0.3), about 0.5.
        musicVolumeSlider.value = Mathf.Pow(10, vol / 20);
        musicText.text = musicVolumeSlider.value.ToString();
        musicText.text = string.Format("{0:#}", musicVolumeSlider.value * 50);
    }

    public void SaveMusicVolume(float volume) //Save the current volume in PlayerPrefs
    {
        PlayerPrefs.SetFloat("MusicVolume", volume);
    }

    public void AdjustSFXVolume(float volume)
    {
        soundEffectsSlider.value = volume;
        audioMixer.SetFloat("SFXVolume", Mathf.Log10(volume) * 20);

        sfxText.text = soundEffectsSlider.value.ToString();
        sfxText.text = string.Format("{0:#}", soundEffectsSlider.value * 50);
        SaveSFXVolume(volume);
    }

    private void LoadSFXVolume()
    {
        audioMixer.GetFloat("SFXVolume", out float vol);
        soundEffectsSlider.value = Mathf.Pow(10, vol / 20);
        sfxText.text = soundEffectsSlider.value.ToString();
        sfxText.text = string.Format("{0:#}", soundEffectsSlider.value * 50);
    }

    public void SaveSFXVolume(float volume) //Save the current volume in PlayerPrefs
    {
        PlayerPrefs.SetFloat("SFXVolume", volume);
    }


}
