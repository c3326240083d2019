using System.Collections.Generic;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.Weapons;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Jobs 13 and 15: the arsenal's weapons and who masters them, the arsenal and strategic-asset rewards, the strategic assets
    /// (each given by an ability).
    /// </summary>
    internal partial class GameContent
    {
        public MissionReward Arsenal, StrategicAsset;
        public readonly SpecialActionProxyList AllStrategicAssets = Asset<SpecialActionProxyList>("AllStrategicAssets");

        private void Rewards(GameAssets assets)
        {
            // Three more weapons for the arsenal; everyone masters pistols and heavy weapons.
            var table = Shared<WeaponsTable>().Get<List<WeaponSheet>>("_weapons");
            WeaponSystem pistol = table[0].System, heavy = table[1].System;
            table.AddRange(new[] { Weapon("Laser Gun", heavy, 100, 1), Weapon("Flame Shot", heavy, 50, 1), Weapon("Magnum", pistol, 12, 1) });
            foreach (CharacterSheet character in assets.Characters.GetValue)
                Shared<WeaponMasteryTable>().Get<List<WeaponMasteryTable.CharacterEntry>>("_characters")
                    .Add(new WeaponMasteryTable.CharacterEntry { character = character, systems = { pistol, heavy } });

            // The arsenal offers the weapons the profile has unlocked.
            Shared<Rentetor.ValleLia.PlayerRun.Arsenal.FillArsenalEntries>().Set("_weaponUnlockedPredicate", Shared<WeaponIsUnlockedPredicate>());
            // A weapon put in the inventory starts at its max ammo; one dragged between a slot and the inventory keeps its ammo, up to its max.
            Shared<Inventory>().Set("_startingAmmo", MaxAmmo);
            Shared<InventoryWeaponFactory>().Set("_maxAmmo", MaxAmmo);

            // The strategic assets, each given by an ability (the party holds one at a time: Scene.Rewards).
            foreach (string name in new[] { "Air Strike", "Supply Drop", "Radio Jammer" })
            {
                var ability = Asset<Ability>(name);
                Shared<AbilitiesTable>().Get<List<Ability>>("_abilities").Add(ability);
                var asset = Asset<SpecialActionProxy>(name);
                Shared<AbilitySpecialActionsTable>().Get<List<AbilitySpecialActionsTable.Entry>>("_entries")
                    .Add(new AbilitySpecialActionsTable.Entry { ability = ability, specialAction = asset });
                AllStrategicAssets.Add(asset);
            }

            // The rewards: three weapons to choose from, two strategic assets; the Desert Patrol gives both, the Market Ambush an asset.
            Arsenal = Asset<MissionReward>("Arsenal").Set("_rewardType", Asset<MissionRewardType>("ArsenalType")).Set("_amount", 3);
            StrategicAsset = Asset<MissionReward>("Strategic Asset").Set("_rewardType", Asset<MissionRewardType>("StrategicAssetType")).Set("_amount", 2);
            Missions["Desert Patrol"].Set("_rewards", new List<MissionReward> { Arsenal }).Set("_secondaryRewards", new List<MissionReward> { StrategicAsset });
            Missions["Market Ambush"].Set("_rewards", new List<MissionReward> { StrategicAsset });
        }
    }
}
