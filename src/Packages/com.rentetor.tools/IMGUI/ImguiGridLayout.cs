using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.Tools.IMGUI
{
    /// <summary>IMGUI grids of buttons.</summary>
    public static class ImguiGridLayout
    {
        /// <summary>
        /// One toggle button per item, the current one on; true when the user pressed one, with the item picked in
        /// <paramref name="result"/> (pressing the current one again picks none). Without a label, an asset shows its name.
        /// </summary>
        public static bool SelectGrid<T>(float width, IList<T> items, T current, Func<T, string> label, out T result) where T : class
        {
            result = current;
            bool changed = false;
            using (new GUILayout.HorizontalScope())
            {
                foreach (T item in items)
                {
                    bool on = item == current;
                    if (GUILayout.Toggle(on, label != null ? label(item) : (item as UnityEngine.Object)?.name ?? item.ToString(), RentetorGUIStyles.ButtonToggle, GUILayout.ExpandWidth(false)) == on) continue;
                    result = on ? null : item;
                    changed = true;
                }
            }
            return changed;
        }
    }
}
