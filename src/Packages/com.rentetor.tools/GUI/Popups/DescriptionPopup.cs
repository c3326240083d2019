using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Values;

namespace Rentetor.Tools.GUI.Popups
{
    /// <summary>
    /// A tooltip popup: shows the text of the description it is given, and the view of its object that an override of its
    /// kind gives. Open while a link is hovered: the link's description is the first one its resolvers find.
    /// </summary>
    public class DescriptionPopup : MonoBehaviour
    {
        [SerializeField] private TMP_Text _text;
        [SerializeField] private StringValue _hoverLink;
        [SerializeField] private List<LinkResolverModule> _resolvers = new List<LinkResolverModule>();
        [SerializeField] private List<DescriptionOverride> _overrides = new List<DescriptionOverride>();

        private Action _onLinkChanged;

        private Action OnLinkChanged => _onLinkChanged ??= () => Show(Resolve(_hoverLink.GetValue));

        /// <summary>Shows <paramref name="description"/> (null: closes the popup).</summary>
        public void Show(Description description)
        {
            _text.SafeSetText(description?.Text);
            foreach (DescriptionOverride descriptionOverride in _overrides)
                if (descriptionOverride.TryShow(this, description)) description = null;
        }

        private Description Resolve(string link)
        {
            if (string.IsNullOrEmpty(link)) return null;
            foreach (LinkResolverModule resolver in _resolvers)
                if (resolver.TryGetValue(link, out Description description)) return description;
            return null;
        }

        private void OnEnable()
        {
            if (_hoverLink == null) return;
            _hoverLink.Listen(this, OnLinkChanged, true);
            OnLinkChanged();
        }

        private void OnDisable() => _hoverLink.Safe()?.Listen(this, OnLinkChanged, false);
    }
}
