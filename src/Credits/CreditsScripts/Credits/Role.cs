/*
 * Data asset for one credits role: a short title, an optional localized title, a long content text
 * and extra prefabs to show with it, exposed through properties.
 */
using Rentetor.Tools.Localization;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Credits
{
    public class Role : RentetorScriptableObject
    {
        [SerializeField, TextArea(1,  6)] private string _roleName;
        [SerializeField]                 private LocalizedStringHandler _localizedRoleName = default;

        [SerializeField, TextArea(3, 100)] private string _content;

        [SerializeField] private List<GameObject> _additionalChildrenPrefabs = default;

        public string RoleName { get => _roleName; set=> _roleName = value; }
        public LocalizedStringHandler LocalizedRoleName { get => _localizedRoleName; set=> _localizedRoleName = value; }
        public string Content { get => _content; set => _content = value; }
        /// <summary>
        /// Exposed read-only so callers can iterate the prefabs without altering the serialized
        /// list.
        /// </summary>
        public IReadOnlyList<GameObject> ChildrenPrefabs => _additionalChildrenPrefabs;
    }
}
