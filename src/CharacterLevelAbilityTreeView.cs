/*
 * One pooled row showing a level number and its abilities. It holds no state of its own, so
 * Prepare and ResetElement do nothing, and a reused row shows only what its last SetupAbilities
 * call gave it.
 */
using System.Collections.Generic;
using Rentetor.ValleLia.Abilities;
using Rentetor.Tools;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    internal class CharacterLevelAbilityTreeView : MonoBehaviour, IPoolable
    {
        [SerializeField]
        private AbilityListContextView _view;
        [SerializeField]
        private IntTarget _levelTarget;

        public void SetupAbilities(int level, IEnumerable<Ability> abilities)
        {
            _levelTarget.SafeSetValue(level);
            _view.SetItems(abilities);
        }

        public void Prepare() { }
        public void ResetElement() { }
    }
}
