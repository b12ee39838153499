/*
 * Runs the vacancy lifecycle on the croupier's global turn events. At the start of a turn it may
 * open a new vacancy from the VacancySO list, placing a map pin through VacancyMapGenerator and a
 * route through VacancyRouteController. At the end of a turn it runs risk checks, ages Active
 * vacancies until they expire, and advances shifts for Assigned ones. activeVacancies and
 * vacancyPins are filled together and emptied together, and every opening or closing re-rolls the
 * turn when the next vacancy may appear. Other systems hand workers over through ReceiveMonster
 * and finish jobs through CloseWorkedVacancy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class VacancyController : MonoBehaviour
{
    [Header("Системы")]
    [SerializeField] private CroupierController croupier;
    [SerializeField] private VacancyMapGenerator vacancyMapGenerator;
    [SerializeField] private VacancyRouteController vacancyRouteController;
    [SerializeField] private WorkRiskController workRiskController;
    [SerializeField] private WorkerReturnController workerReturnController;

    [Header("Вакансии")]
    [SerializeField] private List<VacancySO> vacancies;

    [Header("Появление вакансий")]
    [SerializeField]
    [InspectorName("Максимум активных вакансий")]
    private int maxActiveVacancies;

    [SerializeField]
    [InspectorName("Первая вакансия на ходу")]
    private int firstVacancyTurn;

    [SerializeField]
    [InspectorName("Минимум ходов до следующей")]
    private int minTurnsBetweenVacancies;

    [SerializeField]
    [InspectorName("Максимум ходов до следующей")]
    private int maxTurnsBetweenVacancies;

    /// <summary>
    /// Earliest turn on which OnTurnStarted may open a vacancy. Start sets it to firstVacancyTurn,
    /// and SetNextVacancyTurn sets it again after each opening or closing.
    /// </summary>
    private int nextVacancyTurn;

    /// <summary>
    /// Holds Active and Assigned runtimes, including ones whose contract is already fully worked,
    /// until one of the close methods removes them. Its Count is what maxActiveVacancies limits.
    /// </summary>
    private readonly List<VacancyRuntime> activeVacancies = new();
    /// <summary>
    /// Filled only in GenerateNextVacancy, next to activeVacancies. Both close paths remove the
    /// entry and hand the pin back to the map generator so the address can be reused.
    /// </summary>
    private readonly Dictionary<VacancyRuntime, PinBundle> vacancyPins = new();

    public IReadOnlyList<VacancyRuntime> ActiveVacancies => activeVacancies;

    /// <summary>
    /// Raised only after the runtime has its pin and route and is stored, so handlers already see
    /// it in ActiveVacancies.
    /// </summary>
    public event Action<VacancyRuntime> VacancyGenerated;

    private void OnEnable()
    {
        croupier.GlobalTurnStarted += OnTurnStarted;
        croupier.GlobalTurnFinished += OnTurnFinished;
    }

    private void OnDisable()
    {
        croupier.GlobalTurnStarted -= OnTurnStarted;
        croupier.GlobalTurnFinished -= OnTurnFinished;
    }

    private void Start()
    {
        nextVacancyTurn = firstVacancyTurn;
    }

    private void OnTurnStarted(int currentTurn)
    {
        // With maxActiveVacancies 3 and three stored runtimes, nothing opens. A limit of zero or
        // less stops generation completely.
        if (activeVacancies.Count >= maxActiveVacancies)
            return;

        if (currentTurn < nextVacancyTurn)
            return;

        GenerateNextVacancy(currentTurn);
    }
    
    private void OnTurnFinished(int currentTurn)
    {
        if (workRiskController != null)
        {
            // Risks are checked before shifts advance and before lifetimes drop, so the check sees
            // this turn's state.
            workRiskController.CheckRisks(activeVacancies, currentTurn);
        }
        
        // Loops backward because CloseVacancy removes the current element. A forward loop would
        // skip the runtime that moves into its index.
        for (int i = activeVacancies.Count - 1; i >= 0; i--)
        {
            VacancyRuntime runtime = activeVacancies[i];

            if (runtime.Status == VacancyStatus.Assigned)
            {
                // Assigned vacancies do not age, because DaysRemaining only counts down while the
                // status is Active.
                ProcessWork(runtime, currentTurn);
                continue;
            }

            if (runtime.Status != VacancyStatus.Active)
                continue;

            // Example: a vacancy opened at the start of turn 5 with LifetimeDays 3 drops to 2, 1
            // and then 0 at the ends of turns 5, 6 and 7, so it expires on turn 7. A LifetimeDays
            // of 0 or less expires it at the end of its first turn.
            runtime.DaysRemaining--;

            if (runtime.DaysRemaining <= 0)
            {
                runtime.Status = VacancyStatus.Expired;
                CloseVacancy(runtime, currentTurn);
            }
        }
    }
    
    /// <summary>
    /// Returns false and changes nothing for null input, for a vacancy that is no longer Active, or
    /// for one that already has a monster. Otherwise it binds the monster, switches the vacancy to
    /// Assigned and redraws its pin.
    /// </summary>
    public bool ReceiveMonster(VacancyRuntime runtime, MonsterData monster)
    {
        if (runtime == null || runtime.Vacancy == null || monster == null)
        {
            return false;
        }

        if (runtime.Status != VacancyStatus.Active)
        {
            Debug.LogWarning($"VACANCY → вакансия {runtime.Vacancy.PositionName} уже недоступна");
            return false;
        }

        if (runtime.Monster != null)
        {
            Debug.LogWarning($"VACANCY → на вакансию {runtime.Vacancy.PositionName} уже есть сотрудник");
            return false;
        }

        runtime.Monster = monster;
        runtime.Status = VacancyStatus.Assigned;
        
        // The counters are reset so that the new worker starts its first shift with a full
        // ShiftDuration and no leftover waiting state.
        runtime.CompletedShifts = 0;
        runtime.WorkTurnsRemaining = runtime.Vacancy.ShiftDuration;
        
        runtime.ReadyWaitTurns = 0; 
        runtime.HomeWaitTurns = 0;
        runtime.WaitingForHome = false;
        
        SetPinBusy(runtime);

        Debug.Log($"VACANCY → принят сотрудник: {monster.Name}. {runtime.Vacancy.CompanyName} / " + $"{runtime.Vacancy.PositionName}");

        return true;
    }
    
    /// <summary>
    /// Advances the current shift by one turn, but only while the monster's StatusIndex equals
    /// Busy, so other states pause the count. Example: ShiftDuration 2 with ContractShifts 3 needs
    /// six Busy turns in total.
    /// </summary>
    private void ProcessWork(VacancyRuntime runtime, int currentTurn)
    {
        if (runtime.Monster == null)
            return;

        if (runtime.Monster.StatusIndex != (int)MonsterStatus.Busy)
            return;

        // Once the contract is fully worked, this guard keeps the runtime idle in the list until
        // CloseWorkedVacancy removes it.
        if (runtime.CompletedShifts >= runtime.Vacancy.ContractShifts)
            return;

        if (runtime.WorkTurnsRemaining <= 0)
            return;

        runtime.WorkTurnsRemaining--;
        UpdateBusyPin(runtime);

        Debug.Log($"WORK → {runtime.Monster.Name}: {runtime.Vacancy.PositionName}. " + $"До конца смены: {runtime.WorkTurnsRemaining}");

        if (runtime.WorkTurnsRemaining > 0)
            return;

        runtime.CompletedShifts++;
        UpdateWorkData(runtime);

        Debug.Log($"WORK → {runtime.Monster.Name} закончил смену " + $"{runtime.CompletedShifts}/" + $"{runtime.Vacancy.ContractShifts}");

        // A new shift starts on the same turn the previous one ends, so the pin immediately shows
        // 0/ShiftDuration.
        if (runtime.CompletedShifts < runtime.Vacancy.ContractShifts)
        {
            runtime.WorkTurnsRemaining = runtime.Vacancy.ShiftDuration;

            UpdateBusyPin(runtime);

            Debug.Log($"WORK → {runtime.Monster.Name}: началась следующая смена. " + $"{runtime.WorkTurnsRemaining} ходов");

            return;
        }
        
        // After the last shift, WorkTurnsRemaining stays 0 and the status stays Assigned, so the
        // pin shows the full shift.
        CompleteWorkData(runtime, currentTurn);

        runtime.ReadyWaitTurns = 0;

        UpdateBusyPin(runtime);

        Debug.Log($"WORK → {runtime.Monster.Name} полностью отработал: " + $"{runtime.Vacancy.PositionName}");
    }
    
    /// <summary>
    /// Copies progress into the history entry chosen by GetCurrentWorkData. If the monster has no
    /// Working entry, it does nothing.
    /// </summary>
    private void UpdateWorkData(VacancyRuntime runtime)
    {
        if (runtime == null || runtime.Monster == null)
        {
            return;
        }

        MonsterWorkData currentWork = GetCurrentWorkData(runtime.Monster);

        if (currentWork == null)
        {
            return;
        }

        currentWork.CompletedShifts = runtime.CompletedShifts;
        currentWork.Efficiency = runtime.Efficiency;
    }
    /// <summary>
    /// Marks the entry Completed with its end turn. Because of this, GetCurrentWorkData no longer
    /// returns that entry afterwards.
    /// </summary>
    private void CompleteWorkData(VacancyRuntime runtime, int currentTurn)
    {
        if (runtime == null || runtime.Monster == null)
        {
            return;
        }

        MonsterWorkData currentWork =
            GetCurrentWorkData(runtime.Monster);

        if (currentWork == null)
        {
            return;
        }

        currentWork.CompletedShifts = runtime.CompletedShifts;
        currentWork.Efficiency = runtime.Efficiency;
        currentWork.EndTurn = currentTurn;
        currentWork.Status = WorkStatus.Completed;
    }
    
    /// <summary>
    /// Searches from the newest entry, so if several are marked Working the most recent one gets
    /// the shift counts.
    /// </summary>
    private MonsterWorkData GetCurrentWorkData(MonsterData monster)
    {
        if (monster == null || monster.WorkHistory == null)
        {
            return null;
        }

        for (int i = monster.WorkHistory.Count - 1; i >= 0; i--)
        {
            MonsterWorkData work = monster.WorkHistory[i];

            if (work == null)
            {
                continue;
            }

            if (work.Status == WorkStatus.Working)
            {
                return work;
            }
        }

        return null;
    }

    /// <summary>
    /// Does nothing when the runtime has no monster or no pin. Otherwise the pin's second line
    /// switches from the position name to the worker's progress.
    /// </summary>
    public void SetPinBusy(VacancyRuntime runtime)
    {
        if (runtime == null || runtime.Monster == null)
        {
            return;
        }
    
        if (!vacancyPins.TryGetValue(runtime, out PinBundle pin))
        {
            return;
        }
    
        
        UpdateBusyPin(runtime);
    }

    private void UpdateBusyPin(VacancyRuntime runtime)
    {
        if (runtime == null || runtime.Monster == null)
        {
            return;
        }

        if (!vacancyPins.TryGetValue(runtime, out PinBundle pin))
        {
            return;
        }

        pin.PinName.text = runtime.Vacancy.CompanyName;

        int totalShiftTurns = runtime.Vacancy.ShiftDuration;
        // Example: ShiftDuration 3 with 1 turn remaining shows "2/3". The clamp keeps the value
        // between 0 and ShiftDuration even if WorkTurnsRemaining goes outside that range.
        int completedTurns = totalShiftTurns - runtime.WorkTurnsRemaining;
        completedTurns = Mathf.Clamp(completedTurns, 0, totalShiftTurns);

        pin.VacancyName.text = $"Работает: {runtime.Monster.Name}\n" + $"{completedTurns}/{totalShiftTurns} хода";
    }
    
    /// <summary>
    /// End path for a worked job. It removes the runtime from the list and the pin map, frees a
    /// slot under maxActiveVacancies, and re-rolls the next opening turn.
    /// </summary>
    public void CloseWorkedVacancy(VacancyRuntime runtime, int currentTurn)
    {
        if (runtime == null || runtime.Vacancy == null)
        {
            return;
        }

        runtime.Status = VacancyStatus.Completed;

        activeVacancies.Remove(runtime);

        // Работодателю больше не нужен pin.
        if (vacancyPins.TryGetValue(runtime, out PinBundle pin))
        {
            vacancyMapGenerator.Remove(pin);
            vacancyPins.Remove(runtime);
        }

        // The delay counts from the closing turn. Example: closing on turn 11 with delays of 2 to
        // 4 makes turn 13 to 15 the next possible opening, whatever value was there before.
        SetNextVacancyTurn(currentTurn);

        Debug.Log($"VACANCY → работа закрыта: {runtime.Vacancy.CompanyName} / " + $"{runtime.Vacancy.PositionName}. " + $"Лимит вакансий освобождён");
    }

    /// <summary>
    /// If no return controller is set, the arrival is ignored.
    /// </summary>
    public void ArrivedAtBase(VacancyRuntime runtime, MonsterActor actor)
    {
        if (workerReturnController == null)
        {
            return;
        }

        workerReturnController.ArrivedAtBase(runtime, actor);
    }

    private void GenerateNextVacancy(int currentTurn)
    {
        VacancySO vacancy = GetRandomAvailableVacancy();

        if (vacancy == null)
        {
            return;
        }

        VacancyRuntime runtime = new VacancyRuntime
        {
            Vacancy = vacancy,
            Status = VacancyStatus.Active,
            DaysRemaining = vacancy.LifetimeDays
        };

        PinBundle pin = vacancyMapGenerator.Generate(runtime);

        // The method returns before storing the runtime and before re-rolling, so nextVacancyTurn
        // stays reached and the next turn start tries again.
        if (pin == null)
        {
            Debug.LogWarning($"VACANCY → не удалось разместить: {vacancy.CompanyName} / " + $"{vacancy.PositionName}");
            
            return;
        }
        
        // These texts stay until a worker is assigned. Then UpdateBusyPin replaces the second line
        // with progress.
        pin.PinName.text = vacancy.CompanyName;
        pin.VacancyName.text = vacancy.PositionName;
        
        // The route is created before the runtime is stored, so it only exists for vacancies that
        // got a pin.
        vacancyRouteController.CreateRoute(runtime, pin);

        activeVacancies.Add(runtime);
        vacancyPins.Add(runtime, pin);

        Debug.Log($"VACANCY → появилась: {vacancy.CompanyName} / " + $"{vacancy.PositionName}");

        GameNarrator.Job($" Компании: {vacancy.CompanyName} требуется {vacancy.PositionName}");
        
        VacancyGenerated?.Invoke(runtime);

        SetNextVacancyTurn(currentTurn);
    }

    /// <summary>
    /// Skips templates that are already active, so one VacancySO is never open twice at once.
    /// Returns null when the list is empty or every template is in use.
    /// </summary>
    private VacancySO GetRandomAvailableVacancy()
    {
        if (vacancies == null || vacancies.Count == 0)
        {
            return null;
        }

        List<VacancySO> availableVacancies = new();

        foreach (VacancySO vacancy in vacancies)
        {
            if (vacancy == null)
            {
                continue;
            }

            if (IsVacancyOnMap(vacancy))
            {
                continue;
            }

            availableVacancies.Add(vacancy);
        }

        if (availableVacancies.Count == 0)
        {
            return null;
        }

        // The integer Random.Range excludes its upper bound, so every available index from 0 to
        // Count−1 can be picked.
        int randomIndex = Random.Range(0, availableVacancies.Count);

        return availableVacancies[randomIndex];
    }

    private bool IsVacancyOnMap(VacancySO vacancy)
    {
        if (vacancy == null)
        {
            return false;
        }

        foreach (VacancyRuntime runtime in activeVacancies)
        {
            if (runtime.Vacancy == vacancy)
            {
                return true;
            }
        }

        return false;
    }
    
    /// <summary>
    /// Looks first at the vacancies this controller holds, then at runtimes whose workers are on
    /// their way back. Returns null if neither has the monster.
    /// </summary>
    public VacancyRuntime GetAssignedVacancy(MonsterData monster)
    {
        if (monster == null)
        {
            return null;
        }

        foreach (VacancyRuntime runtime in activeVacancies)
        {
            if (runtime.Monster == monster)
            {
                return runtime;
            }
        }

        if (workerReturnController != null)
        {
            VacancyRuntime returningVacancy = workerReturnController.GetReturningVacancy(monster);

            if (returningVacancy != null)
            {
                return returningVacancy;
            }
        }

        return null;
    }

    /// <summary>
    /// Expiry path. It removes the route, then the pin, then the list entry, and re-rolls the next
    /// opening turn from the current turn.
    /// </summary>
    private void CloseVacancy(VacancyRuntime runtime, int currentTurn)
    {
        if (runtime == null || runtime.Vacancy == null)
        {
            return;
        }

        Debug.Log($"VACANCY → закрылась: {runtime.Vacancy.CompanyName} / " + $"{runtime.Vacancy.PositionName}");
        
        GameNarrator.Job($"Вакансия: {runtime.Vacancy.CompanyName} / " + $"{runtime.Vacancy.PositionName} отправлена в архив");

        vacancyRouteController.RemoveRoute(runtime);

        if (vacancyPins.TryGetValue(runtime, out PinBundle pin))
        {
            vacancyMapGenerator.Remove(pin);
            vacancyPins.Remove(runtime);
        }

        activeVacancies.Remove(runtime);

        SetNextVacancyTurn(currentTurn);
    }

    private void SetNextVacancyTurn(int currentTurn)
    {
        // Swapping the bounds keeps the range valid if they were set the wrong way round in the
        // Inspector. For example, 5 and 3 still give delays from 3 to 5.
        int minTurns = Mathf.Min(minTurnsBetweenVacancies, maxTurnsBetweenVacancies);
        int maxTurns = Mathf.Max(minTurnsBetweenVacancies, maxTurnsBetweenVacancies);

        // Adding 1 makes the maximum reachable. Bounds of 2 and 4 on turn 10 set the next turn to
        // 12, 13 or 14.
        int delayTurns = Random.Range(minTurns, maxTurns + 1);

        nextVacancyTurn = currentTurn + delayTurns;
    }
}
