using UnityEngine;
using UnityEngine.UI;

namespace Rentetor.Tools.ValueTarget
{
    /// <summary>Shows a sprite on its image (that of its GameObject when none is set).</summary>
    public class SpriteTarget : ValueTarget<Sprite>
    {
        [SerializeField] private Image _image;

        protected override void UpdateTarget(Sprite value)
        {
            if (_image == null) _image = GetComponent<Image>();
            if (_image != null) _image.sprite = value;
        }
    }
}
