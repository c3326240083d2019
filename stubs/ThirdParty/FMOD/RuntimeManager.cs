// Stand-in for FMOD for Unity's RuntimeManager (not the real plug-in): the audio middleware. Nothing is played here.
namespace FMODUnity
{
    public static class RuntimeManager
    {
        public static void PlayOneShot(string path)
        {
        }
    }
}
