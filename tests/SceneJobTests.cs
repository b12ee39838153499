/*
 * Drives scene behaviours by name through TestGame.Do. Each test starts from a fresh seeded game
 * and checks the visible result. Effects are read from screen text, PlayerPrefs.json,
 * AudioSources, TMP mesh vertices, gizmo lines and transform scales. The route-mover test needs
 * BuildTestPath and BuildStepPoints first, because the mover walks the step points those calls lay
 * down.
 */
using System.IO;
using System.Linq;
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine;
using Xunit;

public class SceneJobTests
{
    [Fact]
    public void ExitClearsTheFourSoundSettingsAndEndsTheGame()
    {
        TestGame game = new TestGame();
        // All five keys are set, so the check below shows that ClearSoundSettings removes exactly
        // the volume and enabled keys and keeps Language.
        foreach (string key in new[] { "MusicVolume", "SFXVolume", "MusicEnabled", "SFXEnabled", "Language" })
            PlayerPrefs.SetInt(key, 0);

        game.Do("call Exit ClearSoundSettings");

        // The saved file is read back from disk, which proves the deletion was written out and not
        // only held in memory.
        string saved = File.ReadAllText(Path.Combine(Application.dataPath, "PlayerPrefs.json"));
        Assert.Contains("Language", saved);
        Assert.DoesNotContain("Volume", saved);
        Assert.DoesNotContain("Enabled", saved);

        game.Do("call Exit ExitGame");
        Assert.True(game.Host.Quit);
    }

    [Fact]
    public void CutscenePlaysItsEffectAndTheMusicThenEnds()
    {
        TestGame game = new TestGame();
        // Sound settings are cleared first so that both AudioSources start from their defaults.
        game.Do("call Exit ClearSoundSettings");
        AudioSource effects = game.Get<AudioSource>("SFX");
        AudioSource music = game.Get<AudioSource>("Music");

        // The argument 2 picks the Scream clip for the effects source.
        game.Do("call CutScene Play 2");
        Assert.True(effects.isPlaying);
        Assert.Equal("Scream", effects.clip.name);

        game.Do("call CutScene PlayMusic");
        Assert.True(music.isPlaying && music.loop);
        Assert.Equal("GameMusic", music.clip.name);

        game.Do("call CutScene End");
        Assert.False(effects.isPlaying);
        Assert.Null(game.Shown("CutSceneText"));
    }

    [Fact]
    public void ChatRunsTheTurnsMessagesAndExpandsTheHistory()
    {
        TestGame game = new TestGame();
        game.Turn();

        // After turn one with nobody playing, the arbiter's notice appears on the ticker while the
        // history stays hidden.
        Assert.Equal("АРБИТР → Нет активных участников. Загляните в аську!", game.Shown("TickerA"));
        Assert.Null(game.Shown("HistoryText"));

        // ClickChat toggles between views. The first click shows the history, which starts with
        // turn 1, and hides the ticker.
        game.Do("call Chat ClickChat");
        string history = game.Shown("HistoryText");
        Assert.StartsWith("КРУПЬЕ → ХОД: 1", history);
        Assert.Contains("Все участники походили.", history);
        Assert.Null(game.Shown("TickerA"));
        // A normalized position of 0 means the history scroll view sits at its bottom.
        Assert.Equal(0f, game.Get<UnityEngine.UI.ScrollRect>("History").verticalNormalizedPosition);

        game.Do("call Chat ClickChat");
        Assert.Null(game.Shown("HistoryText"));
        Assert.NotNull(game.Shown("TickerA"));
    }

    [Fact]
    public void CurvedLabelLaysItsCharactersOnTheArc()
    {
        TestGame game = new TestGame();
        Vector3[] vertices = game.Scene.CurvedLabel.GetComponent<TMP_Text>().DisplayedMesh.vertices;

        // TMP builds one quad of four vertices per visible glyph, so five characters give 20
        // vertices.
        Assert.Equal(5 * 4, vertices.Length);

        for (int glyph = 0; glyph < 5; glyph++)
        {
            // Vertices 0 and 2 are opposite corners of a glyph's quad, so their midpoint is the
            // glyph's centre.
            Vector3 center = (vertices[glyph * 4] + vertices[glyph * 4 + 2]) * 0.5f;
            // Glyphs are spaced 30 degrees apart from 150 down to 30 on a radius of 70. Glyph 2
            // sits at 90 degrees, giving a centre of (0, 70).
            float angle = 150f - 30f * glyph;
            Assert.Equal(70f * Mathf.Cos(angle * Mathf.Deg2Rad), center.x, 3);
            Assert.Equal(70f * Mathf.Sin(angle * Mathf.Deg2Rad), center.y, 3);
        }
    }

