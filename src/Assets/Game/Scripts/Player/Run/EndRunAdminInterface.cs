/*
 * Draws an IMGUI admin window that fakes the state an end-of-run screen reads, then jumps to that
 * screen. Each frame DrawTool runs four sections in order. The first sets the completed-region
 * count and the regions placed so far. The second picks a party preset and rebuilds the team, the
 * party save data and per-character stats. The third is a foldout of labelled integer values, and
 * the fourth holds buttons that set the victory flags, request a state and fire the context's
 * update callback. The region and party pickers share TryButtonCycle.
 */
using System;
using System.Collections.Generic;

using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun.Campaign;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.Tools;
using Rentetor.Tools.Extensions;
using Rentetor.Tools.FSM;
using Rentetor.Tools.IMGUI;
using Rentetor.Tools.Stats;
using UnityEngine;

using Values;

namespace Rentetor.ValleLia.PlayerRun {
    public class EndRunAdminInterface : BaseAdminInterface {
        [SerializeField]
        private EndRunContext _context;

        [SerializeField]
        private FullRunStructure _runStructure;

        [SerializeField]
        private WeaponSlotsConstraints _constraint;

        [SerializeField]
        private PartySaveData _party;

        [SerializeField]
        private StateActivator _victory;

        [SerializeField]
        private StateActivator _defeat;

        [SerializeField]
        private PublicStateActivator _loadSave;

        [SerializeField]
        private BoolValue _isVictory;

        [SerializeField]
        private BoolValue _isTrueEnding;

        [SerializeField]
        private RegionSheetList _regions;

        [SerializeField]
        private CharacterList _team;

        [SerializeField]
        private List<Statistic> _statistics;

        [SerializeField]
        private CharacterStatTable _statTable;

        [SerializeField]
        private List<SIntValuePair> _values;

        /// <summary>
        /// Party preset chosen in the Characters section; it stays null until TryButtonCycle picks
        /// one, and a change to it triggers rebuilding the party.
        /// </summary>
        private ListValue<CharacterMissionConfig> _selectedParty;
        private bool _valuesFoldout;
        private List<ListValue<CharacterMissionConfig>> _teams;

        /// <summary>
        /// Lazily creates the preset list so the party picker always pools from a non-null list.
        /// </summary>
        private List<ListValue<CharacterMissionConfig>> Teams => _teams ??= new List<ListValue<CharacterMissionConfig>>();

        protected override void DrawTool(int windowID) {
            DrawContext();
            TeamCharacters();
            CreditsValues();
            StartButtons();
        }

        private void DrawContext() {
            using (new GUILayout.VerticalScope()) {
                // Clamped between zero and the way count plus one; this count sets how many region
                // slots are edited below.
                _context.CompletedRegionCount = IMGUIUtility.LayoutIntField("Completed Regions", _context.CompletedRegionCount, 0, _runStructure.GetWayCount + 1);
                var wayIndex = 0;
                using (_regions.GetValue.Pool(out var regions)) {
                    using (PoolableList<RegionSheet>.Pool(out var reference)) {
                        using (PoolableList<RegionSheet>.Pool(out var validValues)) {
                            using (PoolableList<CampaignSheet>.Pool(out var ways)) {
                                // Resizing first gives one slot per completed region, so every
                                // index written below exists; slots without a region are filled by
                                // TryButtonCycle.
                                regions.Resize(_context.CompletedRegionCount);
                                // Candidates come from the campaigns of way 0 plus the final
                                // campaign fetched with index 1; this reference list also sets the
                                // cycling order.
                                _runStructure.FillWays(ways, wayIndex);
                                foreach (var way in ways) {
                                    way.FillRegions(reference);
                                }

                                var finalCampaign = _runStructure.GetFinal(wayIndex + 1);
                                finalCampaign.FillRegions(reference);
                                validValues.AddRange(reference);
                                // remove already placed regions from the valid values
                                validValues.RemoveRange(regions);

                                // Together with the block below, this covers every index from 0 to
                                // the count minus one. Each empty slot takes and removes the first
                                // remaining valid region, so consecutive empty slots get different
                                // regions.
                                for (var i = 0; i < (_context.CompletedRegionCount - 1); i++) {
                                    var region = regions.SafeGetWithDefault(i);
                                    TryButtonCycle(region?.name, region, reference, 1, out region, validValues);
                                    regions[i] = region;
                                }
                                // Guards the zero case, where there is no slot to edit.
                                if (_context.CompletedRegionCount > 0) {
                                    var oneBeforeLast = _context.CompletedRegionCount - 1;
                                    var region = regions.SafeGetWithDefault(oneBeforeLast);
                                    TryButtonCycle(region?.name, region, reference, 1, out region, validValues);
                                    regions[oneBeforeLast] = region;
                                }

                                // Writes the edited list back to the region value; without this,
                                // every change made this frame is lost.
                                _regions.SafeSynchronize(regions);
                            }
                        }
                    }
                }
            }
        }

