/// <summary>
/// Runtime state for a white walker. RouteIndex is its position along the step points of the
/// current route; the wait fields count turns spent waiting for a base place.
/// </summary>
public class WhiteMobRuntime
{
    public MonsterActor Actor;
    public WhiteMobTask Task;
    public VacancyRuntime Vacancy;
    public int RouteIndex;
    public bool RouteInitialized;
    public bool WaitingForHome;
    public int HomeWaitTurns;
}
