using System.IO;

/// <summary>The persistent data folder the tests give the game: one per test run.</summary>
public static class TestData
{
    public static readonly string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Environment.ProcessId);

    public static void Clean()
    {
        string folder = Path.Combine(persistentDataPath, "PlayerData");
        if (Directory.Exists(folder))
        {
            Directory.Delete(folder, true);
        }
    }
}
