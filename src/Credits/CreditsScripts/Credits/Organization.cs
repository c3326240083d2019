/*
 * Builds one organization block in the credits: a header with the organization's name, then for
 * each role a role heading carrying that role's extra child prefabs, followed by a content text.
 * The header, role headings and content texts all go straight under the root, in that order.
 */
using Rentetor.Tools.Localization;
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace Rentetor.ValleLia.PlayerRun.Credits
{
    public class Organization : CreditsEntry
    {
        [Serializable]
        private class Name
        {
            public string name;
            public LocalizedStringHandler localizedName;
        }

        [SerializeField] private Name _name;
        [SerializeField] private List<Role> _roles;

        [SerializeField] private TextMeshProUGUI _namePrefab;
        [SerializeField] private TextMeshProUGUI _rolePrefab;
        [SerializeField] private TextMeshProUGUI _contentPrefab;
        

        public override void SetUp(RectTransform root)
        {
            var current = root.InstantiateAsPrefab(_namePrefab, root);

            // A valid localized name wins for the shown text; the plain name is still used for
            // object names.
            if (_name.localizedName.IsValid())
            {
                current.text = _name.localizedName.GetLocalizedString();
            }
            else
            {
                current.text = _name.name;
            }

            current.name += " " + _name.name;

            foreach (var role in _roles)
            {
                current = root.InstantiateAsPrefab(_rolePrefab, root);

                current.text = role.RoleName;
                current.name += " " + _name.name + " " + role.RoleName;

                // Extra prefabs are parented to the role heading, not the root, so they travel
                // with it.
                foreach (var child in role.ChildrenPrefabs)
                {
                    current.transform.InstantiateAsPrefab(child, current.transform);
                }
                
                current = root.InstantiateAsPrefab(_contentPrefab, root);

                current.text = role.Content;
                // For an organization named Team and a role named Art, this clone's name gains "
                // Team Art Content".
                current.name += " " + _name.name + " " + role.RoleName + " Content";
            }
        }
    }
}
