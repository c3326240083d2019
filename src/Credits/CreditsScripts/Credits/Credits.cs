/*
 * Rebuilds a credits panel from an ordered list of entries, wiping the target's existing children
 * before any entry adds its UI.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Credits
{
    public class Credits : RentetorScriptableObject
    {
        [SerializeField] private List<CreditsEntry> _entries = default;

        public void SetUp(RectTransform rectTransform)
        {
            if (rectTransform.IsNull())
                return;

            rectTransform.ClearChildren();

            // Entries append in list order, so the list order is the on-screen order.
            foreach (var entry in _entries)
            {
                entry.SetUp(rectTransform);
            }
        }
    }
}
