/*
 * Composes the mission screen as text every LateUpdate from the mission, reward and objective
 * references and from the flow's tactic map. Two flags choose the content: _result adds objective
 * statuses and the earned rewards, and _playing adds the turn, the map's contents and per-unit
 * views; both may be set at once. Text lines, reward controllers and unit views are pooled across
 * frames. Lines and reward views grow as needed and are blanked or hidden when fewer are needed,
 * while unit views are created once per unit and destroyed when it leaves the party.
 */
using System.Collections.Generic;
using System.Linq;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.Missions.UI;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.ValleLia.TacticMap.Inspector;
using Rentetor.ValleLia.TacticMap.Objectives;
using Rentetor.ValleLia.TacticMap.Props;
using Rentetor.ValleLia.TacticMap.UI;
using TMPro;
using UnityEngine;

namespace PlayerRun.Host
{
    /// <summary>
    /// The host's stand-in for the mission's HUD and the preview's and result's art: a line each for the mission, its rewards,
    /// its objectives (with their status on the result, and the game's reward view for each reward earned), and while it is
    /// played the turn, each unit (HP, level, XP and its bar, its weapons with their mods), the prisoners, the props (HP; a
    /// trampoline's and a vehicle's tile) and the feedback popping over the units. Written each frame.
    /// </summary>
    public class MissionScreenView : MonoBehaviour
    {
        [SerializeField] private bool _playing;
        [SerializeField] private bool _result;
        [SerializeField] private MissionSheetReference _mission;
        [SerializeField] private MissionRewardReference _mainReward;
        [SerializeField] private MissionRewardReference _secondaryReward;
        [SerializeField] private MissionObjectiveReference _secondaryObjective;
        [SerializeField] private ObjectivesContext _objectives;
        [SerializeField] private ObjectiveFormatter _formatter;
        [SerializeField] private TacticMapFlowManager _flow;
        [SerializeField] private CharacterParty _units;
        [SerializeField] private CharacterParty _enemies;
        [SerializeField] private MissionResultRewardUiController _reward;
        /// <summary>
        /// May be left empty, in which case no weapon mod views are made.
        /// </summary>
        [SerializeField] private Rentetor.ValleLia.TacticMap.Weapons.UI.WeaponInstanceModsView _weaponMods;

        private readonly List<TMP_Text> _lines = new List<TMP_Text>();
        private readonly Dictionary<CharacterInstance, GameObject> _unitViews = new Dictionary<CharacterInstance, GameObject>();
        private readonly List<MissionResultRewardUiController> _rewards = new List<MissionResultRewardUiController>();
        private Transform _linesRoot, _rewardsRoot, _unitsRoot;

        /// <summary>
        /// The three roots are created here, before the first LateUpdate places anything under
        /// them.
        /// </summary>
        private void Awake()
        {
            _linesRoot = Wiring.Node("Lines", transform).transform;
            _rewardsRoot = Wiring.Node("Rewards", transform).transform;
            _unitsRoot = Wiring.Node("Units", transform).transform;
        }

