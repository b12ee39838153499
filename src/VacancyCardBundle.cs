/*
 * Holds the card's scene references, set in the inspector, and hands each out through a read-only
 * property, so other scripts can fill the card but cannot swap what it points to; the component
 * computes and changes nothing itself. VacancyCardController's Show sets VacancyTransform's scale
 * to one and its Hide sets it to zero, and the rest of the card is reached through the other
 * properties.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The vacancy card: the applicant's portrait and name, the two pop-ups, and for each of the six
/// traits its diagram, the vacancy's fill, the applicant's fill and the match percent, then the
/// three risk bars.
/// </summary>
public class VacancyCardBundle : MonoBehaviour
{
    /// <summary>
    /// Show and Hide scale this transform between one and zero, so only objects placed under it
    /// vanish with the card; a pop-up placed elsewhere would stay visible while the card is hidden.
    /// </summary>
    [SerializeField] private Transform vacancyTransform;
    [SerializeField] private Image portrait;
    [SerializeField] private TMP_Text mobName;

    /// <summary>
    /// The header strings only label inspector groups, so renaming them changes no behaviour.
    /// Renaming a field, though, drops its assigned reference unless the old name is kept with
    /// FormerlySerializedAs.
    /// </summary>
    [Header("Окна")]
    [SerializeField] private TMP_Text mobStatementName;
    [SerializeField] private Transform emptyFormWindow;
    [SerializeField] private Transform tiredEmployeeWindow;

    [Header("Диаграммы")]
    [SerializeField] private GameObject charisma;
    [SerializeField] private GameObject patience;
    [SerializeField] private GameObject learning;
    [SerializeField] private GameObject energy;
    [SerializeField] private GameObject carefulness;
    [SerializeField] private GameObject adaptability;

    [Header("Вакансия")]
    [SerializeField] private Image charismaVacancyFill;
    [SerializeField] private Image patienceVacancyFill;
    [SerializeField] private Image learningVacancyFill;
    [SerializeField] private Image energyVacancyFill;
    [SerializeField] private Image carefulnessVacancyFill;
    [SerializeField] private Image adaptabilityVacancyFill;

    [Header("Моб")]
    [SerializeField] private Image charismaMobFill;
    [SerializeField] private Image patienceMobFill;
    [SerializeField] private Image learningMobFill;
    [SerializeField] private Image energyMobFill;
    [SerializeField] private Image carefulnessMobFill;
    [SerializeField] private Image adaptabilityMobFill;

    [Header("Проценты")]
    [SerializeField] private TMP_Text percentCharisma;
    [SerializeField] private TMP_Text percentPatience;
    [SerializeField] private TMP_Text percentLearning;
    [SerializeField] private TMP_Text percentEnergy;
    [SerializeField] private TMP_Text percentCarefulness;
    [SerializeField] private TMP_Text percentAdaptability;

    [Header("Риски")]
    [SerializeField] private Image careerFill;
    [SerializeField] private Image crushFill;
    [SerializeField] private Image disclosureFill;

    /// <summary>
    /// The getters return the serialized reference as it is. An unassigned slot gives a reference
    /// that compares equal to null, so a missing inspector link shows up only when a caller uses
    /// it.
    /// </summary>
    public Transform VacancyTransform => vacancyTransform;
    public Image Portrait => portrait;
    public TMP_Text MobName => mobName;
    public TMP_Text MobStatementName => mobStatementName;
    public Transform EmptyFormWindow => emptyFormWindow;
    public Transform TiredEmployeeWindow => tiredEmployeeWindow;
    public GameObject Charisma => charisma;
    public GameObject Patience => patience;
    public GameObject Learning => learning;
    public GameObject Energy => energy;
    public GameObject Carefulness => carefulness;
    public GameObject Adaptability => adaptability;
    public Image CharismaVacancyFill => charismaVacancyFill;
    public Image PatienceVacancyFill => patienceVacancyFill;
    public Image LearningVacancyFill => learningVacancyFill;
    public Image EnergyVacancyFill => energyVacancyFill;
    public Image CarefulnessVacancyFill => carefulnessVacancyFill;
    public Image AdaptabilityVacancyFill => adaptabilityVacancyFill;
    public Image CharismaMobFill => charismaMobFill;
    public Image PatienceMobFill => patienceMobFill;
    public Image LearningMobFill => learningMobFill;
    public Image EnergyMobFill => energyMobFill;
    public Image CarefulnessMobFill => carefulnessMobFill;
    public Image AdaptabilityMobFill => adaptabilityMobFill;
    public TMP_Text PercentCharisma => percentCharisma;
    public TMP_Text PercentPatience => percentPatience;
    public TMP_Text PercentLearning => percentLearning;
    public TMP_Text PercentEnergy => percentEnergy;
    public TMP_Text PercentCarefulness => percentCarefulness;
    public TMP_Text PercentAdaptability => percentAdaptability;
    public Image CareerFill => careerFill;
    public Image CrushFill => crushFill;
    public Image DisclosureFill => disclosureFill;
}
