/*
 * Moves a stack of home levels by tweening its container's local Y. MoveUp lowers the level index
 * and MoveDown raises it, clamped to 0 through Levels.Length - 1.
 */
using DG.Tweening;
using UnityEngine;

public class HomeController : MonoBehaviour
{
    [SerializeField] private HomeBundle homeBundle;

    [Header("Настройки")]
    [SerializeField] private float levelHeight = 250f;
    [SerializeField] private float moveDuration = 0.4f;

    private int currentLevelIndex;

    public int CurrentLevelIndex => currentLevelIndex;

    public void MoveUp()
    {
        if (currentLevelIndex <= 0)
            return;

        currentLevelIndex--;
        MoveToCurrentLevel();
    }

    public void MoveDown()
    {
        if (currentLevelIndex >= homeBundle.Levels.Length - 1)
            return;

        currentLevelIndex++;
        MoveToCurrentLevel();
    }

    private void MoveToCurrentLevel()
    {
        // With levelHeight 250, index 2 moves the container to local Y 500.
        float targetY = currentLevelIndex * levelHeight;

        homeBundle.LevelMove
            .DOLocalMoveY(targetY, moveDuration)
            .SetEase(Ease.InOutQuad);
    }
}