    [Fact]
    public void DropdownSampleShowsTheSelectionOrAnError()
    {
        TestGame game = new TestGame();

        // With nothing chosen, the button reports an error instead of values.
        game.Do("call Dropdowns OnButtonClick");
        Assert.Equal("Error: Please make a selection", game.Shown("DropdownText"));

        game.Do("select DropdownA 1");
        game.Do("select DropdownB 2");
        game.Do("call Dropdowns OnButtonClick");
        // Selecting index 1 and index 2 produces the text "1 - 2".
        Assert.Equal("Selected values: / 1 - 2", game.Shown("DropdownText"));
    }

    [Fact]
    public void RouteMoverWalksTheStepPointsAStepAtATime()
    {
        TestGame game = new TestGame();
        game.Do("call Pathfinder BuildTestPath");
        game.Do("call StepPoints BuildStepPoints");
        Transform figure = game.Host.Find("MapMob1").transform;
        var steps = game.Scene.StepPoints.RouteSteps;

        game.Scene.Mover.StartRoute(figure);
        // StartRoute places the figure on the first step point before any movement.
        Assert.Equal(steps[0].position, figure.position);

        UniTask move = game.Scene.Mover.MoveSteps(figure, 2);
        // MoveSteps only advances as frames run, so the host is run until nothing is pending
        // before the task is checked.
        game.Host.RunToRest();
        Assert.True(move.GetAwaiter().IsCompleted);
        Assert.Equal(steps[2].position, figure.position);
        Assert.False(game.Scene.Mover.RouteFinished);

        // Asking for 10 steps past the end stops on the last point and marks the route finished.
        game.Scene.Mover.MoveSteps(figure, 10).Forget();
        game.Host.RunToRest();
        Assert.Equal(steps[steps.Count - 1].position, figure.position);
        Assert.True(game.Scene.Mover.RouteFinished);
    }

    [Fact]
    public void EditorMenuItemsBuildAndClearPathsPointsAndBridges()
    {
        TestGame game = new TestGame();

        game.Do("call Pathfinder BuildTestPath");
        game.Do("call Pathfinder OnDrawGizmos");
        // A three-node path has two segments, so drawing it gives two gizmo lines.
        Assert.Equal(new[] { "NodeInstitute", "NodeA", "NodeBase" }, game.Scene.Pathfinder.CurrentPath.Select(n => n.name));
        Assert.Equal(2, Gizmos.DrawnLines.Count);

        game.Do("call StepPoints BuildStepPoints");
        // Seven step points are expected at full scale after building.
        Assert.Equal(7, game.Scene.StepPoints.RouteSteps.Count(s => s.localScale == Vector3.one));
        game.Do("call StepPoints ClearPoints");
        Assert.Empty(game.Scene.StepPoints.RouteSteps);

        game.Do("call ColorBridges ClearBridges");
        Assert.Empty(game.Scene.ColorBridges.Bridges);
        // Clearing the bridges also shrinks the colour points to zero scale.
        Assert.Equal(Vector3.zero, game.Host.Find("ColorPoint1").transform.localScale);
        game.Do("call ColorBridges BuildBridges");
        Assert.Equal(6, game.Scene.ColorBridges.Bridges.Count);
        // After rebuilding, point 19 is visible and point 20 stays hidden.
        Assert.Equal(Vector3.one, game.Host.Find("ColorPoint19").transform.localScale);
        Assert.Equal(Vector3.zero, game.Host.Find("ColorPoint20").transform.localScale);

        game.Do("call ColorPoint1 Test3Colors");
        // Test3Colors leaves segment two at two thirds full and segment three at one third full.
        Assert.Equal("fill 0.67", game.Shown("ColorPoint1Segment2"));
        Assert.Equal("fill 0.33", game.Shown("ColorPoint1Segment3"));
    }
}
