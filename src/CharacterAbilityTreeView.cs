/*
 * Lists one row per level of the current character's ability tree, with separators. SetUp looks up
 * the tree, resizes the pooled rows and separators to LevelMax in one FreeOrGetCount call, then
 * fills each row with that level's abilities. FillPools collects existing children of both pool
 * roots into _views and _separators.
 */
using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    [AddComponentMenu("ValleLia/Barracks/UI/CharacterAbilityTreeView")]
    internal class CharacterAbilityTreeView : CharacterSheetUiElement
    {
        /// <summary>
        /// Gives the generic pooler a concrete [Serializable] type so the _pooler field can be
        /// serialized.
        /// </summary>
        [Serializable]
        class CharacterLevelAbilityTreeViewPooler : BehaviourPooler<CharacterLevelAbilityTreeView>
        {
            public CharacterLevelAbilityTreeViewPooler(int initialCount) : base(initialCount) { }
        }
        
        [SerializeField]
        private CharacterAbilityTreesTable _abilityTreeTable;

        [SerializeField]
        private CharacterLevelAbilityTreeViewPooler _pooler;
        [SerializeField]
        private TransformPooler _separatorPooler;
        
        [SerializeField]
        private List<CharacterLevelAbilityTreeView> _views;
        [SerializeField]
        private List<PoolableTransform> _separators;

        protected override void SetUp(CharacterSheet sheet)
        {
            if(sheet.IsNull() || !_abilityTreeTable.TryGetAbilityTree(sheet, out var tree)) {
                // A count of 0 frees every row and separator, so an unknown character shows an
                // empty tree.
                _pooler.FreeOrGetCount(_views, 0, _separatorPooler, _separators);
                return;
            }

            int levelMax = tree.LevelMax;

            _pooler.FreeOrGetCount(_views, levelMax, _separatorPooler, _separators);
            
            for (int index = 0; index < levelMax; index++) {
                // Rows are zero-based and levels one-based. With LevelMax 3, rows 0, 1 and 2 show
                // levels 1, 2 and 3.
                int level = index + 1;
                // The temporary list goes back to the pool when the block ends, once the row has
                // been given it.
                using (var abilities = PoolableList<Ability>.Pool()) {
                    var list = abilities.List;
                    tree.FillAbilities(level, list);
                    _views[index].SetupAbilities(level, list);
                }
            }
        }

        /// <summary>
        /// Refills _views and _separators from whatever components sit under the pool roots.
        /// </summary>
        private void FillPools()
        {
            if(_pooler.Root.IsNotNull()) {
                _pooler.Root.GetComponentsInChildren(_views);
            }

            if(_separatorPooler.Root.IsNotNull()) {
                _separatorPooler.Root.GetComponentsInChildren(_separators);
            }
        }
    }
}
