/*
 * Keeps a monster's work history in step with a vacancy. CreateWorkData appends a Working record
 * when a job starts. UpdateWorkData copies the shift count and efficiency from the runtime, and
 * CompleteWorkData copies them too and then closes the record. Update and Complete find the record
 * by scanning backwards for the newest entry still marked Working, so CreateWorkData has to come
 * first, and a completed record is never found again.
 */
using UnityEngine;

public class WorkBookWriter : MonoBehaviour
{
   public void CreateWorkData(MonsterData monster, VacancyRuntime runtime, int currentTurn)
   {
      if (monster == null)
      {
         return;
      }

      if (runtime == null)
      {
         return;
      }

      if (runtime.Vacancy == null)
      {
         return;
      }

      // The record starts with no shifts and zero efficiency. EndTurn stays 0 until
      // CompleteWorkData sets it.
      MonsterWorkData workData = new()
      {
         CompanyName = runtime.Vacancy.CompanyName,
         PositionName = runtime.Vacancy.PositionName,
         Salary = runtime.Vacancy.Salary,
         ContractShifts = runtime.Vacancy.ContractShifts,
         CompletedShifts = 0,
         Efficiency = 0,
         StartTurn = currentTurn,
         EndTurn = 0,
         Status = WorkStatus.Working
      };

      // The monster's WorkHistory must already exist, because the record is added to it directly.
      monster.WorkHistory.Add(workData);
   }

   public void UpdateWorkData(VacancyRuntime runtime)
   {
      if (runtime == null)
      {
         return;
      }

      if (runtime.Monster == null)
      {
         return;
      }

      // The monster comes from the runtime, so the runtime must still hold it when this is called.
      MonsterWorkData workData = GetCurrentWorkData(runtime.Monster);

      if (workData == null)
      {
         return;
      }

      workData.CompletedShifts = runtime.CompletedShifts;
      workData.Efficiency = runtime.Efficiency;
   }

   public void CompleteWorkData(VacancyRuntime runtime, int currentTurn)
   {
      if (runtime == null)
      {
         return;
      }

      if (runtime.Monster == null)
      {
         return;
      }

      MonsterWorkData workData = GetCurrentWorkData(runtime.Monster);

      if (workData == null)
      {
         return;
      }

      workData.CompletedShifts = runtime.CompletedShifts;
      workData.Efficiency = runtime.Efficiency;
      workData.EndTurn = currentTurn;
      workData.Status = WorkStatus.Completed;
   }

   private MonsterWorkData GetCurrentWorkData(MonsterData monster)
   {
      if (monster == null)
      {
         return null;
      }

      if (monster.WorkHistory == null)
      {
         return null;
      }

      // The newest Working entry wins. For a history of [Completed, Working, Working], index 2 is
      // returned. Null entries are skipped, and null is returned when no entry is Working.
      for (int i = monster.WorkHistory.Count - 1; i >= 0; i--)
      {
         MonsterWorkData workData = monster.WorkHistory[i];

         if (workData == null)
         {
            continue;
         }

         if (workData.Status != WorkStatus.Working)
         {
            continue;
         }

         return workData;
      }

      return null;
   }
}
