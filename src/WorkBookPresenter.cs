/// <summary>
/// Fills the single work book bundle on the monster card, taken from MonsterCardRouter.Instance,
/// with the last record in the monster's work history. It treats that final element as the current
/// job whatever its status is. If the monster, the router or the bundle is null, it does nothing.
/// If the history is missing or empty, or its last entry is null, all seven text fields are set
/// blank. Status text follows the same mapping as WorkBookFactory. Unlike the factory, it writes
/// into one existing bundle and instantiates nothing.
/// </summary>
public static class WorkBookPresenter
{
   public static void Show(MonsterData monster)
   {
      if (monster == null)
      {
         return;
      }

      MonsterCardRouter cardRouter = MonsterCardRouter.Instance;

      if (cardRouter == null)
      {
         return;
      }

      MonsterCardWorkBookBundle bundle = cardRouter.CardWorkBookBundle;

      if (bundle == null)
      {
         return;
      }

      if (monster.WorkHistory == null || monster.WorkHistory.Count == 0)
      {
         Clear(bundle);
         return;
      }

      MonsterWorkData currentWork = monster.WorkHistory[monster.WorkHistory.Count - 1];

      if (currentWork == null)
      {
         Clear(bundle);
         return;
      }

      bundle.WorkBookNameText.text = currentWork.CompanyName;
      bundle.WorkBookVacancyText.text = currentWork.PositionName;
      bundle.WorkBookMoneyText.text = currentWork.Salary.ToString();
      bundle.WorkBookContractText.text = currentWork.ContractShifts.ToString();
      bundle.WorkBookCompleteText.text = currentWork.CompletedShifts.ToString();
      bundle.WorkBookResultText.text = currentWork.Efficiency.ToString();
      bundle.WorkBookStatusText.text = GetStatusText(currentWork.Status);
   }

   private static void Clear(MonsterCardWorkBookBundle bundle)
   {
      bundle.WorkBookNameText.text = string.Empty;
      bundle.WorkBookVacancyText.text = string.Empty;
      bundle.WorkBookMoneyText.text = string.Empty;
      bundle.WorkBookContractText.text = string.Empty;
      bundle.WorkBookCompleteText.text = string.Empty;
      bundle.WorkBookResultText.text = string.Empty;
      bundle.WorkBookStatusText.text = string.Empty;
   }

   private static string GetStatusText(WorkStatus status)
   {
      switch (status)
      {
         case WorkStatus.Working:
            return "Работает";

         case WorkStatus.Completed:
            return "Завершено";

         default:
            return status.ToString();
      }
   }
}
