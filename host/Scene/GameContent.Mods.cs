using System.Collections.Generic;
using System.Linq;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.ValleLia.TacticMap.Weapons;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.ValleLia.Weapons;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Job 14: the weapon mods. Each mod gives an ability of its name, whose modifiers change the weapon; Extended Mag and
    /// Hollow Points come in two grades (a grade replaces the one before it); each system draws its mods from a distribution;
    /// a weapon holds two mods; the Hollow Points are for sale in the armory for pistols (locked there until bought); the
    /// region-1 boss (Tani Oh) gives three mods to choose from.
    /// </summary>
    internal partial class GameContent
    {
        public readonly Characteristic Damage = Asset<Characteristic>("Damage");
        public readonly Characteristic ModSlots = Asset<Characteristic>("ModSlots");
        public MissionReward ArsenalMod;

        private void Mods()
        {
            var weapons = Shared<WeaponsTable>().Get<List<WeaponSheet>>("_weapons");
            foreach (WeaponSheet weapon in weapons)
            {
                var values = weapon.Get<CharacteristicValues>("_characteristics").Get<List<CharacteristicValues.Entry>>("_entries");
                values.Add(new CharacteristicValues.Entry { characteristic = Damage, value = 2 });
                values.Add(new CharacteristicValues.Entry { characteristic = ModSlots, value = 2 });
            }
            WeaponSystem pistol = weapons[0].System, heavy = weapons[1].System;

            // The mods, each with its ability and what it changes (max ammo in %, damage and ammo cost added).
            WeaponModSheet Mod(string name, Characteristic characteristic, int add, int percent)
            {
                var mod = Asset<WeaponModSheet>(name);
                var ability = Asset<Ability>(name);
                Shared<AbilitiesTable>().Get<List<Ability>>("_abilities").Add(ability);
                Shared<WeaponModsTable>().Get<List<WeaponModSheet>>("_mods").Add(mod);
                Shared<WeaponModAbilityTable>().Get<List<WeaponModAbilityTable.Entry>>("_entries")
                    .Add(new WeaponModAbilityTable.Entry { mod = mod, abilities = { ability } });
                foreach (WeaponSystem system in new[] { pistol, heavy })
                {
                    var modifiers = new Modifiers();
                    modifiers.Get<List<Modifiers.Modifier>>("_entries").Add(new Modifiers.Modifier { characteristic = characteristic, add = add, percent = percent });
                    Shared<AbilityWeaponModifiersTable>().Get<List<AbilityWeaponModifiersTable.Entry>>("_entries")
                        .Add(new AbilityWeaponModifiersTable.Entry { ability = ability, system = system, modifiers = modifiers });
                }
                return mod;
            }
            WeaponModSheet magI = Mod("Extended Mag I", MaxAmmo, 0, 50), magII = Mod("Extended Mag II", MaxAmmo, 0, 100),
                hollowI = Mod("Hollow Points I", Damage, 1, 0), hollowII = Mod("Hollow Points II", Damage, 2, 0),
                trigger = Mod("Light Trigger", AmmoPerAttack, -1, 0);
            // The Handgun, shooting for free, has a light trigger of its own, which a mod can't give it twice.
            Ability lightTrigger = Shared<AbilitiesTable>().GetAbilityImmediate(trigger.name);
            weapons[0].Get<List<Ability>>("_abilities").Add(lightTrigger);
            Shared<ForbiddenModAbilitiesTable>().Get<List<Ability>>("_duplicateAbilities").Add(lightTrigger);
            var chains = Shared<WeaponModDependencyChainsTable>().Get<List<DependencyChain>>("_chains");
            chains.Add(new DependencyChain().Set("_mods", new List<WeaponModSheet> { magI, magII }));
            chains.Add(new DependencyChain().Set("_mods", new List<WeaponModSheet> { hollowI, hollowII })
                .Set("_prices", new List<DependencyChain.Price> { new DependencyChain.Price { system = pistol, price = 500 } }));

            // What each system draws: the first grades and the trigger (the chains' next grades come with them).
            var distributions = Shared<WeaponSystemModDistributionTable>().Get<WeaponSystemModDistribution>("_weaponModDistribution");
            foreach (WeaponSystem system in new[] { pistol, heavy })
            {
                var distribution = new WeaponModDistribution();
                foreach (WeaponModSheet mod in new[] { magI, hollowI, trigger }) distribution.Table.Add(mod, 10);
                distributions.Add(system, distribution);
            }
            // The armory's mod chains by system come from the same distributions; no mod stands for the AoE mods (there are none).
            Shared<FillWeaponModChains>().Get<List<WeaponSystemModDistributionTable>>("_systemDistributions").Add(Shared<WeaponSystemModDistributionTable>());
            Shared<WeaponModAoeOverrideTable>().Unwired("_genericAoe").Set("_genericAoe", null);
            foreach (WeaponModSheet mod in new[] { magI, magII, hollowI, hollowII, trigger })
                AddEntry(Shared<WeaponModSpriteTable>(), "_entries", mod, new UnityEngine.Sprite { name = mod.name + " icon" });
            Shared<FillArsenalModEntries>().Set("_maxSlot", ModSlots);
            Shared<CharacteristicUpgradeStyleDescriptor>().Get<List<Characteristic>>("_lowerIsBetter").Add(AmmoPerAttack);

            ArsenalMod = Asset<MissionReward>("Weapon Mods").Set("_rewardType", Asset<MissionRewardType>("ArsenalModType")).Set("_amount", 3);
            Missions["Tani Oh"].Set("_rewards", new List<MissionReward> { ArsenalMod });
        }
    }
}
