/*
 * Tutorial condition that is true once the purse holds at least one medal; zero or a negative
 * count gives false.
 */
using Rentetor.Tools.Tutorials;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Tutorials
{
    [CreateAssetMenu(fileName = "HasAnyMedalsTutorialCondition.tutoCondition.asset", menuName = "ValleLia/Tutorials/HasAnyMedalsTutorialCondition")]
    internal class HasAnyMedalsTutorialCondition : TutorialCondition
    {
        [SerializeField] private Purse _purse = default;

        protected override bool Compute()
        {
            return _purse.Medals > 0;
        }
    }
}
