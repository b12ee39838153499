/*
 * Moves a mob along the step points that RoadStepPointController publishes as RouteSteps, one
 * point per step. StartRoute puts the mob on the first point and resets the index. MoveSteps then
 * advances a given number of points, awaiting a timed slide to each one, and RouteFinished reports
 * when the index has reached the last point.
 */
using UnityEngine;
using Cysharp.Threading.Tasks;

public class RoadMobMover : MonoBehaviour
{
    [Header("Системы")]
    [SerializeField] private RoadStepPointController roadStepPointController;

    [Header("Движение")]
    [SerializeField] private float moveDuration;

    /// <summary>
    /// Index into RouteSteps of the point the mob last reached.
    /// </summary>
    private int currentStepIndex;

    public int CurrentStepIndex => currentStepIndex;

    public bool RouteFinished
    {
        get
        {
            var routeSteps =
                roadStepPointController.RouteSteps;

            // Reaching the last index counts as finished, and so does an empty or missing route.
            return routeSteps == null ||
                   routeSteps.Count == 0 ||
                   currentStepIndex >= routeSteps.Count - 1;
        }
    }

    public void StartRoute(Transform mobTransform)
    {
        if (mobTransform == null)
            return;

        var routeSteps =
            roadStepPointController.RouteSteps;

        if (routeSteps == null ||
            routeSteps.Count == 0)
        {
            return;
        }

        currentStepIndex = 0;
        mobTransform.position = routeSteps[0].position;
    }

    public async UniTask MoveSteps(Transform mobTransform, int stepCount)
    {
        if (mobTransform == null)
            return;

        var routeSteps =
            roadStepPointController.RouteSteps;

        if (routeSteps == null ||
            routeSteps.Count < 2)
        {
            return;
        }

        for (int i = 0; i < stepCount; i++)
        {
            // Stops at the last point, so a stepCount past the end only moves the mob as far as
            // the last point.
            if (currentStepIndex >= routeSteps.Count - 1)
                break;

            currentStepIndex++;

            Transform targetPoint =
                routeSteps[currentStepIndex];

            // A null point still uses up the step: the index has already advanced, so the mob
            // stays where it is for that step.
            if (targetPoint == null)
                continue;

            await MoveToPoint(
                mobTransform,
                targetPoint.position
            );
        }
    }

    private async UniTask MoveToPoint(
        Transform mobTransform,
        Vector3 targetPosition)
    {
        Vector3 startPosition =
            mobTransform.position;

        float elapsedTime = 0f;

        // Slides over moveDuration seconds, yielding once per frame; with moveDuration 0.5 and
        // 0.1-second frames it takes five frames. A duration of zero or less skips the loop.
        while (elapsedTime < moveDuration)
        {
            elapsedTime += Time.deltaTime;

            float progress =
                Mathf.Clamp01(
                    elapsedTime / moveDuration
                );

            mobTransform.position =
                Vector3.Lerp(
                    startPosition,
                    targetPosition,
                    progress
                );

            await UniTask.Yield();
        }

        // Puts the mob exactly on the target, which also covers the case where the loop never ran.
        mobTransform.position =
            targetPosition;
    }

    public void ResetRoute()
    {
        currentStepIndex = 0;
    }
}
