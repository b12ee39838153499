/*
 * Holds the fixed data of one vacancy as an asset made from the editor's create menu, while
 * per-game state lives in the VacancyRuntime that references it. Of these fields, CompanyName and
 * PositionName label the map pins and the work book. Salary and ContractShifts are copied into
 * each work record, and ContractShifts is also the shift count that WorkerReturnController
 * compares against CompletedShifts before a worker can come home.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Vacancy", menuName = "MonsterHR/Vacancy")]
public class VacancySO : ScriptableObject
{
   /// <summary>
   /// Stacked Header attributes draw one heading each, so the inspector shows a section title and
   /// then a field caption above the field.
   /// </summary>
   [Header("ОСНОВНОЕ")]
   [Header("Название компании")]
   public string CompanyName;

   [Header("Название должности")]
   public string PositionName;

   [Header("Картинка вакансии")]
   public Sprite VacancySprite;

   [Header("ОПИСАНИЕ")]
   [Header("Текст вакансии")]
   [TextArea(3, 6)]
   public string Description;

   [Header("КОНТРАКТ")]

   [Header("Зарплата")]
   public int Salary;

   [Header("Количество смен")]
   public int ContractShifts;

   [Header("Ход начала смены")]
   public int ShiftStartTurn;

   [Header("Длительность смены в ходах")]
   public int ShiftDuration;

   [Header("АКТУАЛЬНОСТЬ")]
   [Header("Срок жизни вакансии в днях")]
   public int LifetimeDays;

   [Header("КЛАСС ВАКАНСИИ")]
   [Header("Социальный класс")]
   public SocialClass SocialClass;

   [Header("ТИП ЗАНЯТОСТИ")]
   [Header("Тип занятости")]
   public EmploymentType EmploymentType;

   [Header("ТРЕБОВАНИЯ")]

   [Header("Харизма")]
   public int Charisma;

   [Header("Терпение")]
   public int Patience;

   [Header("Обучаемость")]
   public int Learning;

   [Header("Энергичность")]
   public int Energy;

   [Header("Эмпатия")]
   public int Carefulness;

   [Header("Стрессоустойчивость")]
   public int Adaptability;

   [Header("РИСКИ НА РАБОТЕ")]
   [Header("Возможные ЧП")]
   public WorkRiskSO[] WorkRisks;

   [Header("ПРЕДПОЧТЕНИЕ ПО ПОЛУ")]
   [Header("Использовать предпочтение по полу")]
   public bool HasPreferredGender;

   [Header("Предпочитаемый пол")]
   public Gender PreferredGender;

   [Header("ПРЕДПОЧТЕНИЕ ПО ВИДУ")]
   [Header("Использовать предпочтение по виду")]
   public bool HasPreferredSpecies;

   [Header("Индекс предпочитаемого вида")]
   public int PreferredSpeciesIndex;

   [Header("ПРЕДПОЧТЕНИЕ ПО СОСЛОВИЮ")]
   [Header("Использовать предпочтение по сословию")]
   public bool HasPreferredSocialClass;

   [Header("Предпочитаемое сословие")]
   public SocialClass PreferredSocialClass;
   
   [Header("УРОВНИ ОТОБРАЖЕНИЯ")]
   [Header("Уровни параметров")]
   public ParameterLevels ParameterLevels;
}
