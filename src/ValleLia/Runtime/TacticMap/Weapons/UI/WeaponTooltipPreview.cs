namespace Rentetor.ValleLia.TacticMap.Weapons.UI
{
    /// <summary>The preview a weapon's tooltip plays: a unit (by id) attacking with a weapon (by id); one at a time.</summary>
    public static class WeaponTooltipPreview
    {
        public static string UnitId { get; private set; }
        public static string WeaponId { get; private set; }

        public static void Set(string unitId, string weaponId)
        {
            UnitId = unitId;
            WeaponId = weaponId;
        }

        /// <summary>Stops the preview playing; false when none was.</summary>
        public static bool TryKill()
        {
            bool playing = WeaponId != null;
            UnitId = WeaponId = null;
            return playing;
        }

        /// <summary>Adds the preview of <paramref name="weaponId"/> in the hands of <paramref name="unitId"/> to the description.</summary>
        public static void AddWeaponPreview(this Description description, string unitId, string weaponId)
            => description.AddItem(EItemType.WeaponPreview, unitId + "/" + weaponId);
    }
}
