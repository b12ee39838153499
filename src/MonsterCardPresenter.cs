/*
 * Fills the single shared monster card from one MonsterData and remembers it as CurrentMonster,
 * which the rename action reads. Every panel and the sprite collection come from
 * MonsterCardRouter.Instance, so the router's Awake must have run. Main-panel text and images come
 * from ClientType tables and sprite arrays, indexed by gender, species, class, status and
 * practice. Base stats fill the biography panel, and skills and meters fill the parameters panel.
 * Work books and the dresser are built last.
 */
using UnityEngine;

public static class MonsterCardPresenter
{
    // =====================================================
    // CURRENT
    // =====================================================

    public static MonsterData CurrentMonster { get; private set; }

    public static void Show(MonsterData monster)
    {
        CurrentMonster = monster;

        MonsterCardRouter router = MonsterCardRouter.Instance;

        MonsterCardMainBundle main = router.CardMainBundle;
        MonsterCardParametersBundle parameters = router.CardParametersBundle;
        MonsterCardBiographyBundle bio = router.CardBiographyBundle;

        MonsterSpritesCollection sprites = router.SpritesCollection;

        // =================================================
        // MAIN PANEL
        // =================================================

        main.MonsterNameText.text = monster.Name;

        // Gender.Male gets the male color, and every other gender value gets the female one.
        Color genderColor =
            monster.Gender == Gender.Male
                ? sprites.Male
                : sprites.Female;

        main.MonsterNameText.color = genderColor;
        main.MonsterGenderImg.color = genderColor;

        Sprite[] portraits = GetPortraits(
            sprites,
            monster.Gender,
            monster.SpeciesIndex
        );

        // Example: PortraitIndex 6 with a five-sprite species array, or a species index with no
        // array, falls back to DefaultPortraits picked by gender.
        if (portraits != null &&
            portraits.Length > 0 &&
            monster.PortraitIndex >= 0 &&
            monster.PortraitIndex < portraits.Length)
        {
            main.MonsterPortraitImg.sprite =
                portraits[monster.PortraitIndex];
        }
        else
        {
            main.MonsterPortraitImg.sprite =
                sprites.DefaultPortraits[(int)monster.Gender];
        }

        // (int)monster.Gender indexes both Gender and DefaultPortraits, so those arrays follow the
        // enum's order.
        main.MonsterGenderImg.sprite =
            sprites.Gender[(int)monster.Gender];

        main.MonsterSpeciesImg.sprite =
            sprites.Species[monster.SpeciesIndex];

        main.MonsterEstateImg.sprite =
            sprites.Estate[(int)monster.SocialClass];

        main.MonsterGenderText.text =
            monster.Gender == Gender.Male
                ? "Мужчина"
                : "Женщина";

        // The species text uses the gendered table at the same index. These ClientType lookups
        // have no bounds checks, so SpeciesIndex, StatusIndex and PracticeIndex must lie inside
        // their tables.
        main.MonsterSpeciesText.text =
            monster.Gender == Gender.Male
                ? ClientType.MaleSpecies[monster.SpeciesIndex]
                : ClientType.FemaleSpecies[monster.SpeciesIndex];

        main.MonsterEstateText.text =
            ClientType.SocialClass[(int)monster.SocialClass];

        main.MonsterStatusText.text =
            ClientType.Status[monster.StatusIndex];

        main.MonsterPracticeText.text =
            ClientType.Practice[monster.PracticeIndex];

        // =================================================
        // BIOGRAPHY
        // =================================================

        bio.StrengthText.text = monster.Strength.ToString();
        bio.AgilityText.text = monster.Agility.ToString();
        bio.EnduranceText.text = monster.Endurance.ToString();
        bio.PerceptionText.text = monster.Perception.ToString();
        bio.IntelligenceText.text = monster.Intelligence.ToString();
        bio.AppearanceText.text = monster.Appearance.ToString();

        bio.BioText.text = monster.Biography;

        // =================================================
        // PARAMETERS
        // =================================================

        ShowSkill(
            parameters.Charisma,
            monster.Charisma
        );

        ShowSkill(
            parameters.Patience,
            monster.Patience
        );

        ShowSkill(
            parameters.Learning,
            monster.Learning
        );

        ShowSkill(
            parameters.Energy,
            monster.Energy
        );

        ShowSkill(
            parameters.Carefulness,
            monster.Carefulness
        );

        ShowSkill(
            parameters.Adaptability,
            monster.Adaptability
        );

        FillImages(
            parameters.MoodImages,
            monster.Mood
        );

        FillImages(
            parameters.VigorImages,
            monster.Vigor
        );

        FillImages(
            parameters.ComfortImages,
            monster.Comfort
        );

        // Burnout and Suspicion are on a 0–100 scale mapped to the fill. For example, 45 gives
        // 0.45, anything above 100 fills completely, and anything below 0 shows empty.
        parameters.BurnoutFill.fillAmount =
            Mathf.Clamp01(monster.Burnout / 100f);

        parameters.SuspicionFill.fillAmount =
            Mathf.Clamp01(monster.Suspicion / 100f);

        // =================================================
        // WORKBOOKS
        // =================================================

        router.WorkBookFactory.Build(monster);

        // =================================================
        // DRESSER
        // =================================================

        if (router.DresserController != null)
        {
            router.DresserController.ShowEquipment(monster);
        }
    }

    private static void ShowSkill(
        ParamData param,
        int baseValue
    )
    {
        // Only writes the value as text; the param's other parts are left as they are.
        param.Value.text = baseValue.ToString();
    }

    private static Sprite[] GetPortraits(
        MonsterSpritesCollection sprites,
        Gender gender,
        int speciesIndex
    )
    {
        // Case numbers follow ClientType's species order, 0 vampire through 4 djinn. Any other
        // index returns null, which sends Show to the default portrait.
        if (gender == Gender.Male)
        {
            switch (speciesIndex)
            {
                case 0:
                    return sprites.MaleVampirePortraits;

                case 1:
                    return sprites.MaleWerewolfPortraits;

                case 2:
                    return sprites.MaleLeshyPortraits;

                case 3:
                    return sprites.MaleZombiePortraits;

                case 4:
                    return sprites.MaleDjinnPortraits;
            }
        }
        else
        {
            switch (speciesIndex)
            {
                case 0:
                    return sprites.FemaleVampirePortraits;

                case 1:
                    return sprites.FemaleWerewolfPortraits;

                case 2:
                    return sprites.FemaleLeshyPortraits;

                case 3:
                    return sprites.FemaleZombiePortraits;

                case 4:
                    return sprites.FemaleDjinnPortraits;
            }
        }

        return null;
    }

    /// <summary>
    /// Draws a pip meter. The first value images become opaque and the rest transparent, while each
    /// image keeps its RGB. Example: value 3 with five images gives 1,1,1,0,0. A value of 0 or less
    /// hides all of them, and a value at or above the length shows all of them.
    /// </summary>
    private static void FillImages(
        UnityEngine.UI.Image[] images,
        int value
    )
    {
        for (int i = 0; i < images.Length; i++)
        {
            Color color = images[i].color;

            color.a = (i < value) ? 1f : 0f;

            images[i].color = color;
        }
    }
}
