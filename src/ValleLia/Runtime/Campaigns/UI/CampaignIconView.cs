/*
 * Base for a row of icon images: a subclass supplies the sprites for a campaign, and SetUp assigns
 * them to the images in order and hides the images past the last sprite.
 */
using System.Collections.Generic;
using Rentetor.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Rentetor.ValleLia.Campaigns
{
    /// <summary>A campaign's row of icons, one image each (the images left over are hidden).</summary>
    public abstract class CampaignIconView : CampaignSheetUiElement
    {
        [SerializeField] private List<Image> _images = new List<Image>();

        protected abstract void FillIcons(CampaignSheet instance, List<Sprite> icons);

        protected override void SetUp(CampaignSheet instance)
        {
            using (PoolableList<Sprite>.Pool(out List<Sprite> icons))
            {
                // A null campaign leaves the list empty, which hides every image.
                if (instance.IsNotNull()) FillIcons(instance, icons);
                for (int i = 0; i < _images.Count; i++)
                {
                    _images[i].sprite = icons.SafeGet(i);
                    // Sprites beyond the number of images are dropped.
                    _images[i].SafeSetGameobjectActive(i < icons.Count);
                }
            }
        }
    }
}
