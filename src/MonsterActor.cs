/*
 * Ties one MonsterData to the scene by borrowing bodies from three wardrobes: home, duty room and
 * map. Each Take method borrows only when no body is held, then wires every MonsterActorPointer
 * under the body to this actor. Each Return method clears those pointers, gives the body back and
 * drops the reference. The duty-room wardrobe supplies the actor's color. The map body is created
 * with that color, and it reverts to the wardrobe's neutral color on return or Clear. Setup
 * provides the MonsterData that the Take methods pass on.
 */
using UnityEngine;
using TMPro;

public class MonsterActor : MonoBehaviour
{
    // =====================================================
    // DATA
    // =====================================================

    private MonsterData monsterData;
    private ArbiterController arbiterController;

    // =====================================================
    // WARDROBES
    // =====================================================

    [SerializeField]
    private HomeWardrobe homeWardrobe;

    [SerializeField]
    private DutyRoomWardrobe dutyRoomWardrobe;

    [SerializeField]
    private MapWardrobe mapWardrobe;

    // =====================================================
    // HELPERS
    // =====================================================

    [SerializeField]
    private MonsterCardController monsterCardController;

    // =====================================================
    // BODIES
    // =====================================================

    private MobHomeBundle homeBody;
    private MobReadyBundle readyBody;
    private MobMapBundle mapBody;

    /// <summary>
    /// Holds the color written by the duty-room wardrobe when the ready body is taken, and the
    /// neutral color otherwise. TakeMapBody passes it to the map wardrobe.
    /// </summary>
    private Color currentColor;

    // =====================================================
    // PROPERTIES
    // =====================================================

    public MonsterData MonsterData
    {
        get { return monsterData; }
    }

    public MobHomeBundle HomeBody
    {
        get { return homeBody; }
    }

    public MobReadyBundle ReadyBody
    {
        get { return readyBody; }
    }

    public MobMapBundle MapBody
    {
        get { return mapBody; }
    }

    public Color CurrentColor
    {
        get { return currentColor; }
    }

    // =====================================================
    // INITIALIZATION
    // =====================================================
    private void Awake()
    {
        // Looked up once and handed to each pointer when a body is taken. The pointer checks it
        // for null before asking it to select a monster.
        arbiterController = FindAnyObjectByType<ArbiterController>();
    }
    public void Setup(MonsterData monster)
    {
        monsterData = monster;

        // Every newly assigned monster starts with the neutral color. A specific color arrives
        // only through TakeReadyBody.
        currentColor = dutyRoomWardrobe.GetNeutralColor();
    }

    // =====================================================
    // CARD
    // =====================================================

    public void ShowCard()
    {
        // After Clear the actor has no data, so clicks routed here show nothing.
        if (monsterData == null)
            return;

        // The presenter fills the shared card first, then the card controller makes it visible.
        MonsterCardPresenter.Show(monsterData);

        monsterCardController.Show();
    }

    // =====================================================
    // READY TO WORK
    // =====================================================

    public void ReadyClick()
    {
        if (readyBody == null)
            return;

        RectTransform popUp = readyBody.PopUpBundle.PopUp as RectTransform;

        // An x near 0 means the pop-up is open, since ShowReadyPopup toggles between 0 and -300.
        // ReadyClick closes an open pop-up, leaves a closed one alone, and then shows the card.
        if (popUp != null && Mathf.Abs(popUp.anchoredPosition.x) < 1f)
        {
            Vector2 position = popUp.anchoredPosition;
            position.x = -300f;
            popUp.anchoredPosition = position;
        }

        ShowCard();
    }

    public void ShowReadyPopup()
    {
        if (readyBody == null)
            return;

        RectTransform popUp = readyBody.PopUpBundle.PopUp as RectTransform;

        if (popUp == null)
            return;

        Vector2 position = popUp.anchoredPosition;
        // The 1-unit tolerance treats any x strictly between -1 and 1 as open. Every other
        // position, including -300, counts as closed and moves to 0.
        bool isOpen = Mathf.Abs(position.x) < 1f;
        position.x = isOpen ? -300f : 0f;
        popUp.anchoredPosition = position;
    }
    // =====================================================
    // HOME
    // =====================================================

