using UnityEngine;

/// <summary>
/// Plays the game music and the cutscene effects on two sources, with the volume and on/off
/// settings kept in PlayerPrefs under the keys ExitGameController.ClearSoundSettings deletes.
/// </summary>
public class SoundController : MonoBehaviour
{
    [Header("Источники")]
    [SerializeField] private AudioSource musicSource;
    [SerializeField] private AudioSource sfxSource;

    [Header("Клипы")]
    [SerializeField] private AudioClip gameMusic;
    [SerializeField] private AudioClip[] cutsceneSFX;

    public void StopSFX()
    {
        sfxSource.Stop();
    }

    /// <summary>
    /// An index outside the clip list plays nothing.
    /// </summary>
    public void PlayCutsceneSFX(int index)
    {
        if (cutsceneSFX == null || index < 0 || index >= cutsceneSFX.Length)
            return;

        sfxSource.Stop();
        sfxSource.clip = cutsceneSFX[index];
        sfxSource.volume = PlayerPrefs.GetFloat("SFXVolume", 1f);

        if (PlayerPrefs.GetInt("SFXEnabled", 1) == 1)
            sfxSource.Play();
    }

    public void PlayGameMusic()
    {
        musicSource.clip = gameMusic;
        musicSource.loop = true;
        musicSource.volume = PlayerPrefs.GetFloat("MusicVolume", 1f);

        if (PlayerPrefs.GetInt("MusicEnabled", 1) == 1)
            musicSource.Play();
    }
}
