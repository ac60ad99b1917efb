// The start: with no engine here, this console program plays the engine's part. It builds a level
// from src/'s classes on the stand-ins of stubs/, as the level's scene would, and plays it to its win.
// Usage: dotnet run --project example -- CONTROLLER [ENEMIES]
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

if (args.Length < 1 || !Level.controllers.Contains(args[0]))
{
    Console.WriteLine("Controllers: " + string.Join(", ", Level.controllers));
    return 1;
}
var coinsLabel = Level.StartGame();
int coinsBefore = gamecontroller.instance.coins;
var level = new Level(args[0], args.Length > 1 ? int.Parse(args[1]) : 3);
var shown = new Dictionary<Text, string>();
void Frame()
{
    Host.Step(0.25f);
    foreach (var label in level.labels.Values.Append(coinsLabel).Where(l => shown.GetValueOrDefault(l) != l.text))
    {
        shown[label] = label.text;
        Console.WriteLine(label.gameObject.name + ": " + label.text);
    }
}

Frame();
level.controller.gameObject.SendMessage("pausegame");
Console.WriteLine("paused, timeScale " + Time.timeScale);
level.controller.gameObject.SendMessage("resumegame");
Console.WriteLine("resumed, timeScale " + Time.timeScale);
foreach (var enemy in level.enemies)
{
    Level.Touch(Level.Shot(), enemy);
    Frame();
}
if (level.bosses.Count > 0)
{
    do Frame(); while (Time.time <= 2f);
}
foreach (var boss in level.bosses)
{
    while (boss != null)
    {
        var shot = Level.Shot();
        for (int n = 0; n < 5 && shot != null && boss != null; n++)
        {
            Level.Touch(shot, boss);
        }
        Frame();
    }
}
var winPanel = level.panels["pausepanel"];
for (int n = 0; n < 10 && !winPanel.activeSelf; n++)
{
    Frame();
}
var levels = gamecontroller.instance.levels;
Console.WriteLine("win panel shown: " + winPanel.activeSelf);
Console.WriteLine("coins: " + coinsBefore + " -> " + gamecontroller.instance.coins);
Console.WriteLine("unlocked levels: " + string.Join(", ", Enumerable.Range(0, levels.Length).Where(n => levels[n])));
level.controller.gameObject.SendMessage("exittomenu");
return winPanel.activeSelf ? 0 : 1;

// A level as its scene builds it; the tests build theirs through it too.
public class Level
{
    public static readonly string[] controllers = { "pausescriptlevel2", "pausescriptlevel3", "pausecontrol04", "pausescriptlevel4", "pausescript6", "pausescrip7", "pausescrip8", "pausescrip9", "pausescrip10" };

    public readonly MonoBehaviour controller;
    public readonly List<GameObject> enemies = new List<GameObject>();
    public readonly List<GameObject> bosses = new List<GameObject>();
    public readonly Dictionary<string, GameObject> panels = new Dictionary<string, GameObject>();
    public readonly Dictionary<string, Text> labels = new Dictionary<string, Text>();

    // The menu scene's part: the persistent gamecontroller, which creates or loads the save, and
    // the coins label.
    public static Text StartGame()
    {
        new GameObject("gamecontroller").AddComponent<gamecontroller>();
        var coins = new GameObject("coins").AddComponent<coinscontrl>();
        coins.coinstext = coins.gameObject.AddComponent<Text>();
        return coins.coinstext;
    }

    // Each object is handed to the controller's field of its name, as scene loading does.
    public Level(string controllerName, int enemyCount)
    {
        controller = (MonoBehaviour)new GameObject(controllerName).AddComponent(typeof(gamecontroller).Assembly.GetType(controllerName));
        for (int n = 0; n < enemyCount; n++)
        {
            enemies.Add(Target("enemy" + n, "level1player"));
        }
        foreach (var name in new[] { "bossobject", "boss2object", "boss3object" }.Where(f => Field(f) != null))
        {
            var boss = Target(name, "boss");
            boss.SetActive(false);
            var script = boss.AddComponent<bossscript>();
            script.Bullet = new GameObject("Bullet");
            script.Bullet.AddComponent<Rigidbody>();
            script.o = new GameObject("o");
            bosses.Add(boss);
            Field(name).SetValue(controller, boss);
        }
        foreach (var (name, active) in new[] { ("pausepanel", false), ("pausebuttonpanel", false), ("backhide", true), ("pauselose", true), ("textalert", false) })
        {
            panels[name] = new GameObject(name);
            panels[name].SetActive(active);
            Field(name)?.SetValue(controller, panels[name]);
        }
        foreach (var name in new[] { "enemylefttext", "bosslefttext" }.Where(f => Field(f) != null))
        {
            labels[name] = new GameObject(name).AddComponent<Text>();
            Field(name).SetValue(controller, labels[name]);
        }
    }

    FieldInfo Field(string name) => controller.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

    public static GameObject Target(string name, string tag)
    {
        var target = new GameObject(name) { tag = tag };
        target.AddComponent<Collider>();
        return target;
    }

    // A projectile, as the player fires it.
    public static GameObject Shot()
    {
        var shot = Target("projectile", "Untagged");
        shot.AddComponent<collisionscript>();
        return shot;
    }

    // One contact, delivered to both sides as the engine's physics would.
    public static void Touch(GameObject a, GameObject b)
    {
        a.SendMessage("OnTriggerEnter", b.GetComponent<Collider>());
        b.SendMessage("OnTriggerEnter", a.GetComponent<Collider>());
    }
}
