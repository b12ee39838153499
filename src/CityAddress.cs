/*
 * Inspector-set data for one city address: its name, its road node and its vacancies. HasVacancies
 * is false both when the list is missing and when it is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class CityAddress : MonoBehaviour
{
    [Header("Адрес")]
    [SerializeField]
    private string addressName;

    [Header("Нода")]
    [SerializeField]
    private RoadNode roadNode;

    [Header("Вакансии")]
    [SerializeField]
    private List<VacancySO> vacancies;

    public string AddressName => addressName;

    public RoadNode RoadNode => roadNode;

    public IReadOnlyList<VacancySO> Vacancies => vacancies;

    public bool HasVacancies => vacancies != null && vacancies.Count > 0;
}
