using System.Collections.Generic;
using System.Linq;

namespace Rentetor
{
    /// <summary>The text that describes an object, as items (lines of text, blank lines, a weapon preview...) that a popup shows.</summary>
    public class Description
    {
        private readonly List<(EItemType Type, string Value)> _items = new List<(EItemType, string)>();

        /// <summary>The lines of text, a blank line for each space.</summary>
        public string Text => string.Join("\n", _items.Where(i => i.Type != EItemType.WeaponPreview).Select(i => i.Value));

        public Description(string text)
        {
            if (!string.IsNullOrEmpty(text)) AddItem(EItemType.Text, text);
        }

        public void AddItem(EItemType type = EItemType.Space, string value = null) => _items.Add((type, type == EItemType.Space ? string.Empty : value));

        public override string ToString() => Text;
    }
}
