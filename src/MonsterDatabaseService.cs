/*
 * Keeps the monster list in memory and mirrors it to one JSON file in the project's
 * StreamingAssets folder. Every public method except Clear loads the file lazily on first use, so
 * callers need not call Initialize first. Add, Save and Clear raise DatabaseChanged after changing
 * data, so listeners can refresh.
 */
using System;
using System.IO;
using UnityEngine;

public static class MonsterDatabaseService
{
    // Путь к общему файлу
    private static readonly string Path =
        Application.dataPath + "/StreamingAssets/Monsters.json";

    private static MonsterDatabase database;
    public static event Action DatabaseChanged;

    // Загружает базу
    public static void Initialize()
    {
        database = JsonService.Load<MonsterDatabase>(Path);
    }

    // Сохраняет базу
    public static void Save()
    {
        if (database == null)
            Initialize();

        JsonService.Save(Path, database);
        DatabaseChanged?.Invoke();

    }

    // Создаёт монстра без повторения имени
    public static MonsterData GenerateUnique()
    {
        if (database == null)
            Initialize();

        MonsterData monster;

        // Keeps generating until a monster's name is absent from the base. Each check scans the
        // whole list, and the loop ends only once a free name appears.
        do
        {
            monster = MonsterGenerator.Generate();

        } while (IsExists(monster.Name));

        Add(monster);
        return monster;
    }

    // Добавляет монстра и сразу сохраняет файл
    public static void Add(MonsterData monster)
    {
        if (database == null)
            Initialize();

        database.Monsters.Add(monster);

        JsonService.Save(Path, database);

        // Вызвать событие
        DatabaseChanged?.Invoke();
    }

    // Проверяет существование полного имени
    public static bool IsExists(string fullName)
    {
        if (database == null)
            Initialize();

        foreach (var monster in database.Monsters)
        {
            if (monster.Name == fullName)
                return true;
        }

        return false;
    }

    // Возвращает всех монстров
    public static MonsterData[] GetAll()
    {
        if (database == null)
            Initialize();

        return database.Monsters.ToArray();
    }

    // Очистка базы
    public static void Clear()
    {
        // The in-memory base is replaced before the file is deleted, so later calls use this fresh
        // base instead of reloading. The next Add or Save writes the file again.
        database = new MonsterDatabase();

        if (File.Exists(Path))
            File.Delete(Path);

        DatabaseChanged?.Invoke();
    }
}
