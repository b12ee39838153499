/*
 * Links two road nodes in either direction and holds an ordered list of color points between them.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorBridge
{
    public RoadNode NodeA => nodeA;

    public RoadNode NodeB => nodeB;

    public IReadOnlyList<ColorPoint> Points => points;

    private readonly RoadNode nodeA;

    private readonly RoadNode nodeB;

    private readonly List<ColorPoint> points = new List<ColorPoint>();

    public ColorBridge(RoadNode nodeA, RoadNode nodeB)
    {
        this.nodeA = nodeA;
        this.nodeB = nodeB;
    }

    public void AddPoint(ColorPoint point)
    {
        // Null points are dropped, so Points never holds null.
        if (point == null)
            return;

        points.Add(point);
    }

    public bool Connects(RoadNode first, RoadNode second)
    {
        if (first == null || second == null)
            return false;

        // Order does not matter: a bridge built from A and B connects both (A, B) and (B, A).
        return (nodeA == first && nodeB == second)
            || (nodeA == second && nodeB == first);
    }

    public RoadNode GetOtherNode(RoadNode node)
    {
        if (node == nodeA)
            return nodeB;

        if (node == nodeB)
            return nodeA;

        // Null when the node is neither end of the bridge.
        return null;
    }

    public ColorPoint GetPoint(int index)
    {
        // Out-of-range indices return null rather than throwing.
        if (index < 0 || index >= points.Count)
            return null;

        return points[index];
    }

    public int PointCount()
    {
        return points.Count;
    }
}
