// Stand-in for FMOD for Unity's RuntimeManager (not the real plug-in): the audio middleware. Nothing is played here.
namespace FMODUnity
{
    public static class RuntimeManager
    {
        public static void PlayOneShot(string path)
        {
        }

        public static FMOD.Studio.EventInstance CreateInstance(string path) => new FMOD.Studio.EventInstance(path);

        public static FMOD.Studio.Bus GetBus(string path) => new FMOD.Studio.Bus();
    }
}
