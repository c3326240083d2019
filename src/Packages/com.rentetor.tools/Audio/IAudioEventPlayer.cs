namespace Rentetor.Tools.Audio
{
    /// <summary>A sound event playing, that can be stopped.</summary>
    public interface IAudioEventPlayer
    {
        void Stop();
    }
}
