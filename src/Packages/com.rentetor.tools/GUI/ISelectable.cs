using UnityEngine;

namespace Rentetor.Tools.GUI
{
    /// <summary>An item a selector can show: a name and an icon.</summary>
    public interface ISelectable
    {
        Sprite Sprite { get; }
        string DisplayName { get; }
    }
}
