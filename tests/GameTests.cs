/*
 * Runs the game's classes through Level, which builds scenes as the game does, and checks the
 * results after a chosen number of frames. EngineTest is the shared base: each test gets a fresh
 * temporary save folder, game time reset to 0, and no gamecontroller left from an earlier test.
 * Each frame adds 0.25 s of game time, so four frames make one second. JobTests cover saving,
 * coins, bosses, projectiles, level wins and the pause menu; RuleTests cover unreadable saves, the
 * single gamecontroller, bosses waiting for enemies, projectile tags and pausing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The stand-in engine's state is global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest : IDisposable
{
    /// <summary>
    /// The ten level flags a new save is expected to start with, where only the first level is
    /// open.
    /// </summary>
    protected static readonly bool[] firstLevels = { true, false, false, false, false, false, false, false, false, false };
    /// <summary>
    /// xUnit creates a new instance for every test, so each test gets its own folder, and Dispose
    /// deletes it afterwards.
    /// </summary>
    protected readonly string folder = Directory.CreateTempSubdirectory().FullName;

    protected EngineTest()
    {
        // This is set before any StartGame, so gamedata.dat is read and written here, which is the
        // file checked at 612.
        Application.persistentDataPath = folder;
        Restart();
    }

    public void Dispose() => Directory.Delete(folder, true);

    // A fresh program on the same save folder: game time 0, no gamecontroller, an empty scene.
    protected static void Restart()
    {
        // Tests compare timings from 0, and a pause test leaves timeScale at 0 (753), so both
        // values must be reset.
        Time.time = 0f;
        Time.timeScale = 1f;
        // The gamecontroller outlives scene loads (803), so LoadScene alone would keep it. Nulling
        // instance afterwards lets the next StartGame's gamecontroller become the live one instead
        // of destroying itself (800), whatever its OnDestroy does.
        if (gamecontroller.instance != null)
        {
            Object.Destroy(gamecontroller.instance.gameObject);
        }
        gamecontroller.instance = null;
        // This removes every object left by the previous test that was not kept by
        // DontDestroyOnLoad.
        SceneManager.LoadScene("test");
    }

    protected static void Frames(int count)
    {
        for (int n = 0; n < count; n++)
        {
            Host.Step(0.25f);
        }
    }

    /// <summary>
    /// Clones keep their source's tag, so spawned Bullet, flare and Fireworks copies are found
    /// here, but only while they are active.
    /// </summary>
    protected static GameObject[] Named(string name) => GameObject.FindGameObjectsWithTag("Untagged").Where(o => o.name == name).ToArray();

    /// <summary>
    /// Debug.Log writes to the console, so the console output is swapped for a buffer. The finally
    /// block restores it even when the action throws.
    /// </summary>
    protected static string Output(Action action)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}

public class JobTests : EngineTest
{
    [Fact]
    public void ProgressStartsWithDefaultsAndSaveIsReadBack()
    {
        Level.StartGame();
        var game = gamecontroller.instance;
        Assert.Equal(100, game.coins);
        Assert.Equal(firstLevels, game.levels);
        Assert.True(game.ismusicon);
        Assert.True(File.Exists(Path.Combine(folder, "gamedata.dat")));

        game.coins = 42;
        game.levels[5] = true;
        game.ismusicon = false;
        game.save();
        // The save file stays in the same folder, so the next StartGame must read back 42 coins,
        // level 5 and music off.
        Restart();
        Level.StartGame();
        Assert.Equal(42, gamecontroller.instance.coins);
        Assert.True(gamecontroller.instance.levels[5]);
        Assert.False(gamecontroller.instance.ismusicon);
    }

    [Fact]
    public void CoinsLabelFollowsCoins()
    {
        var label = Level.StartGame();
        // The label changes only when a frame runs, which is why every check comes after
        // Frames(1).
        Frames(1);
        Assert.Equal("100", label.text);
        gamecontroller.instance.coins = 7;
        Frames(1);
        Assert.Equal("7", label.text);
    }

    [Fact]
    public void BossMovesFiresAndFallsOnSeventhHit()
    {
        Level.StartGame();
        // With no enemies the boss starts after the first frame; o is where its bullets are
        // expected to appear (651).
        var boss = new Level("pausescrip7", 0).bosses[0];
        var script = boss.GetComponent<bossscript>();
        script.o.transform.position = new Vector3(1f, 2f, 3f);
        Frames(1);
        var z = boss.transform.position.z;
        Frames(6);
        // Six frames are 1.5 s, so at the 1.5 units per second this assertion expects, z grows by
        // 2.25.
        Assert.Equal(z + 1.5f * 1.5f, boss.transform.position.z);
        Assert.Empty(Named("Bullet(Clone)"));

        // This is the eighth frame, at t = 2.0 s, when the first bullet appears. Its force is 200
        // along z because the boss's rotation is the identity, so its forward is (0, 0, 1).
        Frames(1);
        var bullet = Assert.Single(Named("Bullet(Clone)"));
        Assert.Equal(new Vector3(1f, 2f, 3f), bullet.transform.position);
        Assert.Equal(new Vector3(0f, 0f, 200f), bullet.GetComponent<Rigidbody>().force);
        // At t = 11.75 s the bullet is still there, and at 12.0 s it is gone, so it lasts 10 s
        // from t = 2.
        Frames(39);
        Assert.False(bullet == null);
        Frames(1);
        Assert.True(bullet == null);

        for (int n = 0; n < 6; n++)
        {
            // A bare Collider with no GameObject behind it is enough to count a hit. Six hits
            // leave the boss standing, and the seventh destroys it at once.
            boss.SendMessage("OnTriggerEnter", new Collider());
        }
        Assert.False(boss == null);
        boss.SendMessage("OnTriggerEnter", new Collider());
        Assert.True(boss == null);
    }

    [Fact]
    public void ProjectileDestroysEnemyAndLeavesFlare()
    {
        // No gamecontroller is needed here. The flare appears at the shot's position (4, 5, 6);
        // after three frames (0.75 s) both remain, and after the fourth (1 s) both are gone.
        var enemy = Level.Target("enemy", "level1player");
        var shot = Level.Shot();
        shot.transform.position = new Vector3(4f, 5f, 6f);
        Level.Touch(shot, enemy);
        Assert.True(enemy == null);
        var flare = Assert.Single(Named("FlareMobile(Clone)"));
        Assert.Equal(shot.transform.position, flare.transform.position);

        Frames(3);
        Assert.False(flare == null);
        Assert.False(shot == null);
        Frames(1);
        Assert.True(flare == null);
        Assert.True(shot == null);
    }

    [Fact]
    public void Level1GoesBackToMenu()
    {
        new GameObject("level1").AddComponent<level1controller>().goback();
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
    }

    [Theory]
    [InlineData("pausescriptlevel2", 100, 2)]
    [InlineData("pausescriptlevel3", 150, 3)]
    [InlineData("pausecontrol04", 150, 4)]
    [InlineData("pausescriptlevel4", 200, 0)]
    [InlineData("pausescript6", 200, 0)]
    [InlineData("pausescrip7", 250, 0)]
    [InlineData("pausescrip8", 250, 0)]
    [InlineData("pausescrip9", 300, 0)]
    [InlineData("pausescrip10", 500, 0)]
    public void LevelWinPaysOnceSavesAndUnlocks(string controller, int reward, int unlocked)
    {
        Level.StartGame();
        var level = new Level(controller, 2);
        // Bosses stay inactive until the enemies are gone, so a frame runs before they are
        // destroyed. Levels without bosses have an empty list here.
        level.enemies.ForEach(e => Object.Destroy(e));
        Frames(1);
        level.bosses.ForEach(b => Object.Destroy(b));
        Frames(3);
        Assert.True(level.panels["pausepanel"].activeSelf);
        Assert.False(level.panels["pauselose"].activeSelf);
        Assert.False(level.panels["backhide"].activeSelf);
        Assert.Equal("Enemy Left :0", level.labels["enemylefttext"].text);

        // This is the expected save: level 0 plus the unlocked index. Where unlocked is 0, only
        // level 0 is true. For example, pausescriptlevel3 expects 250 coins with levels 0 and 3
        // open.
        var levels = new bool[10];
        levels[0] = levels[unlocked] = true;
        // Reading the save after a restart shows that the reward and the unlock were written to
        // disk, not only kept in memory.
        Restart();
        Level.StartGame();
        Assert.Equal(100 + reward, gamecontroller.instance.coins);
        Assert.Equal(levels, gamecontroller.instance.levels);
    }

    [Theory]
    [InlineData("pausescriptlevel2", "level2")]
    [InlineData("pausescriptlevel3", "level3")]
    [InlineData("pausecontrol04", "level4")]
    [InlineData("pausescriptlevel4", "level5")]
    [InlineData("pausescript6", "level6")]
    [InlineData("pausescrip7", "level7")]
    [InlineData("pausescrip8", "level8")]
    [InlineData("pausescrip9", "level9")]
    [InlineData("pausescrip10", "level10")]
    public void PauseMenuStopsResumesRestartsAndExits(string controller, string scene)
    {
        Level.StartGame();
        var level = new Level(controller, 1);
        var buttons = level.controller.gameObject;
        Frames(1);
        buttons.SendMessage("pausegame");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(level.panels["pausebuttonpanel"].activeSelf);
        Assert.False(level.panels["backhide"].activeSelf);
        buttons.SendMessage("resumegame");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(level.panels["pausebuttonpanel"].activeSelf);
        Assert.True(level.panels["backhide"].activeSelf);

        buttons.SendMessage("pausegame");
        buttons.SendMessage("restartgame");
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
        // timeScale is forced back to 0 to check that exittomenu itself restores it to 1.
        Time.timeScale = 0f;
        buttons.SendMessage("exittomenu");
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void InterstitialShowsOnceLoaded()
    {
        Level.StartGame();
        var buttons = new Level("pausescriptlevel2", 1).controller.gameObject;
        Frames(1);
        // The first pause shows the loaded interstitial, which uses it up. Resuming loads no new
        // one, so the second pause logs nothing.
        Assert.Contains("Interstitial shown", Output(() => buttons.SendMessage("pausegame")));
        buttons.SendMessage("resumegame");
        Assert.DoesNotContain("Interstitial shown", Output(() => buttons.SendMessage("pausegame")));
    }
}

public class RuleTests : EngineTest
{
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void UnreadableSaveFallsBackToFirstStart(bool holdsList)
    {
        // With holdsList false the file is left empty. With true it holds a list that
        // gamedatabinder is first shown to reject. Either way StartGame must fall back to 100
        // coins and the first-level flags.
        using (var file = File.Create(Path.Combine(folder, "gamedata.dat")))
        {
            if (holdsList)
            {
                new BinaryFormatter().Serialize(file, new List<string> { "not a save" });
                file.Position = 0;
                var binder = (SerializationBinder)Activator.CreateInstance(typeof(gamecontroller).Assembly.GetType("gamedatabinder"));
                Assert.Throws<SerializationException>(() => new BinaryFormatter { Binder = binder }.Deserialize(file));
            }
        }
        Level.StartGame();
        Assert.Equal(100, gamecontroller.instance.coins);
        Assert.Equal(firstLevels, gamecontroller.instance.levels);
    }

    [Fact]
    public void SecondGamecontrollerDestroysItselfAndFirstOutlivesSceneLoad()
    {
        Level.StartGame();
        var first = gamecontroller.instance;
        var copy = new GameObject("copy");
        // While instance is set, a second gamecontroller destroys its own object as soon as it
        // wakes, and the first survives a scene load because it is kept.
        copy.AddComponent<gamecontroller>();
        Assert.True(copy == null);
        Assert.Same(first, gamecontroller.instance);
        SceneManager.LoadScene("level2");
        Assert.False(first == null);
    }

    [Fact]
    public void BossesWaitForEnemiesAndHoldBackTheWin()
    {
        Level.StartGame();
        var level = new Level("pausescrip9", 1);
        // Bosses stay inactive while an enemy is left, then all of them activate once it is
        // destroyed. The win panel and the reward wait until every boss is gone.
        Frames(1);
        Assert.DoesNotContain(level.bosses, b => b.activeSelf);
        Object.Destroy(level.enemies[0]);
        Frames(1);
        Assert.All(level.bosses, b => Assert.True(b.activeSelf));
        Object.Destroy(level.bosses[0]);
        Frames(1);
        Assert.Equal("Boss left : 1", level.labels["bosslefttext"].text);
        Assert.False(level.panels["pausepanel"].activeSelf);
        Assert.Equal(100, gamecontroller.instance.coins);
    }

    [Fact]
    public void ProjectileSparesLevelplayerDestroysOtherTagsAndFallsOnFifthBossContact()
    {
        // The same shot survives touching a levelplayer and destroys an Untagged object. A fresh
        // shot survives four boss contacts and is destroyed on the fifth, leaving Fireworks that
        // are gone after four frames (1 s).
        var shot = Level.Shot();
        var player = Level.Target("player", "levelplayer");
        Level.Touch(shot, player);
        Assert.False(player == null);
        var rock = Level.Target("rock", "Untagged");
        Level.Touch(shot, rock);
        Assert.True(rock == null);

        var boss = Level.Target("boss", "boss");
        var bossShot = Level.Shot();
        for (int n = 0; n < 4; n++)
        {
            Level.Touch(bossShot, boss);
        }
        Assert.False(bossShot == null);
        Assert.Empty(Named("Fireworks(Clone)"));
        Level.Touch(bossShot, boss);
        Assert.True(bossShot == null);
        var fireworks = Assert.Single(Named("Fireworks(Clone)"));
        Frames(4);
        Assert.True(fireworks == null);
    }

    [Fact]
    public void PausedBossNeitherMovesNorFires()
    {
        Level.StartGame();
        var level = new Level("pausescrip7", 0);
        Frames(1);
        // At timeScale 0, deltaTime is 0 and game time does not move. Twelve frames would
        // otherwise be 3 s, past the first bullet at 2 s.
        level.controller.gameObject.SendMessage("pausegame");
        var position = level.bosses[0].transform.position;
        Frames(12);
        Assert.Equal(position, level.bosses[0].transform.position);
        Assert.Empty(Named("Bullet(Clone)"));
    }
}
