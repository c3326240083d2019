/*
 * Tests level ups and medal rewards, mostly by driving a Session through screen commands and
 * asserting on its screen text and state name, and partly by calling PartySaveData, Purse and the
 * fill objects directly. Wiring.Shared returns the one shared asset of a type, so changes made
 * here show up on the session's screens. Each test starts a run with MissionTests.ToMap.
 * ScientistsMedalsToMarco plays a mission through to the medal reward screen and is shared by two
 * tests.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PlayerRun.Host;
using static Rentetor.Tools.Extensions.EnumeratorForeachExtensions;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun;
using Xunit;

namespace PlayerRun.Tests
{
    /// <summary>Jobs 12 and 16: level ups (XP or a medal, an ability picked), medal rewards, the outpost's medal and Margaret's.</summary>
    public class LevelUpTests
    {
        private static T Shared<T>() where T : UnityEngine.ScriptableObject => Wiring.Shared<T>();

        private static PartySaveData Party => Shared<PartySaveData>();

        private static Ability Ability(string name) => Shared<AbilitiesTable>().GetAbilityImmediate(name);

        /// <summary>
        /// The ability names are copied into an array inside the using block, so the result does
        /// not depend on the pooled list after its handle is disposed.
        /// </summary>
        private static string[] Abilities(int character)
        {
            using (Party.PoolAbilities(Shared<AbilitiesTable>(), character, out List<Ability> abilities))
                return abilities.Select(a => a.name).ToArray();
        }

        /// <summary>
        /// The bool returned by TryGetAbilityPools is not checked; the tests call this only for
        /// characters that have pools.
        /// </summary>
        private static List<AbilityPool> PoolsOf(CharacterSheet character)
        {
            Shared<CharacterAbilityPoolsTable>().TryGetAbilityPools(character, out AbilityPools pools);
            return pools.Pools;
        }

        /// <summary>
        /// Swaps one ability of the character at the given party index for another, both looked up
        /// by name in the shared table.
        /// </summary>
        private static void Replace(int character, string ability, string by)
        {
            Party.RemoveAbility(character, Ability(ability));
            Party.AddNewAbility(character, Ability(by));
        }

        [Fact]
        public void Job12_AMedalGivenOnTheMapLevelsACharacterUpWithTheAbilityPicked()
        {
            Session player = MissionTests.ToMap();
            Assert.DoesNotContain("admin: Go to Level Up", player.Screen);
            player.Do("press Marco (0 + 0)", "press Go to Level Up");
            player.AssertState("AdminLevelUp");
            // Validate stays disabled until a choice is picked, and Reload redraws the same
            // choices.
            Assert.Contains("[Validate] (disabled)", player.Screen);
            string choices = player.Screen;
            Assert.Equal("button Validate can't be pressed now\n", player.Do("press Validate"));
            Assert.Equal(choices, player.Do("press Reload"));

            player.Do("pick Choices 0");
            // The picked line reads "  Picked: <name>: <text>". Substring(10) drops the
            // ten-character prefix and Split(":")[0] keeps just the name.
            string picked = player.Screen.Split("\n").First(l => l.StartsWith("  Picked: ")).Substring(10).Split(":")[0];
            player.Do("press Validate");
            player.AssertState("StrategicMap");
            // The medal is spent on the level up, leaving level 1 with 0 medals.
            Assert.Equal((1, 0), (Party.GetLevel(0), Party.Medals(0)));
            string save = File.ReadAllText(Directory.GetFiles(player.Folder, "PlayerParty.json", SearchOption.AllDirectories)[0]);
            // The picked ability is written to the party save as {"id":"<name>"}.
            Assert.Contains($"{{\"id\":\"{picked}\"}}", save);
        }

        /// <summary>
        /// Plays Rescue the Scientist and gives its two medals to Marco (saved with him), who levels up with them, picking abilities
        /// that have no higher grade; on to its medal reward.
        /// </summary>
        private static void ScientistsMedalsToMarco(Session player)
        {
            MissionTests.Play(player, "Rescue the Scientist");
            player.AssertState("MedalRecipient");
            Assert.Equal("button Validate can't be pressed now\n", player.Do("press Validate"));
            player.Do("pick Party 0", "press Validate");
            // The character holds the mission's two medals, while the purse keeps 1.
            Assert.Equal((2, 1), (Party.Medals(0), Shared<Purse>().Medals)); // the purse holds the secondary objective's outpost medal
            Assert.Contains("\"medals\":2", File.ReadAllText(Directory.GetFiles(player.Folder, "PlayerParty.json", SearchOption.AllDirectories)[0]));
            string[] ungraded = { "Steady Aim", "Quick Reload", "Sprint", "Camouflage", "Ammo Pack", "Veteran" };
            // Each pass picks the first offer whose ability is in the ungraded list and validates.
            // The loop ends when the state leaves LevelUp; two medals give two passes, hence level
            // 2 below.
            while (player.State == "LevelUp")
                player.Do($"pick Choices {Shared<AbilityList>().GetValue.FindIndex(c => ungraded.Contains(c.ability.name))}", "press Validate");
            player.AssertState("MedalReward");
            Assert.Contains("Marco got 2 medal!", player.Screen);
        }

        [Fact]
        public void Job16_AMissionsMedalsGoToTheMemberPickedThenTheirRewardOffersAnUpgradeThatReplacesItsGrade()
        {
            Session player = MissionTests.ToMap();
            ScientistsMedalsToMarco(player);
            Assert.Equal(2, Party.GetLevel(0));
            // The reward offers the grade 2 upgrade of the grade 1 ability the character already
            // has.
            Assert.Contains("Marco\n  has Grenade: Throws a grenade (grade 1)\n  gets Grenade II: Throws a grenade (grade 2) (replaces Grenade)\n", player.Screen);
            Assert.Equal("button Validate can't be pressed now\n", player.Do("press Validate"));

            player.Do("pick Choices 0", "press Validate");
            player.AssertState("StrategicMap");
            Assert.Contains("Grenade II", Abilities(0));
            Assert.DoesNotContain("Grenade", Abilities(0));
        }

        [Fact]
        public void WithNothingToUpgradeTheMedalRewardGivesItsCoins()
        {
            Session player = MissionTests.ToMap();
            // With the grade 1 ability replaced by grade III before the mission, the reward has
            // nothing to upgrade and pays 20 coins instead.
            Replace(0, "Grenade", "Grenade III");
            ScientistsMedalsToMarco(player);
            Assert.DoesNotContain("[MedalChoice", player.Screen);
            player.Do("press Validate");
            player.AssertState("StrategicMap");
            Assert.Equal(20, Shared<Purse>().Coins);
        }

        [Fact]
        public void ACharacterLevelsUpWithItsNextLevelsXpOrASpareMedalWhileAnAbilityIsOnOffer()
        {
            MissionTests.ToMap();
            CharacterSheet marco = Party.GetCharacter(0);
            XpTable xp = Shared<XpTable>();
            bool CanLevelUp() => Party.CanLevelUp(0, xp, out _, out _);
            Assert.False(CanLevelUp());

            // Applying 25 XP allows one level up that leaves a total of 5, so level 1 took 20 XP.
            // The 5 left is not enough for another level.
            Party.AddXp(marco, 25);
            Party.ApplyXpGain(0);
            Assert.True(CanLevelUp());
            Party.LevelUp(0, xp);
            Assert.Equal((1, 5), (Party.GetLevel(0), Party.GetTotalXP(0)));
            Assert.False(CanLevelUp());

            // One assigned medal alone allows a level up and is spent by it.
            Party.AddMedal(marco, 1);
            Assert.True(CanLevelUp());
            Party.LevelUp(0, xp);
            Assert.Equal((2, 0), (Party.GetLevel(0), Party.Medals(0)));

            // The character gets a spare medal but then owns every pool entry, so there is nothing
            // to offer and CanLevelUp is false.
            Party.AddMedal(marco, 1);
            foreach (AbilityPool pool in PoolsOf(marco))
                foreach (AbilityPool.Entry entry in pool.Entries.Where(e => !Party.HasAbility(0, e.ability)))
                    Party.AddNewAbility(0, entry.ability);
            Assert.False(CanLevelUp());
        }

        [Fact]
        public void LevelUpOffersDrawOneAbilityAPoolBySeedOrGiveTheTreesNextLevel()
        {
            Session player = MissionTests.ToMap();
            Party.AddMedal(Party.GetCharacter(0), 1);
            var fill = Shared<FillLevelUpEntries>();
            string[] Offers(int seed)
            {
                fill.Fill(seed);
                return Shared<AbilityList>().GetValue.Select(c => c.ability.name).ToArray();
            }

            // Over seeds 0 to 19, the same seed repeats its list and more than one distinct list
            // appears. Each list holds exactly one ability per pool, in pool order, and never
            // offers the grade II upgrades.
            List<string[]> offers = Enumerable.Range(0, 20).Select(Offers).ToList();
            Assert.Equal(offers[3], Offers(3));
            Assert.True(offers.Select(o => string.Join(",", o)).Distinct().Count() > 1);
            List<AbilityPool> pools = PoolsOf(Party.GetCharacter(0));
            Assert.All(offers, o => Assert.Equal(pools, o.Select(name => pools.Single(p => p.Contains(Ability(name)))).OrderBy(pools.IndexOf)));
            Assert.DoesNotContain(offers, o => o.Contains("Grenade II") || o.Contains("Medic II"));
            Assert.Equal("Marco", Shared<FillLevelUpEntries>().Get<CharacterReference>("_characterToLevelUp").Object.name);

            // With pools turned off, offers come from the tree's next level, and seed 3 then gives
            // this fixed pair.
            player.Host.Scene.Content.LevelUpUsePools.Set("_value", false);
            Assert.Equal(new[] { "Steady Aim", "Medic" }, Offers(3));
        }

        [Fact]
        public void APickedUpgradeReplacesItsGradeOnLevelUp()
        {
            Session player = MissionTests.ToMap();
            CharacterSheet marco = Party.GetCharacter(0);
            Party.AddMedal(marco, 1);
            Party.LevelUp(0, Shared<XpTable>());
            player.Do("wait 1", "press Marco (1 + 0)", "press Go to Level Up");
            player.AssertState("AdminLevelUp");
            // Tries seeds 0 to 99 and stops at the first whose offers include the grade 2 upgrade,
            // leaving the list filled by that seed. First throws if no seed qualifies.
            int seed = Enumerable.Range(0, 100).First(s =>
            {
                Shared<FillLevelUpEntries>().Fill(s);
                return Shared<AbilityList>().GetValue.Any(c => c.ability.name == "Grenade II");
            });
            int index = Shared<AbilityList>().GetValue.FindIndex(c => c.ability.name == "Grenade II");
            Assert.Contains("Picked: Grenade II: Throws a grenade (grade 2) (replaces Grenade)\n", player.Do($"pick Choices {index}"));
            player.Do("press Validate");
            // Validating replaced the grade 1 ability with the picked upgrade and raised the level
            // to 2.
            Assert.Equal(new[] { "Thick Armor", "Grenade II" }, Abilities(0));
            Assert.Equal(2, Party.GetLevel(0));
        }

        [Fact]
        public void MedalOffersTakeAtMostTwoUpgradesACharacterAndNoGradeThatWeighsNothing()
        {
            Session player = MissionTests.ToMap();
            // Index 0 gets two more upgradable abilities, and a second member joins with one, so
            // both characters have upgrades on offer.
            Party.AddNewAbility(0, Ability("Medic"));
            Party.AddNewAbility(0, Ability("Repair"));
            Party.AddCharacter(player.Host.Scene.Assets.Characters.GetValue.First(c => c.name == "Tarma"), new List<Ability> { Ability("Repair") },
                new List<Rentetor.ValleLia.Weapons.WeaponSheet>());
            var fill = Shared<FillMedalRewardsEntries>();
            List<MedalRewardChoiceContext> Offers(int count, int seed)
            {
                fill.Fill(count, seed).Foreach();
                return Shared<MedalRewardChoiceList>().GetValue;
            }

            // For every seed, three offers split as two for the first member and one for the
            // second, which shows the cap of two per character.
            foreach (int seed in Enumerable.Range(0, 10))
                Assert.Equal(new[] { ("Marco", 2), ("Tarma", 1) }, Offers(3, seed).GroupBy(o => o.Owner.name).Select(g => (g.Key, g.Count())).OrderBy(g => g.Key));

            // After the grade 2 upgrade is owned and that weight entry is set to 0, no grade III
            // is drawn. Four offers are asked for, but only three upgrades remain.
            Replace(0, "Grenade", "Grenade II");
            Shared<WeightPerCompletionPerLevelTable>().GetWeightPerLevel(0).percentPerLevel[1] = 0;
            foreach (int seed in Enumerable.Range(0, 10))
                Assert.Equal(new[] { "Medic II", "Repair II", "Repair II" }, Offers(4, seed).Select(o => o.Ability.ability.name).OrderBy(n => n));
        }

        [Fact]
        public void Job16_TheOutpostGivesAMedalToACharacterThenMargaretSellsAnUpgrade()
        {
            Session player = MissionTests.ToMap();
            // One purse medal and 150 coins set up both the outpost level up and the later
            // purchase.
            Shared<Purse>().AddMedals(1);
            Shared<Purse>().AddCoins(150);
            player.Do("press Outpost", "press Marco");
            player.AssertState("MedalPreview");
            Assert.Contains("Level 0\n  -> level 1\n  Medals left: 1\n  next level offers Steady Aim\n", player.Screen);
            player.Do("press Confirm");
            player.AssertState("OutpostLevelUp");
            player.Do("pick Choices 0", "press Validate");
            player.AssertState("Outpost");
            // The level up spends the purse medal and records it as assigned to the character.
            Assert.Equal((1, 0, 1), (Party.GetLevel(0), Shared<Purse>().Medals, Party.TotalAssignedMedals(Party.GetCharacter(0))));

            Party.AddMedal(Party.GetCharacter(0), 2);
            Shared<Purse>().AddMedals(1);
            // With medals already on the character and one in the purse, pressing the character
            // keeps the state on Outpost.
            player.Do("press Marco");
            player.AssertState("Outpost");

            player.Do("press Margaret");
            player.AssertState("MargaretMedal");
            player.Do("pick Choices 0", "press Validate");
            player.AssertState("Outpost");
            // The upgrade costs 100 of the 150 coins and replaces grade 1 with grade 2.
            Assert.Equal(50, Shared<Purse>().Coins);
            Assert.Contains("Grenade II", Abilities(0));
            Assert.DoesNotContain("Grenade", Abilities(0));
        }
    }
}
