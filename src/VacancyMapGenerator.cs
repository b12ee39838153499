/*
 * Shows and hides vacancy pins that come from a fixed, serialized pool of PinBundles, one per city
 * address. Generate asks CityAddressController for the vacancy's address, finds the pooled pin
 * whose CityAddress component is that same object, makes the pin visible and registers it with
 * VacancyPinController. Remove unregisters the pin and shrinks it to zero scale, which frees it
 * for later use.
 */
using System.Collections.Generic;
using UnityEngine;

public class VacancyMapGenerator : MonoBehaviour
{
    [Header("Пины адресов")]
    [SerializeField] private List<PinBundle> vacancyPins;

    [Header("Системы")]
    [SerializeField] private VacancyPinController pinController;
    [SerializeField] private CityAddressController cityAddressController;

    /// <summary>
    /// Returns null and logs a warning when the vacancy, its address or a matching pin is missing.
    /// In that case no pin is registered.
    /// </summary>
    public PinBundle Generate(VacancyRuntime vacancy)
    {
        if (vacancy == null || vacancy.Vacancy == null)
        {
            Debug.LogWarning("VACANCY MAP → пустая вакансия");
            return null;
        }

        CityAddress address = cityAddressController.GetAddress(vacancy.Vacancy);

        if (address == null)
        {
            Debug.LogWarning($"VACANCY MAP → для вакансии {vacancy.Vacancy.PositionName} не найден CityAddress");
            return null;
        }

        PinBundle pin = GetPinByAddress(address);

        if (pin == null)
        {
            Debug.LogWarning($"VACANCY MAP → для адреса {address.AddressName} не найден PinBundle");
            return null;
        }

        SetupPin(pin, vacancy);

        return pin;
    }

    // Убирает вакансию с карты, когда вакансия закрывается
    public void Remove(PinBundle pin)
    {
        if (pin == null)
        {
            return;
        }

        // The pin is hidden after Unregister, whose stop of the pulse resets its scale to one.
        pin.PopUpTransform.localScale = Vector3.zero;
        pinController.Unregister(pin);
        pin.PinTransform.localScale = Vector3.zero;
    }

    private PinBundle GetPinByAddress(CityAddress address)
    {
        if (address == null)
        {
            return null;
        }

        foreach (PinBundle pin in vacancyPins)
        {
            if (pin == null)
            {
                continue;
            }

            // Compares references, so only the CityAddress component on the pin itself matches,
            // and the first such pin in the list wins.
            CityAddress pinAddress = pin.GetComponent<CityAddress>();

            if (pinAddress == address)
            {
                return pin;
            }
        }

        return null;
    }

    private void SetupPin(PinBundle pin, VacancyRuntime vacancy)
    {
        // Showing a pin sets its scale to one. The popup starts hidden at scale zero until the pin
        // controller handles it.
        pin.PinTransform.localScale = Vector3.one;
        pin.PopUpTransform.localScale = Vector3.zero;

        pinController.Register(pin, vacancy);

        Debug.Log($"VACANCY MAP → {vacancy.Vacancy.PositionName} зарегистрирована по адресу " + $"{pin.GetComponent<CityAddress>().AddressName}");
    }
}
