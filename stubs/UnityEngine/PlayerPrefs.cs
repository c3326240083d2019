// Stand-in for Unity's PlayerPrefs (not the engine): the project sets no prefs, so Save() has nothing to write.
namespace UnityEngine
{
    public static class PlayerPrefs
    {
        public static void Save() { }
    }
}
