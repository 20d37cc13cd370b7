/*
 * Test helper that resets input players and the AudioManager singleton, starts a scene and
 * advances the world one step, then offers lookups, presses and captured console output. Because
 * it swaps static state, tests run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Jalrevia;
using Rewired;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene as the example does and reads it back.</summary>
static class Play
{
    public static void Start(string scene)
    {
        ReInput.players = new ReInput.PlayerHelper();
        // Nulls the private static _instance by reflection so no AudioManager from an earlier test
        // carries over.
        typeof(AudioManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Scenes.Start(scene);
        World.Step();
    }

    public static Rewired.Player Pad => ReInput.players.GetPlayer(0);
    public static GameObject Find(string name) => World.Find(name);
    public static T Find<T>(string name) => World.Find(name).GetComponent<T>();
    public static T[] All<T>() => World.Objects.SelectMany(o => o.GetComponents<T>()).ToArray();
    public static bool Playing(string clip) => All<AudioSource>().Any(s => s.isPlaying && s.clip.name == clip);

    public static void Press(string action)
    {
        Pad.Press(action);
        // One world step after each press lets the next check see its effect.
        World.Step();
    }

    public static string Log(Action act)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            act();
        }
        finally
        {
            // Restoring in finally keeps later output from landing in log even when act throws.
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
