/*
 * Collects per-character results for the end of a run, keyed by character unique id, together with
 * a count of completed regions. Each character entry holds a medal count and a growable list of
 * per-region flags. Because the entries are structs, the indexers read a copy, change it and write
 * it back. Listeners subscribe through RegisterUpdateCallback and are invoked only when
 * CallUpdateCallback is called, so setting data does not notify them.
 */
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.Characters;
using Rentetor.Tools.GUI;
using System;
using UnityEngine;
using Rentetor.Tools;
using System.Collections.Generic;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(fileName = "EndRunContext.context.asset", menuName = "MetalSlug/PlayerRun/EndRun/EndRunContext")]
    internal class EndRunContext : RentetorScriptableObject, ISelectable, IUpdateable<Action>
    {
        [Serializable]
        internal struct SEndRunCharacterData
        {
            private List<SEndRunRegionCharacterData> _regionData;
            /// <summary>
            /// Created on first access, so a default struct reads as an empty list instead of null.
            /// </summary>
            private List<SEndRunRegionCharacterData> RegionDatas => _regionData ??= new List<SEndRunRegionCharacterData>();

            public int MedalsCount { get; set; }
            public SEndRunRegionCharacterData this[int regionIndex]
            {
                // Get the current data for a specific region
                get => RegionDatas.SafeGetWithDefault(regionIndex);
                // Save the data for a specific region
                set
                {
                    List<SEndRunRegionCharacterData> list = RegionDatas;

                    // Setting index 3 on an empty list first resizes it to 4 with default entries,
                    // so indexes 0 to 2 read as default.
                    if (regionIndex >= list.Count)
                        list.Resize(regionIndex + 1, default);

                    list[regionIndex] = value;
                }
            }
        }

        [Serializable]
        internal struct SEndRunRegionCharacterData
        {
            public bool WasAliveWhenBossDie { get; set; }
        }


        private Action _onChangeCallback;
        private Dictionary<string, SEndRunCharacterData> _characters;
        private Dictionary<string, SEndRunCharacterData> Characters => _characters ??= new Dictionary<string, SEndRunCharacterData>();



        public int CompletedRegionCount { get; set; }

        public SEndRunCharacterData this[CharacterSheet sheet]
        {
            get
            {
                // An unknown character reads as default, which means zero medals and no region
                // data.
                return Characters.TryGetValue(sheet.UniqueId, out SEndRunCharacterData data) ? data : default;
            }
            set
            {
                Characters[sheet.UniqueId] = value;
            }
        }

        public SEndRunRegionCharacterData this[CharacterSheet sheet, int regionIndex]
        {
            // Get the current data for a specific region
            get => Characters.TryGetValue(sheet.UniqueId, out SEndRunCharacterData chars) ? chars[regionIndex] : default;
            // Save the data for a specific region
            set
            {
                // The character entry is a struct copy, so it has to be written back after the
                // region change. For a new character this creates an entry with only that region
                // set.
                SEndRunCharacterData data = this[sheet];

                data[regionIndex] = value;

                this[sheet] = data;
            }
        }

        public void Clear()
        {
            CompletedRegionCount = 0;
            Characters.Clear();
        }

        public Sprite Sprite => null;

        public string DisplayName => null;

        public void CallUpdateCallback()
        {
            _onChangeCallback?.Invoke();
        }

        public void RegisterUpdateCallback(Action callback, bool toggle)
        {
            if (toggle)
                _onChangeCallback += callback;
            else
                _onChangeCallback -= callback;
        }
    }
}
