using UnityEngine;

[System.Serializable]
public class MobColor
{
    public Color NetralColor;
    /// <summary>
    /// Holds colours only for practices 9 and 16, so the practice enum value cannot be used as an
    /// index into this array.
    /// </summary>
    public Color[] WorkColor; // только 9 и 16 практики, что нам не дает использовать индекс в энуме класса
}
