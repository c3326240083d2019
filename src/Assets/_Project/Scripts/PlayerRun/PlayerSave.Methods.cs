/*
 * Moves every saveable part of PlayerSave between memory and the platform's save storage.
 * PerformSaveOperation brackets one operation with the platform manager's start and end handshake
 * and runs Handle on each part in a fixed order. Handle routes to the Save or Load coroutine,
 * which skip parts whose meta flag does not fit the operation, wait for the platform's save data,
 * and then serialize or deserialize. Non-meta parts use the active profile's key from
 * TryGetActiveProfileKey. The Immediate variants apply the same filters without waiting.
 */
using Rentetor.Helpers.Coroutines;
using Rentetor.Tools;
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rentetor.Extensions.StringExt;

namespace Rentetor.ValleLia.PlayerRun
{
    public partial class PlayerSave
    {
        private enum ESaveOperation
        {
            Save,
            Load,
            SaveMeta,
            LoadMeta
        }

        /// <summary>
        /// Each part goes through every operation, and the filters in Save and Load decide which
        /// parts actually act. Each wait polls once per frame.
        /// </summary>
        private IEnumerator PerformSaveOperation(ESaveOperation operation)
        {
            Debug.Log($"<color=red>PlayerSave</color>: start <color=yellow>{operation}</color>", this);
            while (!Seaven.PlatformManager.Instance.CanStartSaveProcess())
            {
                yield return null;
            }
            Seaven.PlatformManager.Instance.StartSaveProcess();
            while (!Seaven.PlatformManager.Instance.ReadyToSave())
            {
                yield return null;
            }
            yield return Handle(operation, _fullRun, FULLRUNKEY);
            yield return Handle(operation, _fullRunNarration, FULLRUNNARRATIONKEY);
            yield return Handle(operation, _campaign, CAMPAIGNKEY);
            yield return Handle(operation, _strategicMapContext, STRATMAPKEY);
            yield return Handle(operation, _playerParty, PLAYERPARTYKEY);
            yield return Handle(operation, _purse, COINSKEY);
            yield return Handle(operation, _alertLevelContext, ALERTKEY);
            yield return Handle(operation, _reinforcementContext, REINFORCEMENTKEY);
            yield return Handle(operation, _inventory, INVENTORYKEY);
            yield return Handle(operation, _tacticMapContext, TACTICMAPKEY);
            yield return Handle(operation, _tacticMapContextRewind, TACTICMAPREWINDKEY);
            // Profiles and system options are the meta parts: SaveMeta writes them and LoadMeta
            // reads them, while plain Save and Load skip them.
            yield return Handle(operation, _profiles, PROFILESKEY, true);
            yield return Handle(operation, _systemOptions, OPTIONSKEY, true);
            yield return Handle(operation, _profileOptions, OPTIONSKEY);
            yield return Handle(operation, _tutorials, TUTORIALSKEY);
            yield return Handle(operation, _macro, MACROKEY);
            yield return Handle(operation, _narration, NARRATIONKEY);
            yield return Handle(operation, _macroCharacterStats, MACROCHARACTERSTATSKEY);
            yield return Handle(operation, _fullRunCharacterStats, FULLRUNCHARACTERSTATSKEY);
            yield return Handle(operation, _campaignCharacterStats, CAMPAIGNCHARACTERSTATSKEY);
            yield return Handle(operation, _tacticmapCharacterStats, TACTICMAPCHARACTERSTATSKEY);
            yield return Handle(operation, _difficultyCompletionStats, DIFFICULTYCOMPLETIONSTATSKEY);
            yield return Handle(operation, _difficulty, DIFFICULTYKEY);
            yield return Handle(operation, _masterRandom, RANDOMKEY);
            for (int i = 0; i < _randoms.Count; i++)
            {
                RandomThreadAsset random = _randoms[i];
                // The suffix is built by string concatenation: index 0 becomes "01", giving the
                // key Random01, and index 1 gives Random11.
                yield return Handle(operation, random, RANDOMKEY + (i.ToString() + 1));
            }
            Seaven.PlatformManager.Instance.EndSaveProcess();
            while (!Seaven.PlatformManager.Instance.SaveProcessEnded())
            {
                yield return null;
            }
            Debug.Log($"<color=red>PlayerSave</color>: end <color=yellow>{operation}</color>", this);

            // PlayerPrefs is flushed only after write operations.
            if (operation is ESaveOperation.Save or ESaveOperation.SaveMeta)
            {
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Returns the coroutine for this operation without running it; yielding it in
        /// PerformSaveOperation runs it to completion before the next part starts.
        /// </summary>
        private IEnumerator Handle(ESaveOperation operation, ISaveable saveable, string key, bool meta = false)
        {
            return operation switch
            {
                ESaveOperation.Save or ESaveOperation.SaveMeta => Save(operation, saveable, key, meta),
                ESaveOperation.Load or ESaveOperation.LoadMeta => Load(operation, saveable, key, meta),
                _ => CoroutineHelper.Null
            };
        }
        private IEnumerator Save(ESaveOperation operation, ISaveable saveable, string key, bool meta)
        {
            // Skips when a meta part meets anything other than SaveMeta, or a non-meta part
            // anything other than Save; for example, _profiles with Save returns here.
            if (operation != ESaveOperation.SaveMeta && meta || operation != ESaveOperation.Save && !meta)
            {
                yield break;
            }
            while (!Seaven.PlatformManager.Instance.SaveDataIsInitialized())
            {
                yield return null;
            }
            string json = saveable.Serialize();
            Save(key, json, meta);
        }
        private IEnumerator Load(ESaveOperation operation, ISaveable saveable, string key, bool meta)
        {
            // The same filter for reads: meta parts act only on LoadMeta, all others only on Load.
            if (operation != ESaveOperation.LoadMeta && meta || operation != ESaveOperation.Load && !meta)
            {
                yield break;
            }
            while (!Seaven.PlatformManager.Instance.SaveDataIsInitialized())
            {
                yield return null;
            }
            // The string may be empty when there is no profile key or the read failed; it is
            // passed to Deserialize either way.
            string json = Load(key, meta);
            saveable.Deserialize(json);
        }

        /// <summary>
        /// Without a feedback object this returns CoroutineHelper.Null, so callers can always yield
        /// it.
        /// </summary>
        private IEnumerator FadeSign(bool fadeIn) => _feedback.Safe()?.Fade(fadeIn) ?? CoroutineHelper.Null;

        /// <summary>
        /// Synchronous counterpart of Handle, with the same meta filters but no per-frame waits for
        /// the platform.
        /// </summary>
        private void HandleImmediate(ESaveOperation operation, ISaveable saveable, string key, bool meta = false)
        {
            switch (operation)
            {
                case ESaveOperation.Save or ESaveOperation.SaveMeta:
                    SaveImmediate(operation, saveable, key, meta);
                    break;
                case ESaveOperation.Load or ESaveOperation.LoadMeta:
                    LoadImmediate(operation, saveable, key, meta);
                    break;
            }
        }
        private void SaveImmediate(ESaveOperation operation, ISaveable saveable, string key, bool meta)
        {
            if (operation != ESaveOperation.SaveMeta && meta || operation != ESaveOperation.Save && !meta)
            {
                return;
            }
            string json = saveable.Serialize();
            Save(key, json, meta);
        }
        private void LoadImmediate(ESaveOperation operation, ISaveable saveable, string key, bool meta)
        {
            if (operation != ESaveOperation.LoadMeta && meta || operation != ESaveOperation.Load && !meta)
            {
                return;
            }
            string json = Load(key, meta);
            saveable.Deserialize(json);
        }

        /// <summary>
        /// Resolves the storage key for non-meta data. A profile with a non-empty id and
        /// useIndexKey false is keyed by its id; otherwise the key is _profileKey formatted with
        /// the active index, so index 1 gives Profile1. Returns false when there is no active
        /// profile or the index lies outside the list.
        /// </summary>
        private bool TryGetActiveProfileKey(out string profileKey)
        {
            var activeProfile = _profiles.Safe()?.ActiveProfile;
            if (activeProfile == null)
            {
                profileKey = string.Empty;
                return false;
            }
            profileKey = activeProfile.id ?? string.Empty;
            if (!profileKey.IsNullOrEmpty() && !activeProfile.useIndexKey)
            {
                return true;
            }
            int activeProfileIndex = _profiles.ActiveProfileIndex;
            if (activeProfileIndex < 0 || activeProfileIndex >= _profiles.ProfilesCount)
            {
                return false;
            }
            profileKey = String.Format(_profileKey, activeProfileIndex);
            return true;
        }
        /// <summary>
        /// Non-meta data is dropped when there is no profile key, while meta data is written
        /// anyway. Exceptions are logged and not rethrown, so a failed write does not stop the
        /// remaining parts.
        /// </summary>
        private void Save(string key, string json, bool meta)
        {
            try
            {
                if (!TryGetActiveProfileKey(out var profile) && !meta)
                {
                    return;
                }
                Seaven.PlatformManager.Instance.SaveJsonData(key, json, meta, profile);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
        }
        /// <summary>
        /// Returns an empty string instead of throwing when non-meta data has no profile key or the
        /// platform read fails.
        /// </summary>
        private string Load(string key, bool meta)
        {
            try
            {
                if (TryGetActiveProfileKey(out var profile) || meta)
                {
                    return Seaven.PlatformManager.Instance.LoadJsonData(key, meta, profile);
                }
                Debug.Log("You try to load the profile key " + key + " but there is no active profile.", this);
                return string.Empty;
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                return string.Empty;
            }
        }
    }
}