    public bool TakeHomeBody()
    {
        // Taking is idempotent: a body already held is kept and reported as success.
        if (homeBody != null)
            return true;

        homeBody = homeWardrobe.GetBody(monsterData);

        if (homeBody == null)
            return false;

        InitializePointer(homeBody);

        return true;
    }

    public void ReturnHomeBody()
    {
        if (homeBody == null)
            return;

        ClearPointer(homeBody);

        homeWardrobe.HideBody(homeBody);

        homeBody = null;
    }

    // =====================================================
    // DUTY ROOM
    // =====================================================

    public bool TakeReadyBody()
    {
        if (readyBody != null)
            return true;

        // Because currentColor is an out argument, the wardrobe writes it even when it returns no
        // body. A failed take can therefore still change the color.
        readyBody = dutyRoomWardrobe.GetBody(this, monsterData, out currentColor);

        if (readyBody == null)
            return false;

        InitializePointer(readyBody);

        return true;
    }

    public void ReturnReadyBody()
    {
        if (readyBody == null)
            return;

        ClearPointer(readyBody);

        dutyRoomWardrobe.ReturnBody(readyBody);

        readyBody = null;

        // Once the ready body is back, the actor reverts to neutral, and any map body still held
        // is recoloured to match.
        currentColor = dutyRoomWardrobe.GetNeutralColor();

        // На карте цвет больше не нужен,
        // но если моб ещё задержался, возвращаем neutral.
        if (mapBody != null)
        {
            mapBody.MobObod.color = currentColor;
            mapBody.MobBg.color = currentColor;
        }
    }

    // =====================================================
    // MAP
    // =====================================================

    public bool TakeMapBody()
    {
        if (mapBody != null)
            return true;

        // The map body takes the current color, so taking the ready body first gives it the
        // duty-room color; otherwise it gets neutral.
        mapBody = mapWardrobe.GetBody(monsterData, currentColor);

        if (mapBody == null)
            return false;

        InitializePointer(mapBody);

        return true;
    }

    public bool TakeMapBody(Vector3 startPosition)
    {
        // If a map body is already held, this overload only moves it to startPosition instead of
        // borrowing another.
        if (mapBody != null)
        {
            mapBody.MobTransform.position = startPosition;

            return true;
        }

        mapBody = mapWardrobe.GetBody(monsterData, currentColor, startPosition);

        if (mapBody == null)
            return false;

        InitializePointer(mapBody);

        return true;
    }

    public void ReturnMapBody()
    {
        if (mapBody == null)
            return;

        ClearPointer(mapBody);

        mapWardrobe.HideBody(mapBody);

        mapBody = null;
    }

    // =====================================================
    // POINTER
    // =====================================================

    private void InitializePointer(Component body)
    {
        // A body without a MonsterActorPointer still works, but clicks on it do nothing. Pointers
        // under the body, such as the duty-room pop-up's, are initialized with it.
        foreach (MonsterActorPointer pointer in body.GetComponentsInChildren<MonsterActorPointer>(true))
            pointer.Initialize(this, arbiterController);
    }

    /// <summary>
    /// Mirrors InitializePointer, including inactive children. Afterwards a click on the returned
    /// body only logs a warning and does not reach this actor.
    /// </summary>
    private void ClearPointer(Component body)
    {
        foreach (MonsterActorPointer pointer in body.GetComponentsInChildren<MonsterActorPointer>(true))
            pointer.Clear();
    }

    // =====================================================
    // CLEAR
    // =====================================================

    public void Clear()
    {
        // Clear drops only the data and the color, and bodies still held stay held. Callers return
        // them first, as ReleaseActor does. Once the data is null, GetFreeActor treats this actor
        // as free.
        monsterData = null;

        currentColor = dutyRoomWardrobe.GetNeutralColor();
    }

    // =====================================================
    // NAME
    // =====================================================

    public void RefreshName()
    {
        if (monsterData == null)
            return;

        // Only labels on bodies currently held are updated. The ready body's name sits on its
        // pop-up bundle, which is checked separately.
        if (homeBody != null)
        {
            homeBody.MobName.text = monsterData.Name;
        }

        if (readyBody != null && readyBody.PopUpBundle != null)
        {
            readyBody.PopUpBundle.MobName.text = monsterData.Name;
        }
    }
}
