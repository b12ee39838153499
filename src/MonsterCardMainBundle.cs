/*
 * Holds every reference a monster card's main section needs: the name label, portrait, gender,
 * species and estate images with matching text labels, ten EquipmentSlotView slots for worn items,
 * and status and practice labels. Fields are private and assigned in the Inspector; the
 * getter-only properties let other classes read the references but not replace them. Adding a slot
 * means adding both a serialized field and its property and then assigning it in the prefab or
 * scene.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MonsterCardMainBundle : MonoBehaviour
{
    [SerializeField] private TMP_Text monsterNameText;
    [SerializeField] private Image monsterPortraitImg;
    [SerializeField] private Image monsterGenderImg;
    [SerializeField] private Image monsterSpeciesImg;
    [SerializeField] private Image monsterEstateImg;
    /// <summary>
    /// One EquipmentSlotView per slot, held as separate named fields rather than an array, so each
    /// slot is reached by its own property and no index order has to be kept.
    /// </summary>
    [SerializeField] private EquipmentSlotView cardEquipHat;
    [SerializeField] private EquipmentSlotView cardEquipGlasses;
    [SerializeField] private EquipmentSlotView cardEquipScarf;
    [SerializeField] private EquipmentSlotView cardEquipBelt;
    [SerializeField] private EquipmentSlotView cardEquipGloves;
    [SerializeField] private EquipmentSlotView cardEquipHeadphones;
    [SerializeField] private EquipmentSlotView cardEquipMustache;
    [SerializeField] private EquipmentSlotView cardEquipShirt;
    [SerializeField] private EquipmentSlotView cardEquipPants;
    [SerializeField] private EquipmentSlotView cardEquipBoots;
    /// <summary>
    /// Text counterparts of the images above: gender, species and estate each have both an icon and
    /// a label here.
    /// </summary>
    [SerializeField] private TMP_Text monsterStatusText;
    [SerializeField] private TMP_Text monsterGenderText;
    [SerializeField] private TMP_Text monsterSpeciesText;
    [SerializeField] private TMP_Text monsterEstateText;
    [SerializeField] private TMP_Text monsterPracticeText;


    public TMP_Text MonsterNameText => monsterNameText;
    public Image MonsterPortraitImg => monsterPortraitImg;
    public Image MonsterGenderImg => monsterGenderImg;
    public Image MonsterSpeciesImg => monsterSpeciesImg;
    public Image MonsterEstateImg => monsterEstateImg;
    public EquipmentSlotView CardEquipHat => cardEquipHat;
    public EquipmentSlotView CardEquipGlasses => cardEquipGlasses;
    public EquipmentSlotView CardEquipScarf => cardEquipScarf;
    public EquipmentSlotView CardEquipBelt => cardEquipBelt;
    public EquipmentSlotView CardEquipGloves => cardEquipGloves;
    public EquipmentSlotView CardEquipHeadphones => cardEquipHeadphones;
    public EquipmentSlotView CardEquipMustache => cardEquipMustache;
    public EquipmentSlotView CardEquipShirt => cardEquipShirt;
    public EquipmentSlotView CardEquipPants => cardEquipPants;
    public EquipmentSlotView CardEquipBoots => cardEquipBoots;
    public TMP_Text MonsterStatusText => monsterStatusText;
    public TMP_Text MonsterGenderText => monsterGenderText;
    public TMP_Text MonsterSpeciesText => monsterSpeciesText;
    public TMP_Text MonsterEstateText => monsterEstateText;
    public TMP_Text MonsterPracticeText => monsterPracticeText;
}
