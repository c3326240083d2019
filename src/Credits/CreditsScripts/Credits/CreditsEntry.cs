/*
 * Base asset for a credits block that adds its own UI under a given root.
 */
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Credits
{
    public abstract class CreditsEntry : RentetorScriptableObject
    {
        public abstract void SetUp(RectTransform root);
    }
}
