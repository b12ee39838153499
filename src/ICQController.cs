/*
 * Fills a fixed set of contact slots, in database order, with monsters from the monster database
 * that are not at the INQ address. Extra monsters get no slot, and unused slots are hidden. The
 * list is rebuilt on Start, on every DatabaseChanged, and on MonsterGenerated, which also draws
 * attention to the ICQ button. SelectContact highlights a slot and stores its monster. Invite then
 * puts that monster on a free actor at the inquisition address, marks it INQ and saves, so the
 * next rebuild leaves it out.
 */
using System.Collections.Generic;
using UnityEngine;

public class ICQController : MonoBehaviour
{
    [SerializeField] private ICQBundle iCQBundle;

    [Header("Системы")]
    [SerializeField] private CroupierController croupier;
    [SerializeField] private MonsterActorsController monsterActorsController;

    [Header("Кнопка Аськи")]
    [SerializeField] private MobButton iCQButton;

    [Header("Адрес появления")]
    [SerializeField] private CityAddress inquisitionAddress;

    [Header("Цвет выбора")]
    [SerializeField] private Color normalColor;
    [SerializeField] private Color selectedColor;

    /// <summary>
    /// The selected monster; every rebuild sets it back to null, and FillContact resets each slot's
    /// highlight.
    /// </summary>
    private MonsterData currentMonsterData;

    private void OnEnable()
    {
        croupier.MonsterGenerated += OnMonsterGenerated;
        MonsterDatabaseService.DatabaseChanged += GetData;
    }

    private void Start()
    {
        GetData();
    }

    private void OnDisable()
    {
        croupier.MonsterGenerated -= OnMonsterGenerated;
        MonsterDatabaseService.DatabaseChanged -= GetData;
    }

    private void OnMonsterGenerated(MonsterData monster)
    {
        GetData();

        if (iCQButton != null)
            iCQButton.Attention();
    }

    private void GetData()
    {
        MonsterData[] monsters = MonsterDatabaseService.GetAll();

        List<MonsterData> visibleMonsters =
            new List<MonsterData>();

        // Monsters already at INQ are left out of the contacts.
        foreach (MonsterData monster in monsters)
        {
            if (monster.Location == (int)CityAddressType.INQ)
                continue;

            visibleMonsters.Add(monster);
        }

        ContactBundle[] contacts =
            iCQBundle.Contacts;

        currentMonsterData = null;

        for (int i = 0; i < contacts.Length; i++)
        {
            ContactBundle contact = contacts[i];

            // Если данных нет
            if (i >= visibleMonsters.Count)
            {
                // Slots past the number of visible monsters are emptied and deactivated.
                ClearContact(contact);
                continue;
            }

            FillContact(
                contact,
                visibleMonsters[i]
            );
        }
    }
    
    private void FillContact(ContactBundle contact, MonsterData monster)
    {
        contact.MonsterData = monster;

        SetContactName(contact, monster);
        SetContactPortrait(contact, monster);

        contact.Background.color = normalColor;

        ContactEventRelay eventRelay =
            contact.GetComponent<ContactEventRelay>();

        // A missing relay only logs; the slot is still filled and activated.
        if (eventRelay == null)
        {
            Debug.LogError(
                "ICQ → на " +
                contact.name +
                " нет ContactEventRelay"
            );
        }
        else
        {
            eventRelay.Initialize(contact, this);
        }

        contact.gameObject.SetActive(true);
    }

    public void SelectContact(ContactBundle selectedContact)
    {
        if (selectedContact == null)
            return;

        if (selectedContact.MonsterData == null)
            return;

        // Only active slots holding data are reset to the normal color before the chosen slot is
        // highlighted.
        foreach (ContactBundle contact in iCQBundle.Contacts)
        {
            if (!contact.gameObject.activeSelf)
                continue;

            if (contact.MonsterData == null)
                continue;

            contact.Background.color = normalColor;
        }

        selectedContact.Background.color = selectedColor;

        currentMonsterData = selectedContact.MonsterData;

        Debug.Log(
            "ICQ → выбран контакт: " +
            currentMonsterData.Name
        );
    }

