/*
 * Each time this component is enabled, it shows or hides a target based on a dialog condition. The
 * target is its own GameObject when none is assigned, and nothing changes when no condition is
 * set.
 */
using UnityEngine;
namespace Rentetor.ValleLia.PlayerRun.Narration
{
    internal class DialogConditionActivateGameobject : MonoBehaviour
    {
        [SerializeField] private DialogCondition _condition = null;
        [SerializeField] private GameObject _gameObject = null;

        private void OnEnable()
        {
            if(_condition.IsNull()) return;

            bool isValid = _condition.IsValid;
            (_gameObject.IsNull() ? gameObject : _gameObject).SafeSetActive(isValid);
        }
    }
}
