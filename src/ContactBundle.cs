/*
 * Holds references to one contact entry's portrait, background and first and last name labels,
 * plus the MonsterData tied to it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ContactBundle : MonoBehaviour
{
    [SerializeField] private Image contactPortrait;

    [SerializeField] private Image background;

    [SerializeField] private TMP_Text firstName;

    [SerializeField] private TMP_Text lastName;

    /// <summary>
    /// Unlike the other members, this is a public writable field, so other code can assign it
    /// directly.
    /// </summary>
    public MonsterData MonsterData;

    public Image ContactPortrait => contactPortrait;
    public Image Background => background;
    public TMP_Text FirstName => firstName;
    public TMP_Text LastName => lastName;
}
