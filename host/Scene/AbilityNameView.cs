using Rentetor.ValleLia.Abilities;
using TMPro;
using UnityEngine;

namespace PlayerRun.Host
{
    /// <summary>
    /// The host's stand-in for an ability view's text and icon (art in the game): the ability's name and description, and the
    /// lower grade it replaces.
    /// </summary>
    public class AbilityNameView : AbilityUiElement
    {
        [SerializeField] private TMP_Text _text;
        [SerializeField] private string _format = "{0}";

        protected override void SetUp(AbilityContext instance)
        {
            string text = instance?.ability == null ? string.Empty : instance.DisplayName + (instance.description != null ? $": {instance.description}" : "")
                + (instance.requirement != null ? $" (replaces {instance.requirement.DisplayName})" : "");
            _text.text = text.Length == 0 ? text : string.Format(_format, text);
        }
    }
}
