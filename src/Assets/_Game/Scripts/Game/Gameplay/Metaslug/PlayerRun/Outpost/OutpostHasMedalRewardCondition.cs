/*
 * FSM condition asset that holds only while the medal reward choice list has at least one entry;
 * an empty list makes IsValid return false.
 */
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    [CreateAssetMenu(fileName = "OutpostHasMedalRewardCondition", menuName = "MetalSlug/PlayerRun/Outpost/OutpostHasMedalRewardCondition")]
    public class OutpostHasMedalRewardCondition : FsmCondition
    {
        [SerializeField]
        private MedalRewardChoiceList _medalRewardChoices;

        public override bool IsValid()
        {
            return _medalRewardChoices.Count > 0;
        }
    }
}
