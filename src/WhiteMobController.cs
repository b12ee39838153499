/*
 * Keeps the list of active white mobs, each a runtime record that links an actor to its task, its
 * vacancy and its route progress. Records come in through WhiteMobEvents or direct Add calls and
 * leave through the Removed event. The list is exposed read-only, with index and actor lookups
 * that return null instead of throwing.
 */
using System.Collections.Generic;
using UnityEngine;

public class WhiteMobController : MonoBehaviour
{
    private readonly List<WhiteMobRuntime> whites = new List<WhiteMobRuntime>();

    public IReadOnlyList<WhiteMobRuntime> Whites => whites;
    public int Count => whites.Count;

    private void OnEnable()
    {
        WhiteMobEvents.Added += AddActor;
        WhiteMobEvents.Removed += RemoveActor;
    }

    private void OnDisable()
    {
        WhiteMobEvents.Added -= AddActor;
        WhiteMobEvents.Removed -= RemoveActor;
    }

    private void AddActor(
        MonsterActor actor,
        WhiteMobTask task,
        VacancyRuntime vacancy)
    {
        Add(actor, task, vacancy);
    }

    /// <summary>
    /// At most one record per actor: adding an actor already in the list replaces its task and
    /// vacancy and restarts its route at index 0, uninitialised, instead of adding a duplicate. A
    /// null actor is ignored.
    /// </summary>
    public void Add(MonsterActor actor, WhiteMobTask task, VacancyRuntime vacancy)
    {
        if (actor == null)
        {
            return;
        }

        WhiteMobRuntime existing = GetByActor(actor);

        if (existing != null)
        {
            existing.Task = task;
            existing.Vacancy = vacancy;
            existing.RouteIndex = 0;
            existing.RouteInitialized = false;
            return;
        }

        WhiteMobRuntime whiteMobRuntime = new WhiteMobRuntime
        {
            Actor = actor,
            Task = task,
            Vacancy = vacancy,
            RouteIndex = 0,
            RouteInitialized = false
        };

        whites.Add(whiteMobRuntime);
    }

    private void RemoveActor(MonsterActor actor)
    {
        if (actor == null)
        {
            return;
        }

        WhiteMobRuntime white = GetByActor(actor);

        if (white == null)
        {
            return;
        }

        // Removal keeps the order of the remaining records, so every index above the removed one
        // shifts down by one.
        whites.Remove(white);

        Debug.Log(
            "WHITE → удалён " +
            actor.MonsterData?.Name +
            ". " +
            $"Осталось: {whites.Count}");
    }

    /// <summary>
    /// Out-of-range indices, negatives included, return null rather than throwing.
    /// </summary>
    public WhiteMobRuntime Get(int index)
    {
        if (index < 0 ||
            index >= whites.Count)
        {
            return null;
        }

        return whites[index];
    }

    public MonsterActor GetActor(int index)
    {
        return Get(index)?.Actor;
    }

    /// <summary>
    /// Linear search by reference equality, so the cost grows with the number of white mobs.
    /// </summary>
    public WhiteMobRuntime GetByActor(MonsterActor actor)
    {
        if (actor == null)
        {
            return null;
        }

        for (int i = 0; i < whites.Count; i++)
        {
            if (whites[i].Actor == actor)
            {
                return whites[i];
            }
        }

        return null;
    }
}
