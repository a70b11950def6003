using System.IO;
using Example;
using UnityEngine;

// What the tests share: the one persistent data folder of a test run (DataManager reads its path
// once per process), and the example host booted afresh and driven by typed commands.
public static class TestData
{
    public static readonly string persistentDataPath = Path.Combine(Path.GetTempPath(), "tests-" + Path.GetRandomFileName());

    public static void Clean()
    {
        if (Directory.Exists(persistentDataPath))
        {
            Directory.Delete(persistentDataPath, true);
        }
    }

    // Starts the game in the example's scenes from "Init", printing to output.
    public static void Boot(TextWriter output)
    {
        Engine.Reset();
        InputManager.currentlyUsingController = false;
        Engine.SetPersistentDataPath(persistentDataPath);
        Host.Boot(output);
    }

    public static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Host.Execute(line);
        }
    }

    // Loads a level as the main menu does, through the loading screen.
    public static void Play(string level)
    {
        GameManager.LoadScene(level);
        Run("wait 0.2");
    }
}
