using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.Tools.Tutorials
{
    /// <summary>A tutorial: its popup, shown once a profile, on a screen where all its conditions hold.</summary>
    [CreateAssetMenu(fileName = "Tutorial", menuName = "Rentetor/Tutorials/Tutorial")]
    public class Tutorial : RentetorScriptableObject, IUniqueId
    {
        [SerializeField] private List<TutorialCondition> _conditions = new List<TutorialCondition>();
        [SerializeField] private TutorialPopupAsset _popup;

        public string UniqueId => name;
        public TutorialPopupAsset Popup => _popup;

        public bool ConditionsHold() => _conditions.TrueForAll(c => c != null && c.IsValid);
    }
}
