/*
 * Brings monsters home once they finish a contract. At each croupier turn start, it first retries
 * base places for workers already back and waiting, and then scans active vacancies for finished
 * contracts. A finished worker needs a duty-room body from TakeReadyBody and a map body at the
 * last node of the cached route. With both, the worker is set to FromWork, tracked in
 * returningVacancies and its vacancy is closed; without a ready body, the worker waits up to
 * maxReadyWaitTurns and then leaves as a white mob event. ArrivedAtBase then frees the duty-room
 * body and tries for a home body, and a worker who gets none is retried each turn up to
 * maxHomeWaitTurns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WorkerReturnController : MonoBehaviour
{
   [SerializeField] private CroupierController croupier;
   [SerializeField] private VacancyController vacancyController;
   [SerializeField] private VacancyRouteController vacancyRouteController;
   [SerializeField] private MonsterActorsController monsterActorsController;

   [Header("Возвращение после работы")]
   [SerializeField, InspectorName("Ходов ожидания места в дежурке")] private int maxReadyWaitTurns;
   [SerializeField, InspectorName("Ходов ожидания места на базе")] private int maxHomeWaitTurns;
   
   public event Action<MonsterData> MonsterArrivedAtBase;

   /// <summary>
   /// Runtimes stay here after their vacancy is closed and leave only when the worker gets a home
   /// body or hits the home wait limit.
   /// </summary>
   private readonly List<VacancyRuntime> returningVacancies = new List<VacancyRuntime>();

   private void OnEnable()
   {
      croupier.GlobalTurnStarted += OnTurnStarted;
   }

   private void OnDisable()
   {
      croupier.GlobalTurnStarted -= OnTurnStarted;
   }

   private void OnTurnStarted(int currentTurn)
   {
      // Runtimes registered by TryReturnWorkers this turn are not WaitingForHome yet, so this
      // first call skips them either way.
      TryGiveHomeToReturnedWorkers();
      TryReturnWorkers(currentTurn);
   }
   
   private void TryReturnWorkers(int currentTurn)
   {
      IReadOnlyList<VacancyRuntime> vacancies = vacancyController.ActiveVacancies;

      // Идём с конца, потому что CloseWorkedVacancy удаляет запись из списка
      for (int i = vacancies.Count - 1; i >= 0; i--)
      {
         VacancyRuntime vacancyRuntime = vacancies[i];

         if (vacancyRuntime == null)
         {
            continue;
         }

         if (vacancyRuntime.Monster == null)
         {
            continue;
         }

         if (vacancyRuntime.Vacancy == null)
         {
            continue;
         }

         if (vacancyRuntime.Status != VacancyStatus.Assigned)
         {
            continue;
         }

         // The contract counts as done once CompletedShifts reaches ContractShifts: with
         // ContractShifts 5, a worker with 5 completed shifts passes and one with 4 is skipped.
         if (vacancyRuntime.CompletedShifts < vacancyRuntime.Vacancy.ContractShifts)
         {
            continue;
         }

         // Монстр должен быть физически на карте.
         if (vacancyRuntime.Monster.StatusIndex != (int)MonsterStatus.Busy)
         {
            continue;
         }

         MonsterActor actor = monsterActorsController.GetActor(vacancyRuntime.Monster);

         if (actor == null)
         {
            continue;
         }

         IReadOnlyList<RoadNode> nodeRoute = vacancyRouteController.GetNodeRoute(vacancyRuntime);

         if (nodeRoute == null || nodeRoute.Count < 2)
         {
            Debug.LogWarning("WORK RETURN → для " + vacancyRuntime.Monster.Name + " не найден маршрут");
            continue;
         }

         // The last node of the cached route is where the map body is placed.
         RoadNode bananaNode = nodeRoute[nodeRoute.Count - 1];

         if (bananaNode == null)
         {
            continue;
         }

         Vector3 basePosition = bananaNode.NodeTransform.position;

         if (actor.TakeReadyBody())
         {
            // If the map body fails, the ready body is given back so nothing is held. The worker
            // is retried next turn, and this turn does not count as a wait.
            if (!actor.TakeMapBody(basePosition))
            {
               actor.ReturnReadyBody();
               continue;
            }

            // The status goes to FromWork before the vacancy is closed, so the close logic sees the
            // monster already leaving.
            vacancyRuntime.Monster.StatusIndex = (int)MonsterStatus.FromWork;

            RegisterReturning(vacancyRuntime);
            vacancyController.CloseWorkedVacancy(vacancyRuntime, currentTurn);

            Debug.Log("WORK RETURN → " + vacancyRuntime.Monster.Name + " получил место в дежурке и идёт с работы");
            GameNarrator.Arb(vacancyRuntime.Monster.Name + " возвращается с работы на базу");
         }
         else
         {
            // With maxReadyWaitTurns 3, turns one and two only log, and on turn three the counter
            // reaches 3 and the fallback runs.
            vacancyRuntime.ReadyWaitTurns++;

            Debug.Log("WORK RETURN → " + vacancyRuntime.Monster.Name + " ждёт MobReady: " + string.Format("{0}/{1}", vacancyRuntime.ReadyWaitTurns, maxReadyWaitTurns));
            
            if (vacancyRuntime.ReadyWaitTurns >= maxReadyWaitTurns)
            {
               // If the map body fails here, the counter stays at or above the limit, so the
               // fallback is tried again next turn after TakeReadyBody is tried first.
               if (!actor.TakeMapBody(basePosition))
               {
                  continue;
               }

               vacancyRuntime.Monster.StatusIndex = (int)MonsterStatus.FromWork;

               // On this path the worker is handed to a WorkToBase white mob event without holding
               // a duty-room body.
               WhiteMobEvents.Add(actor, WhiteMobTask.WorkToBase, vacancyRuntime);

               RegisterReturning(vacancyRuntime);
               vacancyController.CloseWorkedVacancy(vacancyRuntime, currentTurn);

               Debug.Log("WORK RETURN → " + vacancyRuntime.Monster.Name + " не дождался MobReady и возвращается белым");
               GameNarrator.Arb(vacancyRuntime.Monster.Name + " возвращается с работы на базу");
            }
         }
      }
   }
   
   private void RegisterReturning(VacancyRuntime runtime)
   {
      if (runtime == null)
      {
         return;
      }

      // A runtime that is already tracked is not added a second time.
      if (returningVacancies.Contains(runtime))
      {
         return;
      }

      returningVacancies.Add(runtime);
   }

   /// <summary>
   /// Called from outside this class when the worker reaches the base. The MonsterArrivedAtBase
   /// event fires whether or not a home body was free.
   /// </summary>
   public void ArrivedAtBase(VacancyRuntime runtime, MonsterActor actor)
   {
      if (runtime == null)
      {
         return;
      }

      if (runtime.Monster == null)
      {
         return;
      }

      if (actor == null)
      {
         return;
      }

      // The duty room body is freed on arrival, and the status goes to Resting while a base place
      // is looked for.
      actor.ReturnReadyBody();
      runtime.Monster.StatusIndex = (int)MonsterStatus.Resting;

      if (actor.TakeHomeBody())
      {
         // The map body is released only once a home body is held.
         actor.ReturnMapBody();

         runtime.Monster.StatusIndex = (int)MonsterStatus.Unemployed;
         returningVacancies.Remove(runtime);

         Debug.Log("HOME → " + runtime.Monster.Name + " сразу получил место на базе");
         GameNarrator.Arb(runtime.Monster.Name + " зашел на базу");

         MonsterArrivedAtBase?.Invoke(runtime.Monster);
         return;
      }

      runtime.WaitingForHome = true;
      // The counter restarts here, so the home wait limit is counted from arrival.
      runtime.HomeWaitTurns = 0;

      Debug.Log("HOME → " + runtime.Monster.Name + " вернулся на базу и ждёт место");
      GameNarrator.Arb(runtime.Monster.Name + " вернулся на базу и ждёт место");
      MonsterArrivedAtBase?.Invoke(runtime.Monster);
   }

   private void TryGiveHomeToReturnedWorkers()
   {
      // Walks the list backwards because entries are removed with RemoveAt(i) inside the loop.
      for (int i = returningVacancies.Count - 1; i >= 0; i--)
      {
         VacancyRuntime runtime = returningVacancies[i];

         if (runtime == null)
         {
            continue;
         }

         if (!runtime.WaitingForHome)
         {
            continue;
         }

         if (runtime.Monster == null)
         {
            continue;
         }

         MonsterActor actor = monsterActorsController.GetActor(runtime.Monster);

         if (actor == null)
         {
            continue;
         }

         if (actor.TakeHomeBody())
         {
            runtime.WaitingForHome = false;
            runtime.Monster.StatusIndex = (int)MonsterStatus.Unemployed;

            actor.ReturnMapBody();
            returningVacancies.RemoveAt(i);

            Debug.Log("HOME → " + runtime.Monster.Name + " получил место на базе");
            GameNarrator.Arb(runtime.Monster.Name + " получил место на базе");
         }
         else
         {
            runtime.HomeWaitTurns++;

            Debug.Log("HOME → " + runtime.Monster.Name + " ждёт место: " + string.Format("{0}/{1}", runtime.HomeWaitTurns, maxHomeWaitTurns));
            GameNarrator.Arb(runtime.Monster.Name + " ждёт место на базе: " + string.Format("{0}/{1}", runtime.HomeWaitTurns, maxHomeWaitTurns));

            // Once the wait limit is hit, the status is reset to Unemployed and the worker is sent
            // away as a white mob event; the map body is not returned on this path.
            if (runtime.HomeWaitTurns >= maxHomeWaitTurns)
            {
               runtime.WaitingForHome = false;
               runtime.Monster.StatusIndex = (int)MonsterStatus.Unemployed;

               WhiteMobEvents.Add(actor, WhiteMobTask.BaseToStation, runtime);

               returningVacancies.RemoveAt(i);

               Debug.Log("HOME → " + runtime.Monster.Name + " не дождался места и уходит в НИИ");
               GameNarrator.Arb(runtime.Monster.Name + " не дождался места и уходит в НИИ");
            }
         }
      }
   }

   /// <summary>
   /// Matches the monster by reference and returns the first hit. It returns null once the runtime
   /// has left the list.
   /// </summary>
   public VacancyRuntime GetReturningVacancy(MonsterData monster)
   {
      if (monster == null)
      {
         return null;
      }

      foreach (VacancyRuntime runtime in returningVacancies)
      {
         if (runtime == null)
         {
            continue;
         }

         if (ReferenceEquals(runtime.Monster, monster))
         {
            return runtime;
         }
      }

      return null;
   }
}
