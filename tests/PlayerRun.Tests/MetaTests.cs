/*
 * Tests what lasts between runs: credits, prestige, unlocked characters, kits, abilities, weapons
 * and mod chains held in MacroData. Tests set up purchases by adding credits directly, then buy
 * through Session screen commands or direct MacroData calls. Restart and ClearFullRunData show the
 * values outliving a run.
 */
using System.Collections.Generic;
using System.Linq;
using PlayerRun.Host;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.Arsenal;
using Xunit;

namespace PlayerRun.Tests
{
    /// <summary>Jobs 19, 20 and 21: the barracks, the armory and the meta progression's badges and admin menu, between runs.</summary>
    public class MetaTests
    {
        private static MacroData Macro => Wiring.Shared<MacroData>();

        [Fact]
        public void Job19_TheBarracksUnlocksPromotesAndSellsKitsForCreditsThatLastOverARestart()
        {
            var player = new Session();
            player.Do("press Barracks", "pick Characters 3");
            // The fourth character is locked, and Unlock can't be pressed without credits.
            player.AssertState("LockedCharacter");
            Assert.Equal("button Unlock can't be pressed now\n", player.Do("press Unlock"));
            Macro.AddCredits(1600);
            player.Do("press Unlock");
            player.AssertState("Barracks");
            player.Do("pick Characters 0", "press Promote");
            Assert.Contains("Prestige 1\n", player.Screen);
            Assert.Contains("Veteran\n  kit 2\n  1000 credits\n", player.Screen); // locked: not "(unlocked)"
            player.Do("pick Kits 2", "press Back");
            // Unlocking, promoting and buying the kit spend all but 100 of the 1600 credits.
            Assert.Equal((100, 1), (Macro.Credits, Macro.GetPrestigeLevel("Marco")));

            // After a restart the unlocked character and the bought kit still appear in team
            // selection.
            player.Restart();
            player.Do("press NewGame");
            Assert.Contains("  Fio\n", player.Screen);
            Assert.Contains("Veteran", player.Do("press Next", "press Next"));
        }

        [Fact]
        public void AnAbilityBoughtInTheBarracksIsOfferedAtTheNextLevelUpNotBeforeAndKeptOverARestart()
        {
            Session player = MissionTests.ToMap();
            // Before the purchase the level-up offers don't include Camouflage.
            Assert.DoesNotContain("[Entry(Clone)]\n  Camouflage\n", LevelUpWithSprint(player)); // Mobility has nothing left to offer
            player.Restart();
            Macro.AddCredits(299);
            player.Do("press Barracks", "pick OtherAbilities 4");
            Assert.Contains("Camouflage\n  (locked)\n  300 credits\n", player.Screen);
            // 299 credits are one short of the 300 price, so the ability stays locked.
            Assert.Contains("Camouflage\n  (locked)\n", player.Do("press BuyAbility")); // too few credits
            Macro.AddCredits(1);
            player.Do("press BuyAbility", "press Back");
            Assert.Equal(0, Macro.Credits);

            player.Restart();
            // The purchase survives a restart, and Continue resumes the saved run, whose next
            // level up now offers it.
            Assert.DoesNotContain("Camouflage\n  (locked)", player.Do("press Barracks")); // bought: no longer locked
            player.Do("press Back", "press Continue");
            Assert.Contains("[Entry(Clone)]\n  Camouflage\n", LevelUpWithSprint(player));
        }

        /// <summary>Marco, who learned Sprint, levels up with a medal: the offers.</summary>
        private static string LevelUpWithSprint(Session player)
        {
            // Gives index 0 Sprint, then opens the level-up screen and returns its text.
            Wiring.Shared<PartySaveData>().AddNewAbility(0, Wiring.Shared<AbilitiesTable>().GetAbilityImmediate("Sprint"));
            return player.Do("press Marco (0 + 0)", "press Go to Level Up");
        }

        [Fact]
        public void Job20_AWeaponBoughtInTheArmoryIsUnlockedAndTheNextArsenalOffersItFirst()
        {
            var player = new Session();
            Macro.AddCredits(200);
            player.Do("press Armory", "pick Systems 1");
            Assert.Contains("Unlocked: 5\n  of 6\n", player.Screen);
            Assert.Contains("Enemy Chaser\n  150 credits\n", player.Screen);
            player.Do("pick Weapons 5");
            Assert.Contains("Unlocked: 6\n", player.Screen);
            // The 150-credit weapon leaves 50 of 200 and raises the unlocked count from 5 to 6.
            Assert.Equal(50, Macro.Credits);
            Assert.True(Macro.GetIsUnlockedWeapon("Enemy Chaser"));

            player.Do("press Back", "press NewGame");
            FrontEndJobTests.StartRunWithOneCharacter(player);
            player.Do("pick Ways 0", "press Go");
            MissionTests.Play(player, "Desert Patrol");
            player.AssertState("ArsenalReward");
            // The bought weapon heads the arsenal reward list.
            Assert.Equal("Enemy Chaser", Wiring.Shared<ArsenalWeaponRewardList>().GetValue[0].Sheet.name);
        }

