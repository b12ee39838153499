using System;

/// <summary>
/// A mini-game opened by WorkMiniGameController. Completed reports a score from 0 to 1;
/// FinishGame stops the game without a score.
/// </summary>
public interface IWorkMiniGame
{
    event Action<float> Completed;

    void StartGame();

    void FinishGame();
}
