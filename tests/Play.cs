using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in's world is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts in an empty world, with a settings file of its own and the game's statics at rest.
/// </summary>
public abstract class Play
{
    protected Play()
    {
        Host.Reset();
        PlayerPrefs.path = Path.GetTempFileName();
        GameController.maxHealth = 100;
        WeaponScript.enemy1 = 0;
        EnemyRifal.enemyrifal = EnemyRifalStand.enemydead = EnemyRifalStandTower.enemydead = false;
        SimpleAL.enemydeadsmall = SimpleALStandShoot.enemystand = false;
    }

    protected static void Save(string prefs)
    {
        File.WriteAllText(PlayerPrefs.path, prefs);
        PlayerPrefs.path = PlayerPrefs.path;
    }

    protected static string Logged(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    protected static int Count(string name) => Host.objects.Count(g => g.name == name);
}
