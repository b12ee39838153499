/*
 * Shows a monster's whole work history as one instantiated template line per record under content,
 * and keeps the created lines so that Clear can destroy them. Build always clears first, so a null
 * monster, a null history or an empty history leaves the list empty, and rebuilding never piles up
 * old lines.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorkBookFactory : MonoBehaviour
{
   [SerializeField] private Transform content;
   [SerializeField] private MonsterCardWorkBookBundle template;

   /// <summary>
   /// Tracks only lines created here; the template itself is never destroyed.
   /// </summary>
   private readonly List<MonsterCardWorkBookBundle> createdLines = new();

   public void Build(MonsterData monster)
   {
      Clear();

      if (monster == null)
         return;

      if (monster.WorkHistory == null)
         return;

      if (monster.WorkHistory.Count == 0)
         return;

      foreach (MonsterWorkData workData in monster.WorkHistory)
      {
         if (workData == null)
            continue;

         CreateLine(workData);
      }
   }

   private void CreateLine(MonsterWorkData workData)
   {
      // Passing false keeps the template's local values under the new parent, and the scale is
      // then forced to one.
      MonsterCardWorkBookBundle line = Instantiate(template, content, false);
      line.WorkBookNameText.text = workData.CompanyName;
      line.WorkBookVacancyText.text = workData.PositionName;
      line.WorkBookMoneyText.text = workData.Salary.ToString();
      line.WorkBookContractText.text = workData.ContractShifts.ToString();
      line.WorkBookCompleteText.text = workData.CompletedShifts.ToString();
      line.WorkBookResultText.text = workData.Efficiency.ToString();
      line.WorkBookStatusText.text = GetStatusText(workData.Status);
      line.transform.localScale = Vector3.one;
      createdLines.Add(line);
   }

   public void Clear()
   {
      for (int i = 0; i < createdLines.Count; i++)
      {
         MonsterCardWorkBookBundle line = createdLines[i];
         if (line == null)
         {
            continue;
         }

         // Destroy runs at the end of the frame, so zeroing the scale hides the line at once for
         // the rest of this frame.
         line.transform.localScale = Vector3.zero;
         Destroy(line.gameObject);
      }

      createdLines.Clear();
   }

   /// <summary>
   /// Only Working and Completed have their own text, and any other status shows its enum name.
   /// </summary>
   private string GetStatusText(WorkStatus status)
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
