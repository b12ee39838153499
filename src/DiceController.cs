/*
 * Shows a dice window that spins a die image onto the face for a given result. It labels the die
 * with the first word of the monster's name in the given color, waits, and hides the window again.
 * ShowRoll runs show, spin and delay in order and completes only after hiding, and CurrentMonster
 * holds the monster only during that span. Visibility is switched by scale, and the window starts
 * hidden from Awake.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class DiceController : MonoBehaviour
{
    [Header("Окно")]
    [SerializeField] private Transform diceWindow;

    [Header("Шестигранник")]
    [SerializeField] private RectTransform diceTransform;

    [Header("Данные")]
    [SerializeField] private TMP_Text mobLastName;

    [Header("Вращение")]
    [SerializeField] private float rollDuration;
    /// <summary>
    /// Extra full turns added to the spin before it settles on the result.
    /// </summary>
    [SerializeField] private int fullRotations;

    [Header("Углы результатов")]
    [SerializeField] private float angle1;
    [SerializeField] private float angle2;
    [SerializeField] private float angle3;
    [SerializeField] private float angle4;
    [SerializeField] private float angle5;
    [SerializeField] private float angle6;

    [Header("Время")]
    [SerializeField] private float showDuration;

    public MonsterData CurrentMonster => currentMonster;

    private MonsterData currentMonster;
    private Tween rollTween;

    private void Awake()
    {
        Hide();
    }

    private void OnDisable()
    {
        // Kill(false) stops the tween without jumping it to its end, so its OnComplete does not
        // run.
        rollTween?.Kill(false);
    }

    public async UniTask ShowRoll(
        MonsterData monster,
        int diceResult,
        Color mobColor
    )
    {
        currentMonster = monster;

        mobLastName.text = GetLastName(monster.Name);
        mobLastName.color = mobColor;

        Show();
        await Roll(diceResult);

        await UniTask.Delay(
            TimeSpan.FromSeconds(showDuration)
        );

        Hide();

        currentMonster = null;
    }

    private UniTask Roll(int diceResult)
    {
        UniTaskCompletionSource completionSource =
            new UniTaskCompletionSource();

        rollTween?.Kill(false);

        float resultAngle =
            GetResultAngle(diceResult);

        float currentAngle =
            diceTransform.localEulerAngles.z;

        // Нормализуем угол результата
        float normalizedResultAngle =
            Mathf.Repeat(resultAngle, 360f);

        // Положительные углы → отрицательный доворот
        float finalRemainder =
            -Mathf.Repeat(
                currentAngle - normalizedResultAngle,
                360f
            );

        // The remainder makes the spin always move toward lower angles and land on the result.
        // Example: current 30, result 90, fullRotations 2: Repeat(-60, 360) is 300, so targetZ =
        // 30 - 720 - 300 = -990, which is 90 modulo 360.
        float targetZ =
            currentAngle
            - fullRotations * 360f
            + finalRemainder;

        // FastBeyond360 keeps the full turns instead of taking the shortest path to the target.
        rollTween = diceTransform
            .DORotate(
                new Vector3(0f, 0f, targetZ),
                rollDuration,
                RotateMode.FastBeyond360
            )
            .SetEase(Ease.OutQuart)
            .OnComplete(() =>
            {
                // Snaps to the normalized angle so the stored Z is back within 0 to 360 for the
                // next roll.
                diceTransform.localEulerAngles =
                    new Vector3(
                        0f,
                        0f,
                        normalizedResultAngle
                    );

                completionSource.TrySetResult();
            });

        return completionSource.Task;
    }

    private float GetResultAngle(int diceResult)
    {
        switch (diceResult)
        {
            case 1:
                return angle1;

            case 2:
                return angle2;

            case 3:
                return angle3;

            case 4:
                return angle4;

            case 5:
                return angle5;

            case 6:
                return angle6;

            // Results outside 1 to 6 show the face for 1.
            default:
                return angle1;
        }
    }

    /// <summary>
    /// Returns the text before the first space: "X Y" gives "X", a name with no space comes back
    /// whole, and blank input gives an empty string.
    /// </summary>
    private string GetLastName(string fullName)
    {
        if (string.IsNullOrWhiteSpace(fullName))
            return string.Empty;

        int index = fullName.IndexOf(' ');

        if (index < 0)
            return fullName;

        return fullName.Substring(0, index);
    }

    private void Show()
    {
        diceWindow.localScale = Vector3.one;
    }

    private void Hide()
    {
        diceWindow.localScale = Vector3.zero;
    }
}
