/*
 * Holds the text labels of a monster card's biography section: six attribute values (strength,
 * agility, endurance, perception, intelligence, appearance) and the biography text, each exposed
 * through a read-only property.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MonsterCardBiographyBundle : MonoBehaviour
{
    [SerializeField] private TMP_Text strengthText;
    [SerializeField] private TMP_Text agilityText;
    [SerializeField] private TMP_Text enduranceText;
    [SerializeField] private TMP_Text perceptionText;
    [SerializeField] private TMP_Text intelligenceText;
    [SerializeField] private TMP_Text appearanceText;
    /// <summary>
    /// Kept apart from the six attribute labels to hold the free-form biography text.
    /// </summary>
    [SerializeField] private TMP_Text bioText;

    public TMP_Text StrengthText => strengthText;
    public TMP_Text AgilityText => agilityText;
    public TMP_Text EnduranceText => enduranceText;
    public TMP_Text PerceptionText => perceptionText;
    public TMP_Text IntelligenceText => intelligenceText;
    public TMP_Text AppearanceText => appearanceText;
    public TMP_Text BioText => bioText;
}
