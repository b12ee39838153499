/*
 * Click target on part of a monster body. It forwards a UI pointer click to the owning
 * MonsterActor, with the action chosen in the inspector. MonsterActor sets and clears the actor
 * and arbiter references as bodies are taken and returned; without an actor, a click only logs a
 * warning.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MonsterActorPointer : MonoBehaviour, IPointerClickHandler
{
    public enum PointerAction
    {
        ShowCard,
        ReadyClick,
        ShowReadyPopup
    }

    [SerializeField]
    private PointerAction pointerAction;

    private MonsterActor actor;
    private ArbiterController arbiterController;

    public void Initialize(MonsterActor monsterActor, ArbiterController arbiter)
    {
        actor = monsterActor;
        arbiterController = arbiter;

        // The log shows the monster's name, or nothing when no actor or data is set yet.
        Debug.Log(
            "POINTER → Initialize: " +
            (actor != null && actor.MonsterData != null
                ? actor.MonsterData.Name
                : string.Empty)
        );
    }

    public void Clear()
    {
        Debug.Log(
            "POINTER → Clear: " +
            (actor != null && actor.MonsterData != null
                ? actor.MonsterData.Name
                : string.Empty)
        );

        actor = null;
        arbiterController = null;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (actor == null)
        {
            Debug.LogWarning("POINTER → actor == null на " + gameObject.name);
            return;
        }

        switch (pointerAction)
        {
            case PointerAction.ShowCard:
                // For ShowCard the arbiter is asked first. If SelectMonster returns true, the card
                // is not shown. With no arbiter, no data, or a false result, the card opens.
                if (arbiterController != null &&
                    actor.MonsterData != null &&
                    arbiterController.SelectMonster(actor.MonsterData))
                    break;

                actor.ShowCard();
                break;

            case PointerAction.ReadyClick:
                actor.ReadyClick();
                break;

            case PointerAction.ShowReadyPopup:
                actor.ShowReadyPopup();
                break;
        }
    }
}
