using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static in-memory event log shared by all speakers; entries live until Clear is called and are
/// not persisted here.
/// </summary>
public static class GameNarrator
{
    private static readonly List<GameNarratorMessage> fullLog = new List<GameNarratorMessage>();

    /// <summary>
    /// Событие обновления журнала.
    /// Подписчик получает только новую запись.
    /// </summary>
    public static event Action<GameNarratorMessage> MessageAdded;

    /// <summary>
    /// Read-only view of the live list, so callers see later additions but cannot add or remove
    /// entries themselves.
    /// </summary>
    public static IReadOnlyList<GameNarratorMessage> FullLog => fullLog;

    /// <summary>
    /// Обычное системное сообщение.
    /// Например: новый день, открыт склад, монстр попал на стол.
    /// </summary>
    public static void System(string message)
    {
        Send(GameNarratorAuthor.System, message);
    }
    /// <summary>
    /// The three-part overloads join their arguments with single spaces; null parts become empty
    /// strings, so two nulls still leave stray spaces.
    /// </summary>
    public static void System(string first, string second, string third)
    {
        Send(GameNarratorAuthor.System, Combine(first, second, third));
    }

    /// <summary>
    /// Сообщение от курьера / арбитра.
    /// Например: транспорт принял партию, результат доставки, рекомендации.
    /// </summary>
    public static void Arb(string message)
    {
        Send(GameNarratorAuthor.Arbiter, message);
    }
    public static void Arb(string first, string second, string third)
    {
        Send(GameNarratorAuthor.Arbiter, Combine(first, second, third));
    }

    /// <summary>
    /// Сообщение от крупье.
    /// Например: досье сгенерировано, исследование запущено, спрос изменился.
    /// </summary>
    public static void Croupier(string message)
    {
        Send(GameNarratorAuthor.Croupier, message);
    }
    public static void Croupier(string first, string second, string third)
    {
        Send(GameNarratorAuthor.Croupier, Combine(first, second, third));
    }

    /// <summary>
    /// Сообщение о событии внутри ICQ.
    /// Например: ребёнок ответил, сработал будильник, алгоритм подобрал монстра.
    /// </summary>
    public static void ICQ(string message)
    {
        Send(GameNarratorAuthor.ICQ, message);
    }
    public static void ICQ(string first, string second, string third)
    {
        Send(GameNarratorAuthor.ICQ, Combine(first, second, third));
    }

    /// <summary>
    /// Сообщение из биржи труда.
    /// Например: психологическая оценка, собеседование, назначение на роль.
    /// </summary>
    public static void Job(string message)
    {
        Send(GameNarratorAuthor.JobExchange, message);
    }
    public static void Job(string first, string second, string third)
    {
        Send(GameNarratorAuthor.JobExchange, Combine(first, second, third));
    }

    /// <summary>
    /// Сообщение от суперкомпьютера склада.
    /// Например: партия формируется, спрос покрыт, напоминание об острой потребности.
    /// </summary>
    public static void Warehouse(string message)
    {
        Send(GameNarratorAuthor.Warehouse, message);
    }
    public static void Warehouse(string first, string second, string third)
    {
        Send(GameNarratorAuthor.Warehouse, Combine(first, second, third));
    }

    /// <summary>
    /// Сообщение красного игрока в настольной игре.
    /// </summary>
    public static void Red(string message)
    {
        Send(GameNarratorAuthor.RedPlayer, message);
    }
    public static void Red(string first, string second, string third)
    {
        Send(GameNarratorAuthor.RedPlayer, Combine(first, second, third));
    }

    /// <summary>
    /// Null, empty or whitespace-only text is dropped silently: nothing is logged and MessageAdded
    /// is not raised.
    /// </summary>
    private static void Send(GameNarratorAuthor author, string text)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return;
        }

        var message = new GameNarratorMessage(author, text);

        // The entry is appended before the event fires, so a subscriber reading FullLog already
        // finds the new message at the end.
        fullLog.Add(message);

        MessageAdded?.Invoke(message);
    }
    /// <summary>
    /// Combine never returns blank text, because the two spaces are not whitespace-only when joined
    /// with words; for example "a", "", "b" gives "a  b".
    /// </summary>
    private static string Combine(string first, string second, string third)
    {
        return first + " " + second + " " + third;
    }

    /// <summary>
    /// Clear does not raise MessageAdded, so subscribers that mirror the log must be reset
    /// separately.
    /// </summary>
    public static void Clear()
    {
        fullLog.Clear();
    }
}
[Serializable]
public class GameNarratorMessage
{
    public GameNarratorAuthor Author;
    public string Text;

    public GameNarratorMessage(GameNarratorAuthor author, string text)
    {
        Author = author;
        Text = text;
    }
}
