using System.Collections.Generic;
using System.Linq;
using PlayerRun.Host;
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
            player.AssertState("LockedCharacter");
            Assert.Equal("button Unlock can't be pressed now\n", player.Do("press Unlock"));
            Macro.AddCredits(1600);
            player.Do("press Unlock");
            player.AssertState("Barracks");
            player.Do("pick Characters 0", "press Promote");
            Assert.Contains("Prestige 1\n", player.Screen);
            Assert.Contains("Veteran\n  kit 2\n  1000 credits\n", player.Screen); // locked: not "(unlocked)"
            player.Do("pick Kits 2", "press Back");
            Assert.Equal((100, 1), (Macro.Credits, Macro.GetPrestigeLevel("Marco")));

            player.Restart();
            player.Do("press NewGame");
            Assert.Contains("  Fio\n", player.Screen);
            Assert.Contains("Veteran", player.Do("press Next", "press Next"));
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
            Assert.Equal(50, Macro.Credits);
            Assert.True(Macro.GetIsUnlockedWeapon("Enemy Chaser"));

            player.Do("press Back", "press NewGame");
            FrontEndJobTests.StartRunWithOneCharacter(player);
            player.Do("pick Ways 0", "press Go");
            MissionTests.Play(player, "Desert Patrol");
            player.AssertState("ArsenalReward");
            Assert.Equal("Enemy Chaser", Wiring.Shared<ArsenalWeaponRewardList>().GetValue[0].Sheet.name);
        }

        [Fact]
        public void Job21_TheBadgesCountWhatCanBeBoughtAndTheAdminUnlocksEverything()
        {
            var player = new Session();
            Assert.DoesNotContain("to buy at the Barracks", player.Screen);
            Macro.AddCredits(1000);
            player.Do("press Barracks", "press Back");
            Assert.Contains("(1 to buy at the Barracks)", player.Screen); // the Veteran kit
            player.Do("press Barracks", "pick Kits 2", "press Back");
            Assert.DoesNotContain("to buy at the Barracks", player.Screen);

            player.Do("press Characters", "press Unlock All", "press Weapons", "press Unlock all Weapons");
            Assert.True(Macro.GetIsUnlockedCharacter("Fio"));
            Assert.True(Macro.GetIsUnlockedWeapon("Enemy Chaser"));
            Assert.Contains("admin: Unlock all Difficulties\n", player.Do("press Difficulties")); // Hard is locked
            Assert.DoesNotContain("Unlock all Difficulties", player.Do("press Unlock all Difficulties"));
        }

        [Fact]
        public void PricesAddTheKitsLockedWeaponsStopAtTheLastPrestigeAndOutliveTheRun()
        {
            var player = new Session();
            CharacterSheet marco = player.Host.Scene.Assets.Characters.GetValue[0];
            var kits = Wiring.Shared<CharacterStartingConfigurationsTable>();
            kits.GetConfig(marco, 2).weapons.Add(Wiring.Shared<Rentetor.ValleLia.Weapons.WeaponsTable>().GetWeaponImmediate("Enemy Chaser"));
            Assert.True(Macro.TryGetStartingKitPrice("Marco", 2, out CharacterMacroPrice price));
            Assert.Equal(1150, price.Credit);

            Macro.AddCredits(1000);
            Assert.True(Macro.TryPromoteCharacter("Marco"));
            Assert.True(Macro.TryPromoteCharacter("Marco"));
            Assert.False(Macro.CanBePromoted("Marco")); // no third prestige
            Assert.Equal(400, Macro.Credits);
            Assert.False(Macro.CanBeUnlockedWeapon("Handgun")); // a starter
            Assert.False(Macro.TryUnlockCharacter("Eri")); // has no price

            player.Host.Scene.Assets.Save.ClearFullRunData();
            Assert.Equal((400, 2), (Macro.Credits, Macro.GetPrestigeLevel("Marco")));
        }
    }
}
