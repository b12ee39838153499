/*
 * Holds Inspector-assigned references to an arcade machine's transform, a container transform and
 * a game name label, exposed through read-only properties.
 */
using TMPro;
using UnityEngine;

public class ArcadeMachineBundle : MonoBehaviour
{
    [SerializeField] private Transform arcadeMachineTransform;
    [SerializeField] private Transform container;
    [SerializeField] private TMP_Text nameGame;

    public Transform ArcadeMachineTransform => arcadeMachineTransform;
    public Transform Container => container;
    public TMP_Text NameGame => nameGame;
}
