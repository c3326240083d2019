using System.Collections;
using System.Collections.Generic;
using Rentetor.Tools.FSM;
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.ValleLia.PlayerRun.Outpost;
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.ValleLia.Weapons;
using UnityEngine;

namespace PlayerRun.Host
{
    /// <summary>
    /// The outpost shop's weapon trade, which the game's flow leaves to its shop's art (the obsolete OutpostController did it):
    /// <see cref="EStep.Stock"/> puts each weapon of the stock on sale at the price the outpost's table gives it (by the difficulty);
    /// <see cref="EStep.Place"/> gives the weapon offer bought to the slot picked (the character's, or the inventory's, as
    /// OutpostController did); <see cref="EStep.Sell"/> sells the weapon of the slot picked at the table's selling price,
    /// then offers it back at that price (the mod offers for it not bought yet are withdrawn, and let go when picked).
    /// </summary>
    public class ShopWeaponTransition : TransitionView
    {
        public enum EStep { Stock, Place, Sell }

        [SerializeField] private EStep _step;
        [SerializeField] private List<WeaponSheet> _stock = new List<WeaponSheet>();
        [SerializeField] private OutpostItemPricesTable _prices;
        [SerializeField] private OutpostEntryList _entries;
        [SerializeField] private OutpostEntryList _modEntries;
        [SerializeField] private OutpostEntryReference _selectedEntry;
        [SerializeField] private WeaponDataContextReference _slot;
        [SerializeField] private PartySaveData _playerParty;
        [SerializeField] private Inventory _inventory;
        [SerializeField] private Purse _purse;
        [SerializeField] private Characteristic _maxAmmo;
        [SerializeField] private CharacteristicWeaponModifiersFactory _modifiers;

        protected override IEnumerator GetRun()
        {
            if (_step == EStep.Stock)
            {
                _entries.Clear();
                foreach (WeaponSheet weapon in _stock) _entries.Add(Offer(weapon, _prices.GetWeaponPrice(weapon.UniqueId, EOutpostPurchaseMode.Purchase)));
                yield break;
            }
            WeaponDataContext slot = _slot.Object;
            _slot.SetObject(null);
            if (_step == EStep.Sell)
            {
                WeaponSheet sold = slot?.sheet;
                if (sold == null) yield break;
                int price = _prices.GetWeaponPrice(sold.UniqueId, EOutpostPurchaseMode.Sell);
                if (slot.owner == null) _inventory.RemoveWeapon(slot.weaponData);
                else _playerParty.RemoveWeapon(slot.owner, slot.weaponData);
                _purse.AddCoins(price);
                _entries.Add(Offer(sold, price));
                foreach (OutpostEntry offer in _modEntries.GetValue.FindAll(o => !o.Purchased && o.ModReward.Owner == slot.owner && o.ModReward.WeaponSheet == sold))
                {
                    _modEntries.Remove(offer);
                    _selectedEntry.RegisterObject(offer, false);
                }
                yield break;
            }
            OutpostEntry entry = _selectedEntry.Object;
            if (entry?.Weapon == null || entry.ModReward != null) yield break;
            if (slot?.owner == null)
            {
                _inventory.AddWeapon(entry.Weapon);
                yield break;
            }
            string slotId = _playerParty.AddWeapon(slot.owner, entry.Weapon, _inventory);
            _playerParty.InitWeaponStartingAmmo(slot.owner, entry.Weapon, slotId, _maxAmmo, _modifiers);
        }

        /// <summary>A shop offer of <paramref name="weapon"/> alone (the game's OutpostEntry takes a weapon only with a mod).</summary>
        private static OutpostEntry Offer(WeaponSheet weapon, int price)
        {
            var entry = (OutpostEntry)System.Activator.CreateInstance(typeof(OutpostEntry), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,
                null, new object[] { price }, null);
            typeof(OutpostEntry).GetProperty(nameof(OutpostEntry.Weapon)).SetValue(entry, weapon);
            return entry;
        }
    }
}
