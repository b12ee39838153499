/*
 * Assembles the whole game hierarchy in code and exposes its main controllers, bundles and
 * generated assets as read-only properties and collections for callers to drive or inspect. Build
 * makes an instance and runs Load. Load makes the croupier, arbiter and automation, then runs the
 * section builders in a fixed order, because later builders read what earlier ones stored in
 * fields: road nodes and addresses, the card controller, the dresser, the showcase, the vacancy
 * assets and the risk controller. The arbiter and automation are wired last, once every object
 * they point at exists. The static helpers from SceneKit (Make, Add, Set, Image, Text, Fill,
 * Sprites) do the object creation and field assignment throughout.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The game's scene, built as a scene load would build it: every object and component is made
/// under an inactive root, the serialized fields are set as in the Inspector, and then the root is
/// activated, so every Awake and OnEnable finds its fields set. The example and the tests build the
/// same scene with it.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Parent of every object built here. Load creates it inactive and activates it as its final
    /// step.
    /// </summary>
    public GameObject Root { get; private set; }

    public CroupierController Croupier { get; private set; }
    public ArbiterController Arbiter { get; private set; }
    public WhiteMobController Whites { get; private set; }
    public TurnAutomationController Automation { get; private set; }
    public MonsterActorsController Actors { get; private set; }
    public HomeController Home { get; private set; }
    public HomeBundle HomeBundle { get; private set; }
    public DutyRoomWardrobe DutyRoom { get; private set; }
    public MapWardrobe Map { get; private set; }
    public RoadPathfinder Pathfinder { get; private set; }
    public RoadStepPointController StepPoints { get; private set; }
    public ColorBridgeController ColorBridges { get; private set; }
    public VacancyController Vacancies { get; private set; }
    public VacancyRouteController VacancyRoutes { get; private set; }
    public RecruiterController Recruiter { get; private set; }
    public VacancyCardBundle VacancyCard { get; private set; }
    public WorkRiskController Risks { get; private set; }
    public DemoRiskController DemoRisks { get; private set; }
    public WorkRiskPopupBundle RiskPopup { get; private set; }
    public WorkMiniGameController Arcade { get; private set; }
    public ShowcaseController Showcase { get; private set; }
    public MonsterCardMainBundle CardMain { get; private set; }
    public MonsterCardWorkBookBundle WorkBook { get; private set; }
    public SoundController Sound { get; private set; }
    public CurvedText CurvedLabel { get; private set; }
    public RoadMobMover Mover { get; private set; }
    /// <summary>
    /// Filled in job order by BuildVacancies. BuildIncidents later gives each of these assets its
    /// risks, and RiskAssets is filled there too.
    /// </summary>
    public readonly List<VacancySO> VacancyAssets = new List<VacancySO>();
    public readonly List<WorkRiskSO> RiskAssets = new List<WorkRiskSO>();
    /// <summary>
    /// Nodes is keyed by the names in BuildRoads, such as "NodeBase". Addresses is keyed
    /// "Institute" and "Base" by BuildRoads, and "Pin1" to "Pin3" by BuildVacancies.
    /// </summary>
    public readonly Dictionary<string, RoadNode> Nodes = new Dictionary<string, RoadNode>();
    public readonly Dictionary<string, CityAddress> Addresses = new Dictionary<string, CityAddress>();

    /// <summary>
    /// Load is private, so this is the only way to get a scene, and each call builds a separate
    /// root with its own objects.
    /// </summary>
    public static GameScene Build()
    {
        GameScene scene = new GameScene();
        scene.Load();
        return scene;
    }

    private void Load()
    {
        Root = new GameObject("Scene", typeof(RectTransform));
        // The root goes inactive before any child exists, so every component added below stays
        // dormant until the last line of Load. If this moved after the builders, components would
        // wake with their fields still unset.
        Root.SetActive(false);
        Transform root = Root.transform;

        // The croupier comes first because nearly every builder passes it into another controller.
        // Its dice range of 1 to 6 matches the six face angles that BuildVacancies gives the dice.
        Croupier = Make<CroupierController>("Croupier", root);
        Set(Croupier, "diceMin", 1);
        Set(Croupier, "diceMax", 6);
        Set(Croupier, "minMonsterSpawnTurns", 3);
        Set(Croupier, "maxMonsterSpawnTurns", 5);

        // These three are made before the builders so that BuildVacancies can give the arbiter to
        // the recruiter and BuildTurnSystems can give both to other parts. Their own fields are
        // filled only after every builder has run.
        Arbiter = Make<ArbiterController>("Arbiter", root);
        Whites = Make<WhiteMobController>("Whites", root);
        Automation = Make<TurnAutomationController>("Auto", root);

        // The order matters. BuildSprites precedes BuildCard, which reads sprites. BuildWardrobes
        // makes the card controller that BuildCard extends, and BuildCard makes the dresser that
        // BuildStorage wires. BuildVacancies makes the vacancies and risks that BuildIncidents and
        // BuildTurnSystems use. BuildStorage makes the showcase that the arcade needs.
        BuildSprites(root);
        BuildRoads(root);
        BuildWardrobes(root);
        BuildCard(root);
        BuildStorage(root);
        BuildVacancies(root);
        BuildIncidents(root);
        BuildTurnSystems(root);
        BuildRest(root);

        Set(Arbiter, "croupier", Croupier);
        Set(Arbiter, "whiteMobController", Whites);
        Set(Arbiter, "dutyRoomWardrobe", DutyRoom);
        Set(Arbiter, "vacancyController", Vacancies);
        Set(Arbiter, "vacancyRouteController", VacancyRoutes);
        // The dice is made inside BuildVacancies and kept in no field, so it is looked up here.
        // The true argument is required because the root is still inactive; without it the array
        // would be empty and index 0 would throw.
        Set(Arbiter, "diceController", Root.GetComponentsInChildren<DiceController>(true)[0]);
        Set(Arbiter, "recruiterController", Recruiter);
        Set(Arbiter, "monsterActorsController", Actors);
        Set(Arbiter, "roadPathfinder", Pathfinder);
        Set(Arbiter, "roadStepPointController", StepPoints);
        Set(Arbiter, "colorBridgeController", ColorBridges);
        // Both keys are added by BuildRoads; an unknown key would throw KeyNotFoundException here.
        Set(Arbiter, "inquisitionAddress", Addresses["Institute"]);
        Set(Arbiter, "bananaAddress", Addresses["Base"]);
        // stepDuration 0.1 is the same value as the mover's moveDuration set in BuildRoads.
        Set(Arbiter, "whiteSteps", 3);
        Set(Arbiter, "maxArrivalHomeWaitTurns", 3);
        Set(Arbiter, "stepDuration", 0.1f);

        // The automation needs the arbiter, so it is wired after the arbiter block above.
        Set(Automation, "croupier", Croupier);
        Set(Automation, "arbiter", Arbiter);
        Set(Automation, "autoTurnDelay", 0.2f);

        Root.SetActive(true);
    }

    /// <summary>
    /// Made by BuildSprites and read only by BuildCard, which hands it to the card router.
    /// </summary>
    private MonsterSpritesCollection sprites;

    private void BuildSprites(Transform root)
    {
        sprites = Make<MonsterSpritesCollection>("Sprites", root);
        // Each call gives Sprites a base name and a count; here there are two default portraits.
        Set(sprites, "defaultPortraits", Sprites("DefaultPortrait", 2));

        // The field name is built by concatenation, for example "male" + "Vampire" + "Portraits"
        // gives maleVampirePortraits. Two genders by five species fill ten fields with seven
        // sprites each.
        foreach (string gender in new[] { "male", "female" })
        {
            foreach (string species in new[] { "Vampire", "Werewolf", "Leshy", "Zombie", "Djinn" })
                Set(sprites, gender + species + "Portraits", Sprites(gender + species, 7));
        }

        // The counts follow the lists above: two gender sprites for the two genders and five
        // species sprites for the five species.
        Set(sprites, "gender", Sprites("Gender", 2));
        Set(sprites, "species", Sprites("Species", 5));
        Set(sprites, "estate", Sprites("Estate", 5));
        Set(sprites, "male", new Color(0.3f, 0.5f, 1f));
        Set(sprites, "female", new Color(1f, 0.4f, 0.7f));
    }

    /// <summary>
    /// Institute - A - Base, then Base - B, Base - C, C - D and B - D, every edge 300 long; Lost
    /// has no road. Pins 1, 2 and 3 stand at B, C and D.
    /// </summary>
    private void BuildRoads(Transform root)
    {
        Transform roads = Make("Roads", root).transform;
        string[] names = { "NodeInstitute", "NodeA", "NodeBase", "NodeB", "NodeC", "NodeD", "NodeLost" };
        // Row i holds the x and y of names[i]. The summary's 300 lengths follow from it, for
        // example NodeB (600, 300) to NodeD (900, 300). NodeLost sits at (1200, 600) and no Link
        // call touches it.
        float[,] positions = { { 0, 0 }, { 300, 0 }, { 600, 0 }, { 600, 300 }, { 900, 0 }, { 900, 300 }, { 1200, 600 } };

        for (int i = 0; i < names.Length; i++)
            Nodes[names[i]] = Make<RoadNode>(names[i], roads, positions[i, 0], positions[i, 1]);

        // Each Link adds two entries. After these six calls NodeBase lists A, B and C, NodeD lists
        // C and B, and NodeLost keeps whatever neighbor list RoadNode starts with.
        Link("NodeInstitute", "NodeA");
        Link("NodeA", "NodeBase");
        Link("NodeBase", "NodeB");
        Link("NodeBase", "NodeC");
        Link("NodeC", "NodeD");
        Link("NodeB", "NodeD");

        // These two addresses get an empty vacancy array rather than null; only the pin addresses
        // made in BuildVacancies carry a vacancy.
        Addresses["Institute"] = Address(Make("Institute", root), "НИИ", "NodeInstitute", new VacancySO[0]);
        Addresses["Base"] = Address(Make("Base", root), "БАНАН", "NodeBase", new VacancySO[0]);

        // The default start and target are joined through NodeA by two edges, 600 in all.
        Pathfinder = Make<RoadPathfinder>("Pathfinder", root);
        Set(Pathfinder, "startAddress", Addresses["Institute"]);
        Set(Pathfinder, "targetAddress", Addresses["Base"]);

        StepPoints = Make<RoadStepPointController>("StepPoints", root);
        Transform stepParent = Make("StepPointPool", root).transform;

        // A pool of twelve step images, Step1 to Step12. With stepLength 100 and every edge 300
        // long, each edge spans three steps, so Institute to Base is six.
        for (int i = 1; i <= 12; i++)
            Image("Step" + i, stepParent);

        Set(StepPoints, "roadPathfinder", Pathfinder);
        Set(StepPoints, "routePointsParent", stepParent);
        Set(StepPoints, "stepLength", 100f);

        ColorBridges = Make<ColorBridgeController>("ColorBridges", root);
        Transform colorParent = Make("ColorPointPool", root).transform;

        // Each of the 24 color points gets three fill segments, named with a 1-based index such as
        // ColorPoint7Segment3.
        for (int i = 1; i <= 24; i++)
        {
            ColorPoint point = Make<ColorPoint>("ColorPoint" + i, colorParent);
            Image[] segments = new Image[3];

            for (int s = 0; s < segments.Length; s++)
                segments[s] = Fill("ColorPoint" + i + "Segment" + (s + 1), point.transform);

            Set(point, "pointTransform", point.transform);
            Set(point, "segments", segments);
        }

        // The bridges get the Roads parent, which holds all seven nodes, rather than the Nodes
        // dictionary, and the same step length as the step points.
        Set(ColorBridges, "nodesParent", roads);
        Set(ColorBridges, "colorPointsParent", colorParent);
        Set(ColorBridges, "stepLength", 100f);

        // The mover works through the step points, so StepPoints must already exist.
        Mover = Make<RoadMobMover>("Mover", root);
        Set(Mover, "roadStepPointController", StepPoints);
        Set(Mover, "moveDuration", 0.1f);
    }

    /// <summary>
    /// Both names must be keys in Nodes or the lookup throws. Each node is added to the other's
    /// list, so every road can be walked both ways.
    /// </summary>
    private void Link(string a, string b)
    {
        AddNeighbor(Nodes[a], Nodes[b]);
        AddNeighbor(Nodes[b], Nodes[a]);
    }

    /// <summary>
    /// Copies the current Neighbors into a new list, with null treated as empty, appends the
    /// neighbor and writes the list back. There is no duplicate check, so linking one pair twice
    /// lists each node twice. Example: NodeBase goes from [A] to [A, B] to [A, B, C].
    /// </summary>
    private static void AddNeighbor(RoadNode node, RoadNode neighbor)
    {
        List<RoadNode> neighbors = new List<RoadNode>(node.Neighbors ?? new RoadNode[0]) { neighbor };
        Set(node, "neighbors", neighbors);
    }

    /// <summary>
    /// The CityAddress is added to the given holder, not to a new object, so a pin's GameObject
    /// carries both its address and its PinBundle. The node name must be a key in Nodes.
    /// </summary>
    private CityAddress Address(GameObject holder, string addressName, string node, VacancySO[] vacancies)
    {
        CityAddress address = Add<CityAddress>(holder);
        Set(address, "addressName", addressName);
        Set(address, "roadNode", Nodes[node]);
        Set(address, "vacancies", vacancies);
        return address;
    }

    /// <summary>
    /// BuildCard reads cardController and adds the card's bundles to that same GameObject.
    /// </summary>
    private MonsterCardController cardController;
    private ICQController icq;

    /// <summary>
    /// Builds three views of the same monsters (home rooms, duty room and map) plus the card
    /// object, the actors that point at all of them, and the contact list. It needs Nodes and
    /// Addresses from BuildRoads.
    /// </summary>
    private void BuildWardrobes(Transform root)
    {
        GameObject homeObject = Make("Home", root);
        HomeWardrobe homeWardrobe = Add<HomeWardrobe>(homeObject);
        HomeBundle = Add<HomeBundle>(homeObject);
        Home = Add<HomeController>(homeObject);
        Transform levelMove = Make("Levels", homeObject.transform).transform;
        // Two levels of two rooms make four rooms. roomNumber runs across levels instead of
        // restarting, so level 1 holds Room1 and Room2 and level 2 holds Room3 and Room4.
        LevelHomeBundle[] levels = new LevelHomeBundle[2];
        int roomNumber = 0;

        for (int l = 0; l < levels.Length; l++)
        {
            // The offsets passed to Make step each level down by 250, so level 2 gets -250; rooms
            // inside a level get 0 and 200.
            levels[l] = Make<LevelHomeBundle>("Level" + (l + 1), levelMove, 0f, -250f * l);
            RoomHomeBundle[] rooms = new RoomHomeBundle[2];

            for (int r = 0; r < rooms.Length; r++)
            {
                roomNumber++;
                rooms[r] = Make<RoomHomeBundle>("Room" + roomNumber, levels[l].transform, 200f * r, 0f);
                MobHomeBundle body = Make<MobHomeBundle>("HomeMob" + roomNumber, rooms[r].transform);
                // A zero scale hides the body while leaving it active, so its components still
                // wake when the root activates. The same pattern hides the closed room image, the
                // ready and map bodies, the card and the pin parts.
                body.transform.localScale = Vector3.zero;
                Set(body, "mobTransform", body.transform);
                Set(body, "mobName", Text("HomeMob" + roomNumber + "Name", body.transform));
                Set(body, "mobPortrait", Image("HomeMob" + roomNumber + "Portrait", body.transform));
                Set(body, "mobBurnoutFill", Fill("HomeMob" + roomNumber + "Burnout", body.transform));
                Set(body, "mobSuspicionFill", Fill("HomeMob" + roomNumber + "Suspicion", body.transform));
                Set(body, "mobSpecies", Image("HomeMob" + roomNumber + "Species", body.transform));
                Set(body, "mobEstate", Image("HomeMob" + roomNumber + "Estate", body.transform));
                // Home and map bodies open the card, the ready body reacts to a click, and its
                // popup shows the ready popup.
                Pointer(body.gameObject, MonsterActorPointer.PointerAction.ShowCard);

                // A room starts with the open image at full scale and the closed image at zero
                // scale.
                Image closed = Image("Room" + roomNumber + "Closed", rooms[r].transform);
                closed.transform.localScale = Vector3.zero;
                Set(rooms[r], "homeBundle", body);
                Set(rooms[r], "openRoomTransform", rooms[r].transform);
                Set(rooms[r], "openRoomImage", Image("Room" + roomNumber + "Open", rooms[r].transform));
                Set(rooms[r], "closeRoomTransform", closed.transform);
                Set(rooms[r], "closeRoomImg", closed);
            }

            Set(levels[l], "levelTransform", levels[l].transform);
            Set(levels[l], "arrayRoomHomeBundle", rooms);
        }

        // One HomeBundle is shared by HomeWardrobe and HomeController on the same object.
        Set(HomeBundle, "target", homeObject.transform);
        Set(HomeBundle, "levelMove", levelMove);
        Set(HomeBundle, "levels", levels);
        Set(homeWardrobe, "homeBundle", HomeBundle);
        Set(Home, "homeBundle", HomeBundle);

        DutyRoom = Make<DutyRoomWardrobe>("DutyRoom", root);
        MobReadyBundle[] readyBodies = new MobReadyBundle[2];

        for (int i = 0; i < readyBodies.Length; i++)
        {
            string name = "ReadyMob" + (i + 1);
            // The two ready slots sit 150 apart. Each popup is a child of its body, offset by
            // -300, so it moves with the body.
            MobReadyBundle body = Make<MobReadyBundle>(name, DutyRoom.transform, 150f * i, 0f);
            body.transform.localScale = Vector3.zero;
            MobReadyPopUpBundle popUp = Make<MobReadyPopUpBundle>(name + "PopUp", body.transform, -300f, 0f);
            Set(popUp, "popUp", popUp.transform);
            Set(popUp, "mobName", Text(name + "PopUpName", popUp.transform));
            Set(popUp, "postName", Text(name + "PopUpPost", popUp.transform));
            Set(popUp, "statusName", Text(name + "PopUpStatus", popUp.transform));
            Set(popUp, "speciesImg", Image(name + "PopUpSpecies", popUp.transform));
            Set(popUp, "bg", Image(name + "PopUpBg", popUp.transform));
            Pointer(popUp.gameObject, MonsterActorPointer.PointerAction.ShowReadyPopup);

            Set(body, "mobTransform", body.transform);
            Set(body, "portraitImg", Image(name + "Portrait", body.transform));
            Set(body, "bg", Image(name + "Bg", body.transform));
            Set(body, "mobSuspicionFill", Fill(name + "Suspicion", body.transform));
            Set(body, "mobBurnoutFill", Fill(name + "Burnout", body.transform));
            Set(body, "popUpBundle", popUp);
            Pointer(body.gameObject, MonsterActorPointer.PointerAction.ReadyClick);
            readyBodies[i] = body;
        }

        Set(DutyRoom, "mobReadyBundles", readyBodies);
        // One neutral grey and two work colors, red then blue.
        Set(DutyRoom, "mobColor", new MobColor { NetralColor = new Color(0.5f, 0.5f, 0.5f), WorkColor = new[] { Color.red, Color.blue } });

        Map = Make<MapWardrobe>("Map", root);
        MobMapBundle[] mapBodies = new MobMapBundle[4];

        for (int i = 0; i < mapBodies.Length; i++)
        {
            string name = "MapMob" + (i + 1);
            MobMapBundle body = Make<MobMapBundle>(name, Map.transform);
            // Four map bodies, the same count as the actors made below.
            body.transform.localScale = Vector3.zero;
            Set(body, "mobTransform", body.transform);
            Set(body, "mobIcon", Image(name + "Icon", body.transform));
            Set(body, "mobObod", Image(name + "Rim", body.transform));
            Set(body, "mobBg", Image(name + "Bg", body.transform));
            Pointer(body.gameObject, MonsterActorPointer.PointerAction.ShowCard);
            mapBodies[i] = body;
        }

        Set(Map, "arrayMobMapBundles", mapBodies);
        Set(Map, "spacePoint", Make("SpacePoint", root, -500f, -500f).transform);

        // The card object starts at zero scale; BuildCard adds more components to it through
        // cardController.gameObject.
        GameObject cardObject = Make("Card", root);
        cardObject.transform.localScale = Vector3.zero;
        cardController = Add<MonsterCardController>(cardObject);
        Set(cardController, "cardTransform", cardObject.transform);

        Actors = Make<MonsterActorsController>("Actors", root);
        MonsterActor[] actors = new MonsterActor[4];

        // Every actor gets the same three wardrobes and card controller; the actors differ only in
        // their names.
        for (int i = 0; i < actors.Length; i++)
        {
            actors[i] = Make<MonsterActor>("Actor" + (i + 1), Actors.transform);
            Set(actors[i], "homeWardrobe", homeWardrobe);
            Set(actors[i], "dutyRoomWardrobe", DutyRoom);
            Set(actors[i], "mapWardrobe", Map);
            Set(actors[i], "monsterCardController", cardController);
        }

        Set(Actors, "monsterActors", actors);

        GameObject icqObject = Make("ICQ", root);
        icq = Add<ICQController>(icqObject);
        ICQBundle icqBundle = Add<ICQBundle>(icqObject);
        // Five contacts are stacked 60 apart (0, -60 down to -240), and each gets a
        // ContactEventRelay.
        ContactBundle[] contacts = new ContactBundle[5];

        for (int i = 0; i < contacts.Length; i++)
        {
            string name = "Contact" + (i + 1);
            contacts[i] = Make<ContactBundle>(name, icqObject.transform, 0f, -60f * i);
            Add<ContactEventRelay>(contacts[i].gameObject);
            Set(contacts[i], "contactPortrait", Image(name + "Portrait", contacts[i].transform));
            Set(contacts[i], "background", Image(name + "Bg", contacts[i].transform));
            Set(contacts[i], "firstName", Text(name + "FirstName", contacts[i].transform));
            Set(contacts[i], "lastName", Text(name + "LastName", contacts[i].transform));
        }

        Set(icqBundle, "icqTransform", icqObject.transform);
        Set(icqBundle, "contacts", contacts);
        Set(icq, "iCQBundle", icqBundle);
        Set(icq, "croupier", Croupier);
        Set(icq, "monsterActorsController", Actors);
        Set(icq, "iCQButton", Make<MobButton>("ICQButton", root));
        Set(icq, "inquisitionAddress", Addresses["Institute"]);
        Set(icq, "normalColor", Color.white);
        Set(icq, "selectedColor", new Color(1f, 0.9f, 0.3f));
    }

    /// <summary>
    /// Adds a MonsterActorPointer to the object and sets which action it performs.
    /// </summary>
    private static void Pointer(GameObject body, MonsterActorPointer.PointerAction action)
    {
        Set(Add<MonsterActorPointer>(body), "pointerAction", action);
    }

    private DresserController dresser;

    /// <summary>
    /// Must run after BuildWardrobes, for cardController, and after BuildSprites, for sprites. It
    /// makes the dresser that BuildStorage wires.
    /// </summary>
    private void BuildCard(Transform root)
    {
        GameObject cardObject = cardController.gameObject;
        Transform card = cardObject.transform;
        CardMain = Add<MonsterCardMainBundle>(cardObject);
        Add<MonsterChangeName>(cardObject);

        Set(CardMain, "monsterNameText", Text("CardName", card));
        Set(CardMain, "monsterPortraitImg", Image("CardPortrait", card));
        Set(CardMain, "monsterGenderImg", Image("CardGenderImage", card));
        Set(CardMain, "monsterSpeciesImg", Image("CardSpeciesImage", card));
        Set(CardMain, "monsterEstateImg", Image("CardEstateImage", card));
        Set(CardMain, "monsterStatusText", Text("CardStatus", card));
        Set(CardMain, "monsterGenderText", Text("CardGender", card));
        Set(CardMain, "monsterSpeciesText", Text("CardSpecies", card));
        Set(CardMain, "monsterEstateText", Text("CardEstate", card));
        Set(CardMain, "monsterPracticeText", Text("CardPractice", card));

        string[] slotNames = { "Hat", "Glasses", "Scarf", "Belt", "Gloves", "Headphones", "Mustache", "Shirt", "Pants", "Boots" };
        // These strings are the popup's field names. Substring(3) drops "mod", so the text for
        // Hat's first mod is named EquipHatCarisma, and "modIEnergy" gives EquipHatIEnergy.
        string[] modNames = { "modCarisma", "modPatience", "modLearning", "modIEnergy", "modCarefulness", "modAdaptability" };

        // The slot number is the index in slotNames, from Hat 0 to Boots 9. Each slot goes into a
        // field such as cardEquipBoots.
        for (int i = 0; i < slotNames.Length; i++)
        {
            string name = "Equip" + slotNames[i];
            EquipmentSlotView slot = Make<EquipmentSlotView>(name, card);
            EquipPopUpBundle popUp = Make<EquipPopUpBundle>(name + "PopUp", slot.transform);

            foreach (string mod in modNames)
            {
                TMP_Text value = Text(name + mod.Substring(3), popUp.transform);
                Set(popUp, mod, new ModBundle { ModGO = value.gameObject, modTmpTxt = value });
            }

            Set(popUp, "popUpTransform", popUp.transform);
            Image image = Image(name + "Image", slot.transform);
            // The slot image is disabled so an empty slot shows nothing.
            image.enabled = false;
            Set(slot, "slot", i);
            Set(slot, "imageSlot", image);
            Set(slot, "popUp", popUp);
            Set(slot, "mobButton", Add<MobButton>(slot.gameObject));
            Set(CardMain, "cardEquip" + slotNames[i], slot);
        }

        MonsterCardParametersBundle parameters = Make<MonsterCardParametersBundle>("CardParameters", card);
        // The field name lowercases the first letter, so "Charisma" becomes charisma; char plus
        // string concatenates to a string.
        foreach (string skill in new[] { "Charisma", "Patience", "Learning", "Energy", "Carefulness", "Adaptability" })
            Set(parameters, char.ToLower(skill[0]) + skill.Substring(1), new ParamData { Value = Text("Param" + skill, parameters.transform) });

        // Three rows of five icons fill moodImages, vigorImages and comfortImages, with icons
        // named like moodIcon1.
        foreach (string row in new[] { "mood", "vigor", "comfort" })
        {
            Image[] icons = new Image[5];

            for (int i = 0; i < icons.Length; i++)
                icons[i] = Image(row + "Icon" + (i + 1), parameters.transform);

            Set(parameters, row + "Images", icons);
        }

        Set(parameters, "burnoutFill", Fill("CardBurnout", parameters.transform));
        Set(parameters, "suspicionFill", Fill("CardSuspicion", parameters.transform));

        MonsterCardBiographyBundle biography = Make<MonsterCardBiographyBundle>("CardBiography", card);
        // Six stats plus "Bio" fill fields from strengthText to bioText.
        foreach (string stat in new[] { "Strength", "Agility", "Endurance", "Perception", "Intelligence", "Appearance", "Bio" })
            Set(biography, char.ToLower(stat[0]) + stat.Substring(1) + "Text", Text("Bio" + stat, biography.transform));

        // WorkBookView is used twice: once for the card's own work book, and once for the
        // factory's template, which is hidden at zero scale.
        WorkBook = WorkBookView("WorkBook", card);
        WorkBookFactory factory = Make<WorkBookFactory>("WorkBookList", card);
        MonsterCardWorkBookBundle template = WorkBookView("WorkBookLine", factory.transform);
        template.transform.localScale = Vector3.zero;
        Set(factory, "content", Make("WorkBookContent", factory.transform).transform);
        Set(factory, "template", template);

        dresser = Make<DresserController>("Dresser", root);

        // The router receives the three section transforms, their bundles, the main bundle, the
        // sprites, the factory and the dresser.
        MonsterCardRouter router = Make<MonsterCardRouter>("CardRouter", root);
        Set(router, "paramTransform", parameters.transform);
        Set(router, "workTransform", factory.transform);
        Set(router, "bioTransform", biography.transform);
        Set(router, "cardMainBundle", CardMain);
        Set(router, "cardParametersBundle", parameters);
        Set(router, "cardWorkBookBundle", WorkBook);
        Set(router, "cardBiographyBundle", biography);
        Set(router, "spritesCollection", sprites);
        Set(router, "workBookFactory", factory);
        Set(router, "dresserController", dresser);
    }

    /// <summary>
    /// Fills seven text fields, from workBookNameText to workBookStatusText. Each text is named
    /// after the view plus the part, such as WorkBookLineMoney.
    /// </summary>
    private static MonsterCardWorkBookBundle WorkBookView(string name, Transform parent)
    {
        MonsterCardWorkBookBundle view = Make<MonsterCardWorkBookBundle>(name, parent);
        Set(view, "workBookTransform", view.transform);

        foreach (string part in new[] { "Name", "Vacancy", "Money", "Contract", "Complete", "Result", "Status" })
            Set(view, "workBook" + part + "Text", Text(name + part, view.transform));

        return view;
    }

    /// <summary>
    /// Needs the dresser and CardMain from BuildCard, and makes the showcase that BuildIncidents
    /// gives to the arcade.
    /// </summary>
    private void BuildStorage(Transform root)
    {
        WorldWarehouse warehouse = Make<WorldWarehouse>("Warehouse", root);
        // Five items, with only the named modifiers non-zero. The first is a Hat with charisma +3
        // and suspicion -5. Hat has two items; Glasses, Scarf and Boots have one each.
        Set(warehouse, "allItems", new[]
        {
            Item("Цилиндр", EquipmentSlot.Hat, charisma: 3, suspicion: -5),
            Item("Панама", EquipmentSlot.Hat, patience: 2),
            Item("Тёмные очки", EquipmentSlot.Glasses, carefulness: 2, suspicion: -10),
            Item("Шарф", EquipmentSlot.Scarf, adaptability: 1, burnout: -5),
            Item("Сапоги", EquipmentSlot.Boots, energy: 2, learning: -1)
        });

        Showcase = Make<ShowcaseController>("Showcase", root);
        Image[] slots = new Image[6];

        // Six showcase slots, each a disabled image with its own MobButton.
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i] = Image("Slot" + (i + 1), Showcase.transform);
            slots[i].enabled = false;
            Add<MobButton>(slots[i].gameObject);
        }

        Set(Showcase, "slots", slots);
        Set(Showcase, "dresserController", dresser);

        // This closes the loop: the dresser and the showcase now point at each other, and the
        // dresser also points at CardMain.
        Set(dresser, "bundle", CardMain);
        Set(dresser, "showcaseTransform", Showcase.transform);
        Set(dresser, "showcaseController", Showcase);
    }

    /// <summary>
    /// Unnamed modifiers default to 0. The name goes into the object name, ItemName and Description
    /// alike.
    /// </summary>
    private static EquipmentItemSO Item(string name, EquipmentSlot slot, int charisma = 0, int patience = 0, int learning = 0, int energy = 0,
        int carefulness = 0, int adaptability = 0, int suspicion = 0, int burnout = 0)
    {
        EquipmentItemSO item = ScriptableObject.CreateInstance<EquipmentItemSO>();
        item.name = name;
        item.ItemName = name;
        item.Slot = slot;
        item.Sprite = new Sprite("Item " + name);
        item.Description = name;
        item.CharismaModifier = charisma;
        item.PatienceModifier = patience;
        item.LearningModifier = learning;
        item.EnergyModifier = energy;
        item.CarefulnessModifier = carefulness;
        item.AdaptabilityModifier = adaptability;
        item.SuspicionModifier = suspicion;
        item.BurnoutModifier = burnout;
        return item;
    }

    /// <summary>
    /// Both are made in BuildVacancies. workerReturn is read again by BuildTurnSystems.
    /// </summary>
    private WorkerReturnController workerReturn;
    private VacancyCardController vacancyCardController;

    /// <summary>
    /// Needs Nodes and Addresses, Croupier, Arbiter and Actors from earlier steps. It makes the
    /// vacancy assets, pins, recruiter chain, worker return and dice.
    /// </summary>
    private void BuildVacancies(Transform root)
    {
        Risks = Make<WorkRiskController>("Risks", root);
        workerReturn = Make<WorkerReturnController>("WorkerReturn", root);
        Vacancies = Make<VacancyController>("Vacancies", root);
        VacancyRoutes = Make<VacancyRouteController>("VacancyRoutes", root);
        CityAddressController cityAddresses = Make<CityAddressController>("CityAddresses", root);
        VacancyMapGenerator mapGenerator = Make<VacancyMapGenerator>("MapGenerator", root);
        VacancyPinController pinController = Make<VacancyPinController>("Pins", root);
        Transform popupLayer = Make("PopupLayer", root).transform;

        string[][] jobs =
        {
            new[] { "Кровь и Ко", "Донор-дегустатор" },
            new[] { "Лесхоз", "Смотритель рощи" },
            new[] { "Ночной клуб", "Вышибала" }
        };
        // pinNodes runs in step with jobs, so job i's pin stands at pinNodes[i].
        string[] pinNodes = { "NodeB", "NodeC", "NodeD" };
        PinBundle[] pins = new PinBundle[jobs.Length];

        for (int i = 0; i < jobs.Length; i++)
        {
            VacancySO vacancy = ScriptableObject.CreateInstance<VacancySO>();
            vacancy.name = jobs[i][0];
            vacancy.CompanyName = jobs[i][0];
            vacancy.PositionName = jobs[i][1];
            vacancy.Description = jobs[i][1];
            // Values from the index: salary 100, 200 and 300; charisma 18, 19 and 20; adaptability
            // 19, 18 and 17. Patience and energy are 17 for all three.
            vacancy.Salary = 100 * (i + 1);
            vacancy.ContractShifts = 2;
            vacancy.ShiftDuration = 2;
            vacancy.LifetimeDays = 8;
            vacancy.Charisma = 18 + i;
            vacancy.Patience = 17;
            vacancy.Learning = 0;
            vacancy.Energy = 17;
            vacancy.Carefulness = 0;
            vacancy.Adaptability = 19 - i;
            // Only the first vacancy has the gender flag set and only the second the species flag,
            // though the gender and species values are written on all three.
            vacancy.HasPreferredGender = i == 0;
            vacancy.PreferredGender = Gender.Female;
            vacancy.HasPreferredSpecies = i == 1;
            vacancy.PreferredSpeciesIndex = 2;
            vacancy.ParameterLevels = new ParameterLevels
            {
                Charisma = 21, Patience = 21, Learning = 21, Energy = 21, Carefulness = 21, Adaptability = 21,
                Career = 30, Crush = 30, Disclosure = 100
            };
            VacancyAssets.Add(vacancy);

            string name = "Pin" + (i + 1);
            // The pin object gets its node's world x and y passed to Make.
            GameObject pinObject = Make(name, root, Nodes[pinNodes[i]].transform.position.x, Nodes[pinNodes[i]].transform.position.y);
            // Keys run Pin1 to Pin3, and each pin address carries exactly its own one vacancy.
            Addresses[name] = Address(pinObject, "Адрес " + (i + 1), pinNodes[i], new[] { vacancy });
            pins[i] = Add<PinBundle>(pinObject);
            Add<PinEventRelay>(pinObject);
            Image icon = Image(name + "Icon", pinObject.transform);
            // The pin icon and its popup start at zero scale. The popup holds the logo,
            // background, company text and position text.
            icon.transform.localScale = Vector3.zero;
            Transform popUp = Make(name + "PopUp", pinObject.transform).transform;
            popUp.localScale = Vector3.zero;
            Set(pins[i], "pinTransformParent", pinObject.transform);
            Set(pins[i], "pinTransform", icon.transform);
            Set(pins[i], "popUpTransform", popUp);
            Set(pins[i], "logo", Image(name + "Logo", popUp));
            Set(pins[i], "background", Image(name + "Bg", popUp));
            Set(pins[i], "pinName", Text(name + "Company", popUp));
            Set(pins[i], "vacancyName", Text(name + "Position", popUp));
        }

        // The five addresses in order. NodeLost has no address.
        Set(cityAddresses, "addresses", new[] { Addresses["Institute"], Addresses["Base"], Addresses["Pin1"], Addresses["Pin2"], Addresses["Pin3"] });

        Set(VacancyRoutes, "cityAddressController", cityAddresses);
        Set(VacancyRoutes, "roadPathfinder", Pathfinder);
        Set(VacancyRoutes, "bananaAddress", Addresses["Base"]);

        Set(mapGenerator, "vacancyPins", pins);
        Set(mapGenerator, "pinController", pinController);
        Set(mapGenerator, "cityAddressController", cityAddresses);

        Set(Vacancies, "croupier", Croupier);
        Set(Vacancies, "vacancyMapGenerator", mapGenerator);
        Set(Vacancies, "vacancyRouteController", VacancyRoutes);
        Set(Vacancies, "workRiskController", Risks);
        Set(Vacancies, "workerReturnController", workerReturn);
        // ToArray copies the list, but the VacancySO objects are shared, so the WorkRisks set in
        // BuildIncidents still reach the controller's vacancies.
        Set(Vacancies, "vacancies", VacancyAssets.ToArray());
        // At most two of the three vacancies are active. The first comes on turn 1, then every 2
        // to 3 turns.
        Set(Vacancies, "maxActiveVacancies", 2);
        Set(Vacancies, "firstVacancyTurn", 1);
        Set(Vacancies, "minTurnsBetweenVacancies", 2);
        Set(Vacancies, "maxTurnsBetweenVacancies", 3);

        GameObject cardObject = Make("VacancyCard", root);
        cardObject.transform.localScale = Vector3.zero;
        VacancyCard = Add<VacancyCardBundle>(cardObject);
        vacancyCardController = Add<VacancyCardController>(cardObject);
        Transform card = cardObject.transform;
        Set(VacancyCard, "vacancyTransform", card);
        Set(VacancyCard, "portrait", Image("VacancyPortrait", card, new Sprite("VacancyPortraitBlank")));
        Set(VacancyCard, "mobName", Text("VacancyMobName", card));
        Transform emptyForm = Make("EmptyForm", card).transform;
        Text("EmptyFormText", emptyForm, "Анкета пуста");
        Transform tired = Make("TiredEmployee", card).transform;
        Set(VacancyCard, "mobStatementName", Text("StatementName", tired));
        Set(VacancyCard, "emptyFormWindow", emptyForm);
        Set(VacancyCard, "tiredEmployeeWindow", tired);

        foreach (string skill in new[] { "Charisma", "Patience", "Learning", "Energy", "Carefulness", "Adaptability" })
        {
            string field = char.ToLower(skill[0]) + skill.Substring(1);
            GameObject diagram = Make(skill + "Diagram", card);
            // Unlike the zero-scaled parts, each diagram stays inactive after the root activates,
            // so its fills and text don't wake until it is switched on. Fields are named like
            // charisma, charismaVacancyFill and percentCharisma.
            diagram.SetActive(false);
            Set(VacancyCard, field, diagram);
            Set(VacancyCard, field + "VacancyFill", Fill(skill + "VacancyFill", diagram.transform));
            Set(VacancyCard, field + "MobFill", Fill(skill + "MobFill", diagram.transform));
            Set(VacancyCard, "percent" + skill, Text(skill + "Percent", diagram.transform));
        }

        Set(VacancyCard, "careerFill", Fill("CareerFill", card));
        Set(VacancyCard, "crushFill", Fill("CrushFill", card));
        Set(VacancyCard, "disclosureFill", Fill("DisclosureFill", card));

        // The recruiter and the vacancy card controller point at each other. The recruiter also
        // gets the arbiter, which Load made before the builders ran.
        Recruiter = Make<RecruiterController>("Recruiter", root);
        AssignmentController assignment = Make<AssignmentController>("Assignment", root);
        WorkBookWriter writer = Make<WorkBookWriter>("WorkBookWriter", root);
        Set(Recruiter, "vacancyCardBundle", VacancyCard);
        Set(Recruiter, "assignmentController", assignment);
        Set(Recruiter, "arbiterController", Arbiter);
        Set(Recruiter, "vacancyCardController", vacancyCardController);
        Set(vacancyCardController, "vacancyCardBundle", VacancyCard);
        Set(vacancyCardController, "recruiterController", Recruiter);
        Set(assignment, "croupier", Croupier);
        Set(assignment, "vacancyController", Vacancies);
        Set(assignment, "monsterActorsController", Actors);
        Set(assignment, "workBookWriter", writer);

        Set(pinController, "croupier", Croupier);
        Set(pinController, "popupTopLayer", popupLayer);
        Set(pinController, "vacancyCardController", vacancyCardController);
        Set(pinController, "attentionScale", 1.2f);
        Set(pinController, "attentionDuration", 0.5f);

        Set(workerReturn, "croupier", Croupier);
        Set(workerReturn, "vacancyController", Vacancies);
        Set(workerReturn, "vacancyRouteController", VacancyRoutes);
        Set(workerReturn, "monsterActorsController", Actors);
        Set(workerReturn, "maxReadyWaitTurns", 2);
        Set(workerReturn, "maxHomeWaitTurns", 3);

        // The dice goes into no field; Load finds it by component search.
        DiceController dice = Make<DiceController>("Dice", root);
        Set(dice, "diceWindow", dice.transform);
        Set(dice, "diceTransform", Make("DiceFace", dice.transform).transform);
        Set(dice, "mobLastName", Text("DiceName", dice.transform));
        Set(dice, "rollDuration", 0.5f);
        Set(dice, "fullRotations", 2);

        // Each face angle is 60 times (face - 1): face 1 is 0, face 4 is 180 and face 6 is 300.
        for (int face = 1; face <= 6; face++)
            Set(dice, "angle" + face, 60f * (face - 1));

        Set(dice, "showDuration", 0.3f);
    }

    /// <summary>
    /// Needs VacancyAssets and Risks from BuildVacancies, and Showcase from BuildStorage.
    /// </summary>
    private void BuildIncidents(Transform root)
    {
        // This parent stays inactive after the root activates, so the mini-game objects below it
        // never wake and remain templates referenced by MiniGamePrefab.
        Transform prefabs = Make("Prefabs", root).transform;
        prefabs.gameObject.SetActive(false);

        WorkRiskSO fire = Risk("Пожар в офисе", "Найди все огнетушители", FindGamePrefab(prefabs));
        WorkRiskSO papers = Risk("Бумажный завал", "Разложи документы по местам", SwapGamePrefab(prefabs));
        RiskAssets.Add(fire);
        RiskAssets.Add(papers);

        // Each vacancy gets its own new array holding both risks.
        foreach (VacancySO vacancy in VacancyAssets)
            vacancy.WorkRisks = new[] { fire, papers };

        DemoRisks = Make<DemoRiskController>("DemoRisks", root);
        Set(DemoRisks, "firstRiskTurn", 4);
        Set(DemoRisks, "turnsBetweenRisks", 3);
        // The risk controller uses the demo controller and checks every 2 turns. The demo
        // controller starts at turn 4 with a gap of 3.
        Set(Risks, "useDemoRisks", true);
        Set(Risks, "demoRiskController", DemoRisks);
        Set(Risks, "checkEveryTurns", 2);

        GameObject arcadeObject = Make("Arcade", root);
        Arcade = Add<WorkMiniGameController>(arcadeObject);
        ArcadeMachineBundle arcadeBundle = Add<ArcadeMachineBundle>(arcadeObject);
        Set(arcadeBundle, "arcadeMachineTransform", arcadeObject.transform);
        Set(arcadeBundle, "container", Make("ArcadeContainer", arcadeObject.transform).transform);
        Set(arcadeBundle, "nameGame", Text("ArcadeGameName", arcadeObject.transform));

        GameObject resultObject = Make("MiniGameResult", root);
        MiniGameResultController result = Add<MiniGameResultController>(resultObject);
        MiniGameResultBundle resultBundle = Add<MiniGameResultBundle>(resultObject);
        Set(resultBundle, "resultTransform", resultObject.transform);
        Set(resultBundle, "resultText", Text("MiniGameScore", resultObject.transform));
        Set(resultBundle, "itemImage", Image("RewardImage", resultObject.transform));
        Set(resultBundle, "itemDescription", Text("RewardDescription", resultObject.transform));
        Set(result, "bundle", resultBundle);
        Set(result, "animationDuration", 0.3f);

        Set(Arcade, "bundle", arcadeBundle);
        Set(Arcade, "resultController", result);
        Set(Arcade, "showcaseController", Showcase);
        Set(Arcade, "animationDuration", 0.3f);
        Set(Arcade, "resultDelay", 0.5f);

        // The popup controller and its bundle share one object. The popup ties the risk controller
        // to the arcade.
        GameObject popupObject = Make("RiskPopup", root);
        WorkRiskPopupController popup = Add<WorkRiskPopupController>(popupObject);
        RiskPopup = Add<WorkRiskPopupBundle>(popupObject);
        Set(RiskPopup, "popupTransform", popupObject.transform);
        Set(RiskPopup, "titleText", Text("RiskTitle", popupObject.transform));
        Set(RiskPopup, "descriptionText", Text("RiskDescription", popupObject.transform));
        Set(RiskPopup, "riskImage", Image("RiskImage", popupObject.transform));
        Set(popup, "workRiskController", Risks);
        Set(popup, "workMiniGameController", Arcade);
        Set(popup, "bundle", RiskPopup);

        WorkRiskResultController riskResult = Make<WorkRiskResultController>("RiskResult", root);
        Set(riskResult, "workRiskPopupController", popup);
        Set(riskResult, "workMiniGameController", Arcade);
    }

    /// <summary>
    /// Both risks share one outcome table. Ignoring a risk gives burnout 10, suspicion 5 and
    /// efficiency -1. The 30, 60 and 90 tiers give burnout 8, 4 and 0, suspicion 4, 2 and 0, and
    /// efficiency 0, 1 and 2.
    /// </summary>
    private static WorkRiskSO Risk(string name, string description, GameObject prefab)
    {
        WorkRiskSO risk = ScriptableObject.CreateInstance<WorkRiskSO>();
        risk.name = name;
        risk.RiskName = name;
        risk.Description = description;
        risk.Image = new Sprite("Risk " + name);
        risk.MiniGamePrefab = prefab;
        risk.IgnoreBurnout = 10;
        risk.IgnoreSuspicion = 5;
        risk.IgnoreEfficiency = -1;
        risk.Result30Burnout = 8;
        risk.Result30Suspicion = 4;
        risk.Result30Efficiency = 0;
        risk.Result60Burnout = 4;
        risk.Result60Suspicion = 2;
        risk.Result60Efficiency = 1;
        risk.Result90Burnout = 0;
        risk.Result90Suspicion = 0;
        risk.Result90Efficiency = 2;
        return risk;
    }

    private static GameObject FindGamePrefab(Transform prefabs)
    {
        GameObject game = Make("FindGame", prefabs);
        FindAndClick findAndClick = Add<FindAndClick>(game);
        FindAndClickBundle bundle = Add<FindAndClickBundle>(game);
        Set(bundle, "descriptionText", Text("FindDescription", game.transform));
        Set(bundle, "clicksText", Text("FindClicks", game.transform));
        Set(bundle, "remainingText", Text("FindRemaining", game.transform));
        Set(bundle, "resultText", Text("FindResult", game.transform));

        // One miss area with click type 1. The three targets below use type 0 and sit at x 0, 100
        // and 200.
        FindAndClickObject miss = Make<FindAndClickObject>("MissArea", game.transform);
        Set(miss, "findAndClick", findAndClick);
        Set(miss, "clickType", 1);

        Transform[] targets = new Transform[3];

        for (int i = 0; i < targets.Length; i++)
        {
            FindAndClickObject target = Make<FindAndClickObject>("Target" + (i + 1), game.transform, 100f * i, 50f);
            Set(target, "findAndClick", findAndClick);
            Set(target, "clickType", 0);
            Set(target, "targetTransform", target.transform);
            Set(target, "duration", 0.2f);
            targets[i] = target.transform;
        }

        // Five turns are allowed to find three targets.
        Set(findAndClick, "bundle", bundle);
        Set(findAndClick, "description", "Найди огнетушители");
        Set(findAndClick, "targets", targets);
        Set(findAndClick, "maxTurns", 5);
        return game;
    }

    private static GameObject SwapGamePrefab(Transform prefabs)
    {
        GameObject game = Make("SwapGame", prefabs);
        SwapPuzzleController puzzle = Add<SwapPuzzleController>(game);
        SwapPuzzleBundle bundle = Add<SwapPuzzleBundle>(game);
        Transform board = Make("SwapBoard", game.transform).transform;
        RectTransform[] tiles = new RectTransform[4];

        // The cast assumes Image creates objects with a RectTransform; any other transform would
        // throw InvalidCastException.
        for (int i = 0; i < tiles.Length; i++)
            tiles[i] = (RectTransform)Image("Tile" + (i + 1), board).transform;

        // The tiles form a 2 by 2 grid, with column i % 2 and row i / 2 in integer division: Tile1
        // (0, 0), Tile2 (100, 0), Tile3 (0, -100), Tile4 (100, -100).
        for (int i = 0; i < tiles.Length; i++)
            tiles[i].anchoredPosition = new Vector2(100f * (i % 2), -100f * (i / 2));

        Set(bundle, "tiles", tiles);
        Set(bundle, "moveLayer", Make("SwapMoveLayer", game.transform).transform);
        Set(bundle, "descriptionText", Text("SwapDescription", game.transform));
        Set(bundle, "movesText", Text("SwapMoves", game.transform));
        Set(bundle, "correctText", Text("SwapCorrect", game.transform));
        Set(bundle, "startButton", Make("SwapStart", game.transform).transform);
        Transform hint = Make("SwapHint", game.transform).transform;
        Set(bundle, "hintButton", hint);
        Set(bundle, "hintText", Text("SwapHintText", hint));

        // Four shuffle swaps and two hints are allowed, and the full result needs at most 3 moves.
        Set(puzzle, "bundle", bundle);
        Set(puzzle, "description", "Верни плитки на места");
        Set(puzzle, "shuffleSwaps", 4);
        Set(puzzle, "shuffleDuration", 0.1f);
        Set(puzzle, "swapDuration", 0.1f);
        Set(puzzle, "selectedScale", 1.1f);
        Set(puzzle, "selectDuration", 0.1f);
        Set(puzzle, "maxHints", 2);
        Set(puzzle, "hintDuration", 0.1f);
        Set(puzzle, "movesForFullResult", 3);
        return game;
    }

    /// <summary>
    /// Needs Vacancies, Risks and workerReturn from BuildVacancies, and Automation from Load.
    /// </summary>
    private void BuildTurnSystems(Transform root)
    {
        GameObject hudObject = Make("HUD", root);
        HUDController hud = Add<HUDController>(hudObject);
        HUDBundle hudBundle = Add<HUDBundle>(hudObject);
        Set(hudBundle, "turnNum", Text("TurnNumber", hudObject.transform));
        Set(hud, "croupier", Croupier);
        Set(hud, "hudBundle", hudBundle);

        TurnInputController input = Make<TurnInputController>("TurnInput", root);
        GameObject blocker = Make("InputBlocker", root);
        Text("InputBlockerText", blocker.transform, "Ход идёт");
        Set(input, "croupier", Croupier);
        Set(input, "inputBlocker", blocker);

        // As the Inspector binds the button's release to the arbiter.
        MobButton turnButton = Make<MobButton>("TurnButton", root);
        turnButton.Released += _ => Arbiter.StartTurn();
        // The interaction controller gets the same button whose release starts the turn.
        TurnInteractionController interaction = Make<TurnInteractionController>("TurnInteraction", root);
        Set(interaction, "croupier", Croupier);
        Set(interaction, "turnMobButton", turnButton);

        // The dispatcher connects the croupier to the vacancy, risk, worker return and automation
        // controllers.
        TurnEventDispatcher dispatcher = Make<TurnEventDispatcher>("TurnEvents", root);
        Set(dispatcher, "croupier", Croupier);
        Set(dispatcher, "vacancyController", Vacancies);
        Set(dispatcher, "workRiskController", Risks);
        Set(dispatcher, "workerReturnController", workerReturn);
        Set(dispatcher, "turnAutomationController", Automation);
    }

    private void BuildRest(Transform root)
    {
        TopChatController chat = Make<TopChatController>("Chat", root);
        GameObject ticker = Make("Ticker", chat.transform);
        // The cast relies on Make creating RectTransform objects. The viewport is 800 by 40, and
        // both ticker texts sit inside it.
        RectTransform viewport = (RectTransform)Make("TickerViewport", ticker.transform).transform;
        viewport.sizeDelta = new Vector2(800f, 40f);
        GameObject history = Make("History", chat.transform);
        Set(chat, "tickerPanel", ticker);
        Set(chat, "tickerViewport", viewport);
        Set(chat, "tickerTextA", Text("TickerA", viewport));
        Set(chat, "tickerTextB", Text("TickerB", viewport));
        Set(chat, "tickerSpeed", 400f);
        Set(chat, "tickerGap", 50f);
        Set(chat, "historyPanel", history);
        Set(chat, "historyText", Text("HistoryText", history.transform));
        // The scroll rect is added to the history object itself.
        Set(chat, "historyScrollRect", Add<ScrollRect>(history));
        Set(chat, "systemColor", new Color(0.8f, 0.8f, 0.8f));
        Set(chat, "arbiterColor", new Color(1f, 0.6f, 0.2f));
        Set(chat, "croupierColor", new Color(0.2f, 0.8f, 0.2f));
        Set(chat, "icqColor", new Color(0.3f, 0.7f, 1f));
        Set(chat, "jobExchangeColor", new Color(1f, 0.85f, 0.2f));
        Set(chat, "redPlayerColor", Color.red);
        Set(chat, "warehouseColor", new Color(0.7f, 0.4f, 1f));
        Set(chat, "messageColor", Color.white);

        GameObject soundObject = Make("Sound", root);
        Sound = Add<SoundController>(soundObject);
        Set(Sound, "musicSource", Make<AudioSource>("Music", soundObject.transform));
        Set(Sound, "sfxSource", Make<AudioSource>("SFX", soundObject.transform));
        Set(Sound, "gameMusic", new AudioClip("GameMusic"));
        // Three cutscene clips in order: door, steps, scream.
        Set(Sound, "cutsceneSFX", new[] { new AudioClip("Door"), new AudioClip("Steps"), new AudioClip("Scream") });

        CutScene cutScene = Make<CutScene>("CutScene", root);
        GameObject cutSceneView = Make("CutSceneView", cutScene.transform);
        Text("CutSceneText", cutSceneView.transform, "Где-то в волшебном мире...");
        Set(cutScene, "cutScene", cutSceneView);
        Set(cutScene, "soundController", Sound);

        // Both are made with no fields set.
        Make<NewGameButton>("NewGame", root);
        Make<ExitGameController>("Exit", root);

        GameObject label = Make("CurvedLabel", root, 0f, 400f);
        // The text component is added and filled before CurvedText, so the text is already on the
        // object when CurvedText is added.
        Add<TextMeshProUGUI>(label).text = "БАНАН";
        CurvedLabel = Add<CurvedText>(label);

        DropdownSample dropdowns = Make<DropdownSample>("Dropdowns", root);
        TMP_Dropdown withPlaceholder = Make<TMP_Dropdown>("DropdownB", dropdowns.transform);
        // Only this dropdown gets value -1, set before the root activates; DropdownA keeps its
        // default.
        withPlaceholder.value = -1;
        // Text returns a TMP_Text, and the field takes a TextMeshProUGUI, hence the cast.
        Set(dropdowns, "text", (TextMeshProUGUI)Text("DropdownText", dropdowns.transform));
        Set(dropdowns, "dropdownWithoutPlaceholder", Make<TMP_Dropdown>("DropdownA", dropdowns.transform));
        Set(dropdowns, "dropdownWithPlaceholder", withPlaceholder);
    }
}
