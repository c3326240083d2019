/*
 * Describes one weapon as the inventory UI sees it: its owner, saved weapon data and sheet, plus a
 * cached string id, update callbacks, pooling and localization output. The id is built lazily and
 * cleared on each update or reset, so code that changes the fields should call CallUpdateCallback
 * afterwards. Pool copies the data fields into a pooled instance, which the caller disposes to
 * return it.
 */
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using System;

using Rentetor.Tools.Localization;

using UnityEngine;
using UnityEngine.Localization.SmartFormat.Core.Extensions;

using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Characters;

using Rentetor.Tools.ValueTarget;

namespace Rentetor.ValleLia.PlayerRun.UI
{
    [Serializable]
    partial class WeaponDataContext : IUpdateable, IPoolable
    {
        public const char ID_OWNER_SEPARATOR = '/';
        public const char ID_MOD_SEPARATOR = '|';

        public CharacterSheet owner;
        public PartySaveData.WeaponData weaponData;
        public WeaponSheet sheet;

        private Action _onUpdate;
        private string _computedId;

        /// <summary>
        /// Built from the owner, sheet and mod ids: owner "hero", sheet "rifle" and mods a and b
        /// give "hero/rifle|a|b". With no owner, the id starts with "inventory".
        /// </summary>
        public string UniqueId
        {
            get
            {
                if(_computedId == null) 
                {
                    using var builderPool = PoolableStringBuilder.Pool(out var builder);
                    if (owner.IsNull())
                        builder.Append("inventory");
                    else
                        builder.Append(owner.UniqueId);

                    if (sheet.IsNotNull())
                    {
                        builder.Append(ID_OWNER_SEPARATOR);
                        builder.Append(sheet.UniqueId);
                    }

                    var mods = weaponData?.mods;
                    // With no mods, the id ends after the sheet part.
                    if (mods.IsNullOrEmpty())
                        return _computedId = builder.ToString();

                    foreach (var mod in mods)
                    {
                        builder.Append(ID_MOD_SEPARATOR);
                        builder.Append(mod);
                    }

                    return _computedId = builder.ToString();
                }

                return _computedId;
            }
        }

        public string DisplayName => sheet?.DisplayName;

        public void RegisterUpdateCallback(Action callback, bool toggle)
        {
            if (toggle)
                _onUpdate += callback;
            else
                _onUpdate -= callback;
        }

        /// <summary>
        /// Clearing the cached id first lets listeners read a fresh UniqueId.
        /// </summary>
        public void CallUpdateCallback()
        {
            _computedId = null;
            _onUpdate?.Invoke();
        }

        /// <summary>
        /// Starts at -1 and returns to -1 on ResetElement.
        /// </summary>
        public int inventoryIndex = -1;
        
        public void Prepare() { }

        /// <summary>
        /// Clears every data field and the cached id; registered callbacks are left in place.
        /// </summary>
        public void ResetElement()
        {
            _computedId = null;
            owner = null;
            weaponData = null;
            sheet = null;
            inventoryIndex = -1;
        }

        public void Dispose() => StaticPooler.Free(this);

        public override string ToString()
        {
            return $"Owner {owner} | Weapon {sheet} | Slot {weaponData?.slotId}";
        }
    }
    partial class WeaponDataContext : ILocalizable
    {
        public void WriteLocalization(IFormattingInfo formattingInfo)
        {
            // A null format also goes to the default branch.
            switch (formattingInfo.Format?.RawText)
            {
                // Only "o", "owner", "O" and "Owner" write the owner's name; anything else,
                // including no format, writes the weapon sheet's name.
                case "o":
                case "owner":
                case "O":
                case "Owner":
                    formattingInfo.WriteFormat(owner, "{DisplayName}");
                    break;
                case "w":
                case "weapon":
                case "W":
                case "Weapon":
                default:
                    formattingInfo.WriteFormat(sheet, "{DisplayName}");
                    break;

            }
    
        }
    }
    partial class WeaponDataContext
    {
        public WeaponDataContext Pool()
        {
            Pool(out var result);
            return result;
        }

        /// <summary>
        /// Callbacks and the cached id are not copied. The returned disposable is the copy itself,
        /// so disposing it frees the copy to the pool.
        /// </summary>
        public IDisposable Pool(out WeaponDataContext result)
        {
            result = StaticPooler<WeaponDataContext>.Get();
            result.owner = owner;
            result.weaponData = weaponData;
            result.sheet = sheet;
            result.inventoryIndex = inventoryIndex;
            return result;
        }
    }
}
