/*
 * Holds a monster card's parameter section: six ParamData entries for charisma, patience,
 * learning, energy, carefulness and adaptability, two color strings, three image arrays for mood,
 * vigor and comfort, and burnout and suspicion fills.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonsterCardParametersBundle : MonoBehaviour
{
    [SerializeField] private ParamData charisma;
    [SerializeField] private ParamData patience;
    [SerializeField] private ParamData learning;
    [SerializeField] private ParamData energy;
    [SerializeField] private ParamData carefulness;
    [SerializeField] private ParamData adaptability;
    
    /// <summary>
    /// Kept as strings, not Color values, and set in the Inspector; any parsing is left to the code
    /// that reads them.
    /// </summary>
    [SerializeField] private string positiveColor;
    [SerializeField] private string negativeColor;
    
    /// <summary>
    /// Each array's length is whatever the Inspector assigns and is not checked here.
    /// </summary>
    [SerializeField] private Image[] moodImages;
    [SerializeField] private Image[] vigorImages;
    [SerializeField] private Image[] comfortImages;
    
    [SerializeField] private Image burnoutFill;
    [SerializeField] private Image suspicionFill;
    
    public ParamData Charisma => charisma;
    public ParamData Patience => patience;
    public ParamData Learning => learning;
    public ParamData Energy => energy;
    public ParamData Carefulness => carefulness;
    public ParamData Adaptability => adaptability;
    public string PositiveColor => positiveColor;
    public string NegativeColor => negativeColor;
    public Image[] MoodImages => moodImages;
    public Image[] VigorImages => vigorImages;
    public Image[] ComfortImages => comfortImages;
    public Image BurnoutFill => burnoutFill;
    public Image SuspicionFill => suspicionFill;
}
