/*
 * Plays a mission up to the arsenal reward and checks that the picked weapon offer's panel shows
 * its name, system icon, damage and max ammo, and that the owner slot is filled. Hovering the
 * weapon opens a tooltip and a preview of the owner holding it, unhovering closes both, and an
 * unknown trigger name gets an error line.
 */
using PlayerRun.Host;
using Rentetor.ValleLia.PlayerRun.Arsenal;
using Xunit;

namespace PlayerRun.Tests
{
    /// <summary>Job 35: a weapon's panel (the arsenal offer picked) and the popup the pointer over it opens.</summary>
    public class WeaponPanelTests
    {
        [Fact]
        public void Job35_TheArsenalOfferShowsItsDataAndThePointerOverItOpensItsPopup()
        {
            Session player = MissionTests.ToMap();
            MissionTests.Play(player, "Desert Patrol");
            player.AssertState("ArsenalReward");
            // The first reward offer is read from the shared list, so the expected text follows
            // whichever weapon the seeded draw gives.
            var offer = Wiring.Shared<ArsenalWeaponRewardList>().GetValue[0].Sheet;
            string icon = offer.System.name + " icon";
            // The expected MaxAmmo is read from the offer's own stat value, so it is not fixed in
            // the test.
            Assert.Contains($"  Offer picked:\n  {offer.name}\n  sprite: {icon}\n  Damage [2]\n  MaxAmmo [{offer.GetValue(player.Host.Scene.Content.MaxAmmo)}]\n", player.Screen);
            Assert.Contains("  owner:\n  Marco\n  (a ", player.Screen); // its slot: the views after its mods' are set too

            string popup = player.Do("hover Weapon");
            Assert.Contains($"  <style=Tooltip Title>{offer.name}</style>\n\n<style=Tooltip SubTitle>{offer.System.name}</style>\nDamage: 2\nHitsPerAttack: 1\n", popup);
            Assert.Contains($"  Weapon: {offer.name}\n  preview: Marco with {offer.name}\n", popup);
            // A misspelled trigger name makes the host print an error instead of changing the
            // screen.
            Assert.Equal("no popup trigger Wepon on screen\n", player.Do("unhover Wepon"));
            Assert.DoesNotContain("Tooltip", player.Do("unhover Weapon"));
            Assert.DoesNotContain("preview:", player.Screen);
        }
    }
}
