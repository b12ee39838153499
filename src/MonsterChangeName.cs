/*
 * Rerolls the name of the monster currently on the card, using the same gender and social-class
 * rules as generation. It then saves, updates the card's name label, and raises the static
 * MonsterRenamed event so listeners such as MonsterActorsController refresh actor labels. Nothing
 * happens when no card has been shown.
 */
using System;
using UnityEngine;

public class MonsterChangeName : MonoBehaviour
{
    public static event Action<MonsterData> MonsterRenamed;

    // =====================================================
    // GENERATOR
    // =====================================================

    private readonly NameGenerator nameGenerator =
        new NameGenerator();

    // =====================================================
    // CHANGE NAME
    // =====================================================

    public void ChangeName()
    {
        MonsterData monster =
            MonsterCardPresenter.CurrentMonster;

        if (monster == null)
            return;

        string newName;

        // Only ends when MonsterDatabaseService.IsExists reports the composed name unused, so each
        // accepted name is new to the database.
        do
        {
            string firstName =
                monster.Gender == Gender.Male
                    ? nameGenerator.GetNameMale()
                    : nameGenerator.GetNameFemale();

            string patronymic =
                nameGenerator.GetPatronymic(
                    monster.Gender
                );

            string surname =
                nameGenerator.GetSurname(
                    monster.Gender,
                    monster.SocialClass
                );

            // Surname, first name and patronymic are joined by single spaces, the same format
            // MonsterGenerator uses.
            newName =
                surname + " " +
                firstName + " " +
                patronymic;
        }
        while (MonsterDatabaseService.IsExists(newName));

        // =================================================
        // APPLY
        // =================================================

        monster.Name = newName;

        // =================================================
        // SAVE
        // =================================================

        MonsterDatabaseService.Save();

        // =================================================
        // UPDATE CARD
        // =================================================

        MonsterCardRouter
            .Instance
            .CardMainBundle
            .MonsterNameText
            .text = monster.Name;

        // =================================================
        // NOTIFY GAME
        // =================================================

        MonsterRenamed?.Invoke(monster);
    }
}
