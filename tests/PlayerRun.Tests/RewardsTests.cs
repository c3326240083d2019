/*
 * Plays missions through the Session and MissionTests helpers to reach the screens that follow a
 * mission's result. It then checks the screen text, the shared party data and the JSON written to
 * the save folder. Shared returns the wired instance of a ScriptableObject, so Party and the
 * reward lists are the same objects the game writes to. Asset maps an ability name to its
 * strategic-asset proxy. Desert Patrol leads to the arsenal and strategic-asset rewards, Oasis
 * Raid to the ammo reward, and Rescue the Scientist to a medal.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PlayerRun.Host;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.Arsenal;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.Weapons;
using Xunit;
using static Rentetor.Tools.Extensions.EnumeratorForeachExtensions;

namespace PlayerRun.Tests
{
    /// <summary>Jobs 13 and 15: the arsenal, ammo and strategic-asset rewards after a mission's result; assets used in a mission.</summary>
    public class RewardsTests
    {
        /// <summary>
        /// Every test reads and writes through the one instance the wiring holds, so changes made
        /// by the game are seen here.
        /// </summary>
        private static T Shared<T>() where T : UnityEngine.ScriptableObject => Wiring.Shared<T>();

        private static PartySaveData Party => Shared<PartySaveData>();

        /// <summary>
        /// Looks the ability up by name, then finds its special action proxy; when the table has no
        /// proxy for it, the result is null.
        /// </summary>
        private static SpecialActionProxy Asset(string name) => Shared<AbilitySpecialActionsTable>().TryGetValue(Shared<AbilitiesTable>().GetAbilityImmediate(name), out var asset) ? asset : null;

        /// <summary>
        /// Searches every subfolder of the session's folder and reads the first match. With no
        /// match, indexing the empty array throws and the test fails.
        /// </summary>
        private static string Save(Session player, string part) => File.ReadAllText(Directory.GetFiles(player.Folder, part + ".json", SearchOption.AllDirectories)[0]);

        /// <summary>The strategic assets offered.</summary>
        private static List<string> Offers(Session player) => player.Host.Scene.Root.transform.GetComponentsInChildren<Rentetor.ValleLia.TacticMap.UI.SpecialActionProxySelector>(true)
            .Single(s => s.name == "Offers").Get<SpecialActionProxyList>("_entries").GetValue.Select(a => a.name).ToList();

        /// <summary>Plays the Desert Patrol (an arsenal reward of 3, a strategic-asset reward of 2) and sends its weapon to the inventory.</summary>
        private static void ToAssetReward(Session player)
        {
            // After the arsenal reward, taking the weapon into inventory place 0 and validating
            // leads on to the strategic-asset screen.
            MissionTests.Play(player, "Desert Patrol");
            player.Do("pick Inventory 0 Take", "press Validate");
            player.AssertState("StrategicAssetReward");
        }

        [Fact]
        public void Job13_AnArsenalWeaponGoesToASlotThatTakesItAndTheFormerOneToTheInventory()
        {
            Session player = MissionTests.ToMap();
            MissionTests.Play(player, "Desert Patrol");
            player.AssertState("ArsenalReward");
            // The three offers are distinct, and none is the Handgun or Heavy Machine Gun the
            // starting character already carries.
            List<WeaponSheet> offers = Shared<ArsenalWeaponRewardList>().GetValue.Select(o => o.Sheet).ToList();
            Assert.Equal(3, offers.Distinct().Count());
            Assert.DoesNotContain(offers, w => w.name == "Handgun" || w.name == "Heavy Machine Gun");

            WeaponSheet weapon = offers[0];
            // A Pistol-system weapon fits slot 0 (Primary) and any other fits slot 1 (special).
            // Taking it into the other slot leaves Validate disabled.
            int fitting = weapon.System.name == "Pistol" ? 0 : 1;
            player.Do($"pick Weapons {1 - fitting} Take");
            Assert.Equal("button Validate can't be pressed now\n", player.Do("press Validate"));
            // Refuse declines the strategic-asset reward that comes after the arsenal one.
            player.Do($"pick Weapons {fitting} Take", "press Validate", "press Refuse");
            player.AssertState("StrategicMap");
            string slot = fitting == 0 ? "Primary" : "special", former = fitting == 0 ? "Handgun" : "Heavy Machine Gun";
            Assert.Equal(weapon.name, Party.GetWeaponId(0, slot));
            // The new weapon is equipped full, at its MaxAmmo value.
            Assert.Equal(weapon.GetValue(player.Host.Scene.Content.MaxAmmo), Party.GetWeaponData(0, slot).ammo);
            Assert.Contains($"\"id\":\"{weapon.name}\"", Save(player, "PlayerParty"));
            // The replaced weapon is not lost: it is written to the Inventory save.
            Assert.Contains($"\"id\":\"{former}\"", Save(player, "Inventory"));
        }

        [Fact]
        public void AnArsenalWeaponSentToTheInventoryIsSavedAtItsMaxAmmo()
        {
            Session player = MissionTests.ToMap();
            MissionTests.Play(player, "Desert Patrol");
            WeaponSheet weapon = Shared<ArsenalWeaponRewardList>().GetValue[0].Sheet;
            player.Do("pick Inventory 2 Take");
            Assert.Single(player.Do("pick Inventory 1 Take").Split("(picked)").Skip(1)); // the empty place picked last, not every empty one nor none
            player.Do("press Validate", "press Refuse");
            // The inventory save records the weapon's id next to its full ammo count.
            Assert.Contains($"\"id\":\"{weapon.name}\",\"ammo\":{weapon.GetValue(player.Host.Scene.Content.MaxAmmo)}", Save(player, "Inventory"));
        }

        [Fact]
        public void Job13_AWeaponDraggedFromTheInventoryOntoASlotKeepsItsAmmo()
        {
            Session player = MissionTests.ToMap();
            MissionTests.Play(player, "Desert Patrol", "attack Marco special > Rebel Soldier 1"); // a shot of the Heavy Machine Gun's 200
            player.Do("pick Weapons 1 Drag", "pick Inventory 0 Drop", "pick Inventory 0 Drag");
            // The weapon goes to the inventory and back to its slot, and its 199 shots remain
            // through both moves.
            Assert.Contains("Heavy Machine Gun\n  199/200\n", player.Do("pick Weapons 1 Drop"));
            Assert.Equal(199, Party.GetWeaponData(0, "special").ammo);
        }

        [Fact]
        public void AnArsenalTabPicksTheRecipientAndThePointerOverAnOfferShowsIt()
        {
            var player = new Session();
            player.Do("press NewGame", "press Next", "press Join", "pick Characters 1", "press Join", "press Start", "pick Ways 0", "press Go"); // Marco's kit with Ammo Pack
            MissionTests.Play(player, "Desert Patrol");
            List<WeaponSheet> offers = Shared<ArsenalWeaponRewardList>().GetValue.Select(o => o.Sheet).ToList();
            int max = offers[1].GetValue(player.Host.Scene.Content.MaxAmmo);
            // Marco's Ammo Pack raises the shown max by half using integer math. For example, a
            // max of 10 shows 15 and a max of 7 shows 10.
            Assert.Contains($"Offer shown:\n  {offers[1].name}\n  goes to:\n  Marco\n  MaxAmmo [{max * 3 / 2}]\n", player.Do("hover Offer 1")); // his Ammo Pack's +50%
            // Picking Eri in the party list changes the recipient, and with no Ammo Pack her max
            // is the sheet's own value.
            Assert.Contains($"Offer shown:\n  {offers[1].name}\n  goes to:\n  Eri\n  MaxAmmo [{max}]\n", player.Do("pick Party 1"));
            Assert.Contains($"preview: Eri with {offers[1].name}\n", player.Screen);

            int fitting = offers[0].System.name == "Pistol" ? 0 : 1;
            player.Do($"pick Weapons {fitting} Take", "press Validate");
            // Index 1 is Eri, the picked recipient, who receives the weapon.
            Assert.Equal(offers[0].name, Party.GetWeaponId(1, fitting == 0 ? "Primary" : "special"));
        }

        [Fact]
        public void Job13_AnAmmoRewardBelowThePartysSizeGivesAMagazineToThePickedCharacter()
        {
            var player = new Session();
            player.Do("press NewGame", "press Join", "pick Characters 1", "press Join", "press Start", "pick Ways 0", "press Go");
            // The party has two characters, and the reward is below that size, so its screen is
            // shown. Picking Eri gives her one magazine and Marco none.
            MissionTests.Play(player, "Oasis Raid", "rescue Marco"); // its secondary objective done
            player.AssertState("AmmoReward");
            player.Do("pick Party 1", "press Validate");
            player.AssertState("StrategicMap");
            Assert.Equal((0, 1), (Party.GetWeaponData(0, "special").magazines, Party.GetWeaponData(1, "special").magazines));
        }

        [Fact]
        public void AnAmmoRewardCoveringThePartyIsGivenWithTheResultAndItsScreenSkipped()
        {
            // This party has one character, so the reward covers it. The screen is skipped and the
            // magazine is given with the result.
            Session player = MissionTests.ToMap();
            MissionTests.Play(player, "Oasis Raid", "rescue Marco");
            player.AssertState("StrategicMap");
            Assert.Equal(1, Party.GetWeaponData(0, "special").magazines);
        }

        [Fact]
        public void AnOutpostMedalEarnedGoesToThePurseWhichTheMapsTutorialNamesAndTheOutpostsLevelUpSpends()
        {
            Session player = MissionTests.ToMap();
            MissionTests.Play(player, "Rescue the Scientist"); // its secondary objective's reward: an outpost medal
            MissionTests.FirstChoicesToMap(player);
            // The medal is added to the purse before the outpost level-up, and the level-up spends
            // it, bringing the count back to 0.
            Assert.Equal(1, Shared<Purse>().Medals);
            Assert.Contains("  Tutorial - medals\n", player.Screen);
            player.Do("press Outpost", "press Marco", "press Confirm");
            player.AssertState("OutpostLevelUp");
            Assert.Equal(0, Shared<Purse>().Medals);
        }

        [Fact]
        public void Job15_AStrategicAssetRewardOffersTwoEvenReloadedByItsAdminAndGivesTheOnePickedWithAUse()
        {
            Session player = MissionTests.ToMap();
            ToAssetReward(player);
            // Reloading through the admin keeps the count at 2, so the offers are still two.
            Assert.Contains("admin: Reward Count : 2", player.Do("press Reload"));
            List<string> offers = Offers(player);
            Assert.Equal(2, offers.Distinct().Count());
            // Validate stays disabled until an offer is picked.
            Assert.Equal("button Validate can't be pressed now\n", player.Do("press Validate"));

            player.Do("pick Offers 1", "press Validate");
            player.AssertState("StrategicMap");
            // A newly given asset starts with one use, both in memory and in the PlayerParty save.
            Assert.Equal(1, Party.GetStrategicAssetUsesLeft(Asset(offers[1])));
            Assert.Contains($"\"strategicAssetId\":\"{offers[1]}\",\"usesLeft\":1", Save(player, "PlayerParty"));
        }

        [Fact]
        public void WithItsSlotsFullThePartyReplacesAnAssetAndARefusalGivesNothing()
        {
            Session player = MissionTests.ToMap();
            // Gives the party Supply Drop first, which the test treats as filling its slots.
            Party.AddStrategicAsset(Asset("Supply Drop"));
            ToAssetReward(player);
            // Picks an offer other than Supply Drop, so the replacement is a different asset.
            int other = Offers(player).FindIndex(o => o != "Supply Drop");
            string picked = Offers(player)[other];
            player.Do($"pick Offers {other}", "press Validate");
            player.AssertState("ReplaceStrategicAsset");
            Assert.Contains("Supply Drop\n  1 use(s) left\n", player.Screen);
            Assert.Equal("button Validate can't be pressed now\n", player.Do("press Validate"));
            player.Do("pick Owned 0", "press Validate");
            // The replaced Supply Drop is gone with 0 uses and the picked asset holds 1.
            Assert.Equal((0, 1), (Party.GetStrategicAssetUsesLeft(Asset("Supply Drop")), Party.GetStrategicAssetUsesLeft(Asset(picked))));

            player = MissionTests.ToMap();
            ToAssetReward(player);
            player.Do("press Refuse");
            Assert.Equal(0, Party.GetStrategicAssetCount());
        }

        [Fact]
        public void AnAssetUsedInAWonMissionLosesTheUse()
        {
            Session player = MissionTests.ToMap();
            Party.AddStrategicAsset(Asset("Air Strike"));
            string line = player.Screen.Split('\n').First(l => l.Contains(": Oasis Raid - "));
            // Takes the last word before the colon on the map line naming Oasis Raid and presses
            // it as a button to enter that mission.
            player.Do("press " + line.Substring(0, line.IndexOf(':')).Split(' ').Last(), "press Start");
            Assert.Contains("Strategic assets:\n  [Entry(Clone)]\n  Air Strike\n", player.Screen);
            player.Do("asset Marco Air Strike");
            Assert.DoesNotContain("  Air Strike\n", player.Screen);
            Assert.Equal("no strategic asset Air Strike to use\n", player.Do("asset Marco Air Strike"));
            // Using the asset hides it and blocks a second use, but its count stays at 1 until the
            // mission ends.
            Assert.Equal(1, Party.GetStrategicAssetUsesLeft(Asset("Air Strike")));

            player.Do("press Skip Mission");
            // Once the mission is skipped to its end, the use is spent.
            Assert.Equal(0, Party.GetStrategicAssetUsesLeft(Asset("Air Strike")));
        }

        [Fact]
        public void ArsenalOffersAreUnlockedWeaponsNobodyCarriesDrawnOnce()
        {
            MissionTests.ToMap();
            var fill = Shared<FillArsenalEntries>();
            var list = Shared<ArsenalWeaponRewardList>();
            // Ten separate draws check the random fill, not just one lucky result.
            for (int draw = 0; draw < 10; draw++)
            {
                list.Clear();
                // Fill returns an enumerator, and Foreach drives it to its end so the list is
                // filled.
                fill.Fill(list, 3).Foreach();
                List<string> weapons = list.GetValue.Where(r => r.Sheet != null).Select(r => r.Sheet.name).ToList();
                Assert.Equal(weapons.Count, weapons.Distinct().Count());
                Assert.DoesNotContain(weapons, w => w == "Handgun" || w == "Heavy Machine Gun");
                // The bounds are equal, so the list must hold exactly 3 entries. The duplicate
                // check above counts only entries whose sheet is not null.
                Assert.InRange(list.Count, 3, 3);
            }
        }
    }
}
