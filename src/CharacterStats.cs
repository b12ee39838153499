/*
 * Holds five whole-number character stats as a serializable class that Unity can embed in objects
 * edited in the inspector. Each stat also has a display name and a description. These are
 * compile-time constants shared by every instance, so Unity serializes only the numbers. The
 * setters are private and nothing in this class writes them, so values come from the initializers
 * or from serialized data.
 */
using UnityEngine;

/// <summary>
/// ======================================================================
/// ХАРАКТЕРИСТИКИ ПЕРСОНАЖА
/// ======================================================================
///
/// Пять основных характеристик:
///
/// Выносливость
/// Ловкость
/// Интеллект
/// Привлекательность
/// Риторика
/// </summary>
[System.Serializable]
public sealed class CharacterStats
{
    // ======================================================================
    // СТАТИЧЕСКИЕ НАЗВАНИЯ И ОПИСАНИЯ
    // ======================================================================
    //
    // Названия и описания существуют в единственном экземпляре
    // для всей игры.
    //
    // В инспекторе они не показываются.
    //
    // В коде не меняются.

    public const string EnduranceDisplayName = "Выносливость";
    /// <summary>
    /// Each stat pairs a DisplayName constant with a Description constant. Because they are const,
    /// their text is compiled into every place that references them.
    /// </summary>
    public const string EnduranceDescription =
        "Способность переносить физические и психологические нагрузки.";

    public const string DexterityDisplayName = "Ловкость";
    public const string DexterityDescription =
        "Координация движений, точность и моторика.";

    public const string IntelligenceDisplayName = "Интеллект";
    public const string IntelligenceDescription =
        "Способность мыслить, анализировать и усваивать информацию.";

    public const string AttractivenessDisplayName = "Привлекательность";
    public const string AttractivenessDescription =
        "Насколько приятно существо выглядит без учёта текущего грима.";

    public const string RhetoricDisplayName = "Риторика";
    public const string RhetoricDescription =
        "Умение ясно выражать мысли, убеждать и вести диалог.";

    // ======================================================================
    // ТЕКУЩИЕ ЗНАЧЕНИЯ
    // ======================================================================

    [field: SerializeField]
    [field: Tooltip("Выносливость")]
    public int Endurance { get; private set; } = 5;


    /// <summary>
    /// The field: target puts SerializeField and Tooltip on the backing field the compiler makes
    /// for the auto-property, which is what Unity serializes and shows. The initializer gives new
    /// instances a value of 5.
    /// </summary>
    [field: SerializeField]
    [field: Tooltip("Ловкость")]
    public int Dexterity { get; private set; } = 5;


    [field: SerializeField]
    [field: Tooltip("Интеллект")]
    public int Intelligence { get; private set; } = 5;


    [field: SerializeField]
    [field: Tooltip("Привлекательность")]
    public int Attractiveness { get; private set; } = 5;


    [field: SerializeField]
    [field: Tooltip("Риторика")]
    public int Rhetoric { get; private set; } = 5;
}
