/*
 * Rebuilds the player's strategic asset lists from the party save. Each stored ability name is
 * resolved to an Ability, then to a special action, and a UI context is made for it. Both results
 * are pushed into the shared proxy list and context list at the end. The bool value switches
 * between one entry per remaining use and one entry per asset.
 */
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.UI;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class FillPlayerStrategicAsset : TransitionView
    {
        [SerializeField] private PartySaveData _playerParty = null;
        [SerializeField] private AbilitiesTable _abilitiesTable = null;
        [SerializeField] private AbilitySpecialActionsTable _specialActionsTable = null;
        [SerializeField] private SpecialActionProxyList _playerAssets = null;
        [SerializeField] private SpecialActionUiContextList _playerAssetContexts = null;
        [SerializeField] private BoolValueRef _duplicatedAssets = null;

        protected override IEnumerator GetRun()
        {
            // Existing contexts are freed and the list cleared before new ones are made, so
            // contexts from an earlier run do not stay in the shared list.
            _playerAssetContexts.GetValue.FreeAndClear();

            using (_playerParty.PoolStrategicAssets(out List<string> abilityNames))
            {
                using (PoolableList<SpecialActionProxy>.Pool(out List<SpecialActionProxy> specialActions))
                {
                    using (PoolableList<SpecialActionUiContext>.Pool(out List<SpecialActionUiContext> specialActionContexts))
                    {
                        foreach (string abilityName in abilityNames)
                        {
                            Ability ability = _abilitiesTable.GetAbilityImmediate(abilityName);
                            // Names with no ability, or whose ability has no mapped special
                            // action, are skipped silently.
                            if (ability.IsNull() || !_specialActionsTable.TryGetValue(ability, out SpecialActionProxy action))
                            {
                                continue;
                            }

                            if (_duplicatedAssets.SafeGetOrDefault())
                            {
                                // Duplicated mode: with 2 uses left, the action and a fresh
                                // context are each added twice; with 0 uses left, nothing is added
                                // for it.
                                int count = _playerParty.GetStrategicAssetUsesLeft(action);

                                for (int j = 0; j < count; j++)
                                {
                                    specialActions.Add(action);
                                    SpecialActionUiContext context = SpecialActionUiContext.Get();
                                    context.SA = action;
                                    specialActionContexts.Add(context);
                                }
                                continue;
                            }

                            // Single mode: the action list keeps each action once, while a context
                            // is still added for every resolved name.
                            specialActions.AddNotNullNoDuplicate(action);
                            {
                                SpecialActionUiContext context = SpecialActionUiContext.Get();
                                context.SA = action;
                                specialActionContexts.Add(context);
                            }
                        }

                        // Synchronizing happens inside the using blocks, while the pooled lists
                        // are still in hand.
                        _playerAssets.SafeSynchronize(specialActions);
                        _playerAssetContexts.SafeSynchronize(specialActionContexts);
                    }
                }
            }
            yield break;
        }
    }
}
