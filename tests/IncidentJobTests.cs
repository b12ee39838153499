/*
 * Drives a work incident through TestGame: Incident puts one risk on every vacancy asset, starts a
 * job and turns until the pop-up shows that risk's name. Each test then answers with named calls
 * and clicks and checks burnout, suspicion, efficiency and the shown texts. The swap test uses
 * Home, Tiles and Solve, which read Tile1 to Tile4 live from the scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class IncidentJobTests
{
    /// <summary>
    /// A working monster whose vacancies hold only the given risk, up to the incident's pop-up.
    /// </summary>
    private static VacancyRuntime Incident(TestGame game, int risk)
    {
        foreach (VacancySO vacancy in game.Scene.VacancyAssets)
            vacancy.WorkRisks = new[] { game.Scene.RiskAssets[risk] };

        VacancyRuntime runtime = game.StartWork();
        Assert.True(game.TurnUntil(() => game.Shown("RiskTitle") != null));
        Assert.Equal(game.Scene.RiskAssets[risk].RiskName, game.Shown("RiskTitle"));
        return runtime;
    }

    [Fact]
    public void IgnoredIncidentAddsTheIgnoreValues()
    {
        TestGame game = new TestGame();
        VacancyRuntime runtime = Incident(game, 0);
        float burnout = runtime.Monster.Burnout;
        float suspicion = runtime.Monster.Suspicion;

        game.Do("call RiskPopup Ignore");

        Assert.Null(game.Shown("RiskTitle"));
        Assert.Equal(burnout + 10f, runtime.Monster.Burnout);
        Assert.Equal(suspicion + 5f, runtime.Monster.Suspicion);
        Assert.Equal(-1, runtime.Efficiency);
    }

    [Fact]
    public void FindAndClickScoreShowsWithARewardThatGoesToStorage()
    {
        TestGame game = new TestGame();
        VacancyRuntime runtime = Incident(game, 0);
        float burnout = runtime.Monster.Burnout;

        game.Do("call RiskPopup Resolve");
        Assert.Equal("5", game.Shown("FindClicks"));

        // Three target clicks and one on MissArea still give 100%, so the miss is expected not to
        // lower the score.
        game.Do("click Target1");
        game.Do("click MissArea");
        game.Do("click Target2");
        game.Do("click Target3");

        Assert.Equal("100%", game.Shown("MiniGameScore"));
        string reward = game.Shown("RewardDescription");
        Assert.NotNull(reward);

        game.Do("call Arcade ConfirmResult");

        Assert.Null(game.Shown("MiniGameScore"));
        Assert.Null(game.Shown("FindClicks"));
        // The reward description comes back as the first storage slot's sprite name after the Item
        // prefix; resolving leaves burnout unchanged and efficiency at 2.
        Assert.Equal("Item " + reward, game.Get<UnityEngine.UI.Image>("Slot1").sprite.name);
        Assert.Equal(2, runtime.Efficiency);
        Assert.Equal(burnout, runtime.Monster.Burnout);
    }

    [Fact]
    public void SwapPuzzleSolvesWithHintsAndSkipLeavesNoResult()
    {
        TestGame game = new TestGame();
        VacancyRuntime runtime = Incident(game, 1);

        game.Do("call RiskPopup Resolve");
        game.Do("call SwapGame StartPuzzle");
        Assert.NotEqual("4", game.Shown("SwapCorrect"));

        game.Do("call SwapGame FinishGame");
        game.Do("call SwapGame StartGame");
        // Finishing and restarting puts every tile back on its Home spot before the next
        // StartPuzzle moves them out again.
        Assert.All(Tiles(game), tile => Assert.Equal(Home(tile.index), tile.rect.anchoredPosition));
        game.Do("call SwapGame StartPuzzle");

        game.Do("call SwapGame HintPointerDown");
        Assert.All(Tiles(game), tile => Assert.Equal(Home(tile.index), tile.rect.anchoredPosition));
        game.Do("call SwapGame HintPointerUp");
        // While the hint is held the tiles show at Home; after release the hint text takes the 1/2
        // form.
        Assert.Equal("Подсказка / 1/2", game.Shown("SwapHintText"));

        Solve(game);
        Assert.Equal("4", game.Shown("SwapCorrect"));
        Assert.Equal("100%", game.Shown("MiniGameScore"));

        game.Do("call Arcade Skip");
        Assert.Null(game.Shown("SwapCorrect"));
        Assert.Equal(0, runtime.Efficiency);
    }

    /// <summary>
    /// Two tiles per row, 100 apart, rows going down: index 0 is (0, 0), 1 is (100, 0), 2 is (0,
    /// -100), 3 is (100, -100).
    /// </summary>
    internal static Vector2 Home(int index) => new Vector2(100f * (index % 2), -100f * (index / 2));

    internal static (int index, RectTransform rect)[] Tiles(TestGame game)
    {
        return Enumerable.Range(0, 4).Select(i => (i, (RectTransform)game.Host.Find("Tile" + (i + 1)).transform)).ToArray();
    }

    /// <summary>
    /// Swaps each tile with the one standing in its place.
    /// </summary>
    internal static void Solve(TestGame game)
    {
        // One pass suffices: each swap puts this tile home and moves only the tile standing there,
        // which is never an earlier tile already home. The == check uses the near-equality of
        // Vector2.
        var tiles = Tiles(game);

        foreach (var tile in tiles)
        {
            if (tile.rect.anchoredPosition == Home(tile.index))
                continue;

            // First throws if no tile stands on this spot, which holds only while the four tiles
            // cover the four Home spots.
            var other = tiles.First(t => t.rect.anchoredPosition == Home(tile.index));
            game.Do("click Tile" + (tile.index + 1));
            game.Do("click Tile" + (other.index + 1));
        }
    }
}
