using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A button that raises Released when the pointer is let go over it, while the component is
/// enabled and interaction is on.
/// </summary>
public class MobButton : MonoBehaviour, IPointerUpHandler
{
    [Header("Внимание")]
    [SerializeField] private float attentionScale = 1.15f;
    [SerializeField] private float attentionDuration = 0.15f;

    private bool interactable = true;

    public event Action<MobButton> Released;

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!enabled || !interactable)
            return;

        Released?.Invoke(this);
    }

    public void EnableInteraction()
    {
        interactable = true;
    }

    public void DisableInteraction()
    {
        interactable = false;
    }

    /// <summary>
    /// One short pulse out and back to normal size.
    /// </summary>
    public void Attention()
    {
        transform.DOKill();
        transform.localScale = Vector3.one;

        transform
            .DOScale(Vector3.one * attentionScale, attentionDuration)
            .SetEase(Ease.InOutSine)
            .SetLoops(2, LoopType.Yoyo);
    }
}
