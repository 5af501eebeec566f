/*
 * Shared base for the level tests. It resets the game's static state and captures console output
 * before each test, loads and drives a level through Example, and finds scene objects by name to
 * read what is shown. Output is kept for the whole test, so Run can return one slice and Printed
 * can count lines over all of it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game keeps static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads a level as the example does, plays it with the example's commands and reads what a
/// player would see.
/// </summary>
public abstract class Play : IDisposable
{
    readonly StringWriter output = new StringWriter();

    protected Play()
    {
        // Everything the game prints is captured here.
        Console.SetOut(output);
        PlayerPrefs.ints.Clear();
        EnemySpawner.EnemyKilled = 0;
        GameManagerRacing.Zposition = 0;
        GameManager_CarParking.isfrontTriggerCar = GameManager_CarParking.isRearTriggerCar = false;
        Communicator.GetInstance().DestroyInstance();
        Time.timeScale = 1;
    }

    protected string Load(int level, params string[] commands)
    {
        Example.Load(level);
        return Run(commands);
    }

    protected string Run(params string[] commands)
    {
        // Marks where this batch starts, so only its output is returned.
        int from = output.GetStringBuilder().Length;
        foreach (var command in commands)
        {
            Example.Run(command);
        }
        return output.ToString().Substring(from);
    }

    /// <summary>
    /// Counts whole lines equal to line across the test's output, so a repeated ad request or sound
    /// gives a count above 1.
    /// </summary>
    protected int Printed(string line) => Regex.Matches(output.ToString(), "^" + line + "$", RegexOptions.Multiline).Count;

    protected static Communicator Stats => Communicator.GetInstance();

    /// <summary>
    /// First throws when no object has that name.
    /// </summary>
    protected static GameObject Obj(string name) => Engine.scene.First(g => g.name == name);

    protected static bool Shown(string name) => Obj(name).activeSelf;

    protected static string Text(string name) => Obj(name).GetComponent<Text>().text;

    protected static T Script<T>(string name) => Obj(name).GetComponent<T>();

    public void Dispose()
    {
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        // Any exception text printed during the test fails it once the test body ends.
        Assert.DoesNotContain("Exception", output.ToString());
    }
}