        private void LateUpdate()
        {
            var lines = new List<string>();
            var earned = new List<MissionReward>();
            MissionSheet mission = _mission.Object;
            // Without a mission nothing is rewritten, so the lines, rewards and unit views of the
            // last frame stay as they were.
            if (mission == null) return;
            lines.Add("Mission: " + mission.UniqueId);
            lines.Add("Rewards: " + Reward(_mainReward.Object) + " + " + Reward(_secondaryReward.Object));
            // On the result, the objectives context supplies the statuses and the rewards earned;
            // otherwise only the sheet's main objective is shown, without a status.
            if (_result)
            {
                lines.Add($"Objective: {Objective(_objectives.MainObjective)} - {_objectives.MainStatus}");
                if (_objectives.SecondaryObjective != null)
                    lines.Add($"Secondary objective: {Objective(_objectives.SecondaryObjective)} - {_objectives.SecondaryStatus}");
                _objectives.FillRewards(earned);
                // Only the header is written when rewards were earned, since each earned reward
                // gets its own reward view in ShowRewards rather than a line.
                lines.Add("Rewards earned:" + (earned.Count == 0 ? " none" : ""));
            }
            else lines.Add("Objective: " + Objective(mission.MainObjective));
            if (_playing)
            {
                lines.Add("Secondary objective: " + Objective(_secondaryObjective.Object));
                if (_objectives.MainStatus != EObjectiveStatus.None) lines.Add("Objective status: " + _objectives.MainStatus);
                lines.Add("Turn " + _flow.Turns);
                // Prisoners, props, trampolines, vehicles and mines are found fresh each frame
                // among the tactic map's children, so added or removed ones show at once.
                foreach (PrisonerInstance prisoner in _flow.TacticMap.GetComponentsInChildren<PrisonerInstance>())
                    lines.Add($"{prisoner.name} {(prisoner.Rescued ? "rescued" : "held")} at {prisoner.CurrentNode}");
                foreach ((CharacterInstance unit, string text) in CharacterFeedback.Shown) lines.Add($"{unit}: {text}");
                // Enemies get the same line as units, with " (boss)" when they carry a
                // BossInstance.
                foreach (CharacterInstance enemy in _enemies.AllInstances)
                    lines.Add(UnitLine(enemy, enemy.GetComponent<BossInstance>() != null ? " (boss)" : ""));
                foreach (DestructibleProp prop in _flow.TacticMap.GetComponentsInChildren<DestructibleProp>()) lines.Add($"{prop.name}: HP {prop.CurrentHP}/{prop.MaxHP}");
                foreach (Trampoline trampoline in _flow.TacticMap.GetComponentsInChildren<Trampoline>()) lines.Add($"{trampoline.name} at {_flow.TacticMap.GetNode(trampoline)}");
                foreach (VehicleInstance vehicle in _flow.TacticMap.GetComponentsInChildren<VehicleInstance>()) lines.Add($"{vehicle.name} (vehicle) at {_flow.TacticMap.GetNode(vehicle)}");
                foreach (LandMine mine in _flow.TacticMap.GetComponentsInChildren<LandMine>()) lines.Add($"{mine.name} (mine) at {_flow.TacticMap.GetNode(mine)}");
                TacticMapGraph map = _flow.TacticMap;
                // The profile name is cut at its first dot, so a profile named "Caves.Night"
                // prints as "Caves".
                lines.Add($"Room profile: {(map.Profile != null ? map.Profile.name.Split('.')[0] : "none")} (way won {map.CampaignCompletionCount} time(s), regions won in the run: {map.RegionsWonInRunCount})");
            }
            // Lines are written first. Unit views are refreshed only while playing, so on other
            // screens they keep their last state.
            Show(lines);
            ShowRewards(earned);
            if (_playing) ShowUnits();
        }

        /// <summary>A unit's HP, whether it is down, and its statuses.</summary>
        private static string UnitLine(CharacterInstance unit, string mark)
        {
            // The return expression is evaluated before the using block disposes of the pooled
            // status list, so the statuses are read while the list is still held.
            using (unit.PoolStatuses(out List<Status> statuses))
                return $"{unit}{mark}: HP {unit.HP}/{unit.MaxHP}" + (unit.Alive ? "" : " (down)") + string.Concat(statuses.Select(s => $" ({s.name})"));
        }

        private string Objective(MissionObjective objective) => objective == null ? "none" : _formatter.Format(objective);

        /// <summary>
        /// A reward named Medkit with amount 2 prints "Medkit x2"; MissionRewardNameView uses the
        /// same text.
        /// </summary>
        internal static string Reward(MissionReward reward) => reward == null ? "no reward" : $"{reward.name} x{reward.RewardAmount}";

        private void Show(List<string> lines)
        {
            // The pool only grows: going from 12 lines to 9 keeps all 12 text objects and sets the
            // last 3 to null.
            while (_lines.Count < lines.Count)
            {
                var line = new GameObject("Line").AddComponent<TextMeshProUGUI>();
                line.transform.SetParent(_linesRoot, false);
                _lines.Add(line);
            }
            for (int i = 0; i < _lines.Count; i++) _lines[i].text = i < lines.Count ? lines[i] : null;
        }

