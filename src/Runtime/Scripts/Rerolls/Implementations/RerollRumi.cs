/*
 * Rerolls the outpost shop by finding the scene's outpost init transition and having it reroll
 * with a fresh seed.
 */
using Rentetor.ValleLia.PlayerRun.Outpost;
using Rentetor.Tools;
using Rentetor.Tools.Extensions;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Rerolls
{
    public class RerollRumi : RerollImplementation
    {
        [SerializeField]
        private RandomThreadAsset _random;
        
        public override void Perform()
        {
            InitOutpostTransition outpost = FindObjectOfType<InitOutpostTransition>();
            int seed = _random.GetRandomSeed();
            // This relies on an InitOutpostTransition being present in the loaded scene when the
            // reroll happens.
            outpost.ReRollShop(seed).Foreach();
        }
    }
}
