/*
 * Starts a new game by wiping the stored monster database and its file.
 */
using UnityEngine;

public class NewGameButton : MonoBehaviour
{
    public void NewGame()
    {
        MonsterDatabaseService.Clear();
    }
}
