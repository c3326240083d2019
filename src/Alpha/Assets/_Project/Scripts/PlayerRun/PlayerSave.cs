/*
 * Holds every saveable part of a player's save (run, campaign, map, party, purse, profile and
 * option data) and clears or persists these parts in groups. Clearing is layered: ClearProfileData
 * wipes profile-scoped data and then calls ClearFullRunData, which in turn calls
 * ClearCampaignRunData. The coroutines that save or load wrap one or two passes of
 * PerformSaveOperation between a fade-in and a fade-out of the save feedback. ProfilesData keeps
 * the profile list and the active index, which decides the profile key that data is read from and
 * written to. Purse keeps coins, medals and reroll use counts.
 */
using Rentetor.Extensions.StringExt;
using Rentetor.Helpers.Coroutines;
using Rentetor.ValleLia.Alert;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Difficulty;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.ValleLia.PlayerRun.Profiles;
using Rentetor.ValleLia.Reinforcement;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.Tools;
using Rentetor.Tools.Extensions;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using Rentetor.Tools.Options;
using Rentetor.Tools.Stats;
using Rentetor.Tools.Tutorials;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(fileName = "PlayerSave", menuName = "MetalSlug/PlayerRun/PlayerSave")]
    public partial class PlayerSave : RentetorScriptableObject
    {
        /// <summary>
        /// Run-scoped state: every field from _fullRun down to _tacticMapContextRewind is cleared
        /// by ClearFullRunData, either directly or through ClearCampaignRunData.
        /// </summary>
        [SerializeField] private FullRunData _fullRun;
        [SerializeField] private NarrationSaveData _fullRunNarration;

        [SerializeField] private CampaignRunData _campaign;
        [SerializeField] private StrategicMapContext _strategicMapContext;
        [SerializeField] private PartySaveData _playerParty;
        [SerializeField] private Purse _purse;
        [SerializeField] private AlertLevelContext _alertLevelContext;
        [SerializeField] private ReinforcementContext _reinforcementContext;
        [SerializeField] private Inventory _inventory;
        [SerializeField] private TacticMapContext _tacticMapContext;
        /// <summary>
        /// Second tactic map context, saved under its own rewind key and cleared together with the
        /// main one.
        /// </summary>
        [SerializeField] private TacticMapContext _tacticMapContextRewind;

        /// <summary>
        /// Profile-scoped state cleared by ClearProfileData; _profiles itself is not cleared there,
        /// and it is saved as meta data rather than under a profile key.
        /// </summary>
        [SerializeField] private ProfilesData _profiles;
        [SerializeField] private TutorialSaveData _tutorials;
        [SerializeField] private MacroData _macro;
        [SerializeField] private NarrationSaveData _narration;


        /// <summary>
        /// Given the active profile at the end of LoadMeta.
        /// </summary>
        [SerializeField] private ProfileReference _activeProfile;
        /// <summary>
        /// Source of the seeds that NewGame gives each thread in _randoms; it is cleared only with
        /// profile data, while the threads are cleared with every run.
        /// </summary>
        [SerializeField] private RandomThreadAsset _masterRandom;
        [SerializeField] private List<RandomThreadAsset> _randoms;

        /// <summary>
        /// The macro and difficulty completion tables are cleared with the profile, the full-run
        /// table with the run, and the campaign and tactic map tables with the campaign.
        /// </summary>
        [SerializeField] CharacterStatTable _macroCharacterStats;
        [SerializeField] CharacterStatTable _fullRunCharacterStats;
        [SerializeField] CharacterStatTable _campaignCharacterStats;
        [SerializeField] CharacterStatTable _tacticmapCharacterStats;
        [SerializeField] DifficultyStatTable _difficultyCompletionStats;
        /// <summary>
        /// No Clear method resets this; it is only loaded and saved with the per-profile data.
        /// </summary>
        [SerializeField] DifficultySettingReference _difficulty;

        /// <summary>
        /// System options are saved as meta data, profile options per profile; only the profile
        /// options are cleared with a profile.
        /// </summary>
        [SerializeField] private OptionSheet _systemOptions;
        [SerializeField] private OptionSheet _profileOptions;

        /// <summary>
        /// Format for index-based profile keys: index 2 yields Profile2.
        /// </summary>
        [SerializeField] private string _profileKey = "Profile{0}";

        /// <summary>
        /// Optional fade target; while it is unset, FadeSign falls back to CoroutineHelper.Null.
        /// </summary>
        [NonSerialized] private SaveFeedback _feedback;

        /// <summary>
        /// A run counts as present only with an active profile flagged hasRun and at least one unit
        /// in the party.
        /// </summary>
        internal bool HasRun => _profiles.ActiveProfile is not null && _profiles.ActiveProfile.hasRun && PlayerUnitsCount > 0;
        internal int PlayerUnitsCount => _playerParty.Count;

        /// <summary>
        /// Starts a run for the active profile, which must exist, since its flags are set without a
        /// null check. It marks the profile as having run and no longer blank, then seeds each
        /// random thread with one draw from the master random, in list order.
        /// </summary>
        internal void NewGame()
        {
            _profiles.ActiveProfile.hasRun = true;
            _profiles.ActiveProfile.blank = false;
            foreach (RandomThreadAsset rand in _randoms)
            {
                rand.InitSeed(_masterRandom.GetRandomSeed());
            }
        }

        /// <summary>
        /// Resets everything that belongs to the current run, campaign data included, and drops
        /// hasRun so that HasRun turns false. Macro data, profile options and the master random
        /// survive. Only memory changes until the next Save.
        /// </summary>
        public void ClearFullRunData()
        {
            _fullRun.Clear();
            _fullRunNarration.Clear();
            _playerParty.Clear();
            if (_profiles.ActiveProfile is not null)
            {
                _profiles.ActiveProfile.hasRun = false;
            }
            _inventory.Clear();
            _purse.Clear();
            _alertLevelContext.Clear();
            _reinforcementContext.Clear();
            ClearCampaignRunData();
            foreach (RandomThreadAsset rand in _randoms)
            {
                rand.Clear();
            }
            _fullRunCharacterStats.Clear();
        }

        /// <summary>
        /// Clears only the macro data; ClearProfileData clears it as well.
        /// </summary>
        public void ClearMacroData()
        {
            _macro.Clear();
        }

        /// <summary>
        /// Resets the campaign layer only: campaign data, the strategic and tactic map contexts
        /// (rewind included) and their two stat tables. Party, purse and inventory stay intact.
        /// </summary>
        internal void ClearCampaignRunData()
        {
            _campaign.Clear();
            _strategicMapContext.Clear();
            _tacticMapContext.Clear();
            _tacticMapContextRewind.Clear();
            _campaignCharacterStats.Clear();
            _tacticmapCharacterStats.Clear();
        }

        /// <summary>
        /// Wipes all in-memory data of the active profile, then the run layered under it; system
        /// options and the profile list are left as they are.
        /// </summary>
        internal void ClearProfileData()
        {
            _profileOptions.Clear();
            _narration.Clear();
            _macro.Clear();
            _tutorials.Clear();
            _macroCharacterStats.Clear();
            _difficultyCompletionStats.Clear();
            _masterRandom.Clear();
            ClearFullRunData();
        }

        /// <summary>
        /// Deletes a profile while keeping the other profiles' stored data reachable by index. The
        /// target is made active and wiped, the data of each later profile is re-saved one index
        /// lower, and the key of the last index is then removed on the platform. Example with
        /// index-based profiles A, B, C, deleting A: B's data moves to index 0, C's to index 1, and
        /// the key at index 2 is deleted.
        /// </summary>
        internal IEnumerator DeleteProfile(ProfilesData.ProfileData profile)
        {
            yield return FadeSign(true);
            // Restored by reference at the end, so its index is looked up again once the list has
            // shrunk.
            ProfilesData.ProfileData backup = _profiles.ActiveProfile;
            _profiles.SetActiveProfile(profile);
            // Only memory is cleared here; the stored copy under this profile's key is overwritten
            // by the shift below, or deleted if the profile is the last entry.
            ClearProfileData();
            // A profile's data is kept under its index: each profile after it takes the index before, and its data with it.
            using (PoolableList<ProfileEntry>.Pool(out List<ProfileEntry> entries))
            {
                _profiles.FillProfiles(entries);
                for (int i = _profiles.ActiveProfileIndex + 1; i < entries.Count; i++)
                {
                    _profiles.SetActiveProfile(entries[i].profile);
                    // Loads profile i's stored data into memory while its own key is active.
                    yield return PerformSaveOperation(ESaveOperation.Load);
                    // Switching to the previous entry before saving writes the just-loaded data
                    // under index i-1.
                    _profiles.SetActiveProfile(entries[i - 1].profile);
                    yield return PerformSaveOperation(ESaveOperation.Save);
                }
                // The last index now holds either a duplicate or the deleted profile itself, so
                // this is the key that gets removed.
                _profiles.SetActiveProfile(entries[^1].profile);
            }
            TryGetActiveProfileKey(out string key);
            Seaven.PlatformManager.Instance.DeleteProfile(key);
            // The profile is removed from the list only after the shift, which keeps the indices
            // used above valid; SaveMeta then persists the shortened list.
            _profiles.DeleteProfile(profile);
            yield return PerformSaveOperation(ESaveOperation.SaveMeta);
            _profiles.SetActiveProfile(backup);
            yield return FadeSign(false);
        }

        /// <summary>
        /// Persists the per-profile data and then the meta data, both under a single fade.
        /// </summary>
        internal IEnumerator SaveAll()
        {
            yield return FadeSign(true);
            yield return PerformSaveOperation(ESaveOperation.Save);
            yield return PerformSaveOperation(ESaveOperation.SaveMeta);
            yield return FadeSign(false);
        }

        internal IEnumerator SaveMeta()
        {
            yield return FadeSign(true);
            yield return PerformSaveOperation(ESaveOperation.SaveMeta);
            yield return FadeSign(false);
        }

        /// <summary>
        /// Reads per-profile data for the active profile; with no active profile, each part is
        /// given an empty string to deserialize.
        /// </summary>
        internal IEnumerator Load()
        {
            yield return FadeSign(true);
            yield return PerformSaveOperation(ESaveOperation.Load);
            yield return FadeSign(false);
        }

        /// <summary>
        /// Reads meta data, which includes the profile list, and then publishes the resulting
        /// active profile. Call this before Load, because Load takes its profile key from that
        /// list.
        /// </summary>
        internal IEnumerator LoadMeta()
        {
            yield return FadeSign(true);
            yield return PerformSaveOperation(ESaveOperation.LoadMeta);
            _activeProfile.SetProfile(_profiles.ActiveProfile);
            yield return FadeSign(false);
        }

        internal IEnumerator Save()
        {
            yield return FadeSign(true);
            yield return PerformSaveOperation(ESaveOperation.Save);
            yield return FadeSign(false);
        }

        /// <summary>
        /// Sets the object whose Fade coroutine frames every save or load.
        /// </summary>
        internal void SetFeedback(SaveFeedback feedback) => _feedback = feedback;
    }

    /// <summary>
    /// Adapts a ProfileData for selection lists: the id serves as display name and string form,
    /// there is no sprite, and update callbacks are ignored. Two entries are equal when their ids
    /// match, even if they wrap different ProfileData objects.
    /// </summary>
    public class ProfileEntry : ISelectable, IUpdateable, IUpdateable<Action>, IEquatable<ProfileEntry>
    {
        public ProfilesData.ProfileData profile;
        public string id => profile?.id;
        public Sprite Sprite => null;
        public string DisplayName => profile?.id;
        public ProfileEntry(ProfilesData.ProfileData p) => profile = p;
        public void RegisterUpdateCallback(Action callback, bool toggle) { }
        public override string ToString() => id;
        public bool Equals(ProfileEntry other) => id.SafeEquals(other?.id);
    }

    /// <summary>
    /// Keeps the profile list and the active index as meta save data. Everything lives in _data,
    /// which is not serialized with the asset; it stays null until Deserialize or a SaveData access
    /// creates it, and while it is null most members return empty results or do nothing.
    /// </summary>
    [CreateAssetMenu(fileName = "ProfilesData", menuName = "MetalSlug/PlayerRun/ProfilesData")]
    public class ProfilesData : RentetorScriptableObject, ISaveable
    {
        [Serializable]
        private class Data
        {
            /// <summary>
            /// The active profile is looked up by index; the default of -1 marks no selection.
            /// </summary>
            public ProfileData ActiveProfile => profiles.SafeGetWithDefault(activeProfileIndex);
            public int activeProfileIndex = -1;
            public List<ProfileData> profiles = new(10);
        }

        [Serializable]
        public class ProfileData
        {
            /// <summary>
            /// When this is set, or when id is empty, the profile's data is keyed by its list index
            /// instead of by its id (see TryGetActiveProfileKey). The constructor sets it.
            /// </summary>
            public bool useIndexKey;
            public string id = null;
            public bool hasRun = false;
            public bool blank = true;

            public ProfileData(string id)
            {
                this.id = id;
                useIndexKey = true;
            }
        }

        [NonSerialized] private Data _data;

        /// <summary>
        /// Creates the data on first access; the HasData-guarded members below avoid it, so reading
        /// does not bring data into being.
        /// </summary>
        private Data SaveData => _data ??= new Data();

        private bool HasData => _data is not null;
        internal int ProfilesCount => HasData ? _data.profiles.Count : 0;
        internal int ActiveProfileIndex => HasData ? _data.activeProfileIndex : -1;
        internal ProfileData ActiveProfile => HasData ? _data.ActiveProfile : null;

        /// <summary>
        /// Appends one entry per profile to the caller's list without clearing the list first; adds
        /// nothing while no data exists.
        /// </summary>
        internal void FillProfiles(List<ProfileEntry> profiles)
        {
            if (!HasData)
            {
                return;
            }
            foreach (ProfileData profile in SaveData.profiles)
            {
                profiles.Add(new ProfileEntry(profile));
            }
        }

        /// <summary>
        /// Adds a profile unless there is no data or the id is already taken, matched by exact
        /// string equality. The new profile is not made active. Unlike IsValidNewProfile, this does
        /// not reject an empty id.
        /// </summary>
        internal bool TryCreateProfile(string profile, out ProfileData newProfile)
        {
            newProfile = null;
            if (!HasData)
            {
                return false;
            }
            foreach (ProfileData existing in SaveData.profiles)
            {
                if (existing.id == profile)
                {
                    return false;
                }
            }
            newProfile = new ProfileData(profile);
            SaveData.profiles.Add(newProfile);
            return true;
        }

        /// <summary>
        /// Runs the same duplicate check as TryCreateProfile and also rejects null or empty ids; it
        /// changes nothing.
        /// </summary>
        internal bool IsValidNewProfile(string profile)
        {
            if (!HasData || profile.IsNullOrEmpty())
            {
                return false;
            }
            foreach (ProfileData existing in SaveData.profiles)
            {
                if (existing.id == profile)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Removes the profile by reference and leaves activeProfileIndex unchanged, so callers set
        /// the active profile again afterwards, as PlayerSave.DeleteProfile does.
        /// </summary>
        internal void DeleteProfile(ProfileData profile)
        {
            if (!HasData)
            {
                return;
            }

            _data.profiles.Remove(profile);
        }

        /// <summary>
        /// Stores the profile's position, found by reference; a profile that is not in the list
        /// gives -1, leaving none active.
        /// </summary>
        internal void SetActiveProfile(ProfileData profile)
        {
            if (!HasData)
            {
                return;
            }

            _data.activeProfileIndex = _data.profiles.IndexOf(profile);
        }

        /// <summary>
        /// Drops all data, so ProfilesCount reads 0 and ActiveProfileIndex reads -1 until the next
        /// Deserialize.
        /// </summary>
        public void Clear() => _data = null;
        public string Serialize() => JsonUtility.ToJson(SaveData);

        /// <summary>
        /// Rebuilds the list from JSON and binds it to the platform's current profile name. With no
        /// profiles, a single profile with that name is created and activated. Otherwise the first
        /// profile is activated if none is active, and the active profile's id is overwritten with
        /// the platform name. Example: stored ids [a, b] with index -1 and platform name p yield
        /// [p, b] with index 0.
        /// </summary>
        public void Deserialize(string json)
        {
            // A null parse result is replaced with empty data, so the code below can rely on
            // _data.
            _data = JsonUtility.FromJson<Data>(json) ?? new Data();
            string profile = Seaven.PlatformManager.Instance.GetProfileName();
            if (_data.profiles.Count == 0)
            {
                if (TryCreateProfile(profile, out ProfileData newProfile))
                {
                    SetActiveProfile(newProfile);
                }
            }
            else
            {
                if (ActiveProfile == null)
                {
                    SetActiveProfile(SaveData.profiles[0]);
                }
                if (ActiveProfile.id != profile)
                {
                    ActiveProfile.id = profile;
                }
            }
        }

        /// <summary>
        /// Replaces any profile already using this id with a fresh one appended at the end and
        /// makes it active, creating the data if it is missing. The fresh profile has hasRun false
        /// and blank true.
        /// </summary>
        public void ForceSetProfile(string profile)
        {
            foreach (ProfileData existing in SaveData.profiles)
            {
                if (existing.id == profile)
                {
                    DeleteProfile(existing);
                    break;
                }
            }
            ProfileData newProfile = new ProfileData(profile);
            SaveData.profiles.Add(newProfile);
            SaveData.activeProfileIndex = _data.profiles.IndexOf(newProfile);
        }
    }

    /// <summary>
    /// Tracks coins and medals, each kept between 0 and its configured cap, plus a use count per
    /// reroll keyed by the reroll's UniqueId. Every coin or medal change and every Deserialize
    /// fires the registered update callbacks; reroll increments notify the reroll instead.
    /// </summary>
    [CreateAssetMenu(fileName = "Purse", menuName = "MetalSlug/PlayerRun/Purse")]
    internal class Purse : RentetorScriptableObject, ISaveable, IUpdateable, IUpdateable<Action>
    {
        [Serializable]
        private class Data
        {
            public int coins;
            public int medals;
            public List<RerollUse> rerolls = new(10);

            /// <summary>
            /// Returns the use record for this reroll, appending a zero-use record on the first
            /// lookup; even a read therefore adds an entry, which is then saved.
            /// </summary>
            public RerollUse GetOrCreate(Rerolls.Reroll reroll)
            {
                rerolls ??= new List<RerollUse>(3);

                foreach (RerollUse rerollUse in rerolls)
                {
                    if (rerollUse.rerollId == reroll.UniqueId)
                    {
                        return rerollUse;
                    }
                }

                RerollUse data = new()
                {
                    rerollId = reroll.UniqueId
                };
                rerolls.Add(data);

                return data;
            }
        }

        [Serializable]
        private class RerollUse
        {
            public string rerollId;
            public int uses;
        }

        /// <summary>
        /// Caps applied by AddCoins and AddMedals; the per-character medal cap is only exposed
        /// through MaxMedalsperCharacter.
        /// </summary>
        [SerializeField] private int _maxCoins = 9999;
        [SerializeField] private int _maxMedals = 99;
        [SerializeField] private int _maxMedalsPerCharacter = 3;

        [NonSerialized] private Data _data;

        private Action _onUpdateCallback;

        private Data SaveData => _data ??= new Data();

        internal int Coins => SaveData.coins;
        internal int MaxCoins => _maxCoins;
        internal int Medals => SaveData.medals;
        internal int MaxMedals => _maxMedals;
        internal int MaxMedalsperCharacter => _maxMedalsPerCharacter;

        /// <summary>
        /// Example: 9990 coins plus 20 gives 9999. Only the upper cap is applied here, so a
        /// negative amount can push the total below 0.
        /// </summary>
        internal void AddCoins(int amount)
        {
            SaveData.coins = Mathf.Min(SaveData.coins + amount, _maxCoins);
            CallUpdateCallback();
        }

        /// <summary>
        /// Example: 5 coins minus 8 gives 0, never a negative balance.
        /// </summary>
        internal void RemoveCoins(int amount)
        {
            SaveData.coins -= amount;
            SaveData.coins = Mathf.Max(SaveData.coins, 0);
            CallUpdateCallback();
        }

        internal void AddMedals(int amount)
        {
            SaveData.medals = Mathf.Min(SaveData.medals + amount, _maxMedals);
            CallUpdateCallback();
        }

        internal void RemoveMedals(int amount)
        {
            SaveData.medals -= amount;
            SaveData.medals = Mathf.Max(SaveData.medals, 0);
            CallUpdateCallback();
        }

        /// <summary>
        /// A null reroll counts as 0 uses; otherwise the lookup creates a record if none exists
        /// yet.
        /// </summary>
        internal int GetUses(Rerolls.Reroll reroll)
        {
            if (reroll.IsNull())
            {
                return 0;
            }
            return SaveData.GetOrCreate(reroll).uses;
        }

        /// <summary>
        /// Notifies the reroll instead of the purse callbacks; a null reroll is ignored.
        /// </summary>
        internal void IncrementUses(Rerolls.Reroll reroll)
        {
            if (reroll.IsNull())
            {
                return;
            }
            SaveData.GetOrCreate(reroll).uses++;
            reroll.CallUpdate();
        }

        /// <summary>
        /// A toggle of true subscribes the callback and false unsubscribes it.
        /// </summary>
        public void RegisterUpdateCallback(Action callback, bool toggle)
        {
            if (toggle)
            {
                _onUpdateCallback += callback;
            }
            else
            {
                _onUpdateCallback -= callback;
            }
        }

        public void CallUpdateCallback()
        {
            _onUpdateCallback?.Invoke();
        }

        /// <summary>
        /// Unlike ProfilesData.Clear, this leaves fresh zeroed data rather than null.
        /// </summary>
        public void Clear() => _data = new Data();

        public string Serialize() => JsonUtility.ToJson(SaveData);

        public void Deserialize(string json)
        {
            // If parsing yields null, SaveData recreates empty data on the next access.
            _data = JsonUtility.FromJson<Data>(json);
            CallUpdateCallback();
        }
    }
}
