/*
 * An IMGUI debug window that adds coins or medals to the purse, clears bought shop rewards and
 * controls the seed used to re-roll the outpost shop. DrawTool runs on each GUI pass and draws its
 * sections in a fixed order, and every button click acts within that same pass. The seed state is
 * held in _overrideSeed. While it is null the field shows the current map node's seed. A random
 * pick, a typed value or the bound input action sets it, and Reset clears it. Every seed change
 * ends in FillRandom, which passes the init transition's ReRollShop result to Run.
 */
using System;
using Rentetor.Tools.Extensions;
using UnityEngine;
using UnityEngine.InputSystem;
using Values;
using Rentetor.Tools;
using Rentetor.Tools.Inputs;
using Rentetor.Tools.IMGUI;
using Random = UnityEngine.Random;

namespace Rentetor.ValleLia.StrategicMap
{
    using PlayerRun;
    using PlayerRun.Outpost;
    using Campaigns;
    using Missions;

    public class OutpostAdminInterface : BaseAdminInterface
    {
        [SerializeField] private Purse               _purse;
        [SerializeField] private StrategicMapContext _mapContext;

        [SerializeField] private ColorValueRef _overrideColor;
        [SerializeField] private ColorValueRef _baseColor;

        [SerializeField] private InitOutpostTransition _initTransition;

        [SerializeField] private InputActionValueRef _randomSeedAction;
        /// <summary>
        /// Null means no override is active, so the seed row shows and uses the map context's
        /// current node seed.
        /// </summary>
        private                  int?                 _overrideSeed;

        private GUILayoutOption                     _noExpandWidth;
        private Action<InputAction>                 _onPerformRandomSeedCallback;
        /// <summary>
        /// Both members create their value once and then reuse it, so GUI passes do not build new
        /// objects and registration and removal get the same delegate instance.
        /// </summary>
        private GUILayoutOption                     NoExpandWidth             => _noExpandWidth ?? (_noExpandWidth = GUILayout.ExpandWidth(false));
        private Action<InputAction>                 OnPerformRandomSeedCallback => _onPerformRandomSeedCallback ?? (_onPerformRandomSeedCallback = OnPerformRandomSeed);

        protected override void Register(bool toggle)
        {
            base.Register(toggle);
            // The input action follows the same toggle that is passed to the base registration.
            _randomSeedAction.SafeRegisterPerform(OnPerformRandomSeedCallback, toggle);
        }

        protected override void DrawTool(int windowID)
        {
            GUILayout.Label("Currencies", RentetorGUIStyles.BoldTitleCentered);
            FillPurse();
            Medals();
            GUILayout.Space(10f);
            GUILayout.Label("Rewards", RentetorGUIStyles.BoldTitleCentered);
            Rewards();
            DrawRandom();
        }

        private void FillPurse()
        {
            GUILayout.Label("Coins", RentetorGUIStyles.BoldTitleCentered);
            using (new GUILayout.HorizontalScope())
            {
                DrawButtons(AddCoins, 10, 100, 1000);
            }
        }

        private void Medals()
        {
            GUILayout.Label("Medals", RentetorGUIStyles.BoldTitleCentered);
            using (new GUILayout.HorizontalScope())
            {
                DrawButtons(AddMedals, 1, 5, 10);
            }
        }

        /// <summary>
        /// Draws one "+N" button per value inside the caller's horizontal scope, and a click
        /// invokes the callback with that N. For example, clicking "+100" under Coins calls
        /// AddCoins(100).
        /// </summary>
        private void DrawButtons(Action<int> callback, params int[] values)
        {
            foreach (int value in values)
            {
                if (GUILayout.Button("+" + value))
                {
                    callback.Invoke(value);
                }
            }
        }

        private void AddCoins(int value)
        {
            _purse.AddCoins(value);
        }

        private void AddMedals(int value)
        {
            _purse.AddMedals(value);
        }

        private void Rewards()
        {
            if (!GUILayout.Button("Reset medal and ammo rewards"))
            {
                return;
            }

            // The scene is searched only when the button is clicked, and if no ShopBuyController
            // is found nothing is cleared.
            var shopBuyController = FindObjectOfType<ShopBuyController>();

            if (shopBuyController.IsNotNull())
            {
                shopBuyController.ClearBoughtRewards();
            }
        }

        private void DrawRandom()
        {
            // Without an init transition there is nothing to re-roll, so the seed row is not
            // drawn.
            if (_initTransition.IsNull())
            {
                return;
            }

            var noExpandWidth = NoExpandWidth;
            var seed          = _mapContext.CurrentNodeSeed;
            var hasOverride   = _overrideSeed != null;
            // validateSeed is the value shown in the text field: the override if one is set,
            // otherwise the node seed.
            var validateSeed  = hasOverride ? _overrideSeed!.Value : seed;

            using (new GUILayout.HorizontalScope())
            {
                using (new GUIColorScope(_overrideColor))
                {
                    if (GUILayout.Button("Random Seed", noExpandWidth) && CallRandomSeed(out int newSeed))
                    {
                        // Updating validateSeed here lets the text field show the new seed in this
                        // same pass, and keeps the comparison below from mistaking it for typed
                        // input.
                        validateSeed = newSeed;
                    }
                }
                
                using (new GUIColorScope(hasOverride ? _overrideColor : _baseColor))
                {
                    // Only text that parses and differs from the shown value counts as an edit.
                    // Typing "42" while 17 is shown sets the override to 42 and re-rolls once.
                    // Text that does not parse is ignored, and the field shows validateSeed again
                    // on the next pass.
                    if (int.TryParse(GUILayout.TextField(validateSeed.ToString()), out int userSeed) && userSeed != validateSeed)
                    {
                        _overrideSeed = validateSeed = userSeed;
                        FillRandom(validateSeed);
                    }
                    
                    // Re-rolls with the shown seed and leaves the override state as it is.
                    if (GUILayout.Button("Reload", noExpandWidth))
                    {
                        FillRandom(validateSeed);
                    }
                }

                using (new GUIColorScope(_baseColor))
                {
                    // Drops the override and re-rolls with the node seed.
                    if (GUILayout.Button("Reset", noExpandWidth))
                    {
                        _overrideSeed = null;
                        validateSeed  = seed;
                        FillRandom(validateSeed);
                    }
                }
            }
        }

        private bool CallRandomSeed(out int newSeed)
        {
            // When Active is false nothing changes and false is returned, so the input action has
            // no effect then.
            if (!Active)
            {
                newSeed = 0;
                return false;
            }

            // Unity's integer Random.Range excludes its maximum, so int.MaxValue itself is never
            // picked.
            newSeed = Random.Range(int.MinValue, int.MaxValue);
            _overrideSeed = newSeed;
            FillRandom(newSeed);
            return true;
        }

        protected void FillRandom(int seed)
        {
            Run(_initTransition.ReRollShop(seed));
        }

        /// <summary>
        /// The new seed is discarded here, and the window picks it up from _overrideSeed on its
        /// next pass.
        /// </summary>
        private void OnPerformRandomSeed(InputAction inputAction) => CallRandomSeed(out _);
    }
}
