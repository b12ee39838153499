/*
 * Builds random Russian-style names from letter pools and fixed word lists using Unity's Random.
 * Given names are short letter strings. Patronymics reuse a male given name plus a suffix.
 * Surnames join a random root to a suffix chosen by social class. Apart from its readonly tables,
 * the generator keeps no state between calls.
 */
using UnityEngine;

public class NameGenerator
{
    private readonly char[] vowels =
        { 'а', 'е', 'и', 'о', 'у' };

    private readonly char[] consonants =
        { 'б', 'в', 'г', 'д', 'ж', 'з', 'к', 'л', 'м', 'н', 'п', 'р', 'с', 'т', 'ф', 'х', 'ш' };

    private readonly string patronymicSuffixMale = "ович";
    private readonly string patronymicSuffixFemale = "овна";

    /// <summary>
    /// Suffixes are picked by the integer value of the social class, so that value must stay in
    /// 0..4. The female list keeps the same order.
    /// </summary>
    private readonly string[] maleSurnameSuffixes = {
        "овский",
        "ич",
        "ман",
        "ов",
        "ин"
        };

    private readonly string[] femaleSurnameSuffixes = {
        "овская",
        "ич",
        "ман",
        "ова",
        "ина"
        };

    private readonly string[] surnameRoots = {
    "Кот",
    "Кит",
    "Слон",
    "Кон",
    "Сокол",
    "Дуб",
    "Мел",
    "Боб",
    "Пир",
    "Лед",
    "Круг",
    "Нож",
    "Пыж",
    "Еж",
    "Жир",
    "Печ",
    "Пил",
    "Козл",
    "Пер",
    "Жук",
    "Блин",
    "Мак",
    "Мрак",
    "Сал",
    "Поп",
    "Жаб",
    "Тык",
    "Бык",
    "Чур",
    "Гриб",
    "Лун",
    "Воз",
    "Лис",
    "Лес",
    "Лук",
    "Крест",
    "Мор",
    "Мяс",
    "Пух",
    "Кукух",
    "Яд",
    "Роз",
    "Рак",
    "Пук",
    "Пуп",
    "Мал",
    "Ворон",
    "Стон",
    "Стол",
    "Сип",
    "Дар",
    "Петух",
    "Карп",
    "Кнут",
    "Колун",
    "Прут",
    "Плут",
    "Мох",
    "Мех",
    "Тур",
    "Туп",
    "Дур",
    "Стрекоз",
    "Пихт",
    "Порт",
    "Черт",
    "Тулуп",
    "Род",
    "Рад",
    "Дед",
    "Буб",
    "Баб",
    "Шпик",
    "Жуж",
    "Зайк",
    "Волк",
    "Топал",
    "Сох",
    "Смех",
    "Морк",
    "Ум",
    "Хлеб",
    "Шиш",
    "Сом",
    "Луж",
    "Леж",
    "Мук",
    "Мух",
    "Беж",
    "Мыш",
    "Кур",
    "Яр",
    "Ног",
    "Цап",
    "Клык",
    "Уж"

};

private string RandomConsonant()
{
    return consonants[Random.Range(0, consonants.Length)].ToString();
}

private string RandomVowel()
{
    return vowels[Random.Range(0, vowels.Length)].ToString();
}

private string Capitalize(string text)
{
    // Null or empty input is returned unchanged, which avoids reading text[0] on an empty string.
    if (string.IsNullOrEmpty(text))
        return text;

    return char.ToUpper(text[0]) + text.Substring(1);
}

private string GetFirstSyllableMale()
{
    // The integer overload of Range excludes its maximum, so variant is 0 or 1 with even odds.
    int variant = Random.Range(0, 2);

    if (variant != 0)
    {
        // гласная + согласная
        return RandomVowel() + RandomConsonant();
    }
    else
    {
        // согласная + гласная
        return RandomConsonant() + RandomVowel();
    }
}

/// <summary>
/// The result always has five letters: a two-letter opening, then consonant, vowel, consonant. For
/// example, "о"+"к" followed by "р"+"а"+"н" gives "Окран".
/// </summary>
public string GetNameMale()
{
    string first = GetFirstSyllableMale();

    string second =
        RandomConsonant() +
        RandomVowel() +
        RandomConsonant();

    string result = first + second;

    return Capitalize(result);
}

public string GetNameFemale()
{
    // There are five letter patterns with equal odds, since variant runs from 0 to 4 and case 4
    // falls to the default branch.
    int variant = Random.Range(0, 5);

    string result;

    switch (variant)
    {
        case 0:
            result =
                RandomConsonant() +
                RandomVowel() +
                RandomConsonant();
            break;

        case 1:
            result =
                RandomConsonant() +
                RandomConsonant() +
                RandomVowel();
            break;

        case 2:
            result =
                RandomConsonant() +
                RandomVowel() +
                RandomVowel();
            break;

        case 3:
            result =
                RandomVowel() +
                RandomConsonant() +
                RandomVowel();
            break;

        default:
            result =
                RandomVowel() +
                RandomVowel() +
                RandomConsonant();
            break;
    }

    // стабильное обязательное окончание А
    result = result + RandomConsonant() + "а";

    // The three-letter pattern plus the consonant and "а" ending gives five letters. For example,
    // variant 1 with "т"+"р"+"и", then "н"+"а", gives "Трина".
    return Capitalize(result);
}

public string GetPatronymic(Gender gender)
{
    // Patronymics always start from a male given name. Any gender other than Male takes the "овна"
    // ending, so "Окран" yields "Окранович" or "Окрановна".
    if (gender == Gender.Male)
        return GetNameMale() + patronymicSuffixMale;

    return GetNameMale() + patronymicSuffixFemale;
}

public string GetSurname(
    Gender gender,
    SocialClass socialClass)
{
    string root =
        surnameRoots[Random.Range(0, surnameRoots.Length)];

    string suffix;

    if (gender == Gender.Male)
    {
        // The cast indexes the suffix table directly. For example, class value 0 with the root
        // "Кот" gives "Котовский" or "Котовская".
        suffix = maleSurnameSuffixes[(int)socialClass];
    }
    else
    {
        suffix = femaleSurnameSuffixes[(int)socialClass];
    }

    string result = root + suffix;

    return Capitalize(result);
}
}
