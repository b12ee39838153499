/*
 * Road graph vertex holding a serialized list of neighbor nodes and the ColorPoint marker that
 * ColorBridgeController assigns or clears.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadNode : MonoBehaviour
{
    [Header("Связи")]
    [SerializeField] private List<RoadNode> neighbors;

    private ColorPoint colorPoint;

    public Transform NodeTransform => transform;
    public IReadOnlyList<RoadNode> Neighbors => neighbors;

    public ColorPoint ColorPoint => colorPoint;

    public void SetColorPoint(ColorPoint point)
    {
        colorPoint = point;
    }
}
