/*
 * Draws an in-game admin window for editing saved macro progress: profile load and save, campaign
 * results, difficulties, credits, characters and starting kits, weapons, achievements and enemy
 * kill counts. DrawTool shows a grid of section buttons and draws the chosen section each frame;
 * each section reads a value from MacroData, shows a control, and writes back through the matching
 * Admin setter only when the user changed it. Four input actions trigger the same unlock routines
 * as the buttons, and those routines return without changes while the interface is not Active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rentetor.Helpers.Coroutines;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Difficulty;
using Rentetor.ValleLia.LevelBuilding;
using Rentetor.ValleLia.PlayerRun.Achievements;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.ValleLia.Weapons;
using Rentetor.Tools;
using Rentetor.Tools.IMGUI;
using Rentetor.Tools.Inputs;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization;
using UnityEngine.SceneManagement;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class MacroAdminInterface : BaseAdminInterface
    {
        [SerializeField] private PlayerSave       _save;
        [SerializeField] private ProfilesData     _profiles;
        [SerializeField] private MacroData        _macro;
        [SerializeField] private CampaignsTable   _campaignTable;
        [SerializeField] private CharacterList    _characters;
        /// <summary>
        /// Holds the unlocked subset of _characters; FillAvailableCharacters rebuilds it whenever
        /// unlock state is changed here.
        /// </summary>
        [SerializeField] private CharacterList    _availableCharacters;
        [SerializeField] private CharacterStartingConfigurationsTable _startingConfig;
        [SerializeField] private WeaponsTable     _weapons;
        [SerializeField] private EnemySheetsTable _enemies;
        [Header("Difficulties")]
        [SerializeField] private DifficultySettingsList _allDifficulties;
        /// <summary>
        /// CallUnlockAllDifficulties overwrites both this list and the unlocked list with the
        /// contents of _allDifficulties.
        /// </summary>
        [SerializeField] private DifficultySettingsList _visibleDifficulties;
        [SerializeField] private DifficultySettingsList _unlockedDifficulties;
        [Header("Achivements")]
        [SerializeField] private DisplayAchievement _achievements;

        /// <summary>
        /// Hotkeys hooked up in Register; the first runs the difficulty, character and package
        /// unlocks together.
        /// </summary>
        [SerializeField] private InputActionValueRef _unlockAllAction;
        [SerializeField] private InputActionValueRef _unlockAllDifficultiesAction;
        [SerializeField] private InputActionValueRef _unlockAllCharactersAction;
        [SerializeField] private InputActionValueRef _unlockAllPackagesAction;

        /// <summary>
        /// Each backing field caches one delegate built from its method group, so every Register
        /// call passes the same instance instead of allocating a new one.
        /// </summary>
        private Action<InputAction> _onPerformUnlockAllCallback;
        private Action<InputAction> OnPerformUnlockAllCallback => _onPerformUnlockAllCallback ?? (_onPerformUnlockAllCallback = OnPerformUnlockAll);

        private Action<InputAction> _onPerformUnlockAllDifficultiesCallback;
        private Action<InputAction> OnPerformUnlockAllDifficultiesCallback => _onPerformUnlockAllDifficultiesCallback ?? (_onPerformUnlockAllDifficultiesCallback = OnPerformUnlockAllDifficulties);
        
        private Action<InputAction> _onPerformUnlockAllCharactersCallback;
        private Action<InputAction> OnPerformUnlockAllCharactersCallback => _onPerformUnlockAllCharactersCallback ?? (_onPerformUnlockAllCharactersCallback = OnPerformUnlockAllCharacters);
        
        private Action<InputAction> _onPerformUnlockAllPackagesCallback;
        private Action<InputAction> OnPerformUnlockAllPackagesCallback => _onPerformUnlockAllPackagesCallback ?? (_onPerformUnlockAllPackagesCallback = OnPerformUnlockAllPackages);

        /// <summary>
        /// Passes toggle on to each action alongside the base registration, so the four hotkeys are
        /// hooked or released together with the window.
        /// </summary>
        protected override void Register(bool toggle)
        {
            base.Register(toggle);
            _unlockAllAction.SafeRegisterPerform(OnPerformUnlockAllCallback, toggle);
            _unlockAllDifficultiesAction.SafeRegisterPerform(OnPerformUnlockAllDifficultiesCallback, toggle);
            _unlockAllCharactersAction.SafeRegisterPerform(OnPerformUnlockAllCharactersCallback, toggle);
            _unlockAllPackagesAction.SafeRegisterPerform(OnPerformUnlockAllPackagesCallback, toggle);
        }

        /// <summary>
        /// Section chosen in the grid; it persists across frames and is null until a first pick, in
        /// which case nothing is drawn below the grid.
        /// </summary>
        private Action _current;

        protected override void DrawTool(int windowID)
        {
            // The section list is rebuilt each frame; delegates compare equal when target and
            // method match, so the stored _current still matches the fresh delegate built here.
            using (PoolableList<Action>.Pool(out var actions))
            {
                actions.Add(LoadProfile);
                actions.Add(Campaigns);
                actions.Add(Difficulties);
                actions.Add(Credits);
                actions.Add(Characters);
                actions.Add(Weapons);
                actions.Add(Achievements);
                actions.Add(Enemies);
                // Buttons are labelled by method name, so renaming a section method changes its
                // button text.
                if (ImguiGridLayout.SelectGrid(WindowRect.width, actions, _current, action => action.Method.Name, out var selected))
                    _current = selected;
                _current?.Invoke();
            }
        }

        private void LoadProfile()
        {
            // Nothing is drawn without an active profile.
            if (_profiles.ActiveProfile == null)
                return;
            GUILayout.BeginHorizontal();
            GUILayout.Label($"Profile : {_profiles.ActiveProfile.id}");
            if (GUILayout.Button("Load", GUILayout.ExpandWidth(false)))
                _save.Load().StartCoroutine();
            if (GUILayout.Button("Save", GUILayout.ExpandWidth(false)))
                _save.Save().StartCoroutine();
            GUILayout.EndHorizontal();
        }

        private void Characters()
        {
            using (new GUILayout.HorizontalScope())
            {
                // Rebuilds the cache when it is empty; if no character is unlocked it stays empty,
                // so this rebuild runs every frame.
                if (_availableCharacters.Count <= 0)
                    FillAvailableCharacters();
                // True when at least one character is still locked. The toggle shows the opposite:
                // with 5 characters and 5 available it is on, and clicking it gives false, which
                // equals unlocked, so all get locked; with 3 of 5 available it is off, a click
                // gives true, and all get unlocked.
                var unlocked = _characters.Count > _availableCharacters.Count;
                var value = GUILayout.Toggle(!unlocked, "Unlock All", GUI.skin.button);
                if (value == unlocked)
                    CallUnlockAllCharacters(value);
            }
            foreach (var character in _characters.GetValue)
            {
                GUILayout.Space(5);
                AdminCharacter(character);
            }
        }

        /// <summary>
        /// Sets every character in _characters to the given state, then refreshes the available
        /// list so the toggle in Characters reads the new state next frame.
        /// </summary>
        private void CallUnlockAllCharacters(bool unlocked)
        {
            if (Active == false) return;
            foreach (var character in _characters.GetValue)
                _macro.AdminSetUnlockedCharacter(character.UniqueId, unlocked);
            FillAvailableCharacters();
        }

        private void AdminCharacter(CharacterSheet character)
        {
            var uniqueId = character.UniqueId;
            GUILayout.Label($"{character.name}", RentetorGUIStyles.BoldTitle);

            var token  = _macro.GetToken(uniqueId);
            // Token is kept between 0 and int.MaxValue by the bounds passed here; the setter is
            // called only when the field returns a different number.
            var value = IMGUIUtility.LayoutIntField("Token", token, 0, int.MaxValue);
            if (token != value)
                _macro.AdminSetToken(uniqueId, value);

            var hasCharacter = _macro.GetIsUnlockedCharacter(uniqueId);
            var hasCharacterValue = GUILayout.Toggle(hasCharacter, "Is Unlocked");
            if (hasCharacter != hasCharacterValue)
            {
                _macro.AdminSetUnlockedCharacter(uniqueId, hasCharacterValue);
                // Keeps _availableCharacters in step with the single change, so the Unlock All
                // toggle stays correct.
                FillAvailableCharacters();
            }
            
            var prestigeLevel = _macro.GetPrestigeLevel(uniqueId);
            // Prestige is entered within 0 to 10.
            var prestigeLevelValue = IMGUIUtility.LayoutIntField("Prestige", prestigeLevel, 0, 10);
            if (prestigeLevel != prestigeLevelValue)
            {
                _macro.AdminSetPrestigeLevel(uniqueId, prestigeLevelValue);
            }

            AdminStartingKits(character);
        }

        /// <summary>
        /// Clears the list object, refills it with unlocked characters in _characters order, then
        /// passes it to Set so the list publishes the new contents.
        /// </summary>
        private void FillAvailableCharacters()
        {
            var characters = _availableCharacters.GetValue;
            characters.Clear();
            foreach (var character in _characters.GetValue)
            {
                if (_macro.GetIsUnlockedCharacter(character.UniqueId) == false)
                    continue;
                characters.Add(character);
            }

            _availableCharacters.Set(characters);
        }

        private void Campaigns()
        {
            using (PoolableList<CampaignSheet>.Pool(out var campaigns))
            {
                // Campaigns are gathered into a pooled list that is returned when the using block
                // ends.
                _campaignTable.FillCampaign(campaigns);
                foreach (var campaign in campaigns)
                    AdminCampaign(campaign);
            }
        }

        private void AdminCampaign(CampaignSheet campaign)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label($"{campaign.name}", RentetorGUIStyles.BoldTitle);
            var isCompleted      = _macro.IsCampaignCompleted(campaign.UniqueId);
            var isCompletedValue = GUILayout.Toggle(isCompleted, "Complete", GUILayout.ExpandWidth(false));
            if (isCompleted != isCompletedValue)
                _macro.AdminSetCampaignCompleted(campaign.UniqueId, isCompletedValue);
            GUILayout.EndHorizontal();

            var campaignWins      = _macro.GetCampaignWins(campaign.UniqueId);
            var campaignWinsValue = IMGUIUtility.LayoutIntField("Wins", campaignWins, 0, int.MaxValue);
            if (campaignWins != campaignWinsValue)
                _macro.AdminSetCampaignWinsCount(campaign.UniqueId, campaignWinsValue);

            var campaignLosses      = _macro.GetCampaignLosses(campaign.UniqueId);
            var campaignLossesValue = IMGUIUtility.LayoutIntField("Losses", campaignLosses, 0, int.MaxValue);
            if (campaignLosses != campaignLossesValue)
                _macro.AdminSetCampaignLossesCount(campaign.UniqueId, campaignLossesValue);

            // One block per region index from 0 to RegionCount - 1; MacroData keys boss kills and
            // dialog view counts by campaign id plus this index.
            for (var i = 0; i < campaign.RegionCount; i++)
                AdminCampaignRegion(campaign, i);

            var lastWinsOrLosses      = _macro.GetCampaignLastConsecutiveWinsOrLosses(campaign.UniqueId);
            // Unlike the other counters this one accepts negative values, with bounds from
            // int.MinValue to int.MaxValue.
            var lastWinsOrLossesValue = IMGUIUtility.LayoutIntField("Last Consecutive Win or Losses", lastWinsOrLosses, int.MinValue, int.MaxValue);
            if (lastWinsOrLosses != lastWinsOrLossesValue)
                _macro.AdminSetLastConsecutiveWinsOrLosses(campaign.UniqueId, lastWinsOrLossesValue);
        }

        private void AdminCampaignRegion(CampaignSheet campaign, int regionIndex)
        {
            GUILayout.Label($"Region {regionIndex}", RentetorGUIStyles.Title);
            var regionKillBoss      = _macro.GetCampaignRegionKillBoss(campaign.UniqueId, regionIndex);
            var regionKillBossValue = IMGUIUtility.LayoutIntField("Kill Boss", regionKillBoss, 0, int.MaxValue);
            if (regionKillBoss != regionKillBossValue)
                _macro.AdminSetCampaignRegionBossKill(campaign.UniqueId, regionIndex, regionKillBossValue);

            var dialogIntermissionViewCount      = _macro.GetDialogIntermissionViewCount(campaign.UniqueId, regionIndex);
            var dialogIntermissionViewCountValue = IMGUIUtility.LayoutIntField("Dialog ViewCount", dialogIntermissionViewCount, 0, int.MaxValue);
            if (dialogIntermissionViewCount != dialogIntermissionViewCountValue)
                _macro.AdminSetDialogIntermissionViewCount(campaign.UniqueId, regionIndex, dialogIntermissionViewCountValue);
        }

        private void Credits()
        {
            var credit      = _macro.Credits;
            var creditValue = IMGUIUtility.LayoutIntField("Credits", credit, 0, int.MaxValue);
            if (credit != creditValue)
                _macro.AdminSetCredit(creditValue);
        }

        private void Difficulties()
        {
            // Hides the button once the unlocked list already holds the same entries as the full
            // list.
            if (_unlockedDifficulties.GetValue.Identical(_allDifficulties.GetValue))
                return;
            if (GUILayout.Button("Unlock all Difficulties"))
                CallUnlockAllDifficulties();
        }

        private void CallUnlockAllDifficulties()
        {
            // Hotkey callbacks reach here directly, so this check is what keeps them inert while
            // the window is inactive.
            if (Active == false) return;
            _unlockedDifficulties.GetValue.Synchronize(_allDifficulties.GetValue);
            _visibleDifficulties.GetValue.Synchronize(_allDifficulties.GetValue);
        }

        /// <summary>
        /// Each of the three calls checks Active on its own, so an inactive window makes this a
        /// no-op.
        /// </summary>
        private void OnPerformUnlockAll(InputAction inputAction)
        {
            CallUnlockAllDifficulties();
            CallUnlockAllCharacters(true);
            CallUnlockAllPackages();
        }

        private void OnPerformUnlockAllDifficulties(InputAction inputAction)
        {
            CallUnlockAllDifficulties();
        }

        private void OnPerformUnlockAllCharacters(InputAction inputAction)
        {
            CallUnlockAllCharacters(true);
        }

        private void OnPerformUnlockAllPackages(InputAction inputAction)
        {
            CallUnlockAllPackages();
        }

        private void AdminStartingKits(CharacterSheet character)
        {
            // Characters without a starting configuration get no kit row.
            if (_startingConfig.TryGetStartingConfiguration(character, out var startingConfig) == false)
                return;
            var uniqueId = character.UniqueId;
            GUILayout.Label("Unlock Kit");
            GUILayout.BeginHorizontal();
            // The "All" toggle comes first in the row, followed by one toggle per kit.
            AdminAllStartingKit(uniqueId);
            for (var i = 0; i < startingConfig.kits.Count; i++)
            {
                var kit      = startingConfig.kits[i];
                // The kit's position in startingConfig.kits is the index MacroData uses for its
                // unlock flag.
                AdminStartingKit(uniqueId, i, kit);
            }
            GUILayout.EndHorizontal();
        }
        
        private void AdminStartingKit(string uniqueId, int kitIndex, StartingKit kit)
        {
            var isUnlock      = _macro.GetIsStartingKitUnlocked(uniqueId, kitIndex);
            var isUnlockValue = GUILayout.Toggle(isUnlock, kit.DisplayName, GUI.skin.button);
            if (isUnlockValue != isUnlock)
                _macro.AdminSetStartingKitIsUnlock(uniqueId, kitIndex, isUnlockValue);
        }

        private void AdminAllStartingKit(string uniqueId)
        {
            var isUnlock      = _macro.AdminGetStartingKitUnlockAll(uniqueId);
            var isUnlockValue = GUILayout.Toggle(isUnlock, "All", GUI.skin.button);
            if (isUnlockValue != isUnlock)
                _macro.AdminSetStartingKitUnlockAll(uniqueId, isUnlockValue);
        }

        /// <summary>
        /// Unlocks every starting kit for every character in _characters through the same setter as
        /// the "All" toggle.
        /// </summary>
        private void CallUnlockAllPackages()
        {
            if (Active == false) return;
            foreach (var character in _characters.GetValue)
            {
                var uniqueId = character.UniqueId;
                _macro.AdminSetStartingKitUnlockAll(uniqueId, true);
            }
        }

        private void Weapons()
        {
            using (PoolableList<WeaponSheet>.Pool(out var  weapons))
            using (PoolableList<WeaponSystem>.Pool(out var systems))
            {
                // Systems are collected from the weapons themselves, so a system with no weapon in
                // the table gets no section.
                _weapons.Fill(weapons);
                FillSystem(weapons, systems);

                // The first toggle covers every weapon in the table; the per-system toggles below
                // cover subsets.
                AdminUnlockWeapons("Weapons", weapons);
                GUILayout.Space(5);
                foreach (var system in systems)
                {
                    AdminSystem(weapons, system);
                    GUILayout.Space(5);
                }
            }
        }

        private void AdminSystem(List<WeaponSheet> weapons, WeaponSystem system)
        {
            using (weapons.Pool(out var systemWeapons))
            {
                // Filters systemWeapons down to this system's weapons; walking backwards keeps
                // RemoveAt from shifting entries not yet visited. The loop bound is weapons.Count,
                // so systemWeapons is expected to start with the same number of entries.
                for (var i = weapons.Count - 1; i >= 0; i--)
                    if (systemWeapons[i].System != system)
                        systemWeapons.RemoveAt(i);
                AdminUnlockWeapons(system.DisplayName, systemWeapons);

                var weaponPerLine = 3;
                var count         = systemWeapons.Count;
                GUILayout.BeginHorizontal();
                for (var j = 0; j < count; j++)
                {
                    var weapon = systemWeapons[j];
                    AdminWeapon(weapon);
                    // Starts a new row after every third toggle but not after the last one. With 7
                    // weapons rows break after j = 2 and j = 5, giving 3, 3 and 1; with 6 the
                    // break at j = 5 is skipped because 5 is not below 5, so no empty row follows.
                    if (j > 0 && j < count - 1 && j % weaponPerLine == weaponPerLine - 1)
                    {
                        GUILayout.EndHorizontal();
                        GUILayout.BeginHorizontal();
                    }
                }

                GUILayout.EndHorizontal();
            }
        }

        private void AdminUnlockWeapons(string label, List<WeaponSheet> weapons)
        {
            // The toggle reads on only when every listed weapon is unlocked; an empty list leaves
            // it on.
            var value = true;
            foreach (var weapon in weapons)
                if (_macro.GetIsUnlockedWeapon(weapon.UniqueId) == false)
                {
                    value = false;
                    break;
                }

            var newValue = GUILayout.Toggle(value, $"Unlock all {label}", GUI.skin.button);
            if (newValue != value)
                foreach (var weapon in weapons)
                    _macro.AdminSetUnlockedWeapons(weapon.UniqueId, newValue);
        }

        private void AdminWeapon(WeaponSheet weapon)
        {
            var uniqueId = weapon.UniqueId;
            var isStarter = _macro.GetIsStarterWeapon(uniqueId);
            var enabled = GUI.enabled;
            // Starter weapons are drawn disabled so their toggle cannot be clicked.
            GUI.enabled = !isStarter;
            var isUnlocked = _macro.GetIsUnlockedWeapon(uniqueId);
            var newValue = GUILayout.Toggle(isUnlocked, weapon.DisplayName, GUI.skin.button);
            if (newValue != isUnlocked)
                _macro.AdminSetUnlockedWeapons(uniqueId, newValue);
            // Restores the previous enabled state so controls drawn afterwards are not greyed out.
            GUI.enabled = enabled;
        }

        private void FillSystem(List<WeaponSheet> weapons, List<WeaponSystem> systems)
        {
            foreach (var weapon in weapons)
                systems.AddNotNullNoDuplicate(weapon.System);
        }

        private void Enemies()
        {
            // Enemy sheets come from a pooled list released when the block ends.
            using (_enemies.PoolSheets(out var enemies))
            {
                AdminEnemiesKillCount(enemies);
                foreach (var enemy in enemies)
                    AdminEnemyKillCount(enemy);

            }
        }

        private void AdminEnemiesKillCount(List<EnemySheet> uniqueId)
        {
            using (new GUILayout.HorizontalScope())
            {
                // The four buttons add -10, -1, +1 and +10 to the kill count of every listed
                // enemy.
                AddEnemiesKillsButton(uniqueId, -10);
                AddEnemiesKillsButton(uniqueId, -1);
                GUILayout.Label("Increment Kills for all");
                AddEnemiesKillsButton(uniqueId, 1);
                AddEnemiesKillsButton(uniqueId, 10);
            }
        }

        private void AddEnemiesKillsButton(List<EnemySheet> enemies, int offset)
        {
            if (GUILayout.Button(offset.ToCulture()))
            {
                foreach (var enemy in enemies)
                    _macro.AddEnemyKills(enemy.UniqueId, offset);
            }
        }

        private void AdminEnemyKillCount(EnemySheet enemy)
        {
            var uniqueId = enemy.UniqueId;
            using (new GUILayout.HorizontalScope())
            {
                GUILayout.Label(enemy.ToString());
                AddEnemyKillsButton(uniqueId, -10);
                AddEnemyKillsButton(uniqueId, -1);
                // The current count sits between the decrease and increase buttons and is re-read
                // every frame.
                GUILayout.Label(_macro.EnemyKillCount(uniqueId).ToCulture());
                AddEnemyKillsButton(uniqueId, 1);
                AddEnemyKillsButton(uniqueId, 10);
            }
        }

        private void AddEnemyKillsButton(string enemyUniqueId, int offset)
        {
            if (GUILayout.Button(offset.ToCulture()))
                _macro.AddEnemyKills(enemyUniqueId, offset);
        }

        private void Achievements()
        {
            using (_achievements.PoolLockedAchievements(out var lockedAchievements))
            {
                if (GUILayout.Button("Unlock All"))
                {
                    // Validate is called on every achievement still locked when the list was
                    // pooled this frame.
                    foreach (var achievement in lockedAchievements.Keys)
                        achievement.Validate();
                }

                GUILayout.Space(5);
                foreach (var (achievement, description) in lockedAchievements)
                {
                    // Each locked achievement is a button labelled with its description; clicking
                    // it validates just that one.
                    if (GUILayout.Button(description))
                        achievement.Validate();
                }
            }
        }
    }
}
