using System.IO;

// The one persistent data folder of a test run: DataManager reads its path once per process.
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
}