        [Fact]
        public void TheArmorySellsASystemsModChainsAndAChainBoughtIsOfferedByTheModRewards()
        {
            var player = new Session();
            Macro.AddCredits(550);
            // Before the Armory's systems are opened, the badge counts two things affordable with
            // 550 credits.
            Assert.Contains("(2 to buy at the Armory)", player.Do("press Armory", "press Back")); // a mod chain, a reroll
            player.Do("press Armory", "pick Systems 0");
            Assert.Contains("Mod chains unlocked: 2\n  of 3\n", player.Screen);
            Assert.Contains("Hollow Points I[2]\n  [Buy]\n  (locked)\n  500 credits\n", player.Screen);
            Assert.Contains("(a mod chain to buy)", player.Screen);
            // Picks the Buy button inside mod entry 0: 500 of 550 credits are spent, leaving 50.
            player.Do("pick Mods 0 Buy"); // the only one with Buy
            Assert.Contains("Mod chains unlocked: 3\n", player.Screen);
            Assert.DoesNotContain("(a mod chain to buy)", player.Screen);
            Assert.Equal(50, Macro.Credits);

            player.Do("press Back", "press NewGame");
            FrontEndJobTests.StartRunWithOneCharacter(player);
            player.Do("pick Ways 0", "press Go");
            Assert.Contains(ModRewardTests.ManyOffers(), o => o.slot == "Primary" && o.mod == "Hollow Points I");
        }

        [Fact]
        public void Job21_TheBadgesCountWhatCanBeBoughtAndTheAdminUnlocksEverything()
        {
            var player = new Session();
            Assert.DoesNotContain("to buy at the Barracks", player.Screen);
            Macro.AddCredits(1000);
            player.Do("press Barracks", "press Back");
            // With 1000 credits, the badge counts the 1000-credit kit and the 300-credit ability.
            Assert.Contains("(2 to buy at the Barracks)", player.Screen); // the Veteran kit, Camouflage
            Assert.Contains("To buy at the Barracks:\n  an ability\n  a kit\n", player.Do("hover Barracks")); // the badge's detail
            player.Do("press Barracks", "pick Kits 2", "press Back");
            // Buying the kit spends all 1000 credits, so the ability is no longer affordable and
            // the badge disappears.
            Assert.DoesNotContain("to buy at the Barracks", player.Screen);

            player.Do("press Characters", "press Unlock All", "press Weapons", "press Unlock all Weapons");
            Assert.True(Macro.GetIsUnlockedCharacter("Fio"));
            Assert.True(Macro.GetIsUnlockedWeapon("Enemy Chaser"));
            Assert.Contains("admin: Unlock all Difficulties\n", player.Do("press Difficulties")); // Hard is locked
            Assert.DoesNotContain("Unlock all Difficulties", player.Do("press Unlock all Difficulties"));
            Assert.Contains("admin: Big Shiee\n", player.Do("press Enemies")); // a row per enemy
            // Picking index 2 in the difficulty list shows the admin unlock carries into team
            // selection.
            Assert.Contains("  Insane\n  (picked)\n", player.Do("press NewGame", "pick Difficulties 2")); // the unlock lasts into team selection
        }

        [Fact]
        public void PricesAddTheKitsLockedWeaponsStopAtTheLastPrestigeAndOutliveTheRun()
        {
            var player = new Session();
            CharacterSheet marco = player.Host.Scene.Assets.Characters.GetValue[0];
            var kits = Wiring.Shared<CharacterStartingConfigurationsTable>();
            kits.GetConfig(marco, 2).weapons.Add(Wiring.Shared<Rentetor.ValleLia.Weapons.WeaponsTable>().GetWeaponImmediate("Enemy Chaser"));
            Assert.True(Macro.TryGetStartingKitPrice("Marco", 2, out CharacterMacroPrice price));
            // Kit 2's 1000 credits plus the added locked weapon's 150 make 1150.
            Assert.Equal(1150, price.Credit);

            Macro.AddCredits(1000);
            Assert.True(Macro.TryPromoteCharacter("Marco"));
            Assert.True(Macro.TryPromoteCharacter("Marco"));
            Assert.False(Macro.CanBePromoted("Marco")); // no third prestige
            // Two promotions leave 400 of the 1000 credits, and a third is refused.
            Assert.Equal(400, Macro.Credits);
            Assert.False(Macro.CanBeUnlockedWeapon("Handgun")); // a starter
            Assert.False(Macro.TryUnlockCharacter("Eri")); // has no price

            // Clearing the run data keeps the macro credits and prestige.
            player.Host.Scene.Assets.Save.ClearFullRunData();
            Assert.Equal((400, 2), (Macro.Credits, Macro.GetPrestigeLevel("Marco")));
        }
    }
}
