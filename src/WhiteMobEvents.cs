using System;

/// <summary>
/// Static entry point for white walkers: callers add and remove actors here, and
/// WhiteMobController keeps the list. An actor added without a task walks from the institute to
/// the base.
/// </summary>
public static class WhiteMobEvents
{
    public static event Action<MonsterActor, WhiteMobTask, VacancyRuntime> Added;
    public static event Action<MonsterActor> Removed;

    public static void Add(MonsterActor actor)
    {
        Add(actor, WhiteMobTask.StationToBase);
    }

    public static void Add(MonsterActor actor, WhiteMobTask task)
    {
        Add(actor, task, null);
    }

    public static void Add(MonsterActor actor, WhiteMobTask task, VacancyRuntime vacancy)
    {
        Added?.Invoke(actor, task, vacancy);
    }

    public static void Remove(MonsterActor actor)
    {
        Removed?.Invoke(actor);
    }
}
