using UnityEngine;

/// <summary>
/// Compares an applicant with a vacancy. Only the traits the vacancy asks for (value above zero)
/// count; every result is at least 0, and the two chances are percents from 0 to 100.
/// </summary>
public class RecruitmentCalculator
{
    /// <summary>
    /// Each missed preference adds this much to the exposure chance.
    /// </summary>
    private const float MissedPreferenceChance = 20f;

    private const float MaxDefense = 10f;

    /// <summary>
    /// Rolled once per applicant. The monster's Disguise adds to its exposure defense.
    /// </summary>
    public void GenerateRiskDefense(MonsterData monster, out float crushDefense, out float disclosureDefense)
    {
        crushDefense = Random.Range(0f, MaxDefense);
        disclosureDefense = Random.Range(0f, MaxDefense) + monster.Disguise;
    }

    /// <summary>
    /// Counts the vacancy's preferences (gender, species, social class) the monster meets; a
    /// preference the vacancy does not use counts as met.
    /// </summary>
    public int CalculateHiddenMatch(VacancyRuntime runtime, MonsterData monster)
    {
        VacancySO vacancy = runtime.Vacancy;
        int result = 0;

        if (!vacancy.HasPreferredGender || vacancy.PreferredGender == monster.Gender)
            result++;

        if (!vacancy.HasPreferredSpecies || vacancy.PreferredSpeciesIndex == monster.SpeciesIndex)
            result++;

        if (!vacancy.HasPreferredSocialClass || vacancy.PreferredSocialClass == monster.SocialClass)
            result++;

        return result;
    }

    /// <summary>
    /// The applicant's claims: how far its traits exceed what the vacancy asks, summed. Example:
    /// asked 10 and 12, has 14 and 9, gives 4.
    /// </summary>
    public float CalculateCareer(VacancyRuntime runtime, MonsterData monster)
    {
        float result = 0f;
        VacancySO vacancy = runtime.Vacancy;

        result += Excess(monster.Charisma, vacancy.Charisma);
        result += Excess(monster.Patience, vacancy.Patience);
        result += Excess(monster.Learning, vacancy.Learning);
        result += Excess(monster.Energy, vacancy.Energy);
        result += Excess(monster.Carefulness, vacancy.Carefulness);
        result += Excess(monster.Adaptability, vacancy.Adaptability);

        return result;
    }

    /// <summary>
    /// The incident chance: how far the traits fall short of what the vacancy asks, summed, less
    /// the defense. Example: asked 10 and 12, has 14 and 9, defense 1, gives 2.
    /// </summary>
    public float CalculateCrush(VacancyRuntime runtime, MonsterData monster, float defense)
    {
        float shortfall = 0f;
        VacancySO vacancy = runtime.Vacancy;

        shortfall += Excess(vacancy.Charisma, monster.Charisma, vacancy.Charisma);
        shortfall += Excess(vacancy.Patience, monster.Patience, vacancy.Patience);
        shortfall += Excess(vacancy.Learning, monster.Learning, vacancy.Learning);
        shortfall += Excess(vacancy.Energy, monster.Energy, vacancy.Energy);
        shortfall += Excess(vacancy.Carefulness, monster.Carefulness, vacancy.Carefulness);
        shortfall += Excess(vacancy.Adaptability, monster.Adaptability, vacancy.Adaptability);

        return Mathf.Clamp(shortfall - defense, 0f, 100f);
    }

    /// <summary>
    /// The exposure chance: the missed preferences and the monster's Suspicion, less the defense.
    /// </summary>
    public float CalculateDisclosure(VacancyRuntime runtime, MonsterData monster, float defense)
    {
        int missed = 3 - CalculateHiddenMatch(runtime, monster);
        float chance = missed * MissedPreferenceChance + monster.Suspicion - defense;

        return Mathf.Clamp(chance, 0f, 100f);
    }

    private static float Excess(int monsterValue, int vacancyValue)
    {
        return Excess(monsterValue, vacancyValue, vacancyValue);
    }

    /// <summary>
    /// How far value is above limit, for a trait the vacancy asks for (asked above zero).
    /// </summary>
    private static float Excess(int value, int limit, int asked)
    {
        if (asked <= 0)
            return 0f;

        return Mathf.Max(0, value - limit);
    }
}
