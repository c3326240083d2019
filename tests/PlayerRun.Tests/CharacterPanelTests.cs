using System.Linq;
using PlayerRun.Host;
using Rentetor.ValleLia.PlayerRun;
using Xunit;

namespace PlayerRun.Tests
{
    /// <summary>Job 35: the character panels of the barracks, of the run's party on the map and of its cards in the outpost.</summary>
    public class CharacterPanelTests
    {
        [Fact]
        public void Job35_TheBarracksTheMapsPartyAndTheOutpostsCardsShowTheCharacterPickedAndItsLevelUp()
        {
            var player = new Session();
            Assert.Contains("  Marco\n  Tokens: 0\n  Squad leader\n  colour: blue\n  sprite: Marco portrait\n  Health: 10\n  Weapon systems:\n", player.Do("press Barracks"));
            Assert.Contains("  Abilities of its kits:\n  Grenade\n  Ammo Pack\n  Medic\n  [BuyAbility]\n", player.Screen); // his three kits', each ability once
            Assert.Contains("  Eri\n  Tokens: 0\n  Grenade expert\n  colour: yellow\n  sprite: Eri portrait\n", player.Do("pick Characters 1"));

            // Easiest difficulty, Eri joined beside Marco, then onto the first way's map.
            player.Do("press Back", "press NewGame", "pick Difficulties 0", "press Join", "pick Characters 1", "press Join", "press Start", "pick Ways 0", "press Go");
            Assert.Contains("  Pick a party member to see its panel\n", player.Screen);
            Assert.Contains("  Eri\n  colour: yellow\n  sprite: Eri portrait\n  Level 0\n  0/20 EXP\n  XpBar: 0%\n  (no XP yet)\n  Health: 10\n"
                            + "  Handgun\n  ∞\n  Shotgun\n  20/20\n  Special actions:\n  [Entry(Clone)]\n  Grenade\n", player.Do("pick Party 1"));

            // A medal at the outpost levels Marco up: his card there, then his panel on the map, show his new level, XP and ability.
            Assert.Contains("  sprite: Marco icon\n  Marco\n  Level 0\n  XP 0/20\n", player.Do("press Outpost"));
            // The medal is added straight to the purse, then spent on Marco's level up.
            Wiring.Shared<Purse>().AddMedals(1);
            player.Do("press Marco", "press Confirm", "pick Choices 0");
            // "  Picked: " is 10 characters long; the text up to the next colon is the ability
            // name, so "  Picked: X: rest" gives "X".
            string picked = player.Screen.Split('\n').First(l => l.StartsWith("  Picked: ")).Substring(10).Split(':')[0];
            Assert.Contains("  sprite: Marco icon\n  Marco\n  Level 1\n  XP 0/50\n  sprite: Eri icon\n  Eri\n  Level 0\n  XP 0/20\n", player.Do("press Validate"));
            string map = player.Do("press Continue", "pick Party 0");
            Assert.Contains("  Marco\n  colour: blue\n  sprite: Marco portrait\n  Level 1\n  0/50 EXP\n", map);
            // Searched only after "Special actions:", so the name has to appear in the ability
            // list.
            Assert.Contains($"  {picked}\n", map.Substring(map.IndexOf("Special actions:")));
        }

        [Fact]
        public void TheBarracksListsEachOfACharactersAbilitiesOnce()
        {
            var player = new Session();
            player.Do("press Barracks");
            foreach (int i in new[] { 0, 2 }) // Marco (Grenade and Medic in his kits too), Tarma (Repair and Extra Coin in two kits)
            {
                string screen = player.Do($"pick Characters {i}");
                // The list runs from the special actions to the buy button; each name is the line
                // after an "[Entry(Clone)]" marker.
                string[] lines = screen.Substring(screen.IndexOf("  Special actions:")).Split("  [BuyAbility]")[0].Split('\n');
                string[] names = lines.Where((l, k) => k > 0 && lines[k - 1] == "  [Entry(Clone)]").ToArray();
                // Equal to its Distinct only if no ability name repeats.
                Assert.Equal(names.Distinct(), names);
            }
        }
    }
}
