/*
 * Shows one vacancy card and compares a selected monster against it, then submits or rejects the
 * monster through the assignment and arbiter controllers. SetVacancy must run first: SetMonster
 * and SendMonsterToWork return early while no vacancy is set. Selecting a monster draws its six
 * parameter bars against the vacancy's, plus career, crush and disclosure bars from
 * RecruitmentCalculator. Per-monster crush and disclosure defenses are shared between the
 * displayed bars and the chances written to the runtime on submission, so both use the same
 * values. The two pop-up windows are scaled between zero and one with DOTween instead of being
 * toggled active.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class RecruiterController : MonoBehaviour
{
    [SerializeField] VacancyCardBundle vacancyCardBundle;
    [SerializeField] AssignmentController assignmentController;
    [SerializeField] ArbiterController arbiterController;
    [SerializeField] VacancyCardController vacancyCardController;
    VacancyRuntime currentRuntime;
    MonsterData currentMonster;
    /// <summary>
    /// Holds the portrait sprite the card has in the scene at Awake, so ClearMonster can restore it
    /// after a monster portrait replaced it.
    /// </summary>
    Sprite defaultPortrait;
    readonly RecruitmentCalculator recruitmentCalculator = new();
    /// <summary>
    /// Defense values rolled once per selected monster and fed to every crush and disclosure
    /// calculation until the monster changes or is cleared.
    /// </summary>
    float crushDefense;
    float disclosureDefense;

    public VacancyRuntime CurrentRuntime => currentRuntime;
    public MonsterData CurrentMonster => currentMonster;
    public bool HasVacancy => currentRuntime != null;
    public Transform CheckTransform => vacancyCardBundle.VacancyTransform;

    /// <summary>
    /// Both pop-up windows start at zero scale, which is how they are hidden; SendMonsterToWork
    /// grows them to full size to show them.
    /// </summary>
    void Awake()
    {
        defaultPortrait = vacancyCardBundle.Portrait.sprite;
        vacancyCardBundle.EmptyFormWindow.localScale = Vector3.zero;
        vacancyCardBundle.TiredEmployeeWindow.localScale = Vector3.zero;
    }

    public void SetVacancy(VacancyRuntime runtime)
    {
        // A vacancy without ParameterLevels is rejected outright because every fill divides by
        // those levels; the previous vacancy then stays on screen.
        if (runtime == null || runtime.Vacancy == null || runtime.Vacancy.ParameterLevels == null)
            return;

        currentRuntime = runtime;
        currentMonster = null;
        crushDefense = 0f;
        disclosureDefense = 0f;

        VacancySO vacancy = runtime.Vacancy;
        
        // ClearMonster also nulls the monster and defenses, so the next SetMonster always counts
        // as a change and rolls fresh defenses for this vacancy.
        ClearMonster();
        vacancyCardBundle.EmptyFormWindow.localScale = Vector3.zero;
        vacancyCardBundle.TiredEmployeeWindow.localScale = Vector3.zero;
        SetActiveDiagrams(vacancy);

        FillVacancyParameters(runtime);
    }

    /// <summary>
    /// Leaves the card empty: the vacancy is dropped, every bar is zeroed and all six diagrams are
    /// hidden, so HasVacancy turns false.
    /// </summary>
    public void ClearComparison()
    {
        currentRuntime = null;
        currentMonster = null;
        crushDefense = 0f;
        disclosureDefense = 0f;

        ClearMonster();

        vacancyCardBundle.CharismaVacancyFill.fillAmount = 0f;
        vacancyCardBundle.PatienceVacancyFill.fillAmount = 0f;
        vacancyCardBundle.LearningVacancyFill.fillAmount = 0f;
        vacancyCardBundle.EnergyVacancyFill.fillAmount = 0f;
        vacancyCardBundle.CarefulnessVacancyFill.fillAmount = 0f;
        vacancyCardBundle.AdaptabilityVacancyFill.fillAmount = 0f;
        HideAllDiagrams();
        vacancyCardBundle.EmptyFormWindow.localScale = Vector3.zero;
        vacancyCardBundle.TiredEmployeeWindow.localScale = Vector3.zero;
    }

    /// <summary>
    /// A diagram is shown only for parameters the vacancy requires above zero; a requirement of 0
    /// hides that row entirely.
    /// </summary>
    void SetActiveDiagrams(VacancySO vacancy)
    {
        vacancyCardBundle.Charisma.SetActive(vacancy.Charisma > 0);
        vacancyCardBundle.Patience.SetActive(vacancy.Patience > 0);
        vacancyCardBundle.Learning.SetActive(vacancy.Learning > 0);
        vacancyCardBundle.Energy.SetActive(vacancy.Energy > 0);
        vacancyCardBundle.Carefulness.SetActive(vacancy.Carefulness > 0);
        vacancyCardBundle.Adaptability.SetActive(vacancy.Adaptability > 0);
    }

    void HideAllDiagrams()
    {
        vacancyCardBundle.Charisma.SetActive(false);
        vacancyCardBundle.Patience.SetActive(false);
        vacancyCardBundle.Learning.SetActive(false);
        vacancyCardBundle.Energy.SetActive(false);
        vacancyCardBundle.Carefulness.SetActive(false);
        vacancyCardBundle.Adaptability.SetActive(false);
    }

    /// <summary>
    /// Each vacancy bar is the requirement divided by that parameter's level maximum, e.g. Charisma
    /// 6 with a level of 10 fills 0.6.
    /// </summary>
    void FillVacancyParameters(VacancyRuntime runtime)
    {
        VacancySO vacancy = runtime.Vacancy;
        ParameterLevels levels = vacancy.ParameterLevels;

        vacancyCardBundle.CharismaVacancyFill.fillAmount = GetFill(vacancy.Charisma, levels.Charisma);
        vacancyCardBundle.PatienceVacancyFill.fillAmount = GetFill(vacancy.Patience, levels.Patience);
        vacancyCardBundle.LearningVacancyFill.fillAmount = GetFill(vacancy.Learning, levels.Learning);
        vacancyCardBundle.EnergyVacancyFill.fillAmount = GetFill(vacancy.Energy, levels.Energy);
        vacancyCardBundle.CarefulnessVacancyFill.fillAmount = GetFill(vacancy.Carefulness, levels.Carefulness);
        vacancyCardBundle.AdaptabilityVacancyFill.fillAmount = GetFill(vacancy.Adaptability, levels.Adaptability);
    }

    public void SetMonster(MonsterData monster)
    {
        if (currentRuntime == null || currentRuntime.Vacancy == null || currentRuntime.Vacancy.ParameterLevels == null || monster == null)
            return;

        // Comparing references means only a different monster object rolls new defenses;
        // reselecting the same one keeps the risk figures stable.
        bool monsterChanged = currentMonster != monster;

        currentMonster = monster;

        if (monsterChanged)
        {
            recruitmentCalculator.GenerateRiskDefense(
                monster,
                out crushDefense,
                out disclosureDefense);
        }

        vacancyCardBundle.MobName.text = monster.Name;
        FillPortrait(monster);
        FillComparison(currentRuntime, monster);
        FillCareer(currentRuntime, monster);
        FillCrush(currentRuntime, monster);
        FillDisclosure(currentRuntime, monster);

        // The hidden match count is only logged here and never shown on the card.
        int hiddenMatch = recruitmentCalculator.CalculateHiddenMatch(currentRuntime, monster);
        Debug.Log(
            "RECRUITER → " + monster.Name + " | " +
            $"скрытых совпадений: {hiddenMatch}/3 | " +
            $"защита ЧП: {crushDefense:F1} | " +
            $"защита от палева: {disclosureDefense:F1}");
    }
    
    void FillComparison(VacancyRuntime runtime, MonsterData monster)
    {
        VacancySO vacancy = runtime.Vacancy;
        ParameterLevels levels = vacancy.ParameterLevels;

        SetParameter(vacancy.Charisma, monster.Charisma, levels.Charisma, vacancyCardBundle.CharismaMobFill, vacancyCardBundle.PercentCharisma);
        SetParameter(vacancy.Patience, monster.Patience, levels.Patience, vacancyCardBundle.PatienceMobFill, vacancyCardBundle.PercentPatience);
        SetParameter(vacancy.Learning, monster.Learning, levels.Learning, vacancyCardBundle.LearningMobFill, vacancyCardBundle.PercentLearning);
        SetParameter(vacancy.Energy, monster.Energy, levels.Energy, vacancyCardBundle.EnergyMobFill, vacancyCardBundle.PercentEnergy);
        SetParameter(vacancy.Carefulness, monster.Carefulness, levels.Carefulness, vacancyCardBundle.CarefulnessMobFill, vacancyCardBundle.PercentCarefulness);
        SetParameter(vacancy.Adaptability, monster.Adaptability, levels.Adaptability, vacancyCardBundle.AdaptabilityMobFill, vacancyCardBundle.PercentAdaptability);

    }

    /// <summary>
    /// Both bars share one maximum, and the percent is the monster fill over the vacancy fill,
    /// capped at 100. Example with max 10: vacancy 6 and monster 3 give 0.6 and 0.3, so 50%; a
    /// monster at 8 gives 133, clamped to 100%. A zero vacancy fill shows 0% instead of dividing by
    /// zero.
    /// </summary>
    void SetParameter(int vacancyValue, int monsterValue, int maxValue, Image monsterFill, TMP_Text percentText)
    {
        float vacancyFill = GetFill(vacancyValue, maxValue);
        float monsterFillValue = GetFill(monsterValue, maxValue);

        monsterFill.fillAmount = monsterFillValue;

        if (vacancyFill <= 0f)
        {
            percentText.text = "0%";
            return;
        }

        float matchPercent = Mathf.Clamp01(monsterFillValue / vacancyFill) * 100f;
        percentText.text = $"{Mathf.RoundToInt(matchPercent)}%";
    }
    
    void FillCareer(VacancyRuntime runtime, MonsterData monster)
    {
        ParameterLevels levels = runtime.Vacancy.ParameterLevels;

        // The career value comes from the calculator and is scaled against the vacancy's Career
        // level, not against the six parameter levels.
        float careerValue = recruitmentCalculator.CalculateCareer(runtime, monster);
        vacancyCardBundle.CareerFill.fillAmount = GetFill(careerValue, levels.Career);
    }

    void FillCrush(VacancyRuntime runtime, MonsterData monster)
    {
        ParameterLevels levels = runtime.Vacancy.ParameterLevels;

        // Passes the stored crushDefense, so the bar matches the chance SendMonsterToWork later
        // commits.
        float crushValue = recruitmentCalculator.CalculateCrush(runtime, monster, crushDefense);
        vacancyCardBundle.CrushFill.fillAmount = GetFill(crushValue, levels.Crush);
    }

    void FillDisclosure(VacancyRuntime runtime, MonsterData monster)
    {
        ParameterLevels levels = runtime.Vacancy.ParameterLevels;

        float disclosureValue = recruitmentCalculator.CalculateDisclosure(runtime, monster, disclosureDefense);
        vacancyCardBundle.DisclosureFill.fillAmount = GetFill(disclosureValue, levels.Disclosure);
    }
    
    /// <summary>
    /// Returns value over max clamped to 0..1, e.g. 7 of 10 gives 0.7 and 12 of 10 gives 1; a max
    /// of zero or below yields 0 rather than a division.
    /// </summary>
    float GetFill(float value, float maxValue)
    {
        if (maxValue <= 0f)
            return 0f;

        return Mathf.Clamp01(value / maxValue);
    }

    void FillPortrait(MonsterData monster)
    {
        // Sprites come from the MonsterCardRouter singleton, so that instance must exist before a
        // monster is shown.
        MonsterSpritesCollection sprites = MonsterCardRouter.Instance.SpritesCollection;

        Sprite[] portraits = GetPortraits(
            sprites,
            monster.Gender,
            monster.SpeciesIndex);

        // A missing species array or an out-of-range PortraitIndex falls back to the gender's
        // default portrait, indexed by the Gender enum's integer value.
        if (portraits != null
            && monster.PortraitIndex >= 0
            && monster.PortraitIndex < portraits.Length)
        {
            vacancyCardBundle.Portrait.sprite =
                portraits[monster.PortraitIndex];
        }
        else
        {
            vacancyCardBundle.Portrait.sprite =
                sprites.DefaultPortraits[(int)monster.Gender];
        }
    }
    
    /// <summary>
    /// Resets only the monster half of the card; the vacancy bars and diagrams stay as they are.
    /// </summary>
    public void ClearMonster()
    {
        currentMonster = null;
        crushDefense = 0f;
        disclosureDefense = 0f;
        
        vacancyCardBundle.Portrait.sprite = defaultPortrait;
        vacancyCardBundle.MobName.text = string.Empty;

        vacancyCardBundle.CharismaMobFill.fillAmount = 0f;
        vacancyCardBundle.PatienceMobFill.fillAmount = 0f;
        vacancyCardBundle.LearningMobFill.fillAmount = 0f;
        vacancyCardBundle.EnergyMobFill.fillAmount = 0f;
        vacancyCardBundle.CarefulnessMobFill.fillAmount = 0f;
        vacancyCardBundle.AdaptabilityMobFill.fillAmount = 0f;

        vacancyCardBundle.PercentCharisma.text = string.Empty;
        vacancyCardBundle.PercentPatience.text = string.Empty;
        vacancyCardBundle.PercentLearning.text = string.Empty;
        vacancyCardBundle.PercentEnergy.text = string.Empty;
        vacancyCardBundle.PercentCarefulness.text = string.Empty;
        vacancyCardBundle.PercentAdaptability.text = string.Empty;

        vacancyCardBundle.CareerFill.fillAmount = 0f;
        vacancyCardBundle.CrushFill.fillAmount = 0f;
        vacancyCardBundle.DisclosureFill.fillAmount = 0f;
    }

    /// <summary>
    /// Any gender other than Male takes the female arrays, and a species index outside 0 to 4
    /// returns null so FillPortrait uses its fallback.
    /// </summary>
    Sprite[] GetPortraits(
        MonsterSpritesCollection sprites,
        Gender gender,
        int speciesIndex)
    {
        return gender switch
        {
            Gender.Male => speciesIndex switch
            {
                0 => sprites.MaleVampirePortraits,
                1 => sprites.MaleWerewolfPortraits,
                2 => sprites.MaleLeshyPortraits,
                3 => sprites.MaleZombiePortraits,
                4 => sprites.MaleDjinnPortraits,
                _ => null
            },

            _ => speciesIndex switch
            {
                0 => sprites.FemaleVampirePortraits,
                1 => sprites.FemaleWerewolfPortraits,
                2 => sprites.FemaleLeshyPortraits,
                3 => sprites.FemaleZombiePortraits,
                4 => sprites.FemaleDjinnPortraits,
                _ => null
            }
        };
    }
    
    #region BUTTONS

    public void SendMonsterToWork()
    {
        if (currentRuntime == null)
            return;

        // Пустая анкета.
        if (currentMonster == null)
        {
            // Killing the running tweens on the window and resetting its scale to zero makes the
            // pop-in replay from nothing even if a close tween was mid-way.
            DOTween.Kill(vacancyCardBundle.EmptyFormWindow, false);
            vacancyCardBundle.EmptyFormWindow.localScale = Vector3.zero;
            vacancyCardBundle.EmptyFormWindow
                .DOScale(Vector3.one, 0.3f)
                .SetEase(Ease.OutBack);

            return;
        }
        
        // A monster whose Burnout is above 75 cannot be submitted; the tired-employee window opens
        // with its name instead.
        if (currentMonster.Burnout > 75)
        {
            vacancyCardBundle.MobStatementName.text = currentMonster.Name;
            DOTween.Kill(vacancyCardBundle.TiredEmployeeWindow, false);
            vacancyCardBundle.TiredEmployeeWindow.localScale = Vector3.zero;
            vacancyCardBundle.TiredEmployeeWindow
                .DOScale(Vector3.one, 0.3f)
                .SetEase(Ease.OutBack);
            return;
        }
        
        // Заявка отправляется по этой вакансии.
        
        // Используем уже созданные риски.
        float crushChance = recruitmentCalculator.CalculateCrush(
            currentRuntime,
            currentMonster,
            crushDefense);

        // Both chances are computed before the assignment attempt but written to the runtime only
        // after AssignMonster succeeds, so a refused assignment leaves the runtime untouched.
        float disclosureChance = recruitmentCalculator.CalculateDisclosure(
            currentRuntime,
            currentMonster,
            disclosureDefense);

        bool sent = assignmentController.AssignMonster(
            currentRuntime,
            currentMonster);

        if (!sent)
            return;

        currentRuntime.CrushChance = crushChance;
        currentRuntime.DisclosureChance = disclosureChance;

        Debug.Log(
            "RECRUITER → риски зафиксированы для " +
            currentMonster.Name + ": " +
            $"ЧП {currentRuntime.CrushChance:F1}% | " +
            $"раскрытие {currentRuntime.DisclosureChance:F1}%");   
        
        // The card is hidden only after a successful assignment; every earlier return keeps it
        // open.
        vacancyCardController.Hide();
    }

    public void SendCurrentMonsterHome()
    {
        if (currentMonster == null)
            return;

        // The monster is cleared from the card only when the arbiter accepts it; a refusal leaves
        // the card and the open window unchanged.
        bool wasSent = arbiterController.SendMonsterHome(currentMonster);
        if (!wasSent)
            return;

        CloseTiredEmployee();
        ClearMonster();
    }

    /// <summary>
    /// Shrinks with InBack over the same 0.3 seconds used to open; killing first stops a running
    /// open tween from fighting the close.
    /// </summary>
    public void CloseEmptyForm()
    {
        DOTween.Kill(vacancyCardBundle.EmptyFormWindow, false);
        vacancyCardBundle.EmptyFormWindow
            .DOScale(Vector3.zero, 0.3f)
            .SetEase(Ease.InBack);
    }

    public void CloseTiredEmployee()
    {
        DOTween.Kill(vacancyCardBundle.TiredEmployeeWindow, false);
        vacancyCardBundle.TiredEmployeeWindow
            .DOScale(Vector3.zero, 0.3f)
            .SetEase(Ease.InBack);
    }
    #endregion
}
