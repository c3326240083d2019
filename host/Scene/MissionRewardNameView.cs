using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.Missions.UI;
using TMPro;
using UnityEngine;

namespace PlayerRun.Host
{
    /// <summary>The host's stand-in for a reward's art in a reward view (its icon and count): its name and amount.</summary>
    public class MissionRewardNameView : MissionRewardUiElement
    {
        [SerializeField] private TMP_Text _text;

        protected override void SetUp(MissionReward instance) => _text.text = instance == null ? null : MissionScreenView.Reward(instance);
    }
}
