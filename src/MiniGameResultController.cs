/*
 * Shows the result card of a mini-game. Show writes the percent, fills or blanks the reward image
 * and text, and pops the card in by scaling it from zero to one. Hide scales it back to zero. The
 * last reward passed to Show stays readable through CurrentReward.
 */
using DG.Tweening;
using UnityEngine;

public class MiniGameResultController : MonoBehaviour
{
    [Header("UI")]
    [SerializeField] private MiniGameResultBundle bundle;

    [Header("Анимация")]
    [SerializeField] private float animationDuration;

    private EquipmentItemSO currentReward;

    public EquipmentItemSO CurrentReward => currentReward;

    private void Awake()
    {
        // The card starts collapsed, so it stays invisible until the first Show.
        bundle.ResultTransform.localScale = Vector3.zero;
    }

    public void Show(float result, EquipmentItemSO rewardItem)
    {
        currentReward = rewardItem;

        bundle.ResultText.text =
            $"{result * 100f:0}%";

        if (currentReward != null)
        {
            bundle.ItemImage.sprite =
                currentReward.Sprite;

            bundle.ItemDescription.text =
                currentReward.Description;

            bundle.ItemImage.enabled = true;
        }
        else
        {
            // With no reward the image is disabled and its sprite cleared, so the previous item is
            // not left on the card.
            bundle.ItemImage.sprite = null;
            bundle.ItemImage.enabled = false;

            bundle.ItemDescription.text =
                string.Empty;
        }

        // Running tweens are killed and the scale reset, so every Show animates from zero.
        bundle.ResultTransform.DOKill();

        bundle.ResultTransform.localScale =
            Vector3.zero;

        bundle.ResultTransform
            .DOScale(
                Vector3.one,
                animationDuration)
            .SetEase(Ease.OutBack);
    }

    public void Hide()
    {
        bundle.ResultTransform.DOKill();

        bundle.ResultTransform
            .DOScale(
                Vector3.zero,
                animationDuration)
            .SetEase(Ease.InBack);
    }
}