        private bool _characterFoldout = false;
        private void TeamCharacters() {
            using (_team.GetValue.Pool(out var team)) {
                // The assignment inside the condition stores the toggle state and tests it in one
                // step.
                if (_characterFoldout = GUILayout.Toggle(_characterFoldout, "Characters", GUI.skin.button)) {
                    // usedSlots lives across all characters of the preset, so a slot given to one
                    // weapon is excluded for every later weapon, whichever character owns it.
                    using (PoolableHashSet<string>.Pool(out var usedSlots)) {
                        using (Teams.Pool(out var teams)) {
                            using (new GUILayout.VerticalScope()) {
                                // True when the picker assigned a preset, including the first
                                // draw, where a null selection takes the first preset
                                // automatically; only then are the party and team rebuilt.
                                if (TryButtonCycle(_selectedParty.GetName(), _selectedParty, teams, 1, out _selectedParty)) {
                                    _party.Clear();
                                    // An empty preset list yields null; returning here also skips
                                    // synchronizing the team.
                                    if (_selectedParty.IsNull()) {
                                        return;
                                    }

                                    team.Clear();
                                    for (var i = 0; i < _selectedParty.GetValue.Count; i++) {
                                        CharacterMissionConfig character = _selectedParty.GetValue[i];
                                        CharacterSheet sheet = character.character;
                                        team.Add(sheet);
                                        // The kit carries the preset's abilities and weapon
                                        // sheets; mods are not part of it and are attached per
                                        // slot below.
                                        var kit = new StartingKit {
                                            kitName = string.Empty,
                                            abilities = character.abilities,
                                            weapons = character.weapons.Select(w => w.sheet).ToList()
                                        };
                                        _party.AddCharacter(sheet, kit);
                                        for (var w = 0; w < character.weapons.Count; w++) {
                                            var weapon = character.weapons[w];
                                            using (PoolableList<string>.Pool(out var validSlots)) {
                                                _constraint.FillValidSlots(weapon.sheet.System, validSlots);
                                                validSlots.RemoveRange(usedSlots);
                                                // Takes the first free slot compatible with the
                                                // weapon's system; if none remains, the weapon stays
                                                // in the kit but its mods are not added.
                                                var slot = validSlots.SafeGetWithDefault(0);
                                                if (slot.IsNullOrEmpty()) {
                                                    continue;
                                                }

                                                foreach (WeaponModSheet mod in weapon.mods) {
                                                    _party.AddWeaponMod(sheet, slot, mod);
                                                }

                                                // Marking the slot only after its mods are added
                                                // keeps later weapons from reusing it.
                                                usedSlots.Add(slot);
                                            }
                                        }
                                    }
                                }

                                for (var i = 0; i < team.Count; i++) {
                                    var sheet = team[i];
                                    GUILayout.Label(sheet.IsNotNull() ? sheet.UniqueId : "null");
                                    // Each statistic is read, edited and written back on every
                                    // draw, so the stat table follows the field.
                                    foreach (var stat in _statistics) {
                                        _statTable.TryGetStat(sheet, stat, out var value);
                                        value = IMGUIUtility.LayoutIntField(stat.UniqueId, value, int.MinValue, int.MaxValue);
                                        _statTable.SetStat(sheet, stat, value);
                                    }
                                }

                                // Runs on every frame the foldout is open, not only after a
                                // rebuild.
                                _team.SafeSynchronize(team);
                            }
                        }
                    }
                }
            }
        }

