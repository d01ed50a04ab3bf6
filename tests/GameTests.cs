/*
 * Plays the example game through Game.Start and Game.Do, the same entry points typed lines use,
 * and checks scene, ship, lasers, score, menus, music and water after each step. Play starts
 * afresh and feeds its lines in turn, and InLevel prepends the two clicks that lead from the Main
 * Menu through Rules into Level 1. Menus folds the active menus, the selected button, the time
 * scale and the cursor into one string, so a single assertion covers the whole menu state. Where
 * several messages must land in one frame, a test calls Engine.Frame itself.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh through the example and plays it with the lines a player types.
public class GameTests
{
    static void Play(params string[] lines)
    {
        Game.Start();
        foreach (var line in lines)
            Game.Do(line);
    }

    static void InLevel(params string[] lines) => Play(new[] { "click LoadRules", "click LoadNextLevel" }.Concat(lines).ToArray());

    static string Scene => SceneManager.GetActiveScene().name;
    static string ShipAt => Game.ship.transform.localPosition.ToString();

    // The menus shown, the selected button, the time scale and whether the cursor shows.
    static string Menus => string.Join(",", Game.menus.Where(m => m.activeInHierarchy).Select(m => m.name))
        + $"|{EventSystem.current.currentSelectedGameObject?.name}|{Time.timeScale}|{Cursor.visible}";

    [Fact]
    public void SteeringMovesAndTiltsTheShip()
    {
        // 60 frames of 1/60 s make one second, so the expected (5, 2.5) amounts to 5 units per
        // second at a full axis.
        InLevel("frames 60 Horizontal=1 Vertical=0.5");
        Assert.Equal("(5.00, 2.50, 0.00)", ShipAt);
        Assert.Equal("(14.00, 25.00, 3.00)", Game.ship.transform.localRotation.eulerAngles.ToString());
    }

    [Fact]
    public void ShipStopsAtEachBorder()
    {
        // 200 frames are more than enough to reach the border, so the expected values are the
        // limits: x within -8..8 and y within -1..6.
        InLevel("frames 200 Horizontal=1 Vertical=1");
        Assert.Equal("(8.00, 6.00, 0.00)", ShipAt);
        Game.Do("frames 400 Horizontal=-1 Vertical=-1");
        Assert.Equal("(-8.00, -1.00, 0.00)", ShipAt);
    }

    [Fact]
    public void LasersEmitOnlyWhileSpaceIsHeld()
    {
        // Space is held for all 10 frames; the next line names no key, and Do releases everything
        // before running it.
        InLevel("frames 10 Space");
        Assert.All(Game.lasers, l => Assert.True(l.emission.enabled));
        Game.Do("frames 1");
        Assert.All(Game.lasers, l => Assert.False(l.emission.enabled));
    }

    [Fact]
    public void EnemySurvivesOneHitAndExplodesOnTheSecond()
    {
        InLevel("hit Enemy 1");
        Assert.Equal(2, Object.FindObjectsOfType<Enemy>().Length);
        Assert.Equal("0", Game.score.text);
        Game.Do("hit Enemy 1");
        Assert.Null(GameObject.Find("Enemy 1"));
        Assert.Equal(1, Game.folder.transform.childCount);
        Assert.Equal("1", Game.score.text);
        Game.Do("frames 60");
        Assert.Equal(0, Game.folder.transform.childCount);
        // Both lasers hit Enemy 2 twice in one frame: one explosion, one point.
        var enemy = GameObject.Find("Enemy 2");
        // Two passes over both lasers send four hits inside one frame.
        Engine.Frame(() => { foreach (var laser in Game.lasers.Concat(Game.lasers)) enemy.SendMessage("OnParticleCollision", laser.gameObject); });
        Assert.Equal(1, Game.folder.transform.childCount);
        Assert.Equal("2", Game.score.text);
    }

    [Fact]
    public void CrashShowsTheGameOverMenuAfterItsDelayAndEscapeIsIgnored()
    {
        InLevel("touch Terrain", "frames 1 Escape");
        Assert.False(Game.ship.GetComponent<MeshRenderer>().enabled);
        Assert.True(GameObject.Find("Ship Explosion VFX").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(Game.ship.GetComponent<AudioSource>().isPlaying);
        Assert.False(Game.ship.GetComponent<PlayerController>().enabled);
        // The touch ran one frame and the Escape line one more, so after these 88 the game is 89
        // frames past contact and no menu shows; the next frame, 90 frames or 1.5 s after contact,
        // brings up the game over menu, and Escape then and on the following line leaves it as is.
        Game.Do("frames 88");
        Assert.Equal("||1|False", Menus);
        Game.Do("frames 1 Escape");
        Assert.Equal("Game Over Menu|Game Over Menu Button|0|True", Menus);
        Game.Do("frames 1 Escape");
        Assert.Equal("Game Over Menu|Game Over Menu Button|0|True", Menus);
    }

    [Fact]
    public void FinishLoadsTheNextLevelButNothingAfterTheLast()
    {
        InLevel("touch Finish");
        Assert.Equal("Level 2", Scene);
        // Level 2 is the last name in the list Start sets, so the scene and its ship are expected
        // to stay.
        Game.Do("touch Finish");
        Assert.Equal("Level 2", Scene);
        Assert.True(Game.ship);
    }

    [Fact]
    public void EscapeOrResumePausesAndResumes()
    {
        InLevel("frames 1 Escape");
        Assert.Equal("Pause Menu|Pause Menu Button|0|True", Menus);
        Game.Do("frames 1 Escape");
        // The second Escape restores time scale 1 and hides the cursor, while the selection stays
        // on the pause button.
        Assert.Equal("|Pause Menu Button|1|False", Menus);
        Game.Do("frames 1 Escape");
        Game.Do("click ResumeGame");
        Assert.Equal("|Pause Menu Button|1|False", Menus);
    }

    [Fact]
    public void ConfirmationOverPauseIgnoresEscapeAndNoBringsPauseBack()
    {
        InLevel("frames 1 Escape", "click ShowConfirmationMainMenu", "frames 1 Escape");
        Assert.Equal("Confirmation Main Menu|Confirmation Main Menu Button|0|True", Menus);
        Game.Do("click NoMainMenuButton");
        Assert.Equal("Pause Menu|Pause Menu Button|0|True", Menus);
        Game.Do("click LoadMainMenu");
        Assert.Equal("Main Menu", Scene);
    }

    [Fact]
    public void ConfirmationOverGameOverAndNoBringsGameOverBack()
    {
        // frames 90 after the touch matches the 90-frame delay shown in the crash test.
        InLevel("touch Terrain", "frames 90", "click ShowConfirmationQuitGame");
        Assert.Equal("Confirmation Quit Game|Confirmation Quit Game Button|0|True", Menus);
        Game.Do("click NoQuitGameButton");
        Assert.Equal("Game Over Menu|Game Over Menu Button|0|True", Menus);
        Game.Do("click ExitGame");
        Assert.True(Game.quit);
    }

    [Fact]
    public void RestartLoadsTheLevelAfresh()
    {
        InLevel("frames 30 Horizontal=1", "hit Enemy 1", "hit Enemy 1", "touch Terrain", "frames 90", "click RestartLevel");
        Assert.Equal("Level 1", Scene);
        // Restart builds the level anew, so the ship is back at the origin, the score at 0 and the
        // time scale at 1, though game over had set it to 0.
        Assert.Equal("(0.00, 0.00, 0.00)", ShipAt);
        Assert.Equal("0", Game.score.text);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void MenuButtonsLoadScenesAndQuit()
    {
        Play("click LoadRules");
        Assert.Equal("Rules", Scene);
        Game.Do("click LoadMainMenu");
        Assert.Equal("Main Menu", Scene);
        Game.Do("click LoadNextLevel");
        Assert.Equal("Rules", Scene);
        Game.Do("click ExitGame");
        Assert.True(Game.quit);
    }

    [Fact]
    public void OneMusicPlayerPlaysOnAndEachNewCopyRemovesItself()
    {
        Game.Start();
        var first = Object.FindObjectOfType<MusicPlayer>();
        foreach (var line in new[] { "click LoadRules", "click LoadNextLevel", "click RestartLevel", "click LoadMainMenu" })
        {
            Game.Do(line);
            // Checked after each load: exactly one active MusicPlayer, and it is the one made by
            // Start.
            Assert.Same(first, Object.FindObjectsOfType<MusicPlayer>().Single());
        }
    }

    [Fact]
    public void WaterWavesWrapLightFollowsAndDisplacementEndsWithTheLevel()
    {
        // The two clicks in InLevel run one frame each, so time stands at 1202/60 = 20.033 s; for
        // the first part, 19 × 1.0017 × 0.063 = 1.199, which wraps to 0.199.
        InLevel("frames 1200");
        // WaveSpeed (19, 9, -16, -7) * (20.033 s / 20 * 0.063), each wrapped into 0..1.
        Assert.Equal("(0.199, 0.568, 0.990, 0.558)", Game.water.GetVector("_WaveOffset").ToString());
        Assert.Equal("(-0.321, -0.766, 0.557, 0.000)", Game.water.GetVector("_WorldLightDir").ToString());
        Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON"));
        Game.Do("click LoadMainMenu");
        Assert.False(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON"));
        Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_OFF"));
    }
}
