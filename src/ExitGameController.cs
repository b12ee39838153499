/*
 * Quits the application, or deletes the four stored sound preference keys and saves PlayerPrefs.
 */
using UnityEngine;

public class ExitGameController : MonoBehaviour
{
    public void ExitGame()
    {
        Application.Quit();
    }

    public void ClearSoundSettings()
    {
        PlayerPrefs.DeleteKey("MusicVolume");
        PlayerPrefs.DeleteKey("SFXVolume");
        PlayerPrefs.DeleteKey("MusicEnabled");
        PlayerPrefs.DeleteKey("SFXEnabled");

        PlayerPrefs.Save();
    }
}
