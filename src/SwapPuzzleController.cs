/*
 * Runs a tile-swap puzzle in which shuffled tiles must be put back on their own spots. StartGame
 * snaps the tiles to their solved layout and shows the start button, StartPuzzle shuffles them
 * with animated random swaps, and the player then swaps pairs by clicking one tile and then
 * another. The currentPositions mapping and the canClick flag are shared by every step: each swap
 * updates the mapping once its tween finishes, and clicks are blocked while any tween runs.
 * Holding the hint button briefly moves every tile to its solved spot, and releasing it spends one
 * hint. When all tiles are in place, Complete raises Completed with a score from 0 to 1 based on
 * the move count.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SwapPuzzleController : MonoBehaviour, IWorkMiniGame
{
    [Header("UI")]
    [SerializeField] private SwapPuzzleBundle bundle;

    [Header("Задание")]
    [TextArea(2, 4)]
    [SerializeField, InspectorName("Описание игры")] private string description;

    [Header("Перемешивание")]
    [SerializeField, InspectorName("Количество перестановок")] private int shuffleSwaps;
    [SerializeField, InspectorName("Время одной перестановки")] private float shuffleDuration;

    [Header("Обмен плиток игроком")]
    [SerializeField, InspectorName("Время обмена")] private float swapDuration;

    [Header("Выделение выбранной плитки")]
    [SerializeField, InspectorName("Масштаб выбранной плитки")] private float selectedScale;
    [SerializeField, InspectorName("Время увеличения")] private float selectDuration;

    [Header("Подсказки")]
    [SerializeField, InspectorName("Количество подсказок")] private int maxHints;
    [SerializeField, InspectorName("Время сборки подсказки")] private float hintDuration;

    [Header("Расчёт результата")]
    [SerializeField, InspectorName("Ходов для результата 100%")] private int movesForFullResult;

    /// <summary>
    /// Raised once per round from Complete, carrying the score from CalculateResult, which is
    /// between 0 and 1.
    /// </summary>
    public event System.Action<float> Completed;

    // currentPositions[i] = в какой позиции сейчас стоит плитка i.
    // Если currentPositions[i] == i — плитка на своём месте.
    private int[] currentPositions;
    /// <summary>
    /// World positions saved when a hint starts, so HideHint can send each tile back to its
    /// shuffled spot.
    /// </summary>
    private Vector3[] hintReturnPositions;
    /// <summary>
    /// Anchored positions taken on the first StartGame. Shuffle swaps only exchange anchored
    /// positions between tiles, so these are the only record of each tile's home.
    /// </summary>
    private Vector2[] solvedPositions;

    private int movesCount;
    private int hintsLeft;
    /// <summary>
    /// Kept false while a shuffle, swap or hint tween runs, so a click cannot start a second
    /// animation over a running one.
    /// </summary>
    private bool canClick;
    private bool isStarted;
    private bool isFinished;
    private bool hintActive;

    /// <summary>
    /// -1 means no tile is selected.
    /// </summary>
    private int selectedIndex = -1;

    /// <summary>
    /// Resets a round: it puts the tiles back to the solved layout, re-binds the clicks, refills
    /// the hints and shows the start button. It can be called again after a finished or stopped
    /// round.
    /// </summary>
    public void StartGame()
    {
        if (bundle == null)
        {
            Debug.LogError("SWAP PUZZLE → Bundle не назначен");
            return;
        }

        RectTransform[] tiles = bundle.Tiles;

        if (tiles == null || tiles.Length == 0)
        {
            Debug.LogError("SWAP PUZZLE → плитки не назначены");
            return;
        }

        // The first start records where each tile stands on the solved board, so a later start puts
        // tiles left displaced by a stopped game or hint back there.
        bool firstStart = currentPositions == null;

        if (firstStart)
        {
            solvedPositions = new Vector2[tiles.Length];
        }

        // New arrays on every start reset the mapping to identity, which means every tile is on
        // its own spot.
        currentPositions = new int[tiles.Length];
        hintReturnPositions = new Vector3[tiles.Length];

        for (int i = 0; i < tiles.Length; i++)
        {
            currentPositions[i] = i;

            RectTransform tile = tiles[i];

            // A missing tile keeps its identity entry and gets no click handler.
            if (tile == null)
            {
                Debug.LogError($"SWAP PUZZLE → плитка {i} не назначена");
                continue;
            }

            // Stops any tween still running from the last round; otherwise it would go on moving
            // or scaling the tile after it is snapped into place.
            tile.DOKill(false);
            tile.localScale = Vector3.one;

            if (firstStart)
            {
                solvedPositions[i] = tile.anchoredPosition;
            }

            tile.anchoredPosition = solvedPositions[i];

            SetupTileClick(tile, i);
        }

        selectedIndex = -1;

        movesCount = 0;
        hintsLeft = maxHints;

        // Clicks stay disabled until the shuffle started by StartPuzzle has finished.
        canClick = false;
        isStarted = false;
        isFinished = false;
        hintActive = false;

        if (bundle.DescriptionText != null)
        {
            bundle.DescriptionText.text = description;
        }

        if (bundle.StartButton != null)
        {
            bundle.StartButton.DOKill(false);
            bundle.StartButton.localScale = Vector3.one;
            bundle.StartButton.gameObject.SetActive(true);
        }

        if (bundle.HintButton != null)
        {
            bundle.HintButton.DOKill(false);
            bundle.HintButton.localScale = Vector3.one;
            bundle.HintButton.gameObject.SetActive(false);
        }

        UpdateUI();
        UpdateHintUI();
    }

    /// <summary>
    /// Expects StartGame to have run first. It needs at least two tiles, because a swap takes two
    /// different tiles, and the flags stop it from being started twice.
    /// </summary>
    public void StartPuzzle()
    {
        if (isStarted || isFinished)
        {
            return;
        }

        if (bundle == null || bundle.Tiles == null || bundle.Tiles.Length < 2)
        {
            return;
        }

        isStarted = true;
        canClick = false;

        movesCount = 0;
        selectedIndex = -1;

        if (bundle.StartButton != null)
        {
            bundle.StartButton.DOKill(false);
            bundle.StartButton.gameObject.SetActive(false);
        }

        if (bundle.HintButton != null)
        {
            bundle.HintButton.DOKill(false);
            bundle.HintButton.localScale = Vector3.one;
            bundle.HintButton.gameObject.SetActive(true);
        }

        // Fire-and-forget. Shuffle enables clicks itself once its last swap has landed.
        Shuffle().Forget();
    }

    /// <summary>
    /// Clearing the existing entries means that a repeated StartGame replaces the handler instead
    /// of adding another one. The lambda captures this call's index, so each tile reports its own
    /// index.
    /// </summary>
    private void SetupTileClick(RectTransform tile, int index)
    {
        EventTrigger trigger = tile.GetComponent<EventTrigger>();

        if (trigger == null)
        {
            trigger = tile.gameObject.AddComponent<EventTrigger>();
        }

        if (trigger.triggers == null)
        {
            trigger.triggers = new System.Collections.Generic.List<EventTrigger.Entry>();
        }

        trigger.triggers.Clear();

        EventTrigger.Entry click = new EventTrigger.Entry
        {
            eventID = EventTriggerType.PointerClick
        };

        click.callback.AddListener(_ => OnTileClick(index));

        trigger.triggers.Add(click);
    }

    /// <summary>
    /// The first click selects a tile, clicking the same tile again deselects it, and clicking a
    /// different tile swaps the two.
    /// </summary>
    private void OnTileClick(int index)
    {
        if (!canClick || !isStarted || isFinished || hintActive)
        {
            return;
        }

        RectTransform[] tiles = bundle.Tiles;

        if (index < 0 || index >= tiles.Length)
        {
            return;
        }

        RectTransform clicked = tiles[index];

        if (clicked == null)
        {
            return;
        }

        if (selectedIndex < 0)
        {
            selectedIndex = index;
            SelectTile(clicked);
            return;
        }

        if (selectedIndex == index)
        {
            DeselectTile(clicked);
            selectedIndex = -1;
            return;
        }

        int firstIndex = selectedIndex;
        selectedIndex = -1;

        // The first tile is scaled back before the swap, because PlayerSwap kills this tween and
        // resets the scale to 1.
        DeselectTile(tiles[firstIndex]);

        PlayerSwap(firstIndex, index).Forget();
    }

    private void SelectTile(RectTransform tile)
    {
        if (tile == null)
        {
            return;
        }

        tile.DOKill(false);

        tile.DOScale(Vector3.one * selectedScale, selectDuration)
            .SetEase(Ease.OutBack);
    }

    private void DeselectTile(RectTransform tile)
    {
        if (tile == null)
        {
            return;
        }

        tile.DOKill(false);

        tile.DOScale(Vector3.one, selectDuration)
            .SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Each swap is awaited before the next one, so no two shuffle tweens overlap. The while loop
    /// that redraws the second index can only end because the check below guarantees at least two
    /// tiles.
    /// </summary>
    private async UniTaskVoid Shuffle()
    {
        RectTransform[] tiles = bundle.Tiles;

        if (tiles == null || tiles.Length < 2)
        {
            return;
        }

        for (int i = 0; i < shuffleSwaps; i++)
        {
            int first = Random.Range(0, tiles.Length);
            int second = Random.Range(0, tiles.Length);

            while (second == first)
            {
                second = Random.Range(0, tiles.Length);
            }

            await ShuffleSwap(first, second);
        }

        // На всякий случай:
        // если вдруг перемешивание получилось нулевым, делаем один обязательный обмен.
        if (GetCorrectCount() == tiles.Length)
        {
            // For example, with shuffleSwaps = 2, picking tiles 3 and 5 twice brings the board
            // back to solved, so tiles 0 and 1 are swapped here to make sure the puzzle is never
            // already solved.
            await ShuffleSwap(0, 1);
        }

        movesCount = 0;
        // Refreshes the counters so the correct-tile count shows the shuffled layout.
        UpdateUI();

        canClick = true;
    }

    /// <summary>
    /// Exchanges the anchored positions of two tiles. The mapping is swapped only after the tween
    /// completes, so a count taken mid-animation still shows the old layout. If either tile is
    /// missing, nothing moves and the mapping stays as it was.
    /// </summary>
    private async UniTask ShuffleSwap(int firstIndex, int secondIndex)
    {
        RectTransform[] tiles = bundle.Tiles;

        if (tiles == null)
        {
            return;
        }

        RectTransform first = tiles[firstIndex];
        RectTransform second = tiles[secondIndex];

        if (first == null || second == null)
        {
            return;
        }

        Vector2 firstPosition = first.anchoredPosition;
        Vector2 secondPosition = second.anchoredPosition;

        first.DOKill(false);
        second.DOKill(false);

        Sequence sequence = DOTween.Sequence();

        sequence.Join(
            first.DOAnchorPos(secondPosition, shuffleDuration)
                .SetEase(Ease.InOutQuad)
        );

        sequence.Join(
            second.DOAnchorPos(firstPosition, shuffleDuration)
                .SetEase(Ease.InOutQuad)
        );

        await sequence.AsyncWaitForCompletion();

        SwapCurrentPositions(firstIndex, secondIndex);
    }

    /// <summary>
    /// Animates a swap made by the player, using world positions, because the tiles are moved to
    /// MoveLayer while they fly. After the tween it updates the mapping and the move count, and it
    /// either completes the puzzle or enables clicks again.
    /// </summary>
    private async UniTaskVoid PlayerSwap(int firstIndex, int secondIndex)
    {
        canClick = false;

        RectTransform[] tiles = bundle.Tiles;

        RectTransform first = tiles[firstIndex];
        RectTransform second = tiles[secondIndex];

        if (first == null || second == null)
        {
            canClick = true;
            return;
        }

        if (bundle.MoveLayer == null)
        {
            Debug.LogError("SWAP PUZZLE → MoveLayer не назначен");
            canClick = true;
            return;
        }

        // The targets are read before reparenting. Since SetParent is called with
        // worldPositionStays set to true, these world positions stay valid under MoveLayer.
        Vector3 firstTargetPosition = second.position;
        Vector3 secondTargetPosition = first.position;

        Transform firstParent = first.parent;
        Transform secondParent = second.parent;

        // The original sibling indices are saved so that the draw order in each group is restored
        // after the flight.
        int firstSiblingIndex = first.GetSiblingIndex();
        int secondSiblingIndex = second.GetSiblingIndex();

        // Во время полёта плитки показываются поверх остальных.
        first.SetParent(bundle.MoveLayer, true);
        second.SetParent(bundle.MoveLayer, true);

        first.SetAsLastSibling();
        second.SetAsLastSibling();

        first.DOKill(false);
        second.DOKill(false);

        Sequence sequence = DOTween.Sequence();

        sequence.Join(
            first.DOMove(firstTargetPosition, swapDuration)
                .SetEase(Ease.InOutQuad)
        );

        sequence.Join(
            second.DOMove(secondTargetPosition, swapDuration)
                .SetEase(Ease.InOutQuad)
        );

        await sequence.AsyncWaitForCompletion();

        // Возвращаем плитки обратно в их оригинальные родительские группы.
        first.SetParent(firstParent, true);
        second.SetParent(secondParent, true);

        first.SetSiblingIndex(firstSiblingIndex);
        second.SetSiblingIndex(secondSiblingIndex);

        // The DOKill calls above may have stopped a deselect scale tween partway, so the scale is
        // forced back to 1 here.
        first.localScale = Vector3.one;
        second.localScale = Vector3.one;

        SwapCurrentPositions(firstIndex, secondIndex);

        // Only swaps made by the player count as moves. Shuffle swaps do not.
        movesCount++;
        UpdateUI();

        // On completion clicks stay disabled, so the solved board cannot be changed.
        if (GetCorrectCount() == tiles.Length)
        {
            Complete();
            return;
        }

        canClick = true;
    }

    // Кнопку подсказки лучше делать PointerDown / PointerUp,
    // а не обычным OnClick.
    public void HintPointerDown()
    {
        ShowHint();
    }

    /// <summary>
    /// Releasing the hint button ends the hint and spends one of the remaining hints.
    /// </summary>
    public void HintPointerUp()
    {
        HideHint();
    }

    /// <summary>
    /// Works only while the board is idle and at least one hint is left. The hint is spent on
    /// release in HideHint, not here.
    /// </summary>
    private void ShowHint()
    {
        if (!isStarted || isFinished || !canClick || hintActive || hintsLeft <= 0)
        {
            return;
        }

        RectTransform[] tiles = bundle.Tiles;

        if (tiles == null || currentPositions == null)
        {
            return;
        }

        // hintActive blocks tile clicks and stops a second press from starting another hint while
        // this one is shown.
        hintActive = true;
        canClick = false;

        // Если была выбрана плитка, возвращаем её обратно,
        // чтобы подсказка выглядела корректно.
        if (selectedIndex >= 0 &&
            selectedIndex < tiles.Length)
        {
            RectTransform selected = tiles[selectedIndex];

            if (selected != null)
            {
                selected.DOKill(false);
                selected.localScale = Vector3.one;
            }

            selectedIndex = -1;
        }

        for (int i = 0; i < tiles.Length; i++)
        {
            if (tiles[i] == null)
            {
                continue;
            }

            // World positions are saved because both the hint and its return move the tiles with
            // DOMove.
            hintReturnPositions[i] = tiles[i].position;
        }

        // Подсказка показывает финиш для ВСЕХ плиток одновременно.
        Vector3[] finalPositions = new Vector3[tiles.Length];

        // tiles[slot] stands at the solved spot of tile currentPositions[slot], so its world
        // position is that tile's target. For example, if tile 0 stands on tile 2's home
        // (currentPositions[0] = 2), then finalPositions[2] gets tile 0's current position.
        for (int slot = 0; slot < tiles.Length; slot++)
        {
            int tileIndex = currentPositions[slot];

            if (tileIndex < 0 || tileIndex >= finalPositions.Length || tiles[slot] == null)
            {
                continue;
            }

            finalPositions[tileIndex] = tiles[slot].position;
        }

        for (int i = 0; i < tiles.Length; i++)
        {
            RectTransform tile = tiles[i];

            if (tile == null)
            {
                continue;
            }

            tile.DOKill(false);

            // These tweens are not awaited. HideHint kills them when the button is released, even
            // if they have not finished.
            tile.DOMove(finalPositions[i], hintDuration)
                .SetEase(Ease.InOutQuad);
        }
    }

    /// <summary>
    /// The hint counts as spent as soon as the press ends, however short it was. Mathf.Max keeps
    /// the counter from going below 0.
    /// </summary>
    private void HideHint()
    {
        if (!hintActive)
        {
            return;
        }

        hintActive = false;

        RectTransform[] tiles = bundle.Tiles;

        if (tiles == null)
        {
            return;
        }

        hintsLeft = Mathf.Max(0, hintsLeft - 1);
        UpdateHintUI();

        Sequence sequence = DOTween.Sequence();

        for (int i = 0; i < tiles.Length; i++)
        {
            RectTransform tile = tiles[i];

            if (tile == null)
            {
                continue;
            }

            // Killing the hint tweens that are still running lets each return start from wherever
            // its tile has reached.
            tile.DOKill(false);

            sequence.Join(
                tile.DOMove(hintReturnPositions[i], hintDuration)
                    .SetEase(Ease.InOutQuad)
            );
        }

        // Clicks come back only after every return tween has finished. The isFinished check keeps
        // the board locked if FinishGame ran while the tiles were returning.
        sequence.OnComplete(() =>
        {
            if (!isFinished)
            {
                canClick = true;
            }
        });
    }

    /// <summary>
    /// When tiles a and b exchange spots, their position entries are swapped. For example, with
    /// [0,1,2], swapping tiles 0 and 2 gives [2,1,0], so only tile 1 is still correct.
    /// </summary>
    private void SwapCurrentPositions(int firstIndex, int secondIndex)
    {
        if (currentPositions == null)
        {
            return;
        }

        int temp = currentPositions[firstIndex];
        currentPositions[firstIndex] = currentPositions[secondIndex];
        currentPositions[secondIndex] = temp;
    }

    /// <summary>
    /// Counts the tiles whose position entry equals their own index. The puzzle is solved when this
    /// count equals the number of tiles.
    /// </summary>
    private int GetCorrectCount()
    {
        if (currentPositions == null)
        {
            return 0;
        }

        int result = 0;

        for (int i = 0; i < currentPositions.Length; i++)
        {
            if (currentPositions[i] == i)
            {
                result++;
            }
        }

        return result;
    }

    private void UpdateUI()
    {
        if (bundle.MovesText != null)
        {
            bundle.MovesText.text = movesCount.ToString();
        }

        if (bundle.CorrectText != null)
        {
            bundle.CorrectText.text = GetCorrectCount().ToString();
        }
    }

    private void UpdateHintUI()
    {
        if (bundle.HintText == null)
        {
            return;
        }

        bundle.HintText.text = $"Подсказка\n{hintsLeft}/{maxHints}";
    }

    /// <summary>
    /// The isFinished guard makes sure Completed is raised at most once per round.
    /// </summary>
    private void Complete()
    {
        if (isFinished)
        {
            return;
        }

        isFinished = true;
        canClick = false;

        float result = CalculateResult();

        Debug.Log(
            $"SWAP PUZZLE → COMPLETE | " +
            $"Ходов: {movesCount} | " +
            $"Результат: {result * 100f:0}%"
        );

        Completed?.Invoke(result);
    }

    /// <summary>
    /// Any number of moves up to movesForFullResult scores 1. Above that the score falls in inverse
    /// proportion: with movesForFullResult = 10 and 16 moves, the result is 10 / 16 = 0.625.
    /// </summary>
    private float CalculateResult()
    {
        // Переподстраховка на случай ручной настройки.
        if (movesForFullResult <= 0)
        {
            return 1f;
        }

        if (movesCount <= movesForFullResult)
        {
            return 1f;
        }

        return Mathf.Clamp01(
            (float)movesForFullResult / movesCount
        );
    }

    /// <summary>
    /// Stops the tweens, locks input and marks the round as finished. The tiles are left where they
    /// are, and the next StartGame puts them back on their solved spots.
    /// </summary>
    public void FinishGame()
    {
        canClick = false;
        hintActive = false;

        RectTransform[] tiles = bundle != null
            ? bundle.Tiles
            : null;

        if (tiles != null)
        {
            for (int i = 0; i < tiles.Length; i++)
            {
                if (tiles[i] == null)
                {
                    continue;
                }

                tiles[i].DOKill(false);
                tiles[i].localScale = Vector3.one;
            }
        }

        selectedIndex = -1;
        isFinished = true;
    }
}
