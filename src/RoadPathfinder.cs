/*
 * Finds a road route between two CityAddress objects by breadth-first search over RoadNode
 * neighbor lists, so the result has the fewest nodes, not the shortest distance. BuildPath
 * resolves each address to its RoadNode, runs FindPath and stores the result in CurrentPath. Other
 * components read CurrentPath, and OnDrawGizmos draws it as lines in the editor.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadPathfinder : MonoBehaviour
{
    [Header("Тест маршрута")]
    [SerializeField] private CityAddress startAddress;
    [SerializeField] private CityAddress targetAddress;

    private readonly List<RoadNode> currentPath = new List<RoadNode>();

    public IReadOnlyList<RoadNode> CurrentPath => currentPath;

    [ContextMenu("Build Test Path")]
    public void BuildTestPath()
    {
        BuildPath(startAddress, targetAddress);
    }

    public bool BuildPath(CityAddress start, CityAddress target)
    {
        // Cleared first, so any failure below leaves CurrentPath empty instead of holding the
        // previous route.
        currentPath.Clear();

        if (start == null || target == null)
        {
            Debug.LogWarning("ROAD PATHFINDER → не назначен стартовый или конечный адрес");
            return false;
        }

        RoadNode startNode = start.RoadNode;
        RoadNode targetNode = target.RoadNode;

        if (startNode == null || targetNode == null)
        {
            Debug.LogWarning("ROAD PATHFINDER → у адреса не назначена RoadNode");
            return false;
        }

        List<RoadNode> path = FindPath(startNode, targetNode);

        if (path == null || path.Count == 0)
        {
            Debug.LogWarning($"ROAD PATHFINDER → путь {start.AddressName} → {target.AddressName} не найден");
            return false;
        }

        currentPath.AddRange(path);

        Debug.Log(
            $"ROAD PATHFINDER → путь найден: " +
            $"{start.AddressName} → {target.AddressName}. " +
            $"Нод: {currentPath.Count}"
        );

        // Logs only the intermediate nodes, skipping the start and the target.
        for (int i = 1; i < currentPath.Count - 1; i++)
        {
            Debug.Log($"Промежуточная нода {i}: {currentPath[i].gameObject.name}");
        }

        return true;
    }

    public List<RoadNode> FindPath(RoadNode startNode, RoadNode targetNode)
    {
        if (startNode == null || targetNode == null)
            return null;

        // When both ends are the same node, the path has one node; RoadStepPointController needs
        // at least two, so such a path produces no step points.
        if (startNode == targetNode)
            return new List<RoadNode> { startNode };

        Queue<RoadNode> queue = new Queue<RoadNode>();
        // Nodes are marked visited when queued, not when dequeued, so each node enters the queue
        // at most once.
        HashSet<RoadNode> visited = new HashSet<RoadNode>();
        Dictionary<RoadNode, RoadNode> previous = new Dictionary<RoadNode, RoadNode>();

        queue.Enqueue(startNode);
        visited.Add(startNode);

        while (queue.Count > 0)
        {
            RoadNode currentNode = queue.Dequeue();

            // Links are followed only as listed on the current node, so a neighbor that does not
            // list this node back cannot be walked in the other direction.
            foreach (RoadNode neighbor in currentNode.Neighbors)
            {
                if (neighbor == null)
                    continue;

                if (visited.Contains(neighbor))
                    continue;

                visited.Add(neighbor);
                // Records the node that first reached each neighbor; because the search goes level
                // by level, this first parent lies on a path with the fewest steps.
                previous[neighbor] = currentNode;

                // Returns as soon as the target is found, without emptying the queue.
                if (neighbor == targetNode)
                    return BuildNodePath(startNode, targetNode, previous);

                queue.Enqueue(neighbor);
            }
        }

        return null;
    }

    /// <summary>
    /// Follows the parent links back from the target to the start and reverses them, giving a list
    /// from start to target; a break in the chain returns null.
    /// </summary>
    private List<RoadNode> BuildNodePath(
        RoadNode startNode,
        RoadNode targetNode,
        Dictionary<RoadNode, RoadNode> previous)
    {
        List<RoadNode> path = new List<RoadNode>();

        RoadNode currentNode = targetNode;
        path.Add(currentNode);

        while (currentNode != startNode)
        {
            if (!previous.TryGetValue(currentNode, out RoadNode previousNode))
                return null;

            currentNode = previousNode;
            path.Add(currentNode);
        }

        path.Reverse();

        return path;
    }

    private void OnDrawGizmos()
    {
        if (currentPath == null || currentPath.Count < 2)
            return;

        for (int i = 0; i < currentPath.Count - 1; i++)
        {
            RoadNode currentNode = currentPath[i];
            RoadNode nextNode = currentPath[i + 1];

            if (currentNode == null || nextNode == null)
                continue;

            Gizmos.DrawLine(
                currentNode.NodeTransform.position,
                nextNode.NodeTransform.position
            );
        }
    }
}
