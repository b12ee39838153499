/*
 * Turns a pointer press on a scene object into a Hit or Miss call on the linked FindAndClick,
 * chosen by the inspector click type. A hit object reports only its first press and then shrinks a
 * target transform to zero with a tween. ResetObject makes it clickable again and restores its
 * scale.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class FindAndClickObject : MonoBehaviour,
    IPointerDownHandler
{
    private enum ClickType
    {
        Hit,
        Miss
    }

    [Header("Система")]
    [SerializeField] private FindAndClick findAndClick;

    [Header("Тип объекта")]
    [SerializeField] private ClickType clickType;

    [Header("Анимация попадания")]
    [SerializeField] private Transform targetTransform;
    [SerializeField] private float duration;

    private Tween scaleTween;
    private bool clicked;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (findAndClick == null)
        {
            return;
        }

        switch (clickType)
        {
            case ClickType.Hit:
                Hit();
                break;

            case ClickType.Miss:
                Miss();
                break;
        }
    }

    private void Hit()
    {
        // clicked stops one hit object from counting more than once; miss objects have no such
        // guard, so every press on them spends a turn.
        if (clicked)
        {
            return;
        }

        clicked = true;

        findAndClick.Hit();

        if (targetTransform == null)
        {
            return;
        }

        // Both the stored tween and any other tween on the transform are killed, so the new scale
        // tween doesn't run against an older one.
        scaleTween?.Kill();
        targetTransform.DOKill();

        scaleTween = targetTransform
            .DOScale(Vector3.zero, duration)
            .SetEase(Ease.InBack);
    }

    private void Miss()
    {
        findAndClick.Miss();
    }

    public void ResetObject()
    {
        clicked = false;

        scaleTween?.Kill();

        if (targetTransform != null)
        {
            targetTransform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Stops the shrink tween while the object is disabled.
    /// </summary>
    private void OnDisable()
    {
        scaleTween?.Kill();
    }
}
