/*
 * Holds one Inspector-assigned transform that has no property, so other classes cannot read it.
 */
using UnityEngine;

public class PointBundle : MonoBehaviour
{
    [SerializeField] private Transform pointTransform;
}
