using System;
using UnityEngine;

namespace Rentetor.Tools.Audio
{
    /// <summary>A mixer bus of the audio middleware, by its path.</summary>
    [Serializable]
    public class FmodAudioBusHandle
    {
        [SerializeField] private string _path = "bus:/";

        public void StopAll() => FMODUnity.RuntimeManager.GetBus(_path).stopAllEvents(FMOD.Studio.STOP_MODE.IMMEDIATE);
    }
}