        private void CreditsValues() {
            using (new GUILayout.VerticalScope()) {
                if (_valuesFoldout = GUILayout.Toggle(_valuesFoldout, "Values", GUI.skin.button)) {
                    foreach (var value in _values) {
                        value.OnGUI();
                    }
                }
            }
        }

        /// <summary>
        /// Each ending button sets both flags before requesting its state; LoadSave leaves the
        /// flags untouched.
        /// </summary>
        private void StartButtons() {
            using (new GUILayout.HorizontalScope()) {
                if (GUILayout.Button("True Ending")) {
                    _isVictory.SafeSet(true);
                    _isTrueEnding.SafeSet(true);
                    _victory.RequestNextState();
                    StartEndRun();
                }
                if (GUILayout.Button("Victory")) {
                    _isVictory.SafeSet(true);
                    _isTrueEnding.SafeSet(false);
                    _victory.RequestNextState();
                    StartEndRun();
                }
                if (GUILayout.Button("Defeat")) {
                    _isVictory.SafeSet(false);
                    _isTrueEnding.SafeSet(false);
                    _defeat.RequestNextState();
                    StartEndRun();
                }
            }
            if (GUILayout.Button("LoadSave")) {
                _loadSave.RequestNextState();
                StartEndRun();
            }
        }

        /// <summary>
        /// Every start button calls this last, after its flags and state request are set.
        /// </summary>
        private void StartEndRun() {
            _context.CallUpdateCallback();
        }

        /// <summary>
        /// An empty item is replaced at once, without drawing a button, by the first entry taken
        /// out of validValues, or else by the first of values; the result reports whether anything
        /// was found. Otherwise a button labelled name is drawn, and a click steps through values
        /// by buttonOffset, wrapping around and skipping entries absent from validValues.
        /// </summary>
        private bool TryButtonCycle<T>(string name, T item, List<T> values, int buttonOffset, out T selected, List<T> validValues = null) {
            selected = item;
            if (item == null) {
                var firstValid = validValues != null ? validValues.RemoveAtAndGet(0) : default;
                selected = firstValid != null ? firstValid : values.SafeGetWithDefault(0);
                return selected != null;
            }
            if (GUILayout.Button(name)) {
                // Any mouse button other than the left one reverses the step direction.
                if (Event.current.button != 0) {
                    buttonOffset = -buttonOffset;
                }

                var startingIndex = values.IndexOf(item);
                // An item missing from the list is replaced as if it were empty, but this always
                // reports a change.
                if (startingIndex < 0) {
                    var firstValid = validValues != null ? validValues.RemoveAtAndGet(0) : default;
                    selected = firstValid != null ? firstValid : values.SafeGetWithDefault(0);
                    return true;
                }

                // Walks around the list once and stops before returning to the start. With four
                // values, the item at index 3 and offset 1, it visits 0, 1, 2; with offset -1 it
                // visits 2, 1, 0. If none is valid, selected keeps item.
                for (var index = (startingIndex + buttonOffset).PositiveModulo(values.Count); startingIndex != index; index = (index + buttonOffset).PositiveModulo(values.Count)) {
                    var value = values[index];
                    if (validValues != null && validValues.Contains(value) == false) {
                        continue;
                    }

                    selected = value;
                    return true;
                }
            }

            // False means no change: no click, or no other acceptable value.
            return false;
        }

        /// <summary>
        /// One labelled integer shown in the Values foldout.
        /// </summary>
        [Serializable]
        private struct SIntValuePair {
            public string Label;
            public IntValue Value;

            public void OnGUI() {
                // The field accepts only zero and above, and the value is written only when it
                // differs from the stored one.
                Value.SafeSetIfValueChanged(IMGUIUtility.LayoutIntField(Label, Value.SafeGetValue(), 0, int.MaxValue, GUILayout.ExpandWidth(false)));
            }
        }
    }
}
