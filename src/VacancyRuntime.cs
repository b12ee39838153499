using System;

/// <summary>
/// Per-game mutable state of one vacancy; the static data is in Vacancy.
/// </summary>
[Serializable]
public class VacancyRuntime
{
   public VacancySO Vacancy;
   public VacancyStatus Status;
   public int DaysRemaining;

   public MonsterData Monster;

   public int CompletedShifts;
   public int WorkTurnsRemaining;
   public int Efficiency;
   public float CrushChance;
   public float DisclosureChance;

   /// <summary>
   /// Turns spent waiting for a free duty room body once the contract is done; counted up by
   /// WorkerReturnController.
   /// </summary>
   public int ReadyWaitTurns;

   /// <summary>
   /// Turns spent waiting for a base place after arrival; valid only while WaitingForHome is true.
   /// </summary>
   public int HomeWaitTurns;
   public bool WaitingForHome;
}
public enum VacancyStatus
{
   Active, // ждёт исполнителя
   Assigned, // исполнитель назначен
   /// <summary>
   /// WorkerReturnController returns a worker only while the status is Assigned, not Working.
   /// </summary>
   Working, // исполнитель отработал
   Completed, // получен профит
   Expired, // закончилось время
   Failed // сорвана
}

public enum SocialClass
{
   LowerClass, // низший
   Employees, // работяги
   Middle, // средний класс
   UpperMiddleClass, // верхний средний класс
   GoldenBillionth // золотой мильонник
}

public enum ContractType
{
   WorkRegistration, // оформление по ТК РФ
   EmployeeLease, // аренда работника
   CivilLaw // гражданско-правовой договор
}

public enum EmploymentType
{
   Shift, // сменный график
   FullDay, // полный рабочий день
   FlexibleHours, // гибкий график
   RemoteWork // работа из дома
}

public enum BonusType
{
   ImpressFriend,
   ImpressRoyalty,
   ImpressCourt
}

public enum WorkRiskType
{
   AirAccident, // авиакатастрофа
   FallFromHeight, // падение с высоты
   ExplosionHazard, // взрывоопасная среда
   CorpCardSpendingBan, // запрет на траты карты компании
   ExpensesBan, // запрет на трату денег на квартиру и транспорт
   PublicTransportBan // запрет на общественный транспорт
}
