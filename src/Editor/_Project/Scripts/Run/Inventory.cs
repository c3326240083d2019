/*
 * Holds a run's weapon inventory as a list of weapon save records on a ScriptableObject asset. The
 * list lives in a lazily created Data object that Clear and Deserialize replace wholesale. Add,
 * insert and remove calls pass through the private CallUpdateCallback, which hands off to
 * TryCallUpdateCallbackOrDelay. The explicit interface method then invokes whatever listeners
 * RegisterUpdateCallback subscribed. Serialize and Deserialize round-trip the list as JSON with
 * JsonUtility.
 */
using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.Weapons;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    [CreateAssetMenu(fileName = "Inventory", menuName = "ValleLia/PlayerRun/Inventory")]
    class Inventory : RentetorScriptableObject, ISaveable, ILockableUpdateable
    {
        [Serializable]
        class Data
        {
            public List<PartySaveData.WeaponData> weapons =
                new List<PartySaveData.WeaponData>(50);
        }

        [SerializeField]
        protected Characteristic _startingAmmo;

        [NonSerialized]
        Data _saveData;
        /// <summary>
        /// Creates an empty Data on first access, so the methods below work before any Deserialize
        /// or Clear.
        /// </summary>
        Data SaveData => _saveData ?? (_saveData = new Data());

        internal int WeaponsCount => SaveData.weapons.Count;

        internal void AddWeapon(WeaponSheet weapon)
        {
            PartySaveData.WeaponData weaponData = new PartySaveData.WeaponData(weapon);
            // The record is built from the weapon either way, but ammo is only filled from the
            // _startingAmmo characteristic when the weapon is not null.
            if( weapon.IsNotNull() )
                weaponData.ammo = weapon.GetValue(_startingAmmo);

            SaveData.weapons.Add(weaponData);
            CallUpdateCallback();
        }

        internal void AddWeapon(PartySaveData.WeaponData weapon)
        {
            if( weapon == null || weapon.id.IsNullOrEmpty() )
            {
                Debug.LogError("Tried to add null weapon to Inventory", this);
                return;
            }

            // Records added here always enter the inventory with an empty slotId, whatever slot
            // they carried before.
            weapon.slotId = String.Empty;
            SaveData.weapons.Add(weapon);
            CallUpdateCallback();
        }

        internal void InsertWeapon(int index, PartySaveData.WeaponData weapon)
        {
            if( weapon == null || weapon.id.IsNullOrEmpty() )
            {
                Debug.LogError("Tried to add null weapon to Inventory", this);
                return;
            }

            weapon.slotId = String.Empty;
            SaveData.weapons.SafeInsert(index, weapon);
            CallUpdateCallback();
        }

        internal void RemoveWeapon(WeaponSheet weapon)
        {
            List<PartySaveData.WeaponData> weaponDatas
                = SaveData.weapons.FindAll(w => w.id == weapon.UniqueId);
            // The comparer returns 1 when w1 has less ammo, so entries end up in descending ammo
            // order. With matches holding 3 and 7 ammo, the 7-ammo entry comes first and is the
            // one removed.
            weaponDatas.Sort((w1, w2)
                => w1.ammo < w2.ammo ? 1 : -1);
            SaveData.weapons.Remove(weaponDatas.SafeGet(0));
            // Listeners are notified here even when no entry had a matching id.
            CallUpdateCallback();
        }

        internal void RemoveWeapon(PartySaveData.WeaponData weapon)
        {
            if( weapon == null || weapon.id.IsNullOrEmpty() )
            {
                Debug.LogError("Tried to remove null weapon from Inventory", this);
                return;
            }
            
            // Removal tries three matches in turn: the same record instance, then an entry with
            // equal id and ammo, then the same-id entry with the most ammo.
            List<PartySaveData.WeaponData> data = SaveData.weapons;
            int index = data.IndexOf(weapon);
            if( index >= 0 )
            {
                data.RemoveAt(index);
                CallUpdateCallback();
            }
            else
            {
                PartySaveData.WeaponData weaponData = data.Find(w =>
                    w.id == weapon.id && w.ammo == weapon.ammo);
                if( weaponData != null )
                {
                    data.Remove(weaponData);
                    CallUpdateCallback();
                }
                else
                {
                    List<PartySaveData.WeaponData> weaponDatas = data.FindAll(w =>
                        w.id == weapon.id);
                    weaponDatas.Sort((w1, w2) 
                        => w1.ammo < w2.ammo ? 1 : -1);
                    data.Remove(weaponDatas.SafeGet(0));
                    // This notifies listeners whether or not a same-id entry was found.
                    CallUpdateCallback();
                }
            }
        }

        internal string GetWeapon(int index)
        {
            // The null-conditional yields null when SafeGetWithDefault returns no record for the
            // index.
            return SaveData.weapons.SafeGetWithDefault(index)?.id;
        }

        internal PartySaveData.WeaponData GetWeaponData(int index)
        {
            return SaveData.weapons.SafeGetWithDefault(index);
        }

        // Save
        public void Clear()
        {
            // Replaces the data without calling the update callback, so listeners are not told the
            // inventory was emptied.
            _saveData = new Data();
        }

        public string Serialize()
        {
            return JsonUtility.ToJson(SaveData);
        }

        public void Deserialize(string json)
        {
            // Also replaces the list without notifying listeners.
            _saveData = JsonUtility.FromJson<Data>(json);
        }

        // ILockableUpdateable
        Action _onUpdatedCallback;
        public void RegisterUpdateCallback(Action callback, bool toggle)
        {
            // A toggle of true subscribes the callback and false unsubscribes it, so each register
            // should be paired with an unregister.
            if( toggle )
                _onUpdatedCallback += callback;
            else
                _onUpdatedCallback -= callback;
        }

        void CallUpdateCallback()
        {
            this.TryCallUpdateCallbackOrDelay();
        }

        void ILockableUpdateable.CallUpdateCallback()
        {
            // The null-conditional makes this a no-op when nothing is registered.
            _onUpdatedCallback?.Invoke();
        }
    }
}
