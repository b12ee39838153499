/*
 * Holds five personality skills, each an integer starting at 5, paired with display-name and
 * description constants for UI text. Code outside the class can only read the values. The
 * serialized backing fields let Unity save them and show them in the Inspector.
 */
using System;
using UnityEngine;

[Serializable]
public sealed class SoftSkills
{
    public const string CharismaDisplayName = "Харизма";
    /// <summary>
    /// The field: target applies these attributes to the property's backing field, because Unity
    /// serializes fields rather than properties. The tooltip shows the display name.
    /// </summary>
    [field: SerializeField, Tooltip(CharismaDisplayName)]
    public int Charisma { get; private set; } = 5;
    public const string CharismaDescription = "Умение производить впечатление и общаться.";

    public const string ResilienceDisplayName = "Стойкость";
    [field: SerializeField, Tooltip(ResilienceDisplayName)]
    public int Resilience { get; private set; } = 5;
    public const string ResilienceDescription = "Способность переносить стресс и длительную нагрузку.";

    public const string LoyaltyDisplayName = "Лояльность";
    [field: SerializeField, Tooltip(LoyaltyDisplayName)]
    public int Loyalty { get; private set; } = 5;
    public const string LoyaltyDescription = "Желание добросовестно работать и сохранять верность работодателю.";

    public const string LearnabilityDisplayName = "Обучаемость";
    [field: SerializeField, Tooltip(LearnabilityDisplayName)]
    public int Learnability { get; private set; } = 5;
    public const string LearnabilityDescription = "Способность быстро осваивать новые обязанности.";

    public const string QuicknessDisplayName = "Расторопность";
    [field: SerializeField, Tooltip(QuicknessDisplayName)]
    public int Quickness { get; private set; } = 5;
    public const string QuicknessDescription = "Способность быстро и умело справляться с практической работой.";
}
