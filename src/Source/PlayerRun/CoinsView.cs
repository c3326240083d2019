/*
 * Displays the purse's coin count as culture-formatted text. It subscribes to purse updates while
 * enabled and refreshes at once on enable, so the text is right before any update arrives.
 */
using Rentetor.Tools;
using TMPro;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class CoinsView : MonoBehaviour
    {
        [SerializeField] private Purse _purse;
        [SerializeField] private TextMeshProUGUI _text;

        System.Action _onUpdateCallback;
        
        /// <summary>
        /// The cached lambda gives both subscribe and unsubscribe the same delegate.
        /// </summary>
        System.Action OnUpdateCallback => _onUpdateCallback ??= () => OnUpdate();
        
        private void OnEnable()
        {
            Register(true);
            OnUpdate();
        }
        
        private void OnDisable()
        {
            Register(false);
        }
        
        private void Register(bool toggle)
        {
            if (_purse)
            {
                _purse.RegisterUpdateCallback(OnUpdateCallback, toggle);
            }
        }
        
        private void OnUpdate()
        {
            // With no purse assigned, null is passed as the text.
            _text.SafeSetText(_purse?.Coins.ToCulture());
        }
    }
}
