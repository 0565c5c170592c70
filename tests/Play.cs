using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the example host, with its own saved data and the printed lines caught.</summary>
public sealed class Play : IDisposable
{
    public readonly Host Host;
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    public Play(string savedData = "{}", bool isLoadLocal = true)
    {
        PlayerPrefs.FilePath = Path.GetTempFileName();
        File.WriteAllText(PlayerPrefs.FilePath, savedData);
        Console.SetOut(output);
        Host = new Host(isLoadLocal);
        Started = Run();
    }

    /// <summary>What was printed while the game started.</summary>
    public readonly string Started;

    public static string Saved(int gold, string myItems = "01-10-20-30-40-50-60", string upgrades = "10-20-30-40-50-60") =>
        $"{{\"ints\":{{\"KEYGOLD\":{gold}}},\"strings\":{{\"KEYMYITEM\":\"{myItems}\",\"KEYUPGRADE\":\"{upgrades}\"}}}}";

    /// <summary>Runs typed commands, one a line; returns what was printed since the last call.</summary>
    public string Run(params string[] commands)
    {
        foreach (string command in commands) output.Write(Host.Run(command));
        string printed = output.ToString();
        output.GetStringBuilder().Clear();
        return printed;
    }

    public string Text(string name) => Host.Scene.Texts[name].text;
    public Transform Hero => Host.Scene.Hero.transform;
    public EnemyController[] Enemies => Host.Scene.AllEnemy.transform.Cast<Transform>().Select(t => t.GetComponent<EnemyController>()).ToArray();

    /// <summary>Waits until the condition holds, at most the given frames; false if it never does.</summary>
    public bool Until(Func<bool> condition, int frames = 3000)
    {
        for (int i = 0; i < frames; i++)
        {
            if (condition()) return true;
            Host.Wait(1);
        }
        return condition();
    }

    /// <summary>Takes an enemy of a kind from its pool onto the field, as SpawnEnemys does.</summary>
    public EnemyController Spawn(string kind, Vector3 position)
    {
        Transform enemy = Host.Scene.Pool.transform.Find(kind).GetChild(0);
        enemy.gameObject.SetActive(true);
        enemy.parent = Host.Scene.AllEnemy.transform;
        enemy.position = position;
        InfoEnemy info = DataEnemys.listEnemys.First(e => e.name == kind);
        var controller = enemy.GetComponent<EnemyController>();
        controller.Facing();
        controller.LoadInfoEnemys(info.id, info.name, info.hp, info.speed, info.gold, 1, 1, 1, 10);
        return controller;
    }

    /// <summary>An Owl meets the hero's head while it rises above y 5.4: the hero dies.</summary>
    public void MeetHeadRising()
    {
        Assert.True(Until(() => PlayerController.instance.isJumpUp && Hero.position.y > 5.6f));
        Spawn("Owl", Hero.position + new Vector3(0, 0.8f, 0));
        Assert.True(Until(() => PlayerController.instance.isPlayerDie, 5));
    }

    /// <summary>The hero meets an enemy and sinks; returns what was printed until the end panel is in.</summary>
    public string Die()
    {
        output.GetStringBuilder().Clear();
        MeetHeadRising();
        Assert.True(Until(() => GamePlayManager.instance.ENDGAME.activeInHierarchy, 400));
        return output.ToString();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(PlayerPrefs.FilePath);
    }
}
