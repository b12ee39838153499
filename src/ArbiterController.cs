/*
 * Runs each game turn on the city map. It counts the participants and starts the turn on the
 * croupier, then answers the croupier's per-participant events: white mobs walk road step points,
 * coloured mobs walk colour-bridge routes by a dice roll, and the red player passes. Each handler
 * ends its participant by calling croupier.CompleteCurrentParticipant, and for moves that call
 * comes only after the awaited tweens finish. Progress across turns is stored in the runtime
 * objects (RouteIndex, RouteInitialized) and in two dictionaries keyed by actor.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

public class ArbiterController : MonoBehaviour
{
    [Header("Системы")]
    [SerializeField] private CroupierController croupier;
    /// <summary>
    /// Indexed by the white index that the croupier passes to OnWhiteTurnStarted; its Count is the
    /// white participant count for StartTurn.
    /// </summary>
    [SerializeField] private WhiteMobController whiteMobController;
    /// <summary>
    /// Its Actors array is counted by GetColoredCount and indexed in the same order by
    /// GetColoredActor, so both rely on the same array and statuses within one turn.
    /// </summary>
    [SerializeField] private DutyRoomWardrobe dutyRoomWardrobe;
    [SerializeField] private VacancyController vacancyController;
    /// <summary>
    /// Supplies a vacancy's road node route, used for white mobs returning from work and for
    /// coloured mobs' colour routes.
    /// </summary>
    [SerializeField] private VacancyRouteController vacancyRouteController;
    [SerializeField] private DiceController diceController;
    [SerializeField] private RecruiterController recruiterController;
    [SerializeField] private MonsterActorsController monsterActorsController;

    [Header("Новая дорожная система")]
    [SerializeField] private RoadPathfinder roadPathfinder;
    [SerializeField] private RoadStepPointController roadStepPointController;
    /// <summary>
    /// Turns a road node route into ColorPoints, which are marked with the colours of the mobs
    /// heading through them.
    /// </summary>
    [SerializeField] private ColorBridgeController colorBridgeController;

    [Header("Адреса")]
    [SerializeField] private CityAddress inquisitionAddress;
    [SerializeField] private CityAddress bananaAddress;

    [Header("Белые")]
    [SerializeField] private int whiteSteps;
    /// <summary>
    /// Failed home-body retries after arrival before a white mob turns back to the station; see
    /// TryTakeArrivalHome for a worked count.
    /// </summary>
    [SerializeField, InspectorName("Ходов ожидания HOME для прибывшего")] private int maxArrivalHomeWaitTurns;

    [Header("Движение")]
    [SerializeField] private float stepDuration;

    /// <summary>
    /// Coloured progress that persists across turns: created on a mob's first coloured move and
    /// removed when it starts work or reaches base.
    /// </summary>
    private readonly Dictionary<MonsterActor, ColoredMobRuntime> coloredMobs = new Dictionary<MonsterActor, ColoredMobRuntime>();
    /// <summary>
    /// Points each actor is currently marked on, kept so that ClearColorRoute removes exactly those
    /// marks.
    /// </summary>
    private readonly Dictionary<MonsterActor, List<ColorPoint>> activeColorRoutes = new Dictionary<MonsterActor, List<ColorPoint>>();

    /// <summary>
    /// Set by StartTurn and consumed once by OnGlobalTurnStarted, so the no-participants line is
    /// narrated once, for a turn that had none.
    /// </summary>
    private bool announceNoParticipants;

    /// <summary>
    /// Subscriptions mirror OnDisable, so the handlers stop running while the component is
    /// disabled.
    /// </summary>
    private void OnEnable()
    {
        croupier.GlobalTurnStarted += OnGlobalTurnStarted;
        croupier.WhiteTurnStarted += OnWhiteTurnStarted;
        croupier.ColoredTurnStarted += OnColoredTurnStarted;
        croupier.RedTurnStarted += OnRedTurnStarted;
    }

    private void OnDisable()
    {
        croupier.GlobalTurnStarted -= OnGlobalTurnStarted;
        croupier.WhiteTurnStarted -= OnWhiteTurnStarted;
        croupier.ColoredTurnStarted -= OnColoredTurnStarted;
        croupier.RedTurnStarted -= OnRedTurnStarted;
    }

    /// <summary>
    /// Places a monster on the map at the first point of the base-to-station path and registers it
    /// as a white mob; the walking happens in later white turns. Returns false and registers
    /// nothing when the monster, its actor, the path, a route of two or more points, or a map body
    /// is missing.
    /// </summary>
    public bool SendMonsterHome(MonsterData monster)
    {
        if (monster == null)
        {
            return false;
        }

        MonsterActor actor = monsterActorsController.GetActor(monster);

        if (actor == null)
        {
            Debug.LogWarning("ARBITER → Actor для " + monster.Name + " не найден");
            return false;
        }

        bool pathBuilt = roadPathfinder.BuildPath(bananaAddress, inquisitionAddress);

        if (pathBuilt == false)
        {
            Debug.LogWarning("ARBITER → не удалось построить путь домой для " + monster.Name);
            return false;
        }

        roadStepPointController.BuildStepPoints();

        IReadOnlyList<Transform> route = roadStepPointController.RouteSteps;

        // A walk needs a start point and at least one more point.
        if (route == null || route.Count < 2)
        {
            return false;
        }

        bool tookBody = actor.TakeMapBody(route[0].position);

        if (tookBody == false)
        {
            Debug.LogWarning("ARBITER → " + monster.Name + " не получил MobMap для ухода домой");
            return false;
        }

        // The actor's home and ready bodies are released only once a map body is taken at the
        // station end of the path, so a refused send-home leaves the monster where it was.
        actor.ReturnHomeBody();
        actor.ReturnReadyBody();

        // The BaseToStation task makes this actor's later white turns run MoveWhiteBaseToStation.
        WhiteMobEvents.Add(actor, WhiteMobTask.BaseToStation);

        Debug.Log("ARBITER → " + monster.Name + " подписал заявление и отправляется в свой мир");
        GameNarrator.Arb(monster.Name + " отправляется отдыхать в свой мир");
        return true;
    }

    /// <summary>
    /// Hands the monster to the recruiter only when its check transform is at unit scale (Unity
    /// compares Vector3 approximately) and a vacancy is open; otherwise returns false and changes
    /// nothing.
    /// </summary>
    public bool SelectMonster(MonsterData monster)
    {
        if (monster == null)
        {
            return false;
        }

        if (recruiterController.CheckTransform.localScale != Vector3.one)
        {
            return false;
        }

        if (recruiterController.HasVacancy == false)
        {
            return false;
        }

        recruiterController.SetMonster(monster);
        return true;
    }

    /// <summary>
    /// Counts participants and starts the turn. The red player joins only if at least one white or
    /// coloured mob does: 2 whites and 0 coloured give counts 2, 0, 1, while 0 and 0 give 0, 0, 0
    /// and set the announcement flag.
    /// </summary>
    public void StartTurn()
    {
        int whiteCount = whiteMobController.Count;
        int coloredCount = GetColoredCount();
        int redCount = coloredCount > 0 || whiteCount > 0 ? 1 : 0;

        announceNoParticipants = whiteCount == 0 && coloredCount == 0;

        if (announceNoParticipants)
        {
            Debug.Log("ARBITER → Нет активных участников. Загляните в аську!");
        }

        croupier.StartTurn(whiteCount, coloredCount, redCount);
    }

    /// <summary>
    /// Narrates StartTurn's flag once and clears it, so later global-turn events stay silent.
    /// </summary>
    private void OnGlobalTurnStarted(int currentTurn)
    {
        if (announceNoParticipants == false)
        {
            return;
        }

        announceNoParticipants = false;
        GameNarrator.Arb("Нет активных участников. Загляните в аську!");
    }

    /// <summary>
    /// Finds the white mob for the croupier's index and dispatches on its task. A missing mob or
    /// actor ends the participant at once. Move coroutines are not awaited; each one calls
    /// CompleteCurrentParticipant itself. Homeless and Delivery mobs have no white move and finish
    /// immediately.
    /// </summary>
    private void OnWhiteTurnStarted(int index)
    {
        WhiteMobRuntime white = whiteMobController.Get(index);

        if (white == null || white.Actor == null)
        {
            croupier.CompleteCurrentParticipant();
            return;
        }

        switch (white.Task)
        {
            case WhiteMobTask.StationToBase:
                MoveWhiteStationToBase(white).Forget();
                break;

            case WhiteMobTask.BaseToStation:
                MoveWhiteBaseToStation(white).Forget();
                break;

            case WhiteMobTask.WorkToBase:
                MoveWhiteWorkToBase(white).Forget();
                break;

            case WhiteMobTask.Homeless:
            case WhiteMobTask.Delivery:
                croupier.CompleteCurrentParticipant();
                break;
        }
    }

    /// <summary>
    /// Walks a white mob from station to base, up to whiteSteps points per turn, resuming from
    /// white.RouteIndex. The path is rebuilt every turn, and the stored index is applied to it. On
    /// the first turn the body is snapped to the route start. Reaching the last point hands over to
    /// TryTakeArrivalHome, which also ends the turn.
    /// </summary>
    private async UniTaskVoid MoveWhiteStationToBase(WhiteMobRuntime white)
    {
        MonsterActor actor = white.Actor;

        if (actor.MapBody == null)
        {
            croupier.CompleteCurrentParticipant();
            return;
        }

        bool pathBuilt = roadPathfinder.BuildPath(inquisitionAddress, bananaAddress);

        if (pathBuilt == false)
        {
            croupier.CompleteCurrentParticipant();
            return;
        }

        roadStepPointController.BuildStepPoints();

        IReadOnlyList<Transform> route = roadStepPointController.RouteSteps;

        if (route == null || route.Count < 2)
        {
            croupier.CompleteCurrentParticipant();
            return;
        }

        if (white.RouteInitialized == false)
        {
            white.RouteIndex = 0;
            white.RouteInitialized = true;

            actor.MapBody.MobTransform.position = route[0].position;

            Debug.Log("ARBITER → " + actor.MonsterData.Name + " прибыл в город");
            Debug.Log("ARBITER → " + actor.MonsterData.Name + " идет на базу");
        }

        int currentIndex = white.RouteIndex;
        int lastIndex = route.Count - 1;

        // The mob is already at the end from an earlier turn, for instance while waiting for a
        // home slot, so it retries arrival without moving.
        if (currentIndex >= lastIndex)
        {
            TryTakeArrivalHome(white);
            return;
        }

        // Hides the points already passed but keeps route[0] shown; each point reached below is
        // hidden once its tween ends.
        ShowForwardRemaining(route, currentIndex, true);

        int stepsMade = 0;

        // Example: whiteSteps 3, RouteIndex 5 and 7 points (lastIndex 6): one step to index 6 is
        // made, the loop stops, and the mob arrives this turn.
        while (stepsMade < whiteSteps && currentIndex < lastIndex)
        {
            currentIndex++;

            Transform nextPoint = route[currentIndex];

            await actor.MapBody.MobTransform
                .DOMove(nextPoint.position, stepDuration)
                .AsyncWaitForCompletion();

            // The index is saved after each finished tween, so the next turn resumes from the last
            // point actually reached.
            white.RouteIndex = currentIndex;
            stepsMade++;

            nextPoint.localScale = Vector3.zero;

            Debug.Log("ARBITER → " + actor.MonsterData.Name + ": " + $"шаг {stepsMade}/{whiteSteps}");
        }

        if (currentIndex >= lastIndex)
        {
            TryTakeArrivalHome(white);
            return;
        }

        croupier.CompleteCurrentParticipant();
    }

    /// <summary>
    /// Gives an arrived white mob a home body at base. On success it becomes Unemployed, leaves the
    /// white events and frees its map body. The first failure starts waiting with a count of 0, and
    /// each later failure adds one. When the count reaches maxArrivalHomeWaitTurns the mob turns
    /// back. Example with a maximum of 2: it fails on arrival, fails again next turn (count 1), and
    /// on the turn after that (count 2) it switches to BaseToStation. Each branch ends the turn.
    /// </summary>
    private void TryTakeArrivalHome(WhiteMobRuntime white)
    {
        MonsterActor actor = white.Actor;

        if (white.WaitingForHome == false)
        {
            bool tookHomeBody = actor.TakeHomeBody();

            if (tookHomeBody)
            {
                actor.MonsterData.StatusIndex = (int)MonsterStatus.Unemployed;
                WhiteMobEvents.Remove(actor);
                actor.ReturnMapBody();

                croupier.CompleteCurrentParticipant();
                return;
            }

            white.WaitingForHome = true;
            white.HomeWaitTurns = 0;

            Debug.Log("ARBITER → " + actor.MonsterData.Name + " не получил место на базе и начинает ждать");
            croupier.CompleteCurrentParticipant();
            return;
        }

        bool tookWaitingHomeBody = actor.TakeHomeBody();

        if (tookWaitingHomeBody)
        {
            actor.MonsterData.StatusIndex = (int)MonsterStatus.Unemployed;
            WhiteMobEvents.Remove(actor);
            actor.ReturnMapBody();

            croupier.CompleteCurrentParticipant();
            return;
        }

        white.HomeWaitTurns++;

        Debug.Log("ARBITER → " + actor.MonsterData.Name + " ждёт место на базе. Ход ожидания: " + $"{white.HomeWaitTurns}/{maxArrivalHomeWaitTurns}");

        if (white.HomeWaitTurns < maxArrivalHomeWaitTurns)
        {
            croupier.CompleteCurrentParticipant();
            return;
        }

        // With RouteInitialized cleared, MoveWhiteBaseToStation places the body at the base end of
        // its own path on the next white turn.
        white.Task = WhiteMobTask.BaseToStation;
        white.HomeWaitTurns = 0;
        white.WaitingForHome = false;
        white.RouteInitialized = false;

        Debug.Log("ARBITER → " + actor.MonsterData.Name + " не дождался места на базе и отправляется обратно в НИИ");
        croupier.CompleteCurrentParticipant();
    }

    /// <summary>
    /// Uses the same per-turn step loop as the station-to-base walk, but on the
    /// banana-to-inquisition path. Reaching its last point calls LeaveCity, which removes the
    /// monster from the city and ends the turn.
    /// </summary>
    private async UniTaskVoid MoveWhiteBaseToStation(WhiteMobRuntime white)
    {
        MonsterActor actor = white.Actor;

        if (actor.MapBody == null)
        {
            croupier.CompleteCurrentParticipant();
            return;
        }

        bool pathBuilt = roadPathfinder.BuildPath(bananaAddress, inquisitionAddress);

        if (pathBuilt == false)
        {
            croupier.CompleteCurrentParticipant();
            return;
        }

        roadStepPointController.BuildStepPoints();

        IReadOnlyList<Transform> route = roadStepPointController.RouteSteps;

        if (route == null || route.Count < 2)
        {
            croupier.CompleteCurrentParticipant();
            return;
        }

        if (white.RouteInitialized == false)
        {
            white.RouteIndex = 0;
            white.RouteInitialized = true;

            actor.MapBody.MobTransform.position = route[0].position;
            Debug.Log("ARBITER → " + actor.MonsterData.Name + " отправляется с базы обратно в НИИ");
        }

        int currentIndex = white.RouteIndex;
        int lastIndex = route.Count - 1;

        if (currentIndex >= lastIndex)
        {
            LeaveCity(actor);
            return;
        }

        ShowForwardRemaining(route, currentIndex, true);

        int stepsMade = 0;

        while (stepsMade < whiteSteps && currentIndex < lastIndex)
        {
            currentIndex++;

            Transform nextPoint = route[currentIndex];

            await actor.MapBody.MobTransform
                .DOMove(nextPoint.position, stepDuration)
                .AsyncWaitForCompletion();

            white.RouteIndex = currentIndex;
            stepsMade++;

            nextPoint.localScale = Vector3.zero;

            Debug.Log("ARBITER → " + actor.MonsterData.Name + ": " + $"шаг к НИИ {stepsMade}/{whiteSteps}");
        }

        if (currentIndex >= lastIndex)
        {
            LeaveCity(actor);
            return;
        }

        croupier.CompleteCurrentParticipant();
    }

    /// <summary>
    /// Walks a white mob from its vacancy back to base along the vacancy's node route. Unlike the
    /// other white walks, it takes a map body on its first turn at route[0]. Reaching the last
    /// point removes the mob from the white events and reports the arrival to the vacancy
    /// controller.
    /// </summary>
    private async UniTaskVoid MoveWhiteWorkToBase(WhiteMobRuntime white)
    {
        MonsterActor actor = white.Actor;
        VacancyRuntime vacancy = white.Vacancy;

        if (actor == null || vacancy == null)
        {
            croupier.CompleteCurrentParticipant();
            return;
        }

        IReadOnlyList<RoadNode> nodeRoute = vacancyRouteController.GetNodeRoute(vacancy);

        if (nodeRoute == null || nodeRoute.Count < 2)
        {
            Debug.LogWarning("ARBITER → для возвращения " + actor.MonsterData.Name + " не найден маршрут вакансии");
            croupier.CompleteCurrentParticipant();
            return;
        }

        roadStepPointController.BuildStepPoints(nodeRoute, true);

        IReadOnlyList<Transform> route = roadStepPointController.RouteSteps;

        if (route == null || route.Count < 2)
        {
            croupier.CompleteCurrentParticipant();
            return;
        }

        int lastIndex = route.Count - 1;

        if (white.RouteInitialized == false)
        {
            Vector3 startPosition = route[0].position;
            bool tookBody = actor.TakeMapBody(startPosition);

            if (tookBody == false)
            {
                Debug.LogWarning("ARBITER → " + actor.MonsterData.Name + " не получил MobMap для возвращения с работы");
                croupier.CompleteCurrentParticipant();
                return;
            }

            white.RouteIndex = 0;
            white.RouteInitialized = true;
        }

        // Later turns skip the first-turn branch, so the map body is checked again here before it
        // is moved.
        if (actor.MapBody == null)
        {
            croupier.CompleteCurrentParticipant();
            return;
        }

        int currentIndex = white.RouteIndex;

        // The point the mob stands on is hidden and points ahead are shown; route[0] stays
        // visible.
        ShowForwardRemaining(route, currentIndex, true);

        int stepsMade = 0;

        while (stepsMade < whiteSteps && currentIndex < lastIndex)
        {
            currentIndex++;

            Transform nextPoint = route[currentIndex];

            await actor.MapBody.MobTransform
                .DOMove(nextPoint.position, stepDuration)
                .AsyncWaitForCompletion();

            white.RouteIndex = currentIndex;
            stepsMade++;

            nextPoint.localScale = Vector3.zero;

            Debug.Log("ARBITER → " + actor.MonsterData.Name + ": " + $"шаг домой {stepsMade}/{whiteSteps}");
        }

        // Arrival ends white-mob handling for this actor; the vacancy controller takes over from
        // base.
        if (currentIndex >= lastIndex)
        {
            WhiteMobEvents.Remove(actor);
            vacancyController.ArrivedAtBase(vacancy, actor);
            croupier.CompleteCurrentParticipant();
            return;
        }

        croupier.CompleteCurrentParticipant();
    }

    /// <summary>
    /// Location and StatusIndex are reset to World and Unemployed before saving, so the saved
    /// database reflects that the monster has left.
    /// </summary>
    private void LeaveCity(MonsterActor actor)
    {
        Debug.Log("ARBITER → " + actor.MonsterData.Name + " ушёл через НИИ");

        actor.MonsterData.Location = (int)CityAddressType.World;
        actor.MonsterData.StatusIndex = (int)MonsterStatus.Unemployed;

        WhiteMobEvents.Remove(actor);
        actor.ReturnMapBody();
        MonsterDatabaseService.Save();

        Debug.Log("ARBITER → " + actor.MonsterData.Name + " вернулся в свой мир и снова доступен в аське");
        // The actor is released last, after its data is saved and its map body returned.
        monsterActorsController.ReleaseActor(actor);
        croupier.CompleteCurrentParticipant();
    }

    /// <summary>
    /// Not awaited; RunColoredTurn and the move methods finish the participant themselves.
    /// </summary>
    private void OnColoredTurnStarted(int index, int diceResult)
    {
        RunColoredTurn(index, diceResult).Forget();
    }

    /// <summary>
    /// ToWork means heading to work and FromWork means heading to base. Any other value ends the
    /// turn without moving. This matches NeedsColoredTurn.
    /// </summary>
    private async UniTaskVoid RunColoredTurn(int index, int diceResult)
    {
        // The index counts only actors that need a coloured turn, in wardrobe order, which is the
        // same order GetColoredCount used to size the turn.
        MonsterActor actor = GetColoredActor(index);

        if (actor == null)
        {
            croupier.CompleteCurrentParticipant();
            return;
        }

        VacancyRuntime vacancy = vacancyController.GetAssignedVacancy(actor.MonsterData);

        if (vacancy == null)
        {
            croupier.CompleteCurrentParticipant();
            return;
        }

        ColoredMobTask task;

        if (actor.MonsterData.StatusIndex == (int)MonsterStatus.ToWork)
        {
            task = ColoredMobTask.ToWork;
        }
        else if (actor.MonsterData.StatusIndex == (int)MonsterStatus.FromWork)
        {
            task = ColoredMobTask.ToBase;
        }
        else
        {
            croupier.CompleteCurrentParticipant();
            return;
        }

        // The roll is shown in the actor's current colour, and movement begins only after the dice
        // animation has been awaited.
        Color diceColor = actor.CurrentColor;
        GameNarrator.Croupier($"{actor.MonsterData.Name} — выпало: {diceResult}");

        await diceController.ShowRoll(actor.MonsterData, diceResult, diceColor);

        ColoredMobRuntime colored = GetColoredRuntime(actor, vacancy, task);

        MoveColored(colored, diceResult).Forget();
    }

    /// <summary>
    /// Returns the actor's stored coloured progress, creating it on first use. If the task or
    /// vacancy differs from the stored one, for instance ToWork changing to ToBase, the old colour
    /// marks are cleared and progress resets, so the next walk sets itself up again from the proper
    /// end of the route.
    /// </summary>
    private ColoredMobRuntime GetColoredRuntime(MonsterActor actor, VacancyRuntime vacancy, ColoredMobTask task)
    {
        if (coloredMobs.TryGetValue(actor, out ColoredMobRuntime colored) == false)
        {
            colored = new ColoredMobRuntime
            {
                Actor = actor,
                Vacancy = vacancy,
                Task = task,
                RouteIndex = 0,
                RouteInitialized = false
            };

            coloredMobs.Add(actor, colored);
            return colored;
        }

        if (colored.Task != task || colored.Vacancy != vacancy)
        {
            ClearColorRoute(actor);

            colored.Task = task;
            colored.Vacancy = vacancy;
            colored.RouteIndex = 0;
            colored.RouteInitialized = false;
        }

        return colored;
    }

    /// <summary>
    /// Gets the vacancy's node route, converts it to colour points, and walks forward for ToWork or
    /// backward for any other task. The colour route is fetched every turn, and the stored
    /// RouteIndex is applied to it.
    /// </summary>
    private async UniTaskVoid MoveColored(ColoredMobRuntime colored, int diceResult)
    {
        MonsterActor actor = colored.Actor;
        VacancyRuntime vacancy = colored.Vacancy;

        if (actor == null || vacancy == null)
        {
            croupier.CompleteCurrentParticipant();
            return;
        }

        IReadOnlyList<RoadNode> nodeRoute = vacancyRouteController.GetNodeRoute(vacancy);

        if (nodeRoute == null || nodeRoute.Count < 2)
        {
            Debug.LogWarning("ARBITER → нет node route для " + actor.MonsterData.Name);
            croupier.CompleteCurrentParticipant();
            return;
        }

        List<ColorPoint> route = colorBridgeController.GetRoute(nodeRoute);

        if (route == null || route.Count < 2)
        {
            Debug.LogWarning("ARBITER → нет color route для " + actor.MonsterData.Name);
            croupier.CompleteCurrentParticipant();
            return;
        }

        if (colored.Task == ColoredMobTask.ToWork)
        {
            await MoveColoredForward(colored, route, diceResult);
            return;
        }

        await MoveColoredBackward(colored, route, diceResult);
    }

    /// <summary>
    /// Moves up to diceResult points toward the work end, which is the last index. The first call
    /// places or takes the map body at route[0] and marks every later point in the actor's colour;
    /// each point reached is unmarked. Arriving at the last index calls StartWork, which also ends
    /// the turn.
    /// </summary>
    private async UniTask MoveColoredForward(ColoredMobRuntime colored, IReadOnlyList<ColorPoint> route, int diceResult)
    {
        MonsterActor actor = colored.Actor;
        int lastIndex = route.Count - 1;

        if (colored.RouteInitialized == false)
        {
            ColorPoint startPoint = route[0];

            if (startPoint == null || startPoint.PointTransform == null)
            {
                croupier.CompleteCurrentParticipant();
                return;
            }

            Vector3 startPosition = startPoint.PointTransform.position;

            // An existing map body is reused and moved to the start instead of taking a second
            // one.
            if (actor.MapBody == null)
            {
                bool tookBody = actor.TakeMapBody(startPosition);

                if (tookBody == false)
                {
                    Debug.LogWarning("ARBITER → " + actor.MonsterData.Name + " не получил MobMap для пути на работу");
                    croupier.CompleteCurrentParticipant();
                    return;
                }
            }
            else
            {
                actor.MapBody.MobTransform.position = startPosition;
            }

            colored.RouteIndex = 0;
            colored.RouteInitialized = true;
            RegisterForwardColorRoute(actor, route, colored.RouteIndex);
        }

        if (actor.MapBody == null)
        {
            croupier.CompleteCurrentParticipant();
            return;
        }

        int currentIndex = colored.RouteIndex;
        int stepsMade = 0;

        // Example: RouteIndex 2, dice 4 and lastIndex 4: the mob steps to 3 and then 4, stops at
        // the end with two pips unused, and starts work.
        while (stepsMade < diceResult && currentIndex < lastIndex)
        {
            currentIndex++;

            ColorPoint nextPoint = route[currentIndex];

            // A missing point advances the index without using a pip, moving, or saving
            // RouteIndex.
            if (nextPoint == null || nextPoint.PointTransform == null)
            {
                continue;
            }

            await actor.MapBody.MobTransform
                .DOMove(nextPoint.PointTransform.position, stepDuration)
                .AsyncWaitForCompletion();

            colored.RouteIndex = currentIndex;
            stepsMade++;

            // Only the point just reached is unmarked; the points ahead keep the colour set at
            // registration.
            nextPoint.RemoveMob(actor);

            Debug.Log($"ARBITER → {actor.MonsterData.Name}: шаг {stepsMade}/{diceResult}");
        }

        if (currentIndex >= lastIndex)
        {
            ClearColorRoute(actor);
            StartWork(actor, colored.Vacancy);
            return;
        }

        croupier.CompleteCurrentParticipant();
    }

    /// <summary>
    /// Mirrors the forward walk toward index 0, the base end. On the first call it starts at the
    /// last point (work) and marks every earlier point. Reaching index 0 clears the marks, drops
    /// the coloured runtime, reports arrival to the vacancy controller and ends the turn.
    /// </summary>
    private async UniTask MoveColoredBackward(ColoredMobRuntime colored, IReadOnlyList<ColorPoint> route, int diceResult)
    {
        MonsterActor actor = colored.Actor;
        int lastIndex = route.Count - 1;

        if (colored.RouteInitialized == false)
        {
            ColorPoint workPoint = route[lastIndex];

            if (workPoint == null || workPoint.PointTransform == null)
            {
                croupier.CompleteCurrentParticipant();
                return;
            }

            Vector3 startPosition = workPoint.PointTransform.position;

            if (actor.MapBody == null)
            {
                bool tookBody = actor.TakeMapBody(startPosition);

                if (tookBody == false)
                {
                    Debug.LogWarning("ARBITER → " + actor.MonsterData.Name + " не получил MobMap для возвращения с работы");
                    croupier.CompleteCurrentParticipant();
                    return;
                }
            }
            else
            {
                actor.MapBody.MobTransform.position = startPosition;
            }

            colored.RouteIndex = lastIndex;
            colored.RouteInitialized = true;
            RegisterBackwardColorRoute(actor, route, colored.RouteIndex);
        }

        if (actor.MapBody == null)
        {
            croupier.CompleteCurrentParticipant();
            return;
        }

        int currentIndex = colored.RouteIndex;
        int stepsMade = 0;

        // Example: RouteIndex 3 and dice 5: the mob steps to 2, 1 and 0, then arrives with two
        // pips unused.
        while (stepsMade < diceResult && currentIndex > 0)
        {
            currentIndex--;

            ColorPoint nextPoint = route[currentIndex];

            if (nextPoint == null || nextPoint.PointTransform == null)
            {
                continue;
            }

            await actor.MapBody.MobTransform
                .DOMove(nextPoint.PointTransform.position, stepDuration)
                .AsyncWaitForCompletion();

            colored.RouteIndex = currentIndex;
            stepsMade++;

            nextPoint.RemoveMob(actor);

            Debug.Log($"ARBITER → {actor.MonsterData.Name}: шаг домой {stepsMade}/{diceResult}");
        }

        if (currentIndex <= 0)
        {
            ClearColorRoute(actor);
            coloredMobs.Remove(actor);
            vacancyController.ArrivedAtBase(colored.Vacancy, actor);
            croupier.CompleteCurrentParticipant();
            return;
        }

        croupier.CompleteCurrentParticipant();
    }

    /// <summary>
    /// Replaces the actor's marks with the non-null points after currentIndex, all in its colour,
    /// and records them for later clearing. With currentIndex 0 on a 5-point route, points 1 to 4
    /// are marked.
    /// </summary>
    private void RegisterForwardColorRoute(MonsterActor actor, IReadOnlyList<ColorPoint> route, int currentIndex)
    {
        if (actor == null || route == null)
        {
            return;
        }

        ClearColorRoute(actor);

        List<ColorPoint> usedPoints = new List<ColorPoint>();
        Color color = actor.CurrentColor;

        for (int i = currentIndex + 1; i < route.Count; i++)
        {
            ColorPoint point = route[i];

            if (point == null)
            {
                continue;
            }

            point.AddMob(actor, color);
            usedPoints.Add(point);
        }

        activeColorRoutes[actor] = usedPoints;
    }

    /// <summary>
    /// Same as the forward registration, but it marks the points before currentIndex from nearest
    /// to farthest; from the last index of a 5-point route that is points 3 down to 0.
    /// </summary>
    private void RegisterBackwardColorRoute(MonsterActor actor, IReadOnlyList<ColorPoint> route, int currentIndex)
    {
        if (actor == null || route == null)
        {
            return;
        }

        ClearColorRoute(actor);

        List<ColorPoint> usedPoints = new List<ColorPoint>();
        Color color = actor.CurrentColor;

        for (int i = currentIndex - 1; i >= 0; i--)
        {
            ColorPoint point = route[i];

            if (point == null)
            {
                continue;
            }

            point.AddMob(actor, color);
            usedPoints.Add(point);
        }

        activeColorRoutes[actor] = usedPoints;
    }

    /// <summary>
    /// Unmarks the points recorded for the actor and drops the record. An actor with no record is
    /// ignored, so a second call does nothing.
    /// </summary>
    private void ClearColorRoute(MonsterActor actor)
    {
        if (actor == null)
        {
            return;
        }

        if (activeColorRoutes.TryGetValue(actor, out List<ColorPoint> points) == false)
        {
            return;
        }

        for (int i = 0; i < points.Count; i++)
        {
            ColorPoint point = points[i];

            if (point == null)
            {
                continue;
            }

            point.RemoveMob(actor);
        }

        activeColorRoutes.Remove(actor);
    }

    /// <summary>
    /// Sets points after currentIndex to unit scale and the rest to zero scale, and optionally
    /// keeps point 0 shown. With currentIndex 2 on 5 points and keepFirstPoint, points 0, 3 and 4
    /// are shown.
    /// </summary>
    private void ShowForwardRemaining(IReadOnlyList<Transform> route, int currentIndex, bool keepFirstPoint)
    {
        for (int i = 0; i < route.Count; i++)
        {
            bool visible = i > currentIndex;

            if (keepFirstPoint && i == 0)
            {
                visible = true;
            }

            route[i].localScale = visible ? Vector3.one : Vector3.zero;
        }
    }

    /// <summary>
    /// Counterpart that shows the points before currentIndex; with currentIndex 3 on 5 points it
    /// shows 0, 1 and 2.
    /// </summary>
    private void ShowBackwardRemaining(IReadOnlyList<Transform> route, int currentIndex, bool keepFirstPoint)
    {
        for (int i = 0; i < route.Count; i++)
        {
            bool visible = i < currentIndex;

            if (keepFirstPoint && i == 0)
            {
                visible = true;
            }

            route[i].localScale = visible ? Vector3.one : Vector3.zero;
        }
    }

    /// <summary>
    /// Sets the Busy status, which NeedsColoredTurn does not accept, so a monster at work gets no
    /// coloured turns. The shift length comes from the vacancy.
    /// </summary>
    private void StartWork(MonsterActor actor, VacancyRuntime vacancy)
    {
        ClearColorRoute(actor);

        actor.MonsterData.StatusIndex = (int)MonsterStatus.Busy;
        vacancy.WorkTurnsRemaining = vacancy.Vacancy.ShiftDuration;

        // Dropping the runtime means a later FromWork walk creates a fresh runtime and starts at
        // the work end.
        coloredMobs.Remove(actor);
        vacancyRouteController.HideRoute(vacancy);
        // The map body and the ready body are both returned, so the actor holds neither during the
        // shift.
        actor.ReturnMapBody();

        actor.ReturnReadyBody();

        Debug.Log("ARBITER → " + actor.MonsterData.Name + " приступил к работе: " + vacancy.Vacancy.PositionName + ". " + $"Смена: {vacancy.WorkTurnsRemaining} ходов");
        GameNarrator.Arb(actor.MonsterData.Name + " приступил к работе: " + vacancy.Vacancy.PositionName + ". " + $"Смена: {vacancy.WorkTurnsRemaining} ходов");
        croupier.CompleteCurrentParticipant();
    }

    /// <summary>
    /// The red player never acts; its turn only narrates and finishes at once.
    /// </summary>
    private void OnRedTurnStarted(int index)
    {
        Debug.Log("ARBITER → Красный игрок пропускает ход");
        GameNarrator.Red("Красный игрок пропускает ход");
        croupier.CompleteCurrentParticipant();
    }

    /// <summary>
    /// Counts wardrobe actors with ToWork or FromWork status; this is the coloured count passed to
    /// the croupier.
    /// </summary>
    private int GetColoredCount()
    {
        int result = 0;

        foreach (MonsterActor actor in dutyRoomWardrobe.Actors)
        {
            if (NeedsColoredTurn(actor))
            {
                result++;
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the orderIndex-th actor that needs a coloured turn. With statuses Busy, ToWork,
    /// FromWork, index 1 returns the third actor. Returns null when fewer such actors exist, for
    /// example if statuses changed after counting.
    /// </summary>
    private MonsterActor GetColoredActor(int orderIndex)
    {
        MonsterActor[] actors = dutyRoomWardrobe.Actors;

        int result = 0;

        for (int i = 0; i < actors.Length; i++)
        {
            MonsterActor actor = actors[i];

            if (NeedsColoredTurn(actor) == false)
            {
                continue;
            }

            if (result == orderIndex)
            {
                return actor;
            }

            result++;
        }

        return null;
    }

    /// <summary>
    /// Null actors and actors without data never count as coloured participants.
    /// </summary>
    private bool NeedsColoredTurn(MonsterActor actor)
    {
        if (actor == null || actor.MonsterData == null)
        {
            return false;
        }

        return actor.MonsterData.StatusIndex == (int)MonsterStatus.ToWork
            || actor.MonsterData.StatusIndex == (int)MonsterStatus.FromWork;
    }
}
