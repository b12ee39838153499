/*
 * Maps a vacancy back to the city address that lists it.
 */
using System.Collections.Generic;
using UnityEngine;

public class CityAddressController : MonoBehaviour
{
    [Header("Адреса города")]
    [SerializeField]
    private List<CityAddress> addresses;

    public CityAddress GetAddress(VacancySO vacancy)
    {
        if (vacancy == null)
            return null;

        if (addresses == null)
            return null;

        // Addresses are checked in list order, and the first one whose vacancies contain the same
        // vacancy by == wins. Null addresses and null lists are skipped, and null comes back when
        // nothing matches.
        for (int i = 0; i < addresses.Count; i++)
        {
            var address = addresses[i];

            if (address == null)
                continue;

            var vacancies = address.Vacancies;

            if (vacancies == null)
                continue;

            for (int j = 0; j < vacancies.Count; j++)
            {
                if (vacancies[j] == vacancy)
                    return address;
            }
        }

        return null;
    }
}
