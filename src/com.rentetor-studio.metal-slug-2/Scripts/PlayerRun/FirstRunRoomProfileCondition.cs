/*
 * Room profile condition asset, creatable from the asset menu, whose IsValid returns false as a
 * constant without reading its serialized negation flag or first-run campaign condition.
 */
using Rentetor.ValleLia.LevelBuilding;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.Tools;

using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [SafeInitializeOnLoad]
    [CreateAssetMenu(fileName = "FirstRunRoomProfileCondition", menuName = "MetalSlug/PlayerRun/Narration/Conditions/FirstRunRoomProfileCondition")]
    internal class FirstRunRoomProfileCondition : RoomProfileCondition
    {
        [SerializeField]
        private bool _not;

        [SerializeField]
        private FirstRunCampaignCondition _condition;

        public override bool IsValid()
        {
            return false;
        }
    }
}
