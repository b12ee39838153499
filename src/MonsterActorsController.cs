/*
 * Fixed pool of MonsterActor components assigned in the inspector. An actor is free while it holds
 * no MonsterData. Callers take a free actor, call Setup, and later hand it back through
 * ReleaseActor, which returns its bodies and clears it. While enabled, the pool listens for rename
 * events and refreshes the matching actor's labels.
 */
using UnityEngine;

public class MonsterActorsController : MonoBehaviour
{
    // =====================================================
    // ACTORS
    // =====================================================

    [SerializeField]
    private MonsterActor[] monsterActors;

    public MonsterActor[] MonsterActors
    {
        get { return monsterActors; }
    }

    // =====================================================
    // LIFECYCLE
    // =====================================================

    private void OnEnable()
    {
        // The event is static, so unsubscribing in OnDisable is what stops a disabled or destroyed
        // controller from being called.
        MonsterChangeName.MonsterRenamed += OnMonsterRenamed;
    }

    private void OnDisable()
    {
        MonsterChangeName.MonsterRenamed -= OnMonsterRenamed;
    }

    private void OnMonsterRenamed(MonsterData monster)
    {
        MonsterActor actor = GetActor(monster);

        if (actor == null)
            return;

        actor.RefreshName();
    }

    // =====================================================
    // FREE ACTOR
    // =====================================================

    public MonsterActor GetFreeActor()
    {
        // Returns the first free actor in array order, or null after logging when every actor is
        // bound.
        foreach (MonsterActor actor in monsterActors)
        {
            if (actor.MonsterData == null)
                return actor;
        }

        Debug.Log("Нет свободных MonsterActor!");

        return null;
    }

    // =====================================================
    // GET ACTOR
    // =====================================================

    public MonsterActor GetActor(MonsterData monster)
    {
        if (monster == null)
            return null;

        foreach (MonsterActor actor in monsterActors)
        {
            if (actor == null)
                continue;

            // Matches by reference, so a separate MonsterData object with the same contents finds
            // no actor.
            if (actor.MonsterData == monster)
                return actor;
        }

        return null;
    }

    // =====================================================
    // RELEASE
    // =====================================================

    public void ReleaseActor(MonsterActor actor)
    {
        if (actor == null)
            return;

        // The map body goes back first. ReturnReadyBody recolours a map body it still finds, and
        // returning the map first leaves nothing for it to recolour.
        actor.ReturnMapBody();
        actor.ReturnReadyBody();
        actor.ReturnHomeBody();

        // Clear runs last because it leaves bodies alone, and nulling the data is what marks the
        // actor free.
        actor.Clear();

        Debug.Log("ACTOR → " + actor.name + " освобождён");
    }
}
