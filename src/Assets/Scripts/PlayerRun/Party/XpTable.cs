/*
 * Asset table of experience thresholds per level, searched to find what the next level needs.
 */
using System;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(fileName = nameof(XpTable), menuName = "MetalSlug/PlayerRun/" + nameof(XpTable))]
    internal class XpTable : RentetorScriptableObject
    {
        [SerializeField] private XpLevelEntry[] _entries;

        /// <summary>
        /// Looks for the entry whose level is currentLevel + 1, and the first such entry wins. For
        /// example, at level 3 with an entry {4, 500} and 420 xp, requiredXp is 500 and the result
        /// is false. If no entry matches, the cap is reached: requiredXp is 0 and the result is
        /// false.
        /// </summary>
        internal bool CanLevelUp(int currentLevel, int xp, out int requiredXp, out bool alreadyLevelMax)
        {
            for (int i = 0, iC = _entries.Length; i < iC; i++)
            {
                XpLevelEntry entry = _entries[i];
                if (entry.level == currentLevel + 1)
                {
                    requiredXp = entry.requiredXp;
                    alreadyLevelMax = false;
                    return xp >= requiredXp;
                }
            }

            alreadyLevelMax = true;
            requiredXp = 0;
            return false;
        }

        [Serializable]
        private struct XpLevelEntry
        {
            public int level;
            public int requiredXp;
        }
    }
}
