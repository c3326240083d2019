using Rentetor.Tools.GUI.Popups;
using Rentetor.ValleLia.Abilities;
using UnityEngine;

namespace PlayerRun.Host
{
    /// <summary>
    /// The host's stand-in for the pointer over an ability's icon (art in the game): while the pointer is over it, the hovered
    /// link is the ability's id.
    /// </summary>
    public class AbilityLinkView : AbilityUiElement
    {
        [SerializeField] private LinkTrigger _trigger;

        protected override void SetUp(AbilityContext instance) => _trigger.SetLink(instance?.ability?.UniqueId);
    }
}
