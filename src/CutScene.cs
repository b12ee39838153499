/*
 * Forwards cut-scene events to the sound controller; End also stops effects and deactivates the
 * cut-scene object.
 */
using UnityEngine;

public class CutScene : MonoBehaviour
{
    [SerializeField] private GameObject cutScene;
    [SerializeField] private SoundController soundController;

    public void End()
    {
        soundController.StopSFX();
        cutScene.SetActive(false);
    }

    public void Play(int index)
    {
        soundController.PlayCutsceneSFX(index);
    }

    public void PlayMusic()
    {
        soundController.PlayGameMusic();
    }
}
