/*
 * Turns a node path into evenly spaced step markers that a mob walks along. Awake gathers a pool
 * of Image children under routePointsParent. BuildStepPoints then places markers from that pool
 * from node to node, walking the path forwards or backwards, and records their transforms in
 * RouteSteps in walking order. RoadMobMover reads RouteSteps and treats each gap between
 * consecutive entries as one move. Every build starts by hiding all markers and emptying
 * RouteSteps.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RoadStepPointController : MonoBehaviour
{
    [Header("Системы")]
    [SerializeField] private RoadPathfinder roadPathfinder;
    [Header("Кругляши")]
    [SerializeField] private Transform routePointsParent;

    [Header("Шаг")]
    [SerializeField] private float stepLength;

    /// <summary>
    /// Images in routePointsParent's child order; a build uses them front to back through a
    /// poolIndex passed by ref.
    /// </summary>
    private readonly List<Image> pointPool = new List<Image>();
    private readonly List<Transform> routeSteps = new List<Transform>();

    public IReadOnlyList<Transform> RouteSteps => routeSteps;

    private void Awake()
    {
        CollectPoints();
    }

    [ContextMenu("Build Step Points")]
    public void BuildStepPoints()
    {
        if (roadPathfinder == null)
        {
            Debug.LogWarning("ROAD STEP POINTS → не назначен RoadPathfinder");
            return;
        }

        BuildStepPoints(
            roadPathfinder.CurrentPath
        );
    }

    public void BuildStepPoints(
        IReadOnlyList<RoadNode> path)
    {
        BuildStepPoints(path, false);
    }

    public void BuildStepPoints(
        IReadOnlyList<RoadNode> path,
        bool reverse)
    {
        // Runs before the checks below, so a rejected path still leaves no old steps behind.
        ClearPoints();

        if (path == null || path.Count < 2)
        {
            Debug.LogWarning("ROAD STEP POINTS → путь пуст");
            return;
        }

        if (routePointsParent == null)
        {
            Debug.LogWarning("ROAD STEP POINTS → не назначен routePointsParent");
            return;
        }

        int poolIndex = 0;

        // A reversed build begins at the last node of the path and walks back to the first.
        int startIndex =
            reverse ? path.Count - 1 : 0;

        RoadNode startNode =
            path[startIndex];

        if (startNode == null)
            return;

        Vector2 firstLocalPosition =
            GetLocalPosition(startNode);

        Transform firstPoint =
            CreateRoutePoint(
                firstLocalPosition,
                ref poolIndex
            );

        if (firstPoint == null)
            return;

        // The start marker is added only here; each segment adds just its interior points and its
        // end, so a node shared by two segments gets a single marker.
        routeSteps.Add(firstPoint);

        if (!reverse)
        {
            for (int i = 0; i < path.Count - 1; i++)
            {
                if (!BuildSegment(
                    path[i],
                    path[i + 1],
                    ref poolIndex))
                {
                    // A failed segment stops the build, and the steps built so far stay in
                    // RouteSteps.
                    return;
                }
            }
        }
        else
        {
            for (int i = path.Count - 1; i > 0; i--)
            {
                if (!BuildSegment(
                    path[i],
                    path[i - 1],
                    ref poolIndex))
                {
                    return;
                }
            }
        }

        Debug.Log(
            $"ROAD STEP POINTS → " +
            $"маршрутных точек: {routeSteps.Count}. " +
            $"Шагов движения: {routeSteps.Count - 1}"
        );
    }

    /// <summary>
    /// Adds markers for one leg, leaving out its start, which the previous leg or the start marker
    /// already placed. Example: a 250-unit leg with stepLength 100 gives floor(2.5) = 2 segments,
    /// so one midpoint at t = 0.5 and then the end marker, two steps in all; a leg shorter than
    /// stepLength adds only its end.
    /// </summary>
    private bool BuildSegment(
    RoadNode startNode,
    RoadNode endNode,
    ref int poolIndex)
    {
        if (startNode == null ||
            endNode == null)
        {
            return false;
        }

        Vector2 startLocalPosition =
            GetLocalPosition(startNode);

        Vector2 endLocalPosition =
            GetLocalPosition(endNode);

        float distance =
            Vector2.Distance(
                startLocalPosition,
                endLocalPosition
            );

        int segmentCount =
            Mathf.Max(
                1,
                Mathf.FloorToInt(distance / stepLength)
            );

        for (int i = 1; i < segmentCount; i++)
        {
            float t = (float)i / segmentCount;

            Vector2 middlePosition =
                Vector2.Lerp(
                    startLocalPosition,
                    endLocalPosition,
                    t
                );

            Transform middlePoint =
                CreateRoutePoint(
                    middlePosition,
                    ref poolIndex
                );

            if (middlePoint == null)
                return false;

            routeSteps.Add(middlePoint);
        }

        Transform endPoint =
            CreateRoutePoint(
                endLocalPosition,
                ref poolIndex
            );

        if (endPoint == null)
            return false;

        routeSteps.Add(endPoint);

        return true;
    }

    private Vector2 GetLocalPosition(RoadNode node)
    {
        // Converts into routePointsParent's local space because markers are placed by
        // localPosition; z is dropped.
        Vector3 worldPosition = node.NodeTransform.position;

        return routePointsParent.InverseTransformPoint(worldPosition);
    }

    private Transform CreateRoutePoint(
        Vector2 position,
        ref int poolIndex)
    {
        // When the pool is used up this returns null, which ends the build through BuildSegment's
        // false result.
        if (poolIndex >= pointPool.Count)
        {
            Debug.LogWarning("ROAD STEP POINTS → закончились кругляши");
            return null;
        }

        Image point = pointPool[poolIndex];

        poolIndex++;

        point.rectTransform.localPosition = position;
        // Scale one makes the marker visible; pooled markers otherwise sit at scale zero.
        point.rectTransform.localScale = Vector3.one;
        point.color = Color.white;

        return point.rectTransform;
    }

    private void CollectPoints()
    {
        pointPool.Clear();

        if (routePointsParent == null)
        {
            Debug.LogWarning("ROAD STEP POINTS → не назначен routePointsParent");
            return;
        }

        // Only direct children that carry an Image join the pool, and each is hidden at scale
        // zero.
        for (int i = 0; i < routePointsParent.childCount; i++)
        {
            Image point = routePointsParent.GetChild(i).GetComponent<Image>();

            if (point == null)
                continue;

            point.rectTransform.localScale = Vector3.zero;
            point.color = Color.white;

            pointPool.Add(point);
        }

        Debug.Log($"ROAD STEP POINTS → кругляшей в пуле: {pointPool.Count}");
    }

    /// <summary>
    /// Hides every pooled marker and forgets the current steps; marker positions are left as they
    /// are and are overwritten on the next build.
    /// </summary>
    [ContextMenu("Clear Step Points")]
    public void ClearPoints()
    {
        routeSteps.Clear();

        foreach (Image point in pointPool)
        {
            if (point == null)
                continue;

            point.rectTransform.localScale = Vector3.zero;
            point.color = Color.white;
        }
    }
}
