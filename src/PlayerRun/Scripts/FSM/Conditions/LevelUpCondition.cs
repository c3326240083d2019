/*
 * FSM condition that holds while at least one party member can level up under the XP table. It
 * stops at the first such member and is false for an empty party.
 */
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(fileName = nameof(LevelUpCondition), menuName = "MetalSlug/PlayerRun/" + nameof(LevelUpCondition))]
    internal class LevelUpCondition : FsmCondition
    {
        #region Fields
        [SerializeField]
        private PartySaveData _playerParty = default;
        [SerializeField]
        private XpTable _xpTable = default;
        #endregion

        #region Main
        public override bool IsValid()
        {
            for (int p = 0, pCount = _playerParty.Count; p < pCount; p++)
            {
                if (_playerParty.CanLevelUp(p, _xpTable, out int _, out bool _)) return true;
            }
            return false;
        }
        #endregion
    }
}
