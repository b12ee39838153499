/*
 * Serializable records of a monster: identity, location, three groups of integer stats, float
 * burnout, suspicion and disguise, and lists of world visits, jobs, worn equipment and chat
 * messages. MonsterDatabase wraps the list of all monsters, and MonsterWorkData describes one job.
 */
using System.Collections.Generic;

[System.Serializable]
public class MonsterData
{
    public string Name;
    public Gender Gender;
    public SocialClass SocialClass;
    
    public int SpeciesIndex;
    public int StatusIndex;
    public int PracticeIndex;
    public int PortraitIndex;
    
    public int Location;

    public int Strength;
    public int Agility;
    public int Endurance;
    public int Perception;
    public int Intelligence;
    public int Appearance;

    public int Charisma;
    public int Patience;
    public int Learning;
    public int Energy;
    public int Carefulness;
    public int Adaptability;

    public int Mood;
    public int Vigor;
    public int Comfort;

    public float Burnout;
    public float Suspicion;
    public float Disguise;
    
    /// <summary>
    /// Derived from the list, so it is not stored as a field and always equals the number of
    /// entries in WorldVisits.
    /// </summary>
    public int WorldVisitCount => WorldVisits.Count;
    
    public List<WorldVisit> WorldVisits = new List<WorldVisit>();
    public List<MonsterWorkData> WorkHistory = new List<MonsterWorkData>();
    /// <summary>
    /// DresserController adds and removes entries here, keeping one entry per slot. It shifts
    /// Charisma through Adaptability, Suspicion and Burnout by each entry's modifiers.
    /// </summary>
    public List<EquipmentItem> Equipments = new List<EquipmentItem>();
    public string Biography;
    public List<ChatMessageData> ChatHistory = new List<ChatMessageData>();
}

[System.Serializable]
public class MonsterDatabase
{
    public List<MonsterData> Monsters = new List<MonsterData>();
}

[System.Serializable]
public class MonsterWorkData
{
    public string CompanyName;
    public string PositionName;

    public int Salary;
    public int ContractShifts;
    public int CompletedShifts;

    public int Efficiency;

    public int StartTurn;
    public int EndTurn;

    public WorkStatus Status;
}
