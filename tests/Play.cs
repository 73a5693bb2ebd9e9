using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh, as a new run of the program: the engine and the game's static
/// state are reset, the host's scenes are registered, and the frames and input go through the host's
/// typed commands.
/// </summary>
public abstract class Play : IDisposable
{
    protected readonly List<string> Log = new List<string>();

    /// <summary>The game's static fields as the program starts, taken before any test runs.</summary>
    static readonly Dictionary<FieldInfo, object> Statics = typeof(GameController).Assembly.GetTypes()
        .Where(t => !t.Name.StartsWith("<") && !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .ToDictionary(f => f, f => f.GetValue(null));

    protected Play()
    {
        CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        EngineHost.Reset();
        foreach (KeyValuePair<FieldInfo, object> field in Statics)
        {
            field.Key.SetValue(null, field.Value);
        }
        UnityEngine.Random.InitState(7);
        Scenes.Built = null;
        Scenes.SetupMenu = Scenes.PauseSettings = false;
        Scenes.Register();
        EngineHost.Log = Log.Add;
    }

    public void Dispose()
    {
        EngineHost.Reset();
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.Empty(Program.Run(command));
        }
    }

    protected static T One<T>(string name) where T : Component
    {
        return Program.Find<T>(name).First();
    }

    protected static bool Shown(string name)
    {
        return Program.Find<Transform>(name).Any();
    }

    protected static string Text(string name)
    {
        return One<Text>(name).text;
    }

    protected static string Sprite(string name)
    {
        return One<Image>(name).sprite.name;
    }

    protected static void Menu()
    {
        EngineHost.Load(0);
        Do("wait 0.1");
    }

    /// <summary>The battle scene, entered from the menu as a player does.</summary>
    protected static void Battle()
    {
        Menu();
        EngineHost.Load(2);
        Do("wait 0.1");
    }

    protected static GameController Game
    {
        get { return GameController.Instance; }
    }

    protected static MachineParametrs[] Bots
    {
        get { return Game.allMachines.Where(m => m.tag == "Bot").ToArray(); }
    }

    /// <summary>Starts the match with the given shop buttons pressed first.</summary>
    protected static void Fight(params string[] offers)
    {
        Battle();
        Do(offers.Select(o => "click " + o).ToArray());
        Do("click BuyBtn", "click BattleBtn", "wait 0.1");
    }

    /// <summary>Stops a bot's driving and puts it at a place, facing a direction.</summary>
    protected static void Park(MachineParametrs car, Vector3 place, Vector3 facing)
    {
        car.GetComponent<RCC_AICarController>().enabled = false;
        car.GetComponent<Rigidbody>().velocity = Vector3.zero;
        car.transform.position = place;
        car.transform.rotation = Quaternion.LookRotation(facing);
    }

    /// <summary>Takes the bots out of the match, so that the player stays alive.</summary>
    protected static void Calm()
    {
        foreach (MachineParametrs bot in Bots)
        {
            bot.gameObject.SetActive(false);
        }
    }

    protected static bool Sounding(string clip)
    {
        return UnityEngine.Object.FindObjectsOfType<AudioSource>().Any(s => s.PlayingOneShots.Any(o => o.Item1.name == clip));
    }
}
