using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes as a player would: the game starts anew, then the example's commands run.
/// </summary>
static class Scenes
{
    public static void Play(params string[] commands)
    {
        Program.Launch();
        foreach (string command in commands)
            Program.Run(command);
    }

    /// <summary>Runs frames until the condition holds, for at most the given seconds of game time.</summary>
    public static bool Until(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds && !condition(); t += Engine.step)
            Engine.Frame();
        return condition();
    }

    public static StringWriter Output()
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        return output;
    }

    public static string Text(string label) => GameObject.Find(label).GetComponent<MLabel>().text;
    public static SpriteRenderer Sprite(string name) => GameObject.Find(name).GetComponent<SpriteRenderer>();
}
