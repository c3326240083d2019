/*
 * Passes once the configured epilogue is marked as played, so later dialog can depend on that
 * epilogue having been seen.
 */
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    [CreateAssetMenu(fileName = "CharacterEpilogueCondition", menuName = "MetalSlug/PlayerRun/Narration/Conditions/CharacterEpilogueCondition")]
    internal class CharacterEpilogueCondition : SavableDialogCondition
    {
        [SerializeField] private Epilogue _epilogue;

        protected override bool Compute()
        {
            return _epilogue.HasBeenPlayed;
        }
    }
}
