using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scenes through the host as the player would, and finds what the tests look at.</summary>
static class Play
{
    /// <summary>
    /// Clicks from the title into the game. Without waves no wave comes, and the player waits until the
    /// spells, whose cooldowns count from time 0, are ready.
    /// </summary>
    public static void Game(bool waves = true)
    {
        Host.Start(1);
        Host.Click("startButton");
        if (waves) return;
        Spawner.waveCooldown = 1000;
        Host.Wait(4.1f);
    }

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    public static magicUpgrades Upgrades => Get<magicUpgrades>("magicUpgrades");
    public static characterController Character => Get<characterController>("character");
    public static enemySpawn Spawner => Get<enemySpawn>("enemySpawner");
    public static T[] All<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>();
    public static bool Alive<T>(T component) where T : Component => All<T>().Contains(component);

    /// <summary>An enemy from the spawner's prefab at x, as the spawner makes them, after its first frame.</summary>
    public static enemyController Enemy(float x, Transform prefab = null)
    {
        Transform enemy = UnityEngine.Object.Instantiate(prefab ?? Spawner.waves[0].enemyNormal, new Vector3(x, 1.5f, 0), Quaternion.identity);
        Host.Wait(0.02f);
        return enemy.GetComponent<enemyController>();
    }

    /// <summary>Touches at the screen pixel that shows world point (x, y).</summary>
    public static void Down(float x, float y) => Host.Down(960 + x * 108, 540 + (y - 3) * 108);
    public static void Move(float x, float y) => Host.Move(960 + x * 108, 540 + (y - 3) * 108);

    public static void Tap(float x, float y)
    {
        Down(x, y);
        Host.Up();
    }

    public static bool WaitUntil(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += Time.deltaTime) Engine.Frame();
        return done();
    }

    public static string Output(Action play)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { play(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }
}
