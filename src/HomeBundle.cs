/*
 * Holds the home view's target and level-move transforms and its array of per-level
 * LevelHomeBundle entries.
 */
using UnityEngine;

public class HomeBundle : MonoBehaviour
{
    [SerializeField] private Transform target;
    [SerializeField] private Transform levelMove;
    [SerializeField] private LevelHomeBundle[] levels;

    public Transform Target => target;
    public Transform LevelMove => levelMove;
    
    public LevelHomeBundle[] Levels => levels;
}
