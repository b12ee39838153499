/*
 * Turns GameNarrator messages into a chat history panel and a scrolling one-line ticker, switched
 * between by ClickChat. Each message is appended to the history, and messages from authors other
 * than Croupier, System and RedPlayer also join a ticker list. Croupier messages starting with the
 * turn prefixes mark turn boundaries: a turn start clears the ticker and flushes buffered
 * messages, and a turn end is deferred until the next start. Two text objects take turns crossing
 * the viewport, one starting when the other leaves enough gap, and the cycle wraps through the
 * ticker list until it is stopped.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TopChatController : MonoBehaviour
{
    [Header("Бегущая строка")]
    [SerializeField] GameObject tickerPanel;
    [SerializeField] RectTransform tickerViewport;
    [SerializeField] TMP_Text tickerTextA;
    [SerializeField] TMP_Text tickerTextB;
    [SerializeField] float tickerSpeed;
    [SerializeField] float tickerGap;

    [Header("Развёрнутый чат")]
    [SerializeField] GameObject historyPanel;
    [SerializeField] TMP_Text historyText;
    [SerializeField] ScrollRect historyScrollRect;

    [Header("Цвета авторов")]
    [SerializeField] Color systemColor;
    [SerializeField] Color arbiterColor;
    [SerializeField] Color croupierColor;
    [SerializeField] Color icqColor;
    [SerializeField] Color jobExchangeColor;
    [SerializeField] Color redPlayerColor;
    [SerializeField] Color warehouseColor;
    [SerializeField] Color messageColor;

    /// <summary>
    /// Every message ever shown, in order, used to rebuild the whole history text.
    /// </summary>
    readonly List<GameNarratorMessage> historyMessages = new();
    /// <summary>
    /// Only the current turn's ticker-eligible messages; emptied at each turn start.
    /// </summary>
    readonly List<GameNarratorMessage> tickerMessages  = new();
    /// <summary>
    /// Messages that arrived before the first turn start, replayed once that start appears.
    /// </summary>
    readonly List<GameNarratorMessage> pendingTurnMessages = new();
    /// <summary>
    /// The latest turn-end message, held back until the next turn start; a second end before that
    /// start replaces it.
    /// </summary>
    GameNarratorMessage pendingTurnEnd;
    /// <summary>
    /// Position in tickerMessages of the most recently started text; it wraps to 0 past the end.
    /// </summary>
    int tickerIndex;

    bool isExpanded;
    bool hasStartedTurn;
    
    Tween tickerTweenA;
    Tween tickerTweenB;
    /// <summary>
    /// True while the matching text's tween is running; these gate the follower text and the
    /// restart.
    /// </summary>
    bool  textAActive;
    bool  textBActive;

    void OnEnable()
    {
        GameNarrator.MessageAdded += OnMessageAdded;
    }

    void OnDisable()
    {
        GameNarrator.MessageAdded -= OnMessageAdded;
        // Kills the tweens so they do not keep running or restart the ticker while the object is
        // disabled.
        StopTicker();
    }

    void Start()
    {
        ParkTickerTexts();
        ShowTicker();
    }

    void OnMessageAdded(GameNarratorMessage message)
    {
        if (message == null)
            return;

        // Turn markers are checked before the buffering rule, so they are never buffered
        // themselves.
        if (IsTurnStartMessage(message))
        {
            BeginDisplayedTurn(message);
            return;
        }

        if (IsTurnEndMessage(message))
        {
            HandleParticipantsFinished(message);
            return;
        }

        // hasStartedTurn is never set back to false, so buffering applies only before the first
        // turn start.
        if (!hasStartedTurn)
        {
            pendingTurnMessages.Add(message);
            return;
        }

        AddDisplayedMessage(message);
    }

    void BeginDisplayedTurn(GameNarratorMessage turnMessage)
    {
        // Отложенное сообщение о конце прошлого хода
        // добавляем перед стартом нового хода.
        if (pendingTurnEnd != null)
        {
            AddHistoryMessage(pendingTurnEnd);
            pendingTurnEnd = null;
        }

        // Clearing before the new turn's messages means the ticker only ever cycles messages from
        // the current turn.
        ClearTicker();

        AddHistoryMessage(turnMessage);
        hasStartedTurn = true;

        // Buffered messages go in after the turn message, in arrival order.
        for (int i = 0; i < pendingTurnMessages.Count; i++)
            AddDisplayedMessage(pendingTurnMessages[i]);

        pendingTurnMessages.Clear();
    }
    
    /// <summary>
    /// The croupier notice appears immediately, while the real end message waits in pendingTurnEnd
    /// for BeginDisplayedTurn.
    /// </summary>
    void HandleParticipantsFinished(GameNarratorMessage realEndMessage)
    {
        GameNarratorMessage croupierFinishedMessage =
            new GameNarratorMessage(
                GameNarratorAuthor.Croupier,
                "Все участники походили.");

        AddHistoryMessage(croupierFinishedMessage);

        pendingTurnEnd = realEndMessage;
    }

    void AddDisplayedMessage(GameNarratorMessage message)
    {
        AddHistoryMessage(message);

        if (!CanShowInTicker(message.Author))
            return;

        AddTickerMessage(message);
    }
    void AddHistoryMessage(GameNarratorMessage message)
    {
        if (message == null)
            return;

        historyMessages.Add(message);
        RebuildHistory();
    }

    /// <summary>
    /// The message is always kept in the list even when it cannot start now, so the cycling index
    /// reaches it later or a collapse replays it.
    /// </summary>
    void AddTickerMessage(GameNarratorMessage message)
    {
        if (message == null)
            return;

        tickerMessages.Add(message);

        // Завхоз врывается немедленно.
        if (message.Author == GameNarratorAuthor.Warehouse)
        {
            // A warehouse message while expanded stays queued, since Collapse restarts the ticker
            // from the first message.
            if (isExpanded)
                return;

            // Stops both texts and jumps the index to this newest message, so it starts on text A
            // at once.
            StopTicker();
            tickerIndex = tickerMessages.Count - 1;
            StartTickerText(tickerTextA, true);
            return;
        }

        // Обычное сообщение не прерывает уже идущую полосу.
        if (isExpanded || textAActive || textBActive)
            return;

        tickerIndex = tickerMessages.Count - 1;
        StartTickerText(tickerTextA, true);
    }
    bool IsTurnStartMessage(GameNarratorMessage message)
    {
        if (message.Author != GameNarratorAuthor.Croupier)
            return false;

        if (string.IsNullOrWhiteSpace(message.Text))
            return false;

        return message.Text.StartsWith("ХОД:");
    }

    bool IsTurnEndMessage(GameNarratorMessage message)
    {
        if (message.Author != GameNarratorAuthor.Croupier)
            return false;

        if (string.IsNullOrWhiteSpace(message.Text))
            return false;

        return message.Text.StartsWith("КОНЕЦ ХОДА:");
    }
    
    /// <summary>
    /// Croupier, System and RedPlayer messages appear only in the history.
    /// </summary>
    bool CanShowInTicker(GameNarratorAuthor author)
    {
        return author switch
        {
            GameNarratorAuthor.Croupier => false,
            GameNarratorAuthor.System => false,
            GameNarratorAuthor.RedPlayer => false,
            _ => true
        };
    }
    
    #region BUTTONS

    public void ClickChat()
    {
        if (isExpanded)
        {
            Collapse();
            return;
        }

        Expand();
    }
    #endregion

    void Expand()
    {
        isExpanded = true;

        StopTicker();

        tickerPanel.SetActive(false);
        historyPanel.SetActive(true);

        ScrollHistoryToBottom().Forget();
    }

    void Collapse()
    {
        isExpanded = false;

        historyPanel.SetActive(false);
        tickerPanel.SetActive(true);

        ParkTickerTexts();

        if (tickerMessages.Count == 0)
            return;

        tickerIndex = 0;
        StartTickerText(tickerTextA, true);
    }

    void ShowTicker()
    {
        isExpanded = false;

        historyPanel.SetActive(false);
        tickerPanel.SetActive(true);

        ParkTickerTexts();

        if (tickerMessages.Count == 0)
            return;

        tickerIndex = 0;
        StartTickerText(tickerTextA, true);
    }
    /// <summary>
    /// Sets the text, sizes it to its width, then slides it at constant speed from the viewport's
    /// width to minus its own width. ForceMeshUpdate makes preferredWidth reflect the new text, and
    /// ForceUpdateCanvases refreshes the viewport rect before it is read. Example: viewport 800 and
    /// text 400 give a 1200 distance; at speed 200 that takes 6 seconds. Speed is floored at 1 to
    /// avoid dividing by zero or a negative.
    /// </summary>
    void StartTickerText(TMP_Text text, bool isTextA)
    {
        if (isExpanded || tickerMessages.Count == 0)
            return;

        if (tickerIndex >= tickerMessages.Count)
            tickerIndex = 0;

        GameNarratorMessage message = tickerMessages[tickerIndex];

        text.text = FormatMessage(message);
        text.ForceMeshUpdate(false, false);

        float textWidth = text.preferredWidth;

        RectTransform rect = text.rectTransform;
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textWidth);

        Canvas.ForceUpdateCanvases();

        float startX = tickerViewport.rect.width;
        float endX   = -textWidth;

        rect.anchoredPosition = new Vector2(startX, rect.anchoredPosition.y);

        float duration = (startX - endX) / Mathf.Max(tickerSpeed, 1f);

        if (isTextA)
        {
            textAActive = true;

            tickerTweenA = rect
                .DOAnchorPosX(endX, duration)
                .SetEase(Ease.Linear)
                .OnUpdate(() => TryStartSecondText(rect, textWidth, true))
                .OnComplete(() =>
                {
                    textAActive = false;
                    tickerTweenA = null;

                    tickerTextA.text = string.Empty;
                    // The text that finishes last restarts the cycle, since TryRestartTicker needs
                    // both texts idle.
                    TryRestartTicker();
                });

            return;
        }

        textBActive = true;

        tickerTweenB = rect
            .DOAnchorPosX(endX, duration)
            .SetEase(Ease.Linear)
            .OnUpdate(() => TryStartSecondText(rect, textWidth, false))
            .OnComplete(() =>
            {
                textBActive = false;
                tickerTweenB = null;

                tickerTextB.text = string.Empty;
                TryRestartTicker();
            });
    }

    /// <summary>
    /// Starts the other text once this one's right edge has left at least tickerGap of free space.
    /// Example: viewport 800, text at x 300 with width 400 has its edge at 700, leaving 100; with a
    /// gap of 150 it waits. Only one follower runs at a time, because an active other text returns
    /// early.
    /// </summary>
    void TryStartSecondText(
        RectTransform currentRect,
        float currentTextWidth,
        bool currentIsA)
    {
        if (isExpanded || tickerMessages.Count == 0)
            return;

        if (currentIsA && textBActive)
            return;

        if (!currentIsA && textAActive)
            return;

        float endX =
            currentRect.anchoredPosition.x +
            currentTextWidth;

        if (tickerViewport.rect.width - endX < tickerGap)
            return;

        tickerIndex++;

        if (tickerIndex >= tickerMessages.Count)
            tickerIndex = 0;

        StartTickerText(
            currentIsA ? tickerTextB : tickerTextA,
            !currentIsA);
    }

    /// <summary>
    /// Advances to the next message on text A only when both texts are idle, so the cycle resumes
    /// after the last one has left.
    /// </summary>
    void TryRestartTicker()
    {
        if (isExpanded || tickerMessages.Count == 0)
            return;

        if (textAActive || textBActive)
            return;

        tickerIndex++;

        if (tickerIndex >= tickerMessages.Count)
            tickerIndex = 0;

        StartTickerText(tickerTextA, true);
    }

    /// <summary>
    /// DOTween's Kill without completion skips OnComplete, so killed tweens do not call
    /// TryRestartTicker.
    /// </summary>
    void StopTicker()
    {
        tickerTweenA?.Kill();
        tickerTweenB?.Kill();

        tickerTweenA = null;
        tickerTweenB = null;

        textAActive = false;
        textBActive = false;

        ParkTickerTexts();
    }

    /// <summary>
    /// Returns both texts to the right edge with empty text, ready to scroll in; the null checks
    /// allow it to run with references unassigned.
    /// </summary>
    void ParkTickerTexts()
    {
        if (tickerViewport == null)
            return;

        float rightX = tickerViewport.rect.width;

        if (tickerTextA != null)
        {
            RectTransform rect = tickerTextA.rectTransform;
            rect.anchoredPosition = new Vector2(rightX, rect.anchoredPosition.y);
            tickerTextA.text = string.Empty;
        }

        if (tickerTextB != null)
        {
            RectTransform rect = tickerTextB.rectTransform;
            rect.anchoredPosition = new Vector2(rightX, rect.anchoredPosition.y);
            tickerTextB.text = string.Empty;
        }
    }

    void ClearTicker()
    {
        StopTicker();
        tickerMessages.Clear();
        tickerIndex = 0;
    }

    /// <summary>
    /// The full text is rebuilt on every addition, joining messages with newlines, so the cost
    /// grows with history length.
    /// </summary>
    void RebuildHistory()
    {
        historyText.text = string.Empty;

        for (int i = 0; i < historyMessages.Count; i++)
        {
            if (i > 0)
                historyText.text += "\n";

            historyText.text += FormatMessage(historyMessages[i]);
        }

        if (isExpanded)
            ScrollHistoryToBottom().Forget();
    }

    /// <summary>
    /// Produces TextMeshPro rich text: the author label in the author's color, then an arrow and
    /// the text in messageColor. ToHtmlStringRGB drops alpha, so color transparency is not carried
    /// over.
    /// </summary>
    string FormatMessage(GameNarratorMessage message)
    {
        string authorColorHex =
            ColorUtility.ToHtmlStringRGB(GetAuthorColor(message.Author));

        string messageColorHex =
            ColorUtility.ToHtmlStringRGB(messageColor);

        string authorName = GetAuthorName(message.Author);

        return
            $"<color=#{authorColorHex}>{authorName}</color>" +
            $"<color=#{messageColorHex}> → {message.Text}</color>";
    }

    string GetAuthorName(GameNarratorAuthor author)
    {
        return author switch
        {
            GameNarratorAuthor.System      => "СИСТЕМА",
            GameNarratorAuthor.Arbiter     => "АРБИТР",
            GameNarratorAuthor.Croupier    => "КРУПЬЕ",
            GameNarratorAuthor.ICQ         => "АСЬКА",
            GameNarratorAuthor.JobExchange => "БИРЖА ТРУДА",
            GameNarratorAuthor.RedPlayer   => "КРАСНЫЙ",
            GameNarratorAuthor.Warehouse   => "ЗАВХОЗ",
            _                              => "СИСТЕМА"
        };
    }

    /// <summary>
    /// Authors without a case use messageColor, while GetAuthorName gives them the system label.
    /// </summary>
    Color GetAuthorColor(GameNarratorAuthor author)
    {
        return author switch
        {
            GameNarratorAuthor.System      => systemColor,
            GameNarratorAuthor.Arbiter     => arbiterColor,
            GameNarratorAuthor.Croupier    => croupierColor,
            GameNarratorAuthor.ICQ         => icqColor,
            GameNarratorAuthor.JobExchange => jobExchangeColor,
            GameNarratorAuthor.RedPlayer   => redPlayerColor,
            GameNarratorAuthor.Warehouse   => warehouseColor,
            _                              => messageColor
        };
    }

    async UniTaskVoid ScrollHistoryToBottom()
    {
        // Waits one frame so the changed text and a newly activated panel are laid out before
        // scrolling; a vertical normalized position of 0 is the bottom.
        await UniTask.Yield();

        Canvas.ForceUpdateCanvases();
        historyScrollRect.verticalNormalizedPosition = 0f;
    }
}