        /// <summary>The game's reward view per reward earned, handed its reward by its controller.</summary>
        private void ShowRewards(List<MissionReward> earned)
        {
            while (_rewards.Count < earned.Count) _rewards.Add(Instantiate(_reward, _rewardsRoot));
            // Spare controllers are hidden rather than destroyed, and only the active ones are
            // handed a reward.
            for (int i = 0; i < _rewards.Count; i++)
            {
                _rewards[i].gameObject.SetActive(i < earned.Count);
                if (i < earned.Count) _rewards[i].SetItem(earned[i]);
            }
        }

        /// <summary>A view per unit: its HP (here), its level, XP and XP bar (the game's unit views; the bar's fill printed here), its weapons' mods (the game's weapon views).</summary>
        private void ShowUnits()
        {
            // Removes the views of units that were destroyed (Unity's null) or have left the
            // party. The keys are copied with ToList first, since removing entries while
            // enumerating the dictionary's keys would throw.
            foreach (CharacterInstance gone in _unitViews.Keys.Where(u => u == null || !_units.AllInstances.Contains(u)).ToList())
            {
                // The view may already be destroyed, which the Unity null check skips.
                if (_unitViews[gone] != null) Destroy(_unitViews[gone]);
                _unitViews.Remove(gone);
            }
            foreach (CharacterInstance unit in _units.AllInstances)
            {
                // A unit's view and its children are built only the first time the unit is seen;
                // later frames only refresh its text and bar percentage.
                if (!_unitViews.TryGetValue(unit, out GameObject view))
                {
                    _unitViews[unit] = view = Wiring.Node("Unit", _unitsRoot, false);
                    view.AddComponent<TextMeshProUGUI>();
                    Wiring.WireAssets(Wiring.Node("Level", view.transform).AddComponent<CharacterInstanceLevelView>().Set("_text", Wiring.Node("LevelText", view.transform).AddComponent<TextMeshProUGUI>()));
                    Wiring.WireAssets(Wiring.Node("Xp", view.transform).AddComponent<CharacterInstanceXpTextView>().Set("_text", Wiring.Node("XpText", view.transform).AddComponent<TextMeshProUGUI>()));
                    GameObject bar = Wiring.Node("XpBar", view.transform);
                    bar.AddComponent<TextMeshProUGUI>();
                    Wiring.WireAssets(bar.AddComponent<CharacterInstanceXpBarView>().Set("_ratioBar", Wiring.Node("Fill", bar.transform).AddComponent<RectTransform>()));
                    view.AddComponent<CharacterInstanceUI>().SetInstance(unit);
                    // Weapon mod views are made from the weapons the unit holds at that moment, so
                    // weapons it gains afterwards get no view.
                    using (unit.PoolWeapons(EWeaponInstanceFilter.All, out List<WeaponInstance> weapons))
                        foreach (WeaponInstance weapon in _weaponMods != null ? weapons : new List<WeaponInstance>())
                        {
                            var mods = Instantiate(_weaponMods, view.transform);
                            mods.GetComponentInChildren<TMP_Text>(true).text = weapon.Sheet.DisplayName;
                            mods.SetInstance(weapon);
                            mods.gameObject.SetActive(true);
                        }
                    view.SetActive(true);
                }
                view.GetComponent<TMP_Text>().text = UnitLine(unit, "");
                var xpBar = view.transform.GetComponentInChildren<CharacterInstanceXpBarView>(true);
                // The fill is read from the bar's anchorMax.x as a ratio, so 0.456 prints as "XP
                // bar 46%".
                xpBar.GetComponent<TMP_Text>().text = $"XP bar {Mathf.RoundToInt(xpBar.Get<RectTransform>("_ratioBar").anchorMax.x * 100)}%";
            }
        }
    }
}
