// ------------------------------------------------------------
// ColoredMobRuntime
// Runtime-состояние моба по цвету: актёр, задание,
// вакансия и прогресс по маршруту.
// ------------------------------------------------------------
using UnityEngine;

/// <summary>
/// Runtime state for a colored mob. RouteIndex is the mob's position along its route.
/// </summary>
public class ColoredMobRuntime
{
    public MonsterActor Actor;
    public ColoredMobTask Task;
    public VacancyRuntime Vacancy;
    public int RouteIndex;
    public bool RouteInitialized;
}
