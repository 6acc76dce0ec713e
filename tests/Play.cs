using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is static, so one test runs at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes through its own commands, from a start with nothing saved.
/// </summary>
public abstract class Play
{
    protected Play()
    {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Starts the program in MainMenu, runs the commands and returns what they printed.
    /// </summary>
    protected static string Run(bool android, params string[] commands)
    {
        Program.Boot(android);
        return Then(commands);
    }

    /// <summary>
    /// Starts the program and presses Play, so the commands run in Level0 after its first frame.
    /// </summary>
    protected static string PressPlay(bool android, params string[] commands)
    {
        Run(android, "click GameState MainMenuPlayAction", "wait 1");
        return Then(commands);
    }

    protected static string Then(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            foreach (string command in commands)
                Program.Execute(command);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    protected static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    protected static Rigidbody Ball
    {
        get { return Find("Boll").GetComponent<Rigidbody>(); }
    }

    protected static GameState State
    {
        get { return Camera.main.GetComponent<GameState>(); }
    }

    protected static string Scene
    {
        get { return SceneManager.GetActiveScene().name; }
    }
}
