/*
 * Passes pointer enter, exit and click on its object to a VacancyPinController, along with the
 * bound pin. Until Initialize supplies both a pin and a controller, every event is dropped.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PinEventRelay :
    MonoBehaviour,
    IPointerEnterHandler,
    IPointerExitHandler,
    IPointerClickHandler
{
    private PinBundle pin;
    private VacancyPinController controller;

    /// <summary>
    /// Can be called again to rebind the relay to another pin or controller.
    /// </summary>
    public void Initialize(
        PinBundle pinBundle,
        VacancyPinController pinController
    )
    {
        pin = pinBundle;
        controller = pinController;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (pin == null || controller == null)
            return;

        controller.OnPointerEnter(pin);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (pin == null || controller == null)
            return;

        controller.OnPointerExit(pin);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (pin == null || controller == null)
            return;

        controller.OnClick(pin);
    }
}
