// The stand-in scenes and prefabs: only the objects and fields the scripts look up or are handed,
// with blank placeholders where art would be.
namespace Example
{
    public static partial class Scenes
    {
        public static void Register()
        {
            RegisterInitScenes();
            RegisterMenuScenes();
            RegisterLevelScenes();
        }
    }
}
