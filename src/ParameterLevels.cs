using UnityEngine;

[System.Serializable]
public class ParameterLevels
{
    // Чем больше совпадение тем больше разница между ними и тем меньше нужно ICQ141
    public int Charisma;     // Харизма (⚠️)
    public int Patience;     // Стойкость (⚠️)
    public int Learning;     // Обучаемость (⚠️)
    public int Energy;       // Расторопность (⚠️)
    public int Carefulness;  // Лояльность (⚠️)
    public int Adaptability; // Адаптивность (⚠️)
    public int Career;       // Претензии (⚠️)
    /// <summary>
    /// Field names here differ from the SoftSkills names; for example Carefulness is labelled
    /// Loyalty.
    /// </summary>
    public int Crush;        // Крашлвость (⚠️)
    public int Disclosure;   // Откровенность (⚠️)
}
