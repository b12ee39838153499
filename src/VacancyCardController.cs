using UnityEngine;

/// <summary>
/// Opens the vacancy card for one vacancy and closes it. The card is shown by scale, and
/// ArbiterController.SelectMonster accepts an applicant only while it is at full scale.
/// </summary>
public class VacancyCardController : MonoBehaviour
{
    [SerializeField] private VacancyCardBundle vacancyCardBundle;
    [SerializeField] private RecruiterController recruiterController;

    public void Show(VacancyRuntime runtime)
    {
        if (runtime == null)
            return;

        recruiterController.SetVacancy(runtime);
        vacancyCardBundle.VacancyTransform.localScale = Vector3.one;
    }

    public void Hide()
    {
        vacancyCardBundle.VacancyTransform.localScale = Vector3.zero;
        recruiterController.ClearComparison();
    }
}
