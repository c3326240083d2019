/*
 * Groups every mission sheet into a biome list sorted by display name, then pages through the
 * lists with a cursor. Initialize must run first and must leave at least one group, because Update
 * and DrawTool index the keys by the cursor column. Update reads the input, clamps the cursor and
 * derives the page. DrawTool then draws that page as buttons and raises MissionSelect for a
 * clicked button, or for the cursor row while a select is pending.
 */
using Rentetor.Tools.Extensions;
using Rentetor.ValleLia.Missions;
using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Campaigns;
using Rentetor.Tools;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Rentetor.ValleLia.StrategicMap
{
    public class StrategicMapAdminInterfaceMissionSelector
    {
        /// <summary>
        /// Set by Space or the gamepad west button in Update. It is cleared in DrawTool once the
        /// cursor row fires, so a press carries over to the next draw.
        /// </summary>
        private bool                                    _missionSelectorSelectMission = false;
        private Dictionary<string, List<MissionSheet>>  _sheetsByBiome = new();
        /// <summary>
        /// Sorted copy of the dictionary keys. The cursor's x indexes this list, so the numeric
        /// prefixes built in GetBiome set the column order.
        /// </summary>
        private List<string>                            _biomeKeys     = new();
        /// <summary>
        /// x picks the biome column. y picks a row in that biome's whole list, not a row within the
        /// page.
        /// </summary>
        private Vector2Int                              _missionSelectorCursorPosition = Vector2Int.zero;
        private int                                     _missionSelectorPage = 0;

        private GUIStyle                                _missionStyle = null;
        private GUIStyle                                _selectedMissionStyle = null;
        
        /// <summary>
        /// Rows per page. For example, cursor row 20 gives 20 / 18 = page 1, shown as page 2.
        /// </summary>
        private const int                               _missionsByPage = 18;

        public bool Initialized { get; private set; }

        public Action<MissionSheet> MissionSelect;

        public void Initialize(MissionsTable missionsTable, 
            CampaignSheet desertTown, 
            CampaignSheet desertRuins, 
            CampaignSheet jungle, 
            CampaignSheet city)
        {
            if (Initialized == false)
            {
                // Grouping runs only while the dictionary is empty. Initialized is set even when
                // the table yields no sheets.
                if (    _sheetsByBiome == null 
                    ||  _sheetsByBiome.Count == 0)
                {
                    var sheets = missionsTable.GetAllSheets();
                    _sheetsByBiome = new Dictionary<string, List<MissionSheet>>();
                    foreach (var sheet in sheets)
                    {
                        string biomeKey = GetBiome(sheet, desertTown, desertRuins, jungle, city);

                        if ( !_sheetsByBiome.TryGetValue(biomeKey, out List<MissionSheet> missions) )
                        {
                            missions = new List<MissionSheet>();
                            _sheetsByBiome.Add(biomeKey, missions);
                        }
                        missions.Add(sheet);
                    }

                    foreach (var kvp in _sheetsByBiome)
                    {
                        kvp.Value.Sort((x, y) => x.DisplayName.CompareTo(y.DisplayName));
                    }
                    _biomeKeys = _sheetsByBiome.Keys.ToList();
                    // Keys compare as strings, so the "1." to "4." campaign groups come first in
                    // that order, followed by the "5." groups.
                    _biomeKeys.Sort((x, y) => x.CompareTo(y));

                    Initialized = true;
                }
            }
        }
        
        private string GetBiome(
            MissionSheet missionSheet, 
            CampaignSheet   desertTow,
            CampaignSheet   desertRuins,
            CampaignSheet   jungle,
            CampaignSheet   city)
        {
            string biome;
            // Campaigns are checked in a fixed order: desert town, desert ruins, jungle, then
            // city. A mission found in two campaigns is filed under the first one.
            if (desertTow.ContainsMission(missionSheet))
            { 
                biome = "1. DesertTown"; 
            }
            else if (desertRuins.ContainsMission(missionSheet))
            { 
                biome = "2. DesertRuins";
            }
            else if (jungle.ContainsMission(missionSheet))
            {
                biome = "3. Jungle";
            }
            else if (city.ContainsMission(missionSheet))
            {
                biome = "4. City";
            }
            else 
            { 
                // Missions outside all four campaigns are grouped by their Biome text under a
                // shared prefix, or under "No Biome" when Biome is null.
                biome = "5. Not in Campaign/";
                biome += (missionSheet.Biome != null) ? missionSheet.Biome.ToString() : "No Biome";
            }
            
            // A case-insensitive match on the asset name splits dummy missions into their own
            // group. For example, a dummy jungle mission gets "3. Jungle/Dummy".
            if (missionSheet.name.Contains("dummy", StringComparison.OrdinalIgnoreCase))
            {
                biome += "/Dummy";
            }

            return biome;
        }
        public void Update()
        {
            // Every device is polled. Each else-if chain allows one move or select per device per
            // frame, but a gamepad and a keyboard can both act in the same frame.
            foreach (InputDevice device in InputSystem.devices)
            {
                if (device is Gamepad gamepad)
                {
                    if (gamepad.dpad.down.wasPressedThisFrame)
                    {
                        _missionSelectorCursorPosition.y += 1;
                    }
                    else if (gamepad.dpad.up.wasPressedThisFrame)
                    {
                        _missionSelectorCursorPosition.y += -1;
                    }
                    else if (gamepad.dpad.left.wasPressedThisFrame)
                    {
                        _missionSelectorCursorPosition.x += -1;
                    }
                    else if (gamepad.dpad.right.wasPressedThisFrame)
                    {
                        _missionSelectorCursorPosition.x += 1;
                    }
                    else if (gamepad.buttonWest.wasPressedThisFrame)
                    {
                        _missionSelectorSelectMission = true;
                    }
                }
                
                if (device is Keyboard keyboard)
                {
                    if (keyboard.downArrowKey.wasPressedThisFrame)
                    {
                        _missionSelectorCursorPosition.y += 1;
                    }
                    else if (keyboard.upArrowKey.wasPressedThisFrame)
                    {
                        _missionSelectorCursorPosition.y += -1;
                    }
                    else if (keyboard.leftArrowKey.wasPressedThisFrame)
                    {
                        _missionSelectorCursorPosition.x += -1;
                    }
                    else if (keyboard.rightArrowKey.wasPressedThisFrame)
                    {
                        _missionSelectorCursorPosition.x += 1;
                    }
                    else if (keyboard.spaceKey.wasPressedThisFrame)
                    {
                        _missionSelectorSelectMission = true;
                    }
                }
            }
            
            int biomes = _sheetsByBiome.Keys.Count;
            // The column is clamped to 0..biomes-1 before it indexes _biomeKeys.
            _missionSelectorCursorPosition.x = Mathf.Min(biomes - 1, _missionSelectorCursorPosition.x);
            _missionSelectorCursorPosition.x = Mathf.Max(0, _missionSelectorCursorPosition.x);
            var list = _sheetsByBiome[_biomeKeys[_missionSelectorCursorPosition.x]];
            // The row is clamped to the chosen biome's list. Switching to a shorter biome
            // therefore pulls the cursor onto that biome's last mission: for example, row 25 in a
            // 10-mission biome becomes 9.
            _missionSelectorCursorPosition.y = Mathf.Min(list.Count - 1, _missionSelectorCursorPosition.y);
            _missionSelectorCursorPosition.y = Mathf.Max(0, _missionSelectorCursorPosition.y);
                    
            // Integer division picks the page that holds the cursor row, so the selected row is
            // always among the rows DrawTool draws.
            _missionSelectorPage = _missionSelectorCursorPosition.y / _missionsByPage;
        }

        public void DrawTool(int windowID)
        {
            // Both styles are built once, on the first draw, from the current skin's button style.
            // The selected style differs only by its bold font.
            if (_missionStyle == null)
            {
                _missionStyle = new GUIStyle(GUI.skin.button);
                _selectedMissionStyle = new GUIStyle(GUI.skin.button);
                _selectedMissionStyle.fontStyle = FontStyle.Bold;
            }
            
            var biomeKey = _biomeKeys[_missionSelectorCursorPosition.x];
            var missions = _sheetsByBiome[biomeKey];
            // The page count rounds up. For example, 40 missions give 40 / 18 ≈ 2.22, so the first
            // page shows as 1/3.
            GUILayout.Label(biomeKey + " (page " + (_missionSelectorPage +1) + "/" + Mathf.CeilToInt((float)missions.Count / _missionsByPage) + ")");
            int start = _missionSelectorPage * _missionsByPage;
            for (int i = start; i < start + _missionsByPage && i < missions.Count; i++)
            {
                var missionSheet = missions[i];
                bool isSelected = i == _missionSelectorCursorPosition.y;
                
                bool hasBeenClicked = GUILayout.Button(missionSheet.DisplayName, isSelected ? _selectedMissionStyle : _missionStyle);
                // && binds tighter than ||, so a click on any row fires, while a pending select
                // fires only for the cursor row. A click does not move the cursor, and the flag is
                // cleared after either case.
                if (_missionSelectorSelectMission && isSelected || hasBeenClicked)
                {
                    MissionSelect?.Invoke(missionSheet);
                    _missionSelectorSelectMission = false;
                }
            }
        }
    }
}
