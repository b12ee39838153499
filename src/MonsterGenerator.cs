/*
 * Builds a new random MonsterData. It rolls gender, class, species and portrait, sets the starting
 * status and practice, and composes a gendered name. It then rolls six base stats, derives six
 * skills from them, and sets fixed starting meters. Rolls use UnityEngine.Random, so results
 * follow Unity's global random state.
 */
using UnityEngine;

public static class MonsterGenerator
{
    /// <summary>
    /// Portrait indexes fall in 0–6. The card falls back to a default portrait when a species array
    /// is shorter.
    /// </summary>
    private const int PortraitCount = 7;

    // =====================================================
    // GENERATOR
    // =====================================================

    private static readonly NameGenerator nameGenerator =
        new NameGenerator();

    // =====================================================
    // GENERATE
    // =====================================================

    public static MonsterData Generate()
    {
        MonsterData monster =
            new MonsterData();

        // =================================================
        // BASIC
        // =================================================

        monster.Gender =
            (Gender)Random.Range(0, 2);

        // The int Random.Range excludes its upper bound, so gender is 0 or 1 and class is 0–4,
        // matching ClientType.SocialClass's five entries.
        monster.SocialClass =
            (SocialClass)Random.Range(0, 5);

        // The species is drawn from MaleSpecies' length; FemaleSpecies has the same length, so the
        // index fits either table.
        monster.SpeciesIndex =
            Random.Range(
                0,
                ClientType.MaleSpecies.Length
            );

        monster.PortraitIndex = Random.Range(
            0,
            PortraitCount
        );

        // Every new monster starts Unemployed and at practice 0 in the ClientType tables.
        monster.StatusIndex = (int)MonsterStatus.Unemployed;
        monster.PracticeIndex = 0;

        // =================================================
        // NAME
        // =================================================

        string firstName =
            monster.Gender == Gender.Male
                ? nameGenerator.GetNameMale()
                : nameGenerator.GetNameFemale();

        string patronymic =
            nameGenerator.GetPatronymic(
                monster.Gender
            );

        string surname =
            nameGenerator.GetSurname(
                monster.Gender,
                monster.SocialClass
            );

        monster.Name =
            surname + " " +
            firstName + " " +
            patronymic;

        // =================================================
        // BASE STATS
        // =================================================

        monster.Strength =
            Random.Range(2, 8);

        // Like Strength above, every base stat falls between 2 and 7 inclusive, since 8 is
        // excluded.
        monster.Agility =
            Random.Range(2, 8);

        monster.Endurance =
            Random.Range(2, 8);

        monster.Perception =
            Random.Range(2, 8);

        monster.Intelligence =
            Random.Range(2, 8);

        monster.Appearance =
            Random.Range(2, 8);

        // =================================================
        // CALCULATED SKILLS
        // =================================================

        CalculateSoftSkills(monster);

        // =================================================
        // START VALUES
        // =================================================

        monster.Mood = 3;
        monster.Vigor = 5;
        monster.Comfort = 2;

        monster.Burnout = 0f;
        monster.Suspicion = 0f;

        // =================================================
        // BIO
        // =================================================

        monster.Biography =
            string.Empty;

        return monster;
    }

    // =====================================================
    // CALCULATE SOFT SKILLS
    // =====================================================

    private static void CalculateSoftSkills(
        MonsterData monster
    )
    {
        // Each skill sums three base stats, so with stats of 2–7 every skill lands in 6–21.
        // Example: Appearance 4, Perception 5 and Intelligence 6 give Charisma 15.
        monster.Charisma =
            monster.Appearance +
            monster.Perception +
            monster.Intelligence;

        monster.Patience =
            monster.Appearance +
            monster.Strength +
            monster.Endurance;

        monster.Learning =
            monster.Perception +
            monster.Intelligence +
            monster.Endurance;

        monster.Energy =
            monster.Agility +
            monster.Strength +
            monster.Endurance;

        monster.Carefulness =
            monster.Agility +
            monster.Perception +
            monster.Endurance;

        monster.Adaptability =
            monster.Intelligence +
            monster.Perception +
            monster.Agility;
    }
}
