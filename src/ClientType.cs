/*
 * Static tables of display strings. Integers stored on monster data index into them for species,
 * status, practice level and social class.
 */
using UnityEngine;

public static class ClientType
{
    public static readonly string[] MaleSpecies =
    {
        "Вампир",
        "Оборотень",
        "Леший",
        "Зомби",
        "Джин"
    };

    /// <summary>
    /// Parallel to MaleSpecies: the same index picks the same species in its female form, so both
    /// tables keep five entries in matching order.
    /// </summary>
    public static readonly string[] FemaleSpecies =
    {
        "Вампирша",
        "Оборотница",
        "Лесавка",
        "Зомби",
        "Джинна"
    };

    public static readonly string[] Status =
    {
        "Безработный",
        "Идет на работу",
        "Идет c работы",
        "Работает",
        "Отдыхает",
        "Раскрыт"
    };

    public static readonly string[] Practice =
    {
        "Полный нуб",
        "Новичок",
        "Стажер",
        "Опытный",
        "Профессионал",
        "Мастер"
    };

    /// <summary>
    /// The card indexes this table with (int)SocialClass, and the generator draws classes 0–4, so
    /// its order follows the SocialClass enum.
    /// </summary>
    public static readonly string[] SocialClass =
    {
        "аристократ",
        "чиновник",
        "торговец",
        "горожанин",
        "крестьянин"
    };
}
