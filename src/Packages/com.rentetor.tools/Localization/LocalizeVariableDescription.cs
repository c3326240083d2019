using UnityEngine;

namespace Rentetor.Tools.Localization
{
    /// <summary>A variable the localized texts read (a count, a name...), by the key its smart strings give it.</summary>
    [CreateAssetMenu(fileName = "LocalizeVariableDescription", menuName = "Rentetor/Localization/LocalizeVariableDescription")]
    public class LocalizeVariableDescription : RentetorScriptableObject
    {
        [SerializeField] private string _smartKey;

        public string SmartKey => string.IsNullOrEmpty(_smartKey) ? name : _smartKey;
    }
}
