/*
 * Asset that describes one work incident: its name, text, image, mini-game prefab, the deltas for
 * ignoring it, and three sets of deltas for mini-game results.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "WorkRisk", menuName = "MonsterHR/Work Risk")]
public class WorkRiskSO : ScriptableObject
{
    [Header("Основное")]
    public string RiskName;
    [TextArea(3, 6)]
    public string Description;
    public Sprite Image;

    [Header("Мини-игра")]
    public GameObject MiniGamePrefab;

    [Header("Игнорирование")]
    public int IgnoreBurnout;
    public int IgnoreSuspicion;
    public int IgnoreEfficiency;

    /// <summary>
    /// The 30/60/90 sets are chosen by the score bands below 0.45, below 0.75, and from 0.75
    /// upward.
    /// </summary>
    [Header("Результат 30%")]
    public int Result30Burnout;
    public int Result30Suspicion;
    public int Result30Efficiency;

    [Header("Результат 60%")]
    public int Result60Burnout;
    public int Result60Suspicion;
    public int Result60Efficiency;

    [Header("Результат 90%")]
    public int Result90Burnout;
    public int Result90Suspicion;
    public int Result90Efficiency;
}
