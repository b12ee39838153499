/*
 * Lays ColorPoint markers over the road graph. CollectPoints gathers pooled markers under
 * colorPointsParent. BuildBridges then puts one marker on every RoadNode and fills each pair of
 * linked nodes with evenly spaced interior markers, stored as a ColorBridge. Markers are handed
 * out in pool order through one poolIndex that BuildBridges passes by ref through both node
 * placement and bridge building, so CollectPoints must run first, as Awake does. GetRoute turns a
 * node path into the ordered list of markers along it, and ClearBridges hides every pooled marker
 * and detaches them from nodes.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorBridgeController : MonoBehaviour
{
    [Header("Ноды")]
    [SerializeField] private Transform nodesParent;

    [Header("Color Points")]
    [SerializeField] private Transform colorPointsParent;
    [SerializeField] private float stepLength;

    /// <summary>
    /// Markers in the child order of colorPointsParent; GetPointFromPool hands them out by index,
    /// so a build uses them front to back.
    /// </summary>
    private readonly List<ColorPoint> pointPool =
        new List<ColorPoint>();

    /// <summary>
    /// Bridges from the last BuildBridges call; HasBridge and GetBridge search it linearly.
    /// </summary>
    private readonly List<ColorBridge> bridges =
        new List<ColorBridge>();

    public IReadOnlyList<ColorBridge> Bridges => bridges;

    private void Awake()
    {
        // The pool must be filled before building, since BuildBridges draws every marker from it.
        CollectPoints();
        BuildBridges();
    }

    [ContextMenu("Build Color Bridges")]
    public void BuildBridges()
    {
        // Resets earlier output first, so a rebuild reuses the pool from index zero instead of
        // adding to old markers.
        ClearBridges();

        if (nodesParent == null)
        {
            Debug.LogWarning("COLOR BRIDGE → не назначен nodesParent");
            return;
        }

        if (colorPointsParent == null)
        {
            Debug.LogWarning("COLOR BRIDGE → не назначен colorPointsParent");
            return;
        }

        // Passing true includes inactive nodes, so disabled nodes still get a marker and bridges.
        RoadNode[] nodes =
            nodesParent.GetComponentsInChildren<RoadNode>(true);

        if (nodes == null ||
            nodes.Length == 0)
        {
            Debug.LogWarning("COLOR BRIDGE → ноды не найдены");
            return;
        }

        // Shared cursor into pointPool: node markers take the first entries, and bridge interior
        // markers take the entries after them.
        int poolIndex = 0;

        // The first pass gives every node its own marker, which the bridge pass uses as the fixed
        // endpoints of each bridge.
        for (int i = 0; i < nodes.Length; i++)
        {
            RoadNode node = nodes[i];

            if (node == null)
                continue;

            ColorPoint nodePoint =
                GetPointFromPool(ref poolIndex);

            // Running out stops the build here; nodes already handled keep their markers and no
            // bridges are built.
            if (nodePoint == null)
            {
                Debug.LogWarning(
                    "COLOR BRIDGE → не хватило ColorPoint для нод"
                );

                return;
            }

            Vector3 nodeWorldPosition =
                node.NodeTransform.position;

            // Converted into colorPointsParent's local space because markers are placed by
            // localPosition; the Vector2 conversion drops z.
            Vector2 nodeLocalPosition =
                colorPointsParent.InverseTransformPoint(
                    nodeWorldPosition
                );

            SetPointPosition(
                nodePoint,
                nodeLocalPosition
            );

            node.SetColorPoint(nodePoint);
        }

        // The second pass walks every node's neighbor list; a pair already covered by a bridge is
        // skipped by HasBridge, which defers to ColorBridge.Connects.
        for (int i = 0; i < nodes.Length; i++)
        {
            RoadNode nodeA = nodes[i];

            if (nodeA == null)
                continue;

            IReadOnlyList<RoadNode> neighbors =
                nodeA.Neighbors;

            if (neighbors == null)
                continue;

            for (int n = 0; n < neighbors.Count; n++)
            {
                RoadNode nodeB =
                    neighbors[n];

                if (nodeB == null)
                    continue;

                if (HasBridge(nodeA, nodeB))
                    continue;

                ColorBridge bridge =
                    new ColorBridge(
                        nodeA,
                        nodeB
                    );

                // When the pool runs out, this bridge is dropped and the build stops; bridges
                // added earlier stay in the list.
                if (!BuildBridgePoints(
                    bridge,
                    ref poolIndex))
                {
                    Debug.LogWarning(
                        "COLOR BRIDGE → не хватило ColorPoint для мостов"
                    );

                    return;
                }

                bridges.Add(bridge);
            }
        }

        Debug.Log(
            $"COLOR BRIDGE → нод: {nodes.Length}, " +
            $"мостов: {bridges.Count}, " +
            $"использовано точек: {poolIndex}"
        );
    }

    /// <summary>
    /// Fills one bridge with interior markers between its two node markers; the node markers
    /// themselves are not taken from the pool here. Returns false on missing data or when the pool
    /// runs out partway, leaving the markers already added to the bridge.
    /// </summary>
    private bool BuildBridgePoints(
        ColorBridge bridge,
        ref int poolIndex)
    {
        if (bridge == null)
            return false;

        if (bridge.NodeA == null ||
            bridge.NodeB == null)
        {
            return false;
        }

        if (colorPointsParent == null)
            return false;

        Vector3 worldA =
            bridge.NodeA.NodeTransform.position;

        Vector3 worldB =
            bridge.NodeB.NodeTransform.position;

        Vector2 localA =
            colorPointsParent.InverseTransformPoint(worldA);

        Vector2 localB =
            colorPointsParent.InverseTransformPoint(worldB);

        float distance =
            Vector2.Distance(
                localA,
                localB
            );

        // Number of equal segments between the two nodes, at least one. Example: a distance of 350
        // with stepLength 100 gives floor(3.5) = 3 segments.
        int segmentCount =
            Mathf.Max(
                1,
                Mathf.FloorToInt(
                    distance / stepLength
                )
            );

        // Starts at 1 and stops before segmentCount so only interior points are placed; with 3
        // segments, markers land at t = 1/3 and 2/3, and a single segment adds none.
        for (int i = 1; i < segmentCount; i++)
        {
            float t =
                i / (float)segmentCount;

            Vector2 middlePosition =
                Vector2.Lerp(
                    localA,
                    localB,
                    t
                );

            ColorPoint point =
                GetPointFromPool(ref poolIndex);

            if (point == null)
                return false;

            SetPointPosition(
                point,
                middlePosition
            );

            bridge.AddPoint(point);
        }

        return true;
    }

    /// <summary>
    /// Builds the marker sequence for a node path: the first node's marker, then for each
    /// consecutive pair the bridge's interior markers followed by the next node's marker. An empty
    /// path, a first node without a marker, or any pair with no bridge gives an empty list, so
    /// callers get either the whole route or nothing.
    /// </summary>
    public List<ColorPoint> GetRoute(
        IReadOnlyList<RoadNode> nodePath)
    {
        List<ColorPoint> result =
            new List<ColorPoint>();

        if (nodePath == null ||
            nodePath.Count == 0)
        {
            return result;
        }

        RoadNode firstNode =
            nodePath[0];

        if (firstNode == null ||
            firstNode.ColorPoint == null)
        {
            return result;
        }

        result.Add(
            firstNode.ColorPoint
        );

        for (int i = 0;
             i < nodePath.Count - 1;
             i++)
        {
            RoadNode nodeA =
                nodePath[i];

            RoadNode nodeB =
                nodePath[i + 1];

            ColorBridge bridge =
                GetBridge(
                    nodeA,
                    nodeB
                );

            if (bridge == null)
            {
                Debug.LogWarning(
                    "COLOR BRIDGE → мост не найден: " +
                    nodeA.name +
                    " → " +
                    nodeB.name
                );

                result.Clear();
                return result;
            }

            // Bridge points are stored from NodeA toward NodeB, so when travelling from the NodeB
            // end they are read backwards to keep the route in walking order.
            if (bridge.NodeA == nodeA)
            {
                for (int p = 0;
                     p < bridge.Points.Count;
                     p++)
                {
                    ColorPoint point =
                        bridge.Points[p];

                    if (point == null)
                        continue;

                    result.Add(point);
                }
            }
            else
            {
                for (int p = bridge.Points.Count - 1;
                     p >= 0;
                     p--)
                {
                    ColorPoint point =
                        bridge.Points[p];

                    if (point == null)
                        continue;

                    result.Add(point);
                }
            }

            if (nodeB != null &&
                nodeB.ColorPoint != null)
            {
                result.Add(
                    nodeB.ColorPoint
                );
            }
        }

        return result;
    }

    private bool HasBridge(
        RoadNode nodeA,
        RoadNode nodeB)
    {
        for (int i = 0;
             i < bridges.Count;
             i++)
        {
            ColorBridge bridge =
                bridges[i];

            if (bridge == null)
                continue;

            if (bridge.Connects(
                nodeA,
                nodeB))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the marker at poolIndex and advances the index; once the pool is used up it returns
    /// null without advancing.
    /// </summary>
    private ColorPoint GetPointFromPool(
    ref int poolIndex)
    {
        if (poolIndex >= pointPool.Count)
            return null;

        ColorPoint point =
            pointPool[poolIndex];

        poolIndex++;

        return point;
    }

    /// <summary>
    /// Places a marker in colorPointsParent's local space and makes it visible; a marker without a
    /// PointTransform is skipped and stays hidden.
    /// </summary>
    private void SetPointPosition(
        ColorPoint point,
        Vector2 position)
    {
        if (point == null)
            return;

        if (point.PointTransform == null)
            return;

        point.PointTransform.localPosition =
            position;

        point.Show();
    }

    /// <summary>
    /// Only direct children that carry a ColorPoint join the pool, in sibling order, and each is
    /// hidden so unused markers don't show.
    /// </summary>
    private void CollectPoints()
    {
        pointPool.Clear();

        if (colorPointsParent == null)
        {
            Debug.LogWarning(
                "COLOR BRIDGE → не назначен colorPointsParent"
            );

            return;
        }

        for (int i = 0;
             i < colorPointsParent.childCount;
             i++)
        {
            ColorPoint point =
                colorPointsParent
                    .GetChild(i)
                    .GetComponent<ColorPoint>();

            if (point == null)
                continue;

            point.Hide();
            pointPool.Add(point);
        }

        Debug.Log(
            $"COLOR BRIDGE → ColorPoint в пуле: " +
            $"{pointPool.Count}"
        );
    }

    /// <summary>
    /// Clears the built bridges, detaches markers from every node including inactive ones, and
    /// hides every pooled marker; Hide also drops any mob colors a marker carried.
    /// </summary>
    [ContextMenu("Clear Color Bridges")]
    public void ClearBridges()
    {
        bridges.Clear();

        if (nodesParent != null)
        {
            RoadNode[] nodes =
                nodesParent.GetComponentsInChildren<RoadNode>(true);

            for (int i = 0; i < nodes.Length; i++)
            {
                RoadNode node = nodes[i];

                if (node == null)
                    continue;

                node.SetColorPoint(null);
            }
        }

        for (int i = 0; i < pointPool.Count; i++)
        {
            ColorPoint point =
                pointPool[i];

            if (point == null)
                continue;

            point.Hide();
        }
    }

    /// <summary>
    /// Finds the bridge linking two nodes by linear search, matched through ColorBridge.Connects;
    /// returns null for a null node or when no bridge exists.
    /// </summary>
    public ColorBridge GetBridge(
        RoadNode nodeA,
        RoadNode nodeB)
    {
        if (nodeA == null ||
            nodeB == null)
        {
            return null;
        }

        for (int i = 0;
             i < bridges.Count;
             i++)
        {
            ColorBridge bridge =
                bridges[i];

            if (bridge == null)
                continue;

            if (bridge.Connects(
                nodeA,
                nodeB))
            {
                return bridge;
            }
        }

        return null;
    }
}
