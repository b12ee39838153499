/*
 * Shows which mobs occupy one route marker by colouring a fixed set of Image segments, one per
 * mob. AddMob and RemoveMob edit a list of actor and colour pairs, then Refresh repaints the
 * segments from that list. Show and Hide toggle visibility by scaling the marker between one and
 * zero, and Hide also forgets all mobs. The number of segments caps how many distinct mobs a
 * marker can hold.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ColorPoint : MonoBehaviour
{
    [SerializeField] private RectTransform pointTransform;
    [SerializeField] private Image[] segments;

    public RectTransform PointTransform => pointTransform;
    public Image[] Segments => segments;

    public void Show()
    {
        if (pointTransform == null)
            return;

        // Visibility is controlled by scale, not active state, so the object keeps running while
        // hidden.
        pointTransform.localScale = Vector3.one;
        Refresh();
    }

    public void Hide()
    {
        // Hiding forgets every mob, so a marker reused by a rebuild starts empty.
        mobs.Clear();
        ClearSegments();

        if (pointTransform != null)
            pointTransform.localScale = Vector3.zero;
    }

    public void AddMob(
        MonsterActor actor,
        Color color)
    {
        if (actor == null)
            return;

        MobColor mob =
            GetMob(actor);

        // A mob already on the marker keeps its slot and only changes colour, so repeated calls
        // never add it twice.
        if (mob != null)
        {
            mob.Color = color;
            Refresh();

            return;
        }

        // One segment per mob; any further mob is turned away with a warning, and no existing mob
        // is removed.
        if (mobs.Count >= segments.Length)
        {
            Debug.LogWarning(
                "COLOR POINT → максимум мобов: " +
                $"{segments.Length}"
            );

            return;
        }

        MobColor newMob =
            new MobColor
            {
                Actor = actor,
                Color = color
            };

        mobs.Add(newMob);

        Refresh();
    }

    public void RemoveMob(
        MonsterActor actor)
    {
        if (actor == null)
            return;

        // Walks backwards so RemoveAt does not shift entries still to be checked; every entry for
        // the actor is removed.
        for (int i = mobs.Count - 1;
             i >= 0;
             i--)
        {
            if (mobs[i].Actor != actor)
                continue;

            mobs.RemoveAt(i);
        }

        Refresh();
    }

    public bool HasMob(
        MonsterActor actor)
    {
        return GetMob(actor) != null;
    }

    private readonly List<MobColor> mobs =
        new List<MobColor>();

    private void Refresh()
    {
        if (segments == null ||
            segments.Length == 0)
        {
            return;
        }

        ClearSegments();

        if (mobs.Count == 0)
            return;

        int count =
            Mathf.Min(
                mobs.Count,
                segments.Length
            );

        for (int i = 0; i < count; i++)
        {
            Image segment =
                segments[i];

            if (segment == null)
                continue;

            segment.color =
                mobs[i].Color;

            // Segment i is filled to 1 - i/count, so fills shrink in list order; for three mobs
            // they are 1, 2/3 and 1/3, the same values Test3Colors sets by hand.
            segment.fillAmount =
                1f - (float)i / count;
        }
    }

    private MobColor GetMob(
        MonsterActor actor)
    {
        if (actor == null)
            return null;

        for (int i = 0; i < mobs.Count; i++)
        {
            MobColor mob =
                mobs[i];

            if (mob.Actor == actor)
                return mob;
        }

        return null;
    }

    /// <summary>
    /// Empties every segment's fill but keeps its colour; Refresh calls this first so segments left
    /// from removed mobs go blank.
    /// </summary>
    private void ClearSegments()
    {
        if (segments == null)
            return;

        for (int i = 0; i < segments.Length; i++)
        {
            Image segment =
                segments[i];

            if (segment == null)
                continue;

            segment.fillAmount = 0f;
        }
    }

    [ContextMenu("Test 1 Color")]
    private void Test1Color()
    {
        ClearSegments();

        if (segments == null ||
            segments.Length == 0)
        {
            return;
        }

        segments[0].color = Color.red;
        segments[0].fillAmount = 1f;
    }

    [ContextMenu("Test 2 Colors")]
    private void Test2Colors()
    {
        ClearSegments();

        if (segments == null ||
            segments.Length < 2)
        {
            return;
        }

        segments[0].color = Color.red;
        segments[0].fillAmount = 1f;

        segments[1].color = Color.green;
        segments[1].fillAmount = 0.5f;
    }

    [ContextMenu("Test 3 Colors")]
    private void Test3Colors()
    {
        ClearSegments();

        if (segments == null ||
            segments.Length < 3)
        {
            return;
        }

        segments[0].color = Color.red;
        segments[0].fillAmount = 1f;

        segments[1].color = Color.green;
        segments[1].fillAmount = 2f / 3f;

        segments[2].color = Color.blue;
        segments[2].fillAmount = 1f / 3f;
    }

    /// <summary>
    /// Pairs a mob with the colour it shows on this marker; GetMob returns the stored instance, so
    /// setting Color in AddMob changes the entry in the list.
    /// </summary>
    private class MobColor
    {
        public MonsterActor Actor;
        public Color Color;
    }
}
