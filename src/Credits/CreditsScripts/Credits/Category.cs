/*
 * Adds one credits line under the given root: it clones the name text prefab, shows the configured
 * name and appends that name to the clone's object name.
 */
using TMPro;
using System;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Credits
{
    internal class Category : CreditsEntry
    {
        [Serializable]
        private class Name
        {
            public string name;
        }

        [SerializeField] private Name _name;
        [SerializeField] private TextMeshProUGUI _namePrefab = default;

        public override void SetUp(RectTransform root)
        {
            TextMeshProUGUI current = root.InstantiateAsPrefab(_namePrefab, root);

            current.text = _name.name;
            current.name += " " + _name.name;
        }
    }
}
