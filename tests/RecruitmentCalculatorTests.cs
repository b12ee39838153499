/*
 * Checks RecruitmentCalculator directly on a VacancyRuntime built from a fresh VacancySO, without
 * TestGame.
 */
using Xunit;

public class RecruitmentCalculatorTests
{
    private static VacancyRuntime Vacancy(int charisma, int patience)
    {
        VacancySO vacancy = UnityEngine.ScriptableObject.CreateInstance<VacancySO>();
        vacancy.Charisma = charisma;
        vacancy.Patience = patience;
        return new VacancyRuntime { Vacancy = vacancy };
    }

    [Fact]
    public void CareerAndCrushCountOnlyAskedTraits()
    {
        RecruitmentCalculator calculator = new RecruitmentCalculator();
        MonsterData monster = new MonsterData { Charisma = 14, Patience = 9, Learning = 20 };
        VacancyRuntime runtime = Vacancy(10, 12);

        // A career of 4 equals the charisma surplus 14 - 10; Learning 20 is not asked and adds
        // nothing.
        Assert.Equal(4f, calculator.CalculateCareer(runtime, monster));
        Assert.Equal(2f, calculator.CalculateCrush(runtime, monster, 1f));
        // Raising the third argument from 1 to 10 takes crush from 2 down to 0.
        Assert.Equal(0f, calculator.CalculateCrush(runtime, monster, 10f));
    }

    [Fact]
    public void DisclosureGrowsWithMissedPreferencesAndSuspicion()
    {
        RecruitmentCalculator calculator = new RecruitmentCalculator();
        MonsterData monster = new MonsterData { Gender = Gender.Male, SpeciesIndex = 2, SocialClass = SocialClass.Middle, Suspicion = 5f };
        VacancyRuntime runtime = Vacancy(0, 0);

        // With no preferences set, the hidden match is 3 and disclosure is 0. A gender preference
        // the monster misses drops the match to 2 and gives 22 at a third argument of 3.
        Assert.Equal(3, calculator.CalculateHiddenMatch(runtime, monster));
        Assert.Equal(0f, calculator.CalculateDisclosure(runtime, monster, 5f));

        runtime.Vacancy.HasPreferredGender = true;
        runtime.Vacancy.PreferredGender = Gender.Female;
        runtime.Vacancy.HasPreferredSpecies = true;
        runtime.Vacancy.PreferredSpeciesIndex = 2;

        Assert.Equal(2, calculator.CalculateHiddenMatch(runtime, monster));
        Assert.Equal(22f, calculator.CalculateDisclosure(runtime, monster, 3f));
    }

    [Fact]
    public void DefenseIsRolledWithinItsRangeAndAddsDisguise()
    {
        RecruitmentCalculator calculator = new RecruitmentCalculator();
        calculator.GenerateRiskDefense(new MonsterData { Disguise = 50f }, out float crush, out float disclosure);

        Assert.InRange(crush, 0f, 10f);
        // Disguise 50 is added to a disclosure roll of 0 to 10, giving 50 to 60; crush stays
        // within 0 to 10.
        Assert.InRange(disclosure, 50f, 60f);
    }
}
