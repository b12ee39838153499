/*
 * Holds the monster card's sprites and colors, filled in the inspector and read through get-only
 * properties. Ten portrait arrays are split by gender and species and chosen by
 * MonsterCardPresenter.GetPortraits. DefaultPortraits, Gender, Species and Estate are indexed by
 * gender, species index and social class, and Male and Female tint the name and gender icon.
 */
using UnityEngine;

public class MonsterSpritesCollection : MonoBehaviour
{
    /// <summary>
    /// Indexed by (int)Gender, with one entry per gender value. Used when a species array has no
    /// sprite at the portrait index.
    /// </summary>
    [SerializeField]
    private Sprite[] defaultPortraits;

    [SerializeField]
    private Sprite[] maleVampirePortraits;

    [SerializeField]
    private Sprite[] maleWerewolfPortraits;

    [SerializeField]
    private Sprite[] maleLeshyPortraits;

    [SerializeField]
    private Sprite[] maleZombiePortraits;

    [SerializeField]
    private Sprite[] maleDjinnPortraits;

    [SerializeField]
    private Sprite[] femaleVampirePortraits;

    [SerializeField]
    private Sprite[] femaleWerewolfPortraits;

    [SerializeField]
    private Sprite[] femaleLeshyPortraits;

    [SerializeField]
    private Sprite[] femaleZombiePortraits;

    [SerializeField]
    private Sprite[] femaleDjinnPortraits;

    [SerializeField]
    private Sprite[] gender;

    /// <summary>
    /// Indexed by SpeciesIndex whatever the gender, so it holds one icon per species in ClientType
    /// order.
    /// </summary>
    [SerializeField]
    private Sprite[] species;

    /// <summary>
    /// Indexed by (int)SocialClass, so its order follows the SocialClass enum and
    /// ClientType.SocialClass.
    /// </summary>
    [SerializeField]
    private Sprite[] estate;

    [SerializeField]
    private Color good;

    [SerializeField]
    private Color norm;

    [SerializeField]
    private Color bad;

    /// <summary>
    /// Space only adds a gap in the inspector before the two gender colors.
    /// </summary>
    [SerializeField]
    [Space]
    private Color male;

    [SerializeField]
    private Color female;

    public Sprite[] DefaultPortraits
    {
        get { return defaultPortraits; }
    }

    public Sprite[] MaleVampirePortraits
    {
        get { return maleVampirePortraits; }
    }

    public Sprite[] MaleWerewolfPortraits
    {
        get { return maleWerewolfPortraits; }
    }

    public Sprite[] MaleLeshyPortraits
    {
        get { return maleLeshyPortraits; }
    }

    public Sprite[] MaleZombiePortraits
    {
        get { return maleZombiePortraits; }
    }

    public Sprite[] MaleDjinnPortraits
    {
        get { return maleDjinnPortraits; }
    }

    public Sprite[] FemaleVampirePortraits
    {
        get { return femaleVampirePortraits; }
    }

    public Sprite[] FemaleWerewolfPortraits
    {
        get { return femaleWerewolfPortraits; }
    }

    public Sprite[] FemaleLeshyPortraits
    {
        get { return femaleLeshyPortraits; }
    }

    public Sprite[] FemaleZombiePortraits
    {
        get { return femaleZombiePortraits; }
    }

    public Sprite[] FemaleDjinnPortraits
    {
        get { return femaleDjinnPortraits; }
    }

    public Sprite[] Gender
    {
        get { return gender; }
    }

    public Sprite[] Species
    {
        get { return species; }
    }

    public Sprite[] Estate
    {
        get { return estate; }
    }

    public Color Good
    {
        get { return good; }
    }

    public Color Norm
    {
        get { return norm; }
    }

    public Color Bad
    {
        get { return bad; }
    }

    public Color Male
    {
        get { return male; }
    }

    public Color Female
    {
        get { return female; }
    }
}
