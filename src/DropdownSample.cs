/*
 * Writes both dropdowns' selected indices into a label when the button is clicked, or an error
 * message instead.
 */
using UnityEngine;
using TMPro;

public class DropdownSample : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text = null;

    [SerializeField] private TMP_Dropdown dropdownWithoutPlaceholder = null;
    [SerializeField] private TMP_Dropdown dropdownWithPlaceholder = null;

    public void OnButtonClick()
    {
        // Only the placeholder dropdown is checked; a value of -1 counts as no selection.
        if (dropdownWithPlaceholder.value > -1)
            text.text = "Selected values:\n" + dropdownWithoutPlaceholder.value + " - " + dropdownWithPlaceholder.value;
        else
            text.text = "Error: Please make a selection";
    }
}
