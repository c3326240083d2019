using System.Collections.Generic;
using UnityEngine;

namespace Rentetor
{
    public static class ScriptableObjectExtensions
    {
        // The objects changed in memory since they were loaded (the editor writes such assets back to their files; a player has none to write).
        private static readonly HashSet<Object> Dirty = new HashSet<Object>();

        public static void RentetorSetDirty(this Object obj)
        {
            if (obj != null) Dirty.Add(obj);
        }

        /// <summary>A copy of <paramref name="template"/> to change while playing, so the asset itself stays as authored.</summary>
        public static T InstantiatePlaymodeOnly<T>(this Object owner, T template) where T : Object
            => template == null ? null : Object.Instantiate(template);

        public static void SafeDestroy(this Object obj)
        {
            if (obj != null) Object.Destroy(obj);
        }
    }
}
