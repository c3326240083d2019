// Stand-in for the Seaven platform layer (not the real package): the platform's base, found through PlatformManager.Instance.
namespace Seaven
{
    public abstract class PlatformManager
    {
        private enum ESaveState { Idle, Started, Ended }

        private static PlatformManager _instance;
        private ESaveState _saveState;

        /// <summary>The platform in use, set up at first use as a BasicFileAccessPlatformManager. Stand-in: the host may set it; null starts afresh.</summary>
        public static PlatformManager Instance
        {
            get => _instance ??= new BasicFileAccessPlatformManager();
            set => _instance = value;
        }

        /// <summary>Stand-in setting: the platform asks the game to start on its own (e.g. launched into a session).</summary>
        public bool AutoStart { get; set; }

        public bool AutoStartRequested() => AutoStart;

        public abstract UserEngagementManager GetUserEngagementManager();
        public abstract ProgressManager GetProgressManager();
        public abstract string GetProfileName();
        public abstract void UnlockAchievement(SeavenAchievement achievement);

        #region Save process (idle -> started -> ended)
        public bool CanStartSaveProcess() => _saveState != ESaveState.Started;
        public void StartSaveProcess() => _saveState = ESaveState.Started;
        public bool ReadyToSave() => _saveState == ESaveState.Started;
        public void EndSaveProcess() => _saveState = ESaveState.Ended;
        public bool SaveProcessEnded() => _saveState == ESaveState.Ended;

        public abstract bool SaveDataIsInitialized();
        public abstract void SaveJsonData(string key, string json, bool meta, string profile);
        public abstract string LoadJsonData(string key, bool meta, string profile);
        public abstract void DeleteProfile(string profile);
        #endregion
    }
}
