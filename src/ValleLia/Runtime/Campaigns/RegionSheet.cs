using UnityEngine;

namespace Rentetor.ValleLia.Campaigns
{
    /// <summary>A region of a campaign, with the rewards its missions and its boss give.</summary>
    [CreateAssetMenu(fileName = "RegionSheet", menuName = "ValleLia/Campaigns/RegionSheet")]
    public class RegionSheet : RentetorScriptableObject
    {
        [SerializeField] private int _creditPerMission;
        [SerializeField] private int _creditBossKill;
        [SerializeField] private int _tokenBossKill;

        public string UniqueId => name;
        public int CreditPerMission => _creditPerMission;
        public int CreditBossKill => _creditBossKill;
        public int TokenBossKill => _tokenBossKill;
    }
}
