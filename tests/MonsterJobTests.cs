/*
 * Follows a monster through TestGame and the static MonsterDatabaseService, whose records live in
 * the file at TestGame.DatabasePath. A first turn creates a monster that is saved there and listed
 * as contact 1. Inviting it sends its map figure from the institute node through NodeA to a home
 * room over two turns. The card, rename and home floor tests reach these through clicks and named
 * calls.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MonsterJobTests
{
    [Fact]
    public void NewGameWipesDatabaseFileAndContacts()
    {
        TestGame game = new TestGame();
        // One turn is enough both to write the database file and to fill the first contact row.
        game.Turn();
        Assert.True(File.Exists(TestGame.DatabasePath));
        Assert.NotNull(game.Shown("Contact1LastName"));

        game.Do("call NewGame NewGame");

        Assert.False(File.Exists(TestGame.DatabasePath));
        Assert.Empty(MonsterDatabaseService.GetAll());
        Assert.Null(game.Shown("Contact1LastName"));
    }

    [Fact]
    public void NewMonsterIsSavedShownAsContactAndReadBack()
    {
        TestGame game = new TestGame();
        game.Turn();

        MonsterData monster = MonsterDatabaseService.GetAll().Single();
        // The name is split on spaces: the first word is shown as the last name and the next two
        // as the first name. For example, "A B C" shows "A" and "B C", so names are expected to
        // have at least three words.
        string[] parts = monster.Name.Split(' ');
        Assert.Equal(parts[0], game.Shown("Contact1LastName"));
        Assert.Equal(parts[1] + " " + parts[2], game.Shown("Contact1FirstName"));
        Assert.True(game.Narrated("Найден новый контакт: " + monster.Name));
        Assert.Contains(monster.Name, File.ReadAllText(TestGame.DatabasePath));
        monster.ChatHistory.Add(new ChatMessageData(MessageSender.Monster, "Привет"));
        MonsterDatabaseService.Save();

        // Initialize reads the file again, so the chat message survives only because Save ran
        // first.
        MonsterDatabaseService.Initialize();

        MonsterData read = MonsterDatabaseService.GetAll().Single();
        Assert.Equal(monster.Name, read.Name);
        Assert.Equal(monster.Charisma, read.Charisma);
        Assert.Equal("Привет", read.ChatHistory.Single().Text);
    }

    [Fact]
    public void InvitedMonsterWalksFromInstituteToAHomeRoom()
    {
        TestGame game = new TestGame();
        game.Turn();
        MonsterData monster = game.Get<ContactBundle>("Contact1").MonsterData;

        game.Do("click Contact1");
        // Selecting a contact is expected to tint its background away from white.
        Assert.NotEqual(Color.white, game.Get<UnityEngine.UI.Image>("Contact1Bg").color);
        game.Do("call ICQ Invite");

        MonsterActor actor = game.ActorOf(monster);
        // Right after the invite, the monster's Location is the institute address, its figure
        // stands on NodeInstitute and it leaves the contact list.
        Assert.Equal((int)CityAddressType.INQ, monster.Location);
        Assert.Equal(game.Scene.Nodes["NodeInstitute"].transform.position, actor.MapBody.MobTransform.position);
        Assert.Null(game.Shown("Contact1LastName"));

        game.Turn();
        Assert.Equal(game.Scene.Nodes["NodeA"].transform.position, actor.MapBody.MobTransform.position);

        game.Turn();
        // On arrival the map figure is released, the monster fills home row 1, no white walker
        // remains and a move-in line for floor 1, room 1 is narrated.
        Assert.Null(actor.MapBody);
        Assert.Equal(monster.Name, game.Shown("HomeMob1Name"));
        Assert.Equal(0, game.Scene.Whites.Count);
        Assert.True(game.Narrated(monster.Name + " заселяется: этаж 1, комната 1"));
    }

    [Fact]
    public void ClickedMonsterShowsItsCardThatHides()
    {
        TestGame game = new TestGame();
        MonsterData monster = game.BringMonsterHome();
        monster.WorkHistory.Add(new MonsterWorkData { CompanyName = "Лесхоз", Status = WorkStatus.Completed });

        game.Do("click HomeMob1");

        Assert.Equal(monster.Name, game.Shown("CardName"));
        Assert.Equal(monster.Charisma.ToString(), game.Shown("ParamCharisma"));
        Assert.Equal(monster.Strength.ToString(), game.Shown("BioStrength"));
        // The card shows the unemployed status text, and the work book line shows the Completed
        // entry in its text form.
        Assert.Equal("Безработный", game.Shown("CardStatus"));
        Assert.Equal("Завершено", game.Shown("WorkBookLineStatus"));

        // The card fills only the line status; the company name appears once
        // WorkBookPresenter.Show is called directly.
        WorkBookPresenter.Show(monster);
        Assert.Equal("Лесхоз", game.Shown("WorkBookName"));

        game.Do("call Card Hide");
        Assert.Null(game.Shown("CardName"));
    }

    [Fact]
    public void RenameGivesTheCardMonsterANewSavedName()
    {
        TestGame game = new TestGame();
        MonsterData monster = game.BringMonsterHome();
        string oldName = monster.Name;
        game.Do("click HomeMob1");

        game.Do("call Card ChangeName");

        Assert.NotEqual(oldName, monster.Name);
        Assert.Equal(monster.Name, game.Shown("CardName"));
        Assert.Equal(monster.Name, game.Shown("HomeMob1Name"));
        Assert.Contains(monster.Name, File.ReadAllText(TestGame.DatabasePath));
    }

    [Fact]
    public void HomeFloorsMoveUpAndDownWithinTheLevels()
    {
        TestGame game = new TestGame();

        game.Do("call Home MoveDown");
        game.Do("call Home MoveDown");
        // Two MoveDown calls stop at level index 1 with LevelMove at y 250, and one MoveUp returns
        // it to 0; both checks use 3 decimal places.
        Assert.Equal(1, game.Scene.Home.CurrentLevelIndex);
        Assert.Equal(250f, game.Scene.HomeBundle.LevelMove.localPosition.y, 3);

        game.Do("call Home MoveUp");
        Assert.Equal(0f, game.Scene.HomeBundle.LevelMove.localPosition.y, 3);
    }
}
