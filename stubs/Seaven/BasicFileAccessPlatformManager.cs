// Stand-in for the Seaven platform layer (not the real package): a platform over plain files in the save folder (Application.persistentDataPath).
using System;
using System.IO;
using UnityEngine;

namespace Seaven
{
    public class BasicFileAccessPlatformManager : PlatformManager
    {
        /// <summary>File in the save folder holding the platform's signed-in user name.</summary>
        public const string UserFile = "platform_user.txt";
        private const string AchievementsFile = "achievements.txt";
        private const string ProgressFile = "progress.log";

        private readonly UserEngagementManager _engagement = new UserEngagementManager();
        private ProgressManager _progress;

        public string GetSaveFolderPath() => Application.persistentDataPath;

        public override UserEngagementManager GetUserEngagementManager() => _engagement;
        public override ProgressManager GetProgressManager() => _progress ??= new ProgressManager(() => Path.Combine(GetSaveFolderPath(), ProgressFile));

        public override string GetProfileName()
        {
            string path = Path.Combine(GetSaveFolderPath(), UserFile);
            string user = File.Exists(path) ? File.ReadAllText(path).Trim() : string.Empty;
            return user.Length > 0 ? user : "Player";
        }

        public override void UnlockAchievement(SeavenAchievement achievement)
        {
            if (achievement == null) return;
            string path = Path.Combine(GetSaveFolderPath(), AchievementsFile);
            if (File.Exists(path) && Array.IndexOf(File.ReadAllLines(path), achievement.name) >= 0) return;
            Directory.CreateDirectory(GetSaveFolderPath());
            File.AppendAllText(path, achievement.name + "\n");
        }

        public override bool SaveDataIsInitialized()
        {
            Directory.CreateDirectory(GetSaveFolderPath());
            return true;
        }

        public override void SaveJsonData(string key, string json, bool meta, string profile)
        {
            string path = GetDataPath(key, meta, profile);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, json ?? string.Empty);
        }

        public override string LoadJsonData(string key, bool meta, string profile)
        {
            string path = GetDataPath(key, meta, profile);
            return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
        }

        /// <summary>Deletes the data saved for <paramref name="profile"/> (the key its data is saved under).</summary>
        public override void DeleteProfile(string profile)
        {
            if (string.IsNullOrEmpty(profile)) return;
            string path = Path.Combine(GetSaveFolderPath(), profile);
            if (Directory.Exists(path)) Directory.Delete(path, true);
        }

        private string GetDataPath(string key, bool meta, string profile)
            => Path.Combine(GetSaveFolderPath(), meta ? "meta" : profile ?? string.Empty, key + ".json");
    }
}
