/*
 * An FSM condition that passes only while the referenced purse holds at least one medal, so zero
 * or fewer medals fail it.
 */
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
[System.Obsolete("Use OutpostHasMedalConditions")]
[CreateAssetMenu(fileName = "HasMedalCondition", menuName = "MetalSlug/PlayerRun/Outpost/HasMedalCondition")]
public class HasMedalCondition : FsmCondition
{
    [SerializeField] private Purse _purse;

    public override bool IsValid()
    {
        return _purse.Medals > 0;
    }
}
}
