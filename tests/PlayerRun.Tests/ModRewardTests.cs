/*
 * Drives a scripted session of a run through the first region's boss and checks the weapon-mod
 * reward that follows: how many offers are drawn, which mods are left out, how offers spread over
 * characters, and how a higher grade replaces a lower one. The scenario helper chains MissionTests
 * steps on one Session. The offer checks read the shared ScriptableObject assets through Wiring
 * and refill the reward list directly with a count and a seed. Mods added to PartySaveData during
 * setup are what the next draw reads, so the order of the setup calls in each test matters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PlayerRun.Host;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.ArsenalMod;
using Rentetor.ValleLia.WeaponMods;
using Rentetor.ValleLia.Weapons;
using Xunit;
using static Rentetor.Tools.Extensions.EnumeratorForeachExtensions;

namespace PlayerRun.Tests
{
    /// <summary>Job 14: the weapon-mod reward (the region-1 boss gives three mods to choose from), its offers and the replace rule.</summary>
    public class ModRewardTests
    {
        /// <summary>
        /// Every asset lookup goes through Wiring, so the tests read and change the same asset
        /// instances that the session's scene uses.
        /// </summary>
        private static T Shared<T>() where T : UnityEngine.ScriptableObject => Wiring.Shared<T>();

        /// <summary>
        /// Looked up again on each access, so it reflects whatever the session last wrote to the
        /// party.
        /// </summary>
        private static PartySaveData Party => Shared<PartySaveData>();

        /// <summary>
        /// Gives null when the table has no mod by that name, so a misspelled name shows up later
        /// as a null mod passed on, not as a failure here.
        /// </summary>
        private static WeaponModSheet Mod(string name) => Shared<WeaponModsTable>().TryGetWeaponMod(name, out var mod) ? mod : null;

        /// <summary>Marco alone wins two missions of the outskirts, then its boss: the mod reward.</summary>
        internal static Session ToModReward(Action beforeBoss = null)
        {
            // The order is fixed: two missions, then the level-up choices that bring the map back,
            // then the boss, whose win must land on ModReward for every caller.
            Session player = MissionTests.ToMap();
            MissionTests.Play(player, "Oasis Raid");
            MissionTests.Play(player, "Rescue the Scientist");
            MissionTests.FirstChoicesToMap(player);
            // Runs after the choices and before the boss, so any mod it adds is already on a
            // weapon when the reward offers are computed.
            beforeBoss?.Invoke();
            MissionTests.Play(player, "Tani Oh");
            player.AssertState("ModReward");
            return player;
        }

        /// <summary>The offers drawn for a seed: owner, slot, mod, and whether it replaces a lower grade.</summary>
        private static List<(string owner, string slot, string mod, bool upgrade)> Offers(int count, int seed)
        {
            // Fill's result is run to its end with Foreach before the list is read, and each call
            // replaces the shared list, so only the latest draw is returned.
            Shared<FillArsenalModEntries>().Fill(count, seed).Foreach();
            return Shared<ArsenalModRewardList>().GetValue.Select(r => (r.Owner.name, r.BaseWeaponData.slotId, r.WeaponMod.name, r.IsLevelUp)).ToList();
        }

        /// <summary>
        /// Pools the draws of seeds 0 to 11; with count 3 that is at most 36 tuples, so a mod that
        /// one seed might miss still appears if it can be offered at all.
        /// </summary>
        internal static IEnumerable<(string owner, string slot, string mod, bool upgrade)> ManyOffers(int count = 3) =>
            Enumerable.Range(0, 12).SelectMany(seed => Offers(count, seed));

        /// <summary>
        /// Checks the reward screen's before and after text, that a redraw differs only in the
        /// fly-in lines, and that the picked mod lands on its weapon.
        /// </summary>
        [Fact]
        public void Job14_TheBossOffersModsShowingTheirChangeAndThePickedOneGoesOnItsWeapon()
        {
            Session player = ToModReward();
            string offers = player.Screen;
            Assert.Equal(3, Shared<ArsenalModRewardList>().Count);
            // Both the before and after blocks read 200/200 for this mod, so only the damage line
            // below shows what it changes.
            Assert.Contains("  Hollow Points I\n  Marco\n  before:\n  Heavy Machine Gun\n  200/200\n  after:\n  Heavy Machine Gun\n  200/200\n", offers);
            Assert.Contains("  damage +1\n", offers);
            // Reload redraws the screen, and it must match the first render once the reward-flown
            // lines are removed.
            Assert.Equal(System.Text.RegularExpressions.Regex.Replace(offers, "  reward flown: .*\n", ""), player.Do("press Reload")); // the result's rewards flew in once

            // The offer is read before the pick so that its owner, slot and mod can be checked
            // against the party afterwards.
            ArsenalModReward picked = Shared<ArsenalModRewardList>().GetValue[1];
            player.Do("pick Offers 1", "press Validate");
            player.AssertState("Radio"); // the outskirts' intermission
            // Weapon data is looked up by party index and slot, so the owner is turned into an
            // index, and the picked mod must be that weapon's only mod.
            int index = Party.GetCharacterIndex(picked.Owner);
            Assert.Equal(new List<string> { picked.WeaponMod.name }, Party.GetWeaponData(index, picked.BaseWeaponData.slotId).mods);
        }

        [Fact]
        public void Job14_TheDetailShowsTheModsOfTheOfferHoveredElseOfThePickedOneAndTheArmorySellsAModChain()
        {
            Session player = ToModReward();
            // Builds the expected text block for an offer's new mod, with its grade taken from the
            // dependency chains table called with null as the first argument.
            string NewMod(int offer) => Shared<ArsenalModRewardList>().GetValue[offer].WeaponMod is var mod
                ? $"new:\n  grade {Shared<WeaponModDependencyChainsTable>().GetLevel(null, mod)}\n  sprite: {mod.name} icon\n  {mod.name}\n" : null;
            Assert.Contains(NewMod(0), player.Screen);
            // The third active ModOffer trigger is taken as the one for offer 2, as the hover
            // check just after confirms.
            var trigger = player.Host.Scene.Root.GetComponentsInChildren<Rentetor.Tools.GUI.Popups.PopupTrigger>(false).Where(t => t.name == "ModOffer").ElementAt(2);
            trigger.Trigger(true);
            Assert.Contains(NewMod(2), player.Do("wait 1"));
            // Ending the hover brings the detail back to offer 0, the picked one by default.
            trigger.Trigger(false);
            Assert.Contains(NewMod(0), player.Do("wait 1"));

            // A new Session is used for the armory, apart from the reward state above.
            player = new Session();
            player.Do("press Armory", "pick Systems 0");
            // Adding 600 minus the current credits sets the balance to exactly 600 whatever it
            // was; the 500 credit purchase then leaves 100.
            Shared<MacroData>().AddCredits(600 - Shared<MacroData>().Credits);
            string screen = player.Do("wait 1");
            Assert.Contains("  Hollow Points I[2]\n  [Buy]\n  (locked)\n  500 credits\n  rarity 1\n", screen);
            Assert.Contains("  grades:\n  grade 1\n  sprite: Hollow Points I icon\n  Hollow Points I\n  grade 2\n  sprite: Hollow Points II icon\n  Hollow Points II\n", screen);
            player.Do("press Buy");
            Assert.Equal(100, Shared<MacroData>().Credits);
            // The unlock is kept per weapon system and is checked here against the Handgun's.
            Assert.True(Shared<MacroData>().IsUnlocked(Shared<WeaponsTable>().GetWeaponImmediate("Handgun").System, Mod("Hollow Points I")));
        }

        [Fact]
        public void WithNoModToTakeNothingIsOfferedAndRefusingGivesTheRefuseCoins()
        {
            Session player = ToModReward(() =>
            {
                // With these four mods on character 0's two weapons, the draw below finds nothing
                // to offer.
                foreach ((string slot, string mod) in new[] { ("Primary", "Extended Mag II"), ("Primary", "Light Trigger"),
                             ("special", "Extended Mag II"), ("special", "Hollow Points II") })
                    Party.AddWeaponMod(Party.GetCharacter(0), slot, Mod(mod));
            });
            Assert.Equal(0, Shared<ArsenalModRewardList>().Count);
            // With nothing offered, Validate is disabled and Refuse is the only way on.
            Assert.Equal("button Validate can't be pressed now\n", player.Do("press Validate"));
            int coins = Shared<Purse>().Coins;
            player.Do("press Refuse");
            player.AssertState("Radio");
            // Refusing adds 15 coins, so a purse of 40 would end at 55.
            Assert.Equal(coins + 15, Shared<Purse>().Coins);
            // Refusing leaves all four mods where they were.
            Assert.Equal(4, Party.GetWeaponData(0, "Primary").mods.Concat(Party.GetWeaponData(0, "special").mods).Count());
        }

        [Fact]
        public void ModOffersLeaveOutEquippedLowerLockedAndForbiddenModsAndAFullWeaponOnlyGetsUpgrades()
        {
            // Only the map is needed, since offers are drawn directly through ManyOffers rather
            // than through the boss.
            MissionTests.ToMap();
            CharacterSheet marco = Party.GetCharacter(0);
            Assert.DoesNotContain(ManyOffers(), o => o.slot == "Primary" && (o.mod.StartsWith("Hollow Points") || o.mod == "Light Trigger")); // the Handgun's own
            // A mod never offered on the Primary slot can still be offered for the special weapon.
            Assert.Contains(ManyOffers(), o => o.slot == "special" && o.mod == "Hollow Points I");

            Party.AddWeaponMod(marco, "special", Mod("Extended Mag II"));
            Assert.DoesNotContain(ManyOffers(), o => o.slot == "special" && o.mod.StartsWith("Extended Mag"));

            // With two mods on it, Primary only gets upgrades: every Primary offer is Extended Mag
            // II flagged as replacing a lower grade.
            Party.AddWeaponMod(marco, "Primary", Mod("Extended Mag I"));
            Party.AddWeaponMod(marco, "Primary", Mod("Light Trigger"));
            Assert.All(ManyOffers().Where(o => o.slot == "Primary"), o => Assert.Equal(("Extended Mag II", true), (o.mod, o.upgrade)));

            Type entry = typeof(ForbiddenModAbilitiesTable).GetNestedType("Entry", System.Reflection.BindingFlags.NonPublic);
            var forbidden = (IList)Shared<ForbiddenModAbilitiesTable>().Get("_entries");
            forbidden.Add(Activator.CreateInstance(entry).Set("unit", new List<Ability> { Shared<AbilitiesTable>().GetAbilityImmediate("Grenade") })
                .Set("mod", new List<Ability> { Shared<AbilitiesTable>().GetAbilityImmediate("Hollow Points I") }));
            Assert.DoesNotContain(ManyOffers(), o => o.mod == "Hollow Points I");
        }

        [Fact]
        public void AtMostTwoModOffersGoToACharacterWhileAnotherCanTakeOne()
        {
            Session player = MissionTests.ToMap();
            WeaponsTable weapons = Shared<WeaponsTable>();
            // Eri joins with no abilities and two weapons, giving the draw a second owner.
            Party.AddCharacter(player.Host.Scene.Assets.Characters.GetValue.First(c => c.name == "Eri"), new List<Ability>(),
                new List<WeaponSheet> { weapons.GetWeaponImmediate("Handgun"), weapons.GetWeaponImmediate("Shotgun") });
            // With three offers and at most two per owner, each seed must give both characters at
            // least one.
            foreach (int seed in Enumerable.Range(0, 12))
                Assert.All(Offers(3, seed).GroupBy(o => o.owner), g => Assert.InRange(g.Count(), 1, 2));
        }

        [Fact]
        public void ANextGradeReplacesTheLowerOneOnItsWeapon()
        {
            MissionTests.ToMap();
            // The weapon data is built by hand, so the computer is checked apart from the party.
            var weapon = new PartySaveData.WeaponData { id = "Heavy Machine Gun", mods = { "Light Trigger", "Extended Mag I" } };
            var computer = Shared<WeaponModComputer>();
            Assert.True(computer.TryGetSlotToReplaceBy(weapon, Mod("Extended Mag II"), out WeaponModSheet replaced));
            Assert.Equal("Extended Mag I", replaced.name);
            // The replacement keeps the old mod's place: Light Trigger stays first and grade II
            // takes grade I's spot.
            computer.ReplaceMod(weapon, replaced, Mod("Extended Mag II"));
            Assert.Equal(new List<string> { "Light Trigger", "Extended Mag II" }, weapon.mods);
            Assert.False(computer.TryGetSlotToReplaceBy(weapon, Mod("Hollow Points I"), out _));
        }
    }
}
