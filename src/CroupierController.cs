/*
 * Runs one game turn as a chain of phases: white participants, then colored, then red, with a
 * monster-spawn check before the first phase. StartTurn raises the turn number and announces it.
 * Each phase then announces its participants one at a time through events, and the next
 * participant starts only when a listener calls CompleteCurrentParticipant. An empty phase falls
 * straight through to the next, so with all counts at zero the whole turn starts and finishes
 * inside StartTurn.
 */
using System;
using UnityEngine;

public class CroupierController : MonoBehaviour
{
    [Header("Ход")]
    [SerializeField] private int currentTurn;

    [Header("Кубик")]
    [SerializeField] private int diceMin;
    [SerializeField] private int diceMax;

    [Header("Генерация мобов")]
    [SerializeField] private int minMonsterSpawnTurns;
    [SerializeField] private int maxMonsterSpawnTurns;

    private int whiteCount;
    private int coloredCount;
    private int redCount;

    private int currentParticipantIndex;
    private int monsterSpawnCounter;

    private TurnPhase currentPhase;

    private bool turnInProgress;
    private bool firstMonsterGenerated;

    public int CurrentTurn => currentTurn;
    public bool TurnInProgress => turnInProgress;

    public event Action<int> GlobalTurnStarted;
    public event Action<int> WhiteTurnStarted;
    public event Action<int, int> ColoredTurnStarted;
    public event Action<int> RedTurnStarted;
    public event Action<int> DiceRolled;
    public event Action<int> GlobalTurnFinished;
    public event Action<MonsterData> MonsterGenerated;

    public void StartTurn(int whites, int colored, int reds)
    {
        // A second StartTurn is refused until FinishTurn clears this flag, so the running turn's
        // number and counts are not overwritten.
        if (turnInProgress)
        {
            Debug.LogWarning("CROUPIER → предыдущий ход ещё не закончен!");
            return;
        }

        // Negative counts become zero, which leaves that phase empty.
        whiteCount = Mathf.Max(0, whites);
        coloredCount = Mathf.Max(0, colored);
        redCount = Mathf.Max(0, reds);

        currentTurn++;
        turnInProgress = true;

        Debug.Log($"CROUPIER → ХОД {currentTurn}");
        GameNarrator.Croupier($"ХОД: {currentTurn}");

        GlobalTurnStarted?.Invoke(currentTurn);

        // MonsterGenerated fires after GlobalTurnStarted and before the first WhiteTurnStarted.
        HandleMonsterGeneration();
        StartWhitePhase();
    }

    /// <summary>
    /// The first call always generates; after that the counter counts turns down and generation
    /// happens at zero. Example: reset to 3 on turn 1, turns 2 and 3 bring it to 2 and 1, and turn
    /// 4 reaches 0 and generates. The flag and counter are set even when GenerateMonster gets no
    /// data, so a failed attempt still uses up its slot.
    /// </summary>
    private void HandleMonsterGeneration()
    {
        if (!firstMonsterGenerated)
        {
            GenerateMonster();
            firstMonsterGenerated = true;
            ResetMonsterSpawnCounter();
            return;
        }

        monsterSpawnCounter--;

        if (monsterSpawnCounter > 0)
            return;

        GenerateMonster();
        ResetMonsterSpawnCounter();
    }

    private void GenerateMonster()
    {
        MonsterData monster = MonsterDatabaseService.GenerateUnique();

        if (monster == null)
        {
            Debug.LogError("CROUPIER → MonsterData не создан!");
            return;
        }

        GameNarrator.ICQ("Найден новый контакт: " + monster.Name);

        Debug.Log("CROUPIER → в волшебном мире родился: " + monster.Name);

        MonsterGenerated?.Invoke(monster);
    }

    private void ResetMonsterSpawnCounter()
    {
        // Swapped inspector values are put in order first, and max + 1 is needed because int
        // Random.Range excludes its upper bound. With 2 and 4 the counter is 2, 3 or 4; with both
        // at 0 the next decrement gives -1, so a monster spawns every turn.
        int min = Mathf.Min(minMonsterSpawnTurns, maxMonsterSpawnTurns);
        int max = Mathf.Max(minMonsterSpawnTurns, maxMonsterSpawnTurns);

        monsterSpawnCounter = UnityEngine.Random.Range(min, max + 1);
    }

    private void StartWhitePhase()
    {
        currentPhase = TurnPhase.White;
        currentParticipantIndex = 0;
        StartNextWhite();
    }

    private void StartNextWhite()
    {
        // The index counts finished participants of this phase; reaching the count hands over to
        // the next phase in the same call stack.
        if (currentParticipantIndex >= whiteCount)
        {
            StartColoredPhase();
            return;
        }

        WhiteTurnStarted?.Invoke(currentParticipantIndex);
    }

    private void StartColoredPhase()
    {
        currentPhase = TurnPhase.Colored;
        currentParticipantIndex = 0;
        StartNextColored();
    }

    private void StartNextColored()
    {
        if (currentParticipantIndex >= coloredCount)
        {
            StartRedPhase();
            return;
        }

        // The roll comes before ColoredTurnStarted, so DiceRolled listeners get the value first.
        int diceResult = RollDice();

        Debug.Log(
            "CROUPIER → цветной " +
            $"{currentParticipantIndex + 1}/" +
            $"{coloredCount}: " +
            $"выпало {diceResult}"
        );

        ColoredTurnStarted?.Invoke(currentParticipantIndex, diceResult);
    }

    private void StartRedPhase()
    {
        currentPhase = TurnPhase.Red;
        currentParticipantIndex = 0;
        StartNextRed();
    }

    private void StartNextRed()
    {
        if (currentParticipantIndex >= redCount)
        {
            FinishTurn();
            return;
        }

        RedTurnStarted?.Invoke(currentParticipantIndex);
    }

    /// <summary>
    /// Ignored between turns. Called while the phase is None, for example from a GlobalTurnStarted
    /// or MonsterGenerated handler, it only bumps the index, which StartWhitePhase then resets to
    /// 0.
    /// </summary>
    public void CompleteCurrentParticipant()
    {
        if (!turnInProgress)
            return;

        currentParticipantIndex++;

        switch (currentPhase)
        {
            case TurnPhase.White:
                StartNextWhite();
                return;

            case TurnPhase.Colored:
                StartNextColored();
                return;

            case TurnPhase.Red:
                StartNextRed();
                return;

            default:
                return;
        }
    }

    /// <summary>
    /// Rolls regardless of turn state or phase, and also raises DiceRolled.
    /// </summary>
    public int RequestDiceRoll(string monsterName)
    {
        int diceResult = RollDice();

        Debug.Log(
            "CROUPIER → проверка: " +
            $"{monsterName}, выпало {diceResult}"
        );

        return diceResult;
    }

    private int RollDice()
    {
        // Both bounds are inclusive: with 1 and 6, Range(1, 7) gives 1 to 6.
        int diceResult = UnityEngine.Random.Range(diceMin, diceMax + 1);

        DiceRolled?.Invoke(diceResult);

        return diceResult;
    }

    private void FinishTurn()
    {
        // The flag is cleared before GlobalTurnFinished fires, so a handler may start the next
        // turn from inside it.
        currentPhase = TurnPhase.None;
        turnInProgress = false;

        Debug.Log($"CROUPIER → КОНЕЦ ХОДА {currentTurn}");
        GameNarrator.Croupier($"КОНЕЦ ХОДА: {currentTurn}");

        GlobalTurnFinished?.Invoke(currentTurn);
    }

    private enum TurnPhase
    {
        None = 0,
        White = 1,
        Colored = 2,
        Red = 3
    }
}
