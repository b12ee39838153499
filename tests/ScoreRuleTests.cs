/*
 * Checks how mini-game results become scores and stat changes, and how the dresser limits each
 * slot. FindGame gives every vacancy asset a single chosen risk, starts a job, turns until the
 * risk pop-up appears and resolves it. After that the mini-game is ready for clicks.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScoreRuleTests
{
    private static VacancyRuntime FindGame(TestGame game)
    {
        // Each vacancy gets only the first risk asset, so the risk popup that follows always opens
        // the find-and-click game.
        foreach (VacancySO vacancy in game.Scene.VacancyAssets)
            vacancy.WorkRisks = new[] { game.Scene.RiskAssets[0] };

        VacancyRuntime runtime = game.StartWork();
        Assert.True(game.TurnUntil(() => game.Shown("RiskTitle") != null));
        game.Do("call RiskPopup Resolve");
        return runtime;
    }

    /// <summary>
    /// Out of attempts with one or two of three targets found: 33% and 67% fall in the bands below
    /// 0.45 and below 0.75.
    /// </summary>
    [Theory]
    [InlineData(1, "33%", 8, 4, 0)]
    [InlineData(2, "67%", 4, 2, 1)]
    public void FindAndClickScoreFallsInItsBand(int hits, string score, int burnout, int suspicion, int efficiency)
    {
        TestGame game = new TestGame();
        VacancyRuntime runtime = FindGame(game);
        float burnoutBefore = runtime.Monster.Burnout;
        float suspicionBefore = runtime.Monster.Suspicion;

        // Each test clicks five times in all: hits targets first, then 5 minus hits misses.
        for (int i = 1; i <= hits; i++)
            game.Do("click Target" + i);

        for (int i = hits; i < 5; i++)
            game.Do("click MissArea");

        Assert.Equal(score, game.Shown("MiniGameScore"));
        game.Do("call Arcade ConfirmResult");

        // With one hit of three (33%), burnout rises by 8 and suspicion by 4, and efficiency is 0.
        // With two hits (67%), the rises are 4 and 2, and efficiency is 1.
        Assert.Equal(burnoutBefore + burnout, runtime.Monster.Burnout);
        Assert.Equal(suspicionBefore + suspicion, runtime.Monster.Suspicion);
        Assert.Equal(efficiency, runtime.Efficiency);
    }

    [Fact]
    public void SwapPuzzleScoreFallsOffPastTheMovesForFullResult()
    {
        TestGame game = new TestGame();
        foreach (VacancySO vacancy in game.Scene.VacancyAssets)
            vacancy.WorkRisks = new[] { game.Scene.RiskAssets[1] };
        game.StartWork();
        Assert.True(game.TurnUntil(() => game.Shown("RiskTitle") != null));
        game.Do("call RiskPopup Resolve");
        game.Do("call SwapGame StartPuzzle");

        // Four moves there and back, with a pair that cannot finish the puzzle.
        var tiles = IncidentJobTests.Tiles(game);
        var misplaced = tiles.Where(t => t.rect.anchoredPosition != IncidentJobTests.Home(t.index)).ToArray();
        // With more than two tiles out of place, swapping two of them cannot finish the puzzle.
        // With exactly two, one misplaced tile is paired with a tile already at home, so no swap
        // in the loop solves it.
        var pair = misplaced.Length > 2 ? misplaced : new[] { misplaced[0], tiles.First(t => !misplaced.Contains(t)) };

        // Each pass swaps the same pair once. Four passes are an even number of swaps, so the
        // layout ends where it started while the move count grows.
        for (int i = 0; i < 4; i++)
        {
            game.Do("click Tile" + (pair[0].index + 1));
            game.Do("click Tile" + (pair[1].index + 1));
        }

        IncidentJobTests.Solve(game);

        int moves = int.Parse(game.Shown("SwapMoves"));
        Assert.True(moves > 3);
        // The score is 300 divided by the move count, so three moves give 100% and six moves give
        // 50%.
        Assert.Equal(Mathf.RoundToInt(300f / moves) + "%", game.Shown("MiniGameScore"));
    }

    [Fact]
    public void DresserKeepsOneItemASlotAndTakesOffOnlyIntoOpenStorage()
    {
        TestGame game = new TestGame();
        MonsterData monster = game.BringMonsterHome();
        // Both catalogue items are hats, so they compete for one slot.
        game.Scene.Showcase.AddItem(WorldWarehouse.GetItem("Цилиндр"));
        game.Scene.Showcase.AddItem(WorldWarehouse.GetItem("Панама"));
        game.Do("click HomeMob1");

        game.Do("click Slot1");
        // The second hat is refused while a hat is worn, and its storage image stays enabled.
        game.Do("click Slot2");

        Assert.Equal("Цилиндр", Assert.Single(monster.Equipments).ItemName);
        Assert.True(game.Get<Image>("Slot2").enabled);

        // Zero scale closes storage. The test expects taking the hat off to fail when storage is
        // closed, leaving the hat on.
        game.Scene.Showcase.transform.localScale = Vector3.zero;
        game.Do("click EquipHat");
        Assert.Single(monster.Equipments);
    }
}