    public void Invite()
    {
        if (currentMonsterData == null)
        {
            Debug.LogWarning("ICQ → сначала выбери контакт");
            return;
        }

        Invite(currentMonsterData);
    }
    
    /// <summary>
    /// Steps run in this order: free actor, its data, a map body, placement, then the database
    /// change. Each failure returns before the monster's Location is touched, and a missing map
    /// body also clears the actor again.
    /// </summary>
    private void Invite(MonsterData monster)
    {
        Debug.Log("ICQ → приглашаем: " + monster.Name);

        MonsterActor actor =
            monsterActorsController.GetFreeActor();

        if (actor == null)
        {
            Debug.LogError(
                "ICQ → свободный MonsterActor не найден!"
            );

            return;
        }

        actor.Setup(monster);

        if (!actor.TakeMapBody())
        {
            Debug.LogError(
                "ICQ → " + monster.Name +
                " не получил тушку MAP"
            );

            actor.Clear();

            return;
        }

        actor.MapBody.MobTransform.position =
            inquisitionAddress.RoadNode.NodeTransform.position;

        // В НИИ в базе
        monster.Location =
            (int)CityAddressType.INQ;

        // Location is set on the MonsterData object itself and then persisted; GetData skips the
        // monster from then on.
        MonsterDatabaseService.Save();

        WhiteMobEvents.Add(actor);

        Debug.Log(
            "ICQ → " +
            monster.Name +
            " появился в НИИ"
        );
        
        GameNarrator.System($"{monster.Name} появился в НИИ");
    }
    
    private void SetContactName(
        ContactBundle contact,
        MonsterData monster
    )
    {
        // With three or more parts, the first becomes LastName and the next two form FirstName,
        // and further parts are dropped: "X Y Z W" gives FirstName "Y Z" and LastName "X". With
        // fewer parts, the whole name goes into FirstName.
        string[] nameParts =
            monster.Name.Split(' ');

        if (nameParts.Length >= 3)
        {
            contact.FirstName.text =
                nameParts[1] + " " + nameParts[2];

            contact.LastName.text =
                nameParts[0];

            return;
        }

        contact.FirstName.text =
            monster.Name;

        contact.LastName.text =
            string.Empty;
    }

    private void SetContactPortrait(
        ContactBundle contact,
        MonsterData monster
    )
    {
        // Any miss, whether an unknown species or an out-of-range PortraitIndex, falls back to the
        // gender's default portrait, indexed by the Gender value.
        MonsterSpritesCollection sprites =
            MonsterCardRouter.Instance.SpritesCollection;

        Sprite[] portraits =
            GetPortraits(sprites, monster.Gender, monster.SpeciesIndex);

        // Если спрайт не найден — ставим готовый дефолт
        if (
            portraits == null
            ||
            monster.PortraitIndex < 0
            ||
            monster.PortraitIndex >= portraits.Length
        )
        {
            contact.ContactPortrait.sprite =
                sprites.DefaultPortraits[(int)monster.Gender];

            return;
        }

        contact.ContactPortrait.sprite =
            portraits[monster.PortraitIndex];
    }

    private void ClearContact(ContactBundle contact)
    {
        contact.MonsterData = null;

        contact.gameObject.SetActive(false);
    }

    /// <summary>
    /// Gender.Male picks the male arrays and any other gender gets the female ones. Species 0 to 4
    /// map in the order listed, and any other index gives null.
    /// </summary>
    private Sprite[] GetPortraits(
        MonsterSpritesCollection sprites,
        Gender gender,
        int speciesIndex
    )
    {
        // Мужчины
        if (gender == Gender.Male)
        {
            return speciesIndex switch
            {
                0 => sprites.MaleVampirePortraits,
                1 => sprites.MaleWerewolfPortraits,
                2 => sprites.MaleLeshyPortraits,
                3 => sprites.MaleZombiePortraits,
                4 => sprites.MaleDjinnPortraits,
                _ => null
            };
        }

        // Женщины
        return speciesIndex switch
        {
            0 => sprites.FemaleVampirePortraits,
            1 => sprites.FemaleWerewolfPortraits,
            2 => sprites.FemaleLeshyPortraits,
            3 => sprites.FemaleZombiePortraits,
            4 => sprites.FemaleDjinnPortraits,
            _ => null
        };
    }
}
