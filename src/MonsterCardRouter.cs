/*
 * Scene singleton holding inspector references to the card's panels, sprite collection, work-book
 * factory and dresser. It exposes them read-only so static code such as MonsterCardPresenter can
 * reach them through Instance. The first instance to Awake keeps the slot, and any later one
 * destroys its own GameObject.
 */
using UnityEngine;

public class MonsterCardRouter: MonoBehaviour
{
    // =================== SINGLETON

    public static MonsterCardRouter Instance { get; private set; }

    // =================== BUNDLES

    [SerializeField] private GameObject prefabCardWorkBlank;

    [SerializeField] private Transform paramTransform;
    [SerializeField] private Transform workTransform;
    [SerializeField] private Transform bioTransform;

    [SerializeField] private MonsterCardMainBundle cardMainBundle;
    [SerializeField] private MonsterCardParametersBundle cardParametersBundle;
    [SerializeField] private MonsterCardWorkBookBundle cardWorkBookBundle;
    [SerializeField] private MonsterCardBiographyBundle cardBiographyBundle;
    [SerializeField] private MonsterSpritesCollection spritesCollection;
    // =================== CONTROLLERS

    [SerializeField]
    private WorkBookFactory workBookFactory;

    [SerializeField]
    private DresserController dresserController;

    // =================== PUBLIC READ-ONLY

    public WorkBookFactory WorkBookFactory
    {
        get { return workBookFactory; }
    }

    public DresserController DresserController
    {
        get { return dresserController; }
    }

    public GameObject PrefabCardWorkBlank
    {
        get { return prefabCardWorkBlank; }
    }

    public Transform ParamTransform
    {
        get { return paramTransform; }
    }

    public Transform WorkTransform
    {
        get { return workTransform; }
    }

    public Transform BioTransform
    {
        get { return bioTransform; }
    }

    public MonsterCardMainBundle CardMainBundle
    {
        get { return cardMainBundle; }
    }

    public MonsterCardParametersBundle CardParametersBundle
    {
        get { return cardParametersBundle; }
    }

    public MonsterCardWorkBookBundle CardWorkBookBundle
    {
        get { return cardWorkBookBundle; }
    }

    public MonsterCardBiographyBundle CardBiographyBundle
    {
        get { return cardBiographyBundle; }
    }

    public MonsterSpritesCollection SpritesCollection
    {
        get { return spritesCollection; }
    }

    private void Awake()
    {
        // Instance stays null until an Awake runs, so code that reads it earlier gets null.
        // Comparing against this lets a repeated Awake on the kept object pass.
        if (Instance != null && Instance != this)
        {
            // Destroys the duplicate's whole GameObject, not just this component, so its other
            // components go too.
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }

   }
