/*
 * Tests drive a scripted Session through menu presses and combat commands, then check the screen
 * text, the speech bubble of the shared narration factory, files in the session folder, or dialog
 * conditions built here with their fields set by name. ToMission, ToMorden and ToFortress bring a
 * new session to a known fight and assert its opening state, so each test starts from the same
 * units and props. Said runs commands and reads the bubble. SaidOnce repeats Said up to 20 times,
 * because some reactions are drawn at random among several that hold. Some tests call Restart and
 * go on from what the save kept, so what they check after that depends on the saved state.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PlayerRun.Host;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Attack;
using Rentetor.ValleLia.TacticMap.Characters;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.ValleLia.TacticMap.Narration;
using Xunit;

namespace PlayerRun.Tests
{
    /// <summary>Jobs 28, 29 and job 24's combat conditions: the units' reactions to attacks and turn ends, Morden's phases and Margaret's tent, the conditions on the combat records.</summary>
    public class CombatTests
    {
        /// <summary>
        /// Shorthand for Wiring.Shared, limited to ScriptableObject assets. The factory, party,
        /// table and flow manager used below are all fetched through it and read after the
        /// session's commands, so they show the live run.
        /// </summary>
        private static T Shared<T>() where T : UnityEngine.ScriptableObject => Wiring.Shared<T>();

        /// <summary>Marco and Eri in the Oasis Raid, facing two rebels.</summary>
        private static Session ToMission()
        {
            var player = new Session();
            // Joining twice with Characters 1 picked in between gives the two-member party, and
            // "pick Ways 0" chooses the way whose map holds the Oasis Raid.
            player.Do("press NewGame", "press Join", "pick Characters 1", "press Join", "press Start", "pick Ways 0", "press Go");
            // The node label is read off the map screen. The line holding ": Oasis Raid " is cut
            // at its first colon, and the last space-separated word before it is the node, so "
            // 2A: Oasis Raid ..." would give "2A".
            string node = player.Screen.Split('\n').First(l => l.Contains(": Oasis Raid ")).Split(':')[0].Split(' ').Last();
            player.Do("press " + node, "press Start");
            // Failing here points the failure at navigation rather than at the combat checks that
            // follow.
            player.AssertState("Mission");
            return player;
        }

        /// <summary>Marco and Eri on the final way, past its two missions, in General Morden's.</summary>
        internal static Session ToMorden(bool forceTrueEnding)
        {
            var player = new Session();
            // "Unblock all" is pressed both before and after Go, so the final way's nodes 1A, 1B
            // and 1Boss can be pressed directly.
            player.Do("press NewGame", "press Join", "pick Characters 1", "press Join", "press Start", "press Unblock all", "press Go", "press Unblock all");
            foreach (string node in new[] { "1A", "1B" })
            {
                // Each mission is skipped, and MissionTests.FirstChoicesToMap takes its first
                // choices back to the map for the next node.
                player.Do("press " + node, "press Start", "press Skip Mission", "press Continue");
                MissionTests.FirstChoicesToMap(player);
            }
            // Forcing the true ending before the boss fight adds the 30 HP third phase that the
            // Morden phase test checks.
            if (forceTrueEnding) player.Do("press Force True Ending");
            player.Do("press 1Boss", "press Start");
            // Morden at full 20 HP on screen shows the boss fight has opened.
            Assert.Contains("General Morden (boss): HP 20/20\n", player.Screen);
            return player;
        }

        /// <summary>Marco, Eri and Tarma on the fortress walls: two rebels, the rebel tower (its unit and the prop), a tank, a trampoline at (2, 1), the vehicle Alice at (3, 1).</summary>
        private static Session ToFortress()
        {
            var player = new Session();
            // Picking Characters 2 and joining a third time adds Tarma to the party.
            player.Do("press NewGame", "press Join", "pick Characters 1", "press Join", "pick Characters 2", "press Join", "press Start", "press Unblock all", "press Go", "press Unblock all");
            string node = player.Screen.Split('\n').First(l => l.Contains(": Fortress Walls ")).Split(':')[0].Split(' ').Last();
            player.Do("press " + node, "press Start");
            // A single Contains over consecutive lines pins the units' order and the prop tiles
            // that later commands use: the trampoline move to (2, 1) and the repair aimed at (3,
            // 1).
            Assert.Contains("Rebel Tower: HP 4/4\n  Rebel Tank: HP 8/8\n  Tower: HP 10/10\n  Trampoline at (2, 1, 0)\n  Alice (vehicle) at (3, 1, 0)\n", player.Screen);
            return player;
        }

        /// <summary>Whether the lines, played again and again (a reaction drawn among others that hold), once give <paramref name="line"/>.</summary>
        private static bool SaidOnce(Session player, string line, params string[] lines) => Enumerable.Range(0, 20).Any(_ => Said(player, lines) == line);

        /// <summary>Plays the lines; gives what the units said last (the speech bubble), if anything.</summary>
        private static Status Status(string name) => (Status)Wiring.AllAssets().First(a => a is Status && a.name == name);

        /// <summary>
        /// Runs all the lines in one Do, then reads the text of the factory's private _bubble
        /// field. Only the bubble showing at the end counts, so a reaction replaced within the same
        /// lines is not seen.
        /// </summary>
        private static string Said(Session player, params string[] lines)
        {
            player.Do(lines);
            return Shared<CharacterNarrationFactory>().Get<TMPro.TMP_Text>("_bubble").text;
        }

        [Fact]
        public void Job28_AnAllysDeathIsMournedAndTwoKillsAtOnceAreCheered()
        {
            Session player = ToMission();
            // 10 damage takes Eri from 10/10 to 0/10, and the death reaction names Marco, the ally
            // still standing.
            Assert.Equal("Marco: No! We lost one of ours!", Said(player, "attack Rebel Soldier > Eri 10"));
            Assert.Contains("Eri: HP 0/10 (down)\n", player.Screen);
            // Three targets are named but only two rebels stand, so the whole attack is refused
            // and both rebels keep 4 HP for the next line.
            Assert.Equal("fewer units Rebel Soldier standing in the mission than named\n", player.Do("attack Marco > Rebel Soldier 1, Rebel Soldier 1, Rebel Soldier 1"));
            // Two hits of 4 kill both 4 HP rebels in one attack, which gives the double-kill line;
            // afterwards no rebel is left to attack.
            Assert.Equal("Marco: Two with one shot!", Said(player, "attack Marco > Rebel Soldier 4, Rebel Soldier 4"));
            Assert.Equal("no unit Rebel Soldier standing in the mission\n", player.Do("attack Rebel Soldier > Marco 1"));
        }

        [Fact]
        public void Job29_MordenRisesAsTheJupiterKingAndTheTrueEndingAddsAPhase_MargaretSpeaksForHerTent()
        {
            Session player = ToMorden(forceTrueEnding: false);
            // Without the true ending, bringing Morden from 20 to 0 keeps the objective locked and
            // raises the Jupiter King at 20/20, and his defeat completes it.
            Assert.Contains("Objective status: Locked\n", player.Do("attack Marco special > General Morden 20"));
            Assert.Contains("Jupiter King (boss): HP 20/20\n", player.Screen);
            Assert.Contains("Objective status: Completed\n", player.Do("attack Eri special > Jupiter King 20"));

            player = ToMorden(forceTrueEnding: true);
            // With the true ending forced, the same two defeats leave the objective locked and add
            // a 30 HP phase, and only 30 damage to that phase completes it.
            player.Do("attack Marco special > General Morden 20", "attack Eri special > Jupiter King 20");
            Assert.Contains("Objective status: Locked\n", player.Screen);
            Assert.Contains("Jupiter King Unleashed (boss): HP 30/30\n", player.Screen);
            Assert.Contains("Objective status: Completed\n", player.Do("attack Marco special > Jupiter King Unleashed 30"));
            Assert.Equal("Margaret, through Eri: They're hitting my tent! Do something!", Said(player, "attack Rebel Soldier > Tent 3"));
        }

        [Fact]
        public void AMordenFightSavedAtATurnsEndResumesWithItsBossPhaseRebelsAndTent()
        {
            Session player = ToMorden(forceTrueEnding: false);
            // Before the turn ends, the fight is in its second phase, the tent is down 3 (10 to 7)
            // and one rebel is down 1 (4 to 3).
            player.Do("attack Marco special > General Morden 20", "attack Rebel Soldier > Tent 3", "attack Marco > Rebel Soldier 1", "turn");
            player.Restart();
            player.Do("press Continue");
            // The expected block has turn 2, the Jupiter King, the 3/4 rebel and the 7/10 tent, so
            // each of them came from the save and not from the mission's start.
            Assert.Contains("Turn 2\n  Jupiter King (boss): HP 20/20\n  Rebel Soldier: HP 3/4\n  Rebel Soldier: HP 4/4\n  Tani Oh: HP 20/20\n  Tent: HP 7/10\n", player.Screen);
            Assert.Contains("Objective status: Completed\n", player.Do("attack Eri special > Jupiter King 20"));
        }

        [Fact]
        public void Job28_29_TheTowerFiresAndFalls_APairSyncs_ThreeHitAtOnce()
        {
            Session player = ToFortress();
            Assert.Equal("Marco: That tower has us in its sights!", Said(player, "attack Rebel Tower > Marco 2"));
            // 5 damage leaves the tower at 5/10 with no reaction, so the bubble is expected to be
            // empty.
            Assert.True(string.IsNullOrEmpty(Said(player, "attack Marco > Tower 5")));
            // Tarma's 5 takes the tower from 5/10 to 0/10; once fallen it can no longer be
            // targeted.
            Assert.Equal("Tarma: Tower down!", Said(player, "attack Tarma special > Tower 5"));
            Assert.Contains("Tower: HP 0/10\n", player.Screen);
            Assert.Equal("no target Tower standing in the mission\n", player.Do("attack Marco > Tower 1"));
            // The sync line is drawn among other reactions, so SaidOnce allows 20 tries; with
            // Marco and Eri paired, Tarma's line never comes in 20.
            Assert.True(SaidOnce(player, "Tarma: Just like old times, partner!", "attack Marco > Rebel Soldier 0 + Tarma > Rebel Soldier 0"));
            Assert.False(SaidOnce(player, "Tarma: Just like old times, partner!", "attack Marco > Rebel Soldier 0 + Eri > Rebel Soldier 0"));
            Assert.Equal("Marco: Three in one burst!", Said(player, "attack Marco > Rebel Soldier 1, Rebel Tank 1, Rebel Soldier 1")); // each soldier its own target
        }

        [Fact]
        public void Job28_SpecialActionsAndTurnEnds_TheExtraCoin_TheTank_TheVehicle_AStun_TheTrampoline_NoDodge()
        {
            Session player = ToFortress();
            Assert.Equal("Tarma: Easy on the tanks, they're precious!", Said(player, "special Marco Grenade > Rebel Tank"));
            Assert.Equal("Marco: Stay down!", Said(player, "special Marco Grenade > Rebel Tank")); // once a turn; then Marco's stun
            // The repair is aimed at (3, 1), the vehicle's tile in ToFortress.
            Assert.Equal("Marco: Our ride's ready, hop in!", Said(player, "special Tarma Repair > 3 1"));
            // Extra Coin is refused on an ally who is still standing.
            Assert.Equal("no fallen ally Eri to bring back\n", player.Do("special Tarma Extra Coin > Eri"));
            // Marco is downed by 10 and then brought back; either Eri or Tarma may welcome him,
            // hence the pattern.
            Assert.Matches("^(Eri|Tarma): Welcome back to the fight!$", Said(player, "attack Rebel Soldier > Marco 10", "special Tarma Extra Coin > Marco"));
            // Being brought back restores full HP, 10/10.
            Assert.Contains("Marco: HP 10/10\n", player.Screen);
            Assert.True(SaidOnce(player, "Marco: Eri! Don't scare me like that!", "attack Rebel Soldier > Eri 10", "special Tarma Extra Coin > Eri"));

            // (2, 1) is the trampoline's tile, and the turn end after Marco steps there gives
            // Eri's line.
            Assert.Equal("Eri: Boing! My turn next!", Said(player, "move Marco 2 1", "turn"));
            // A turn with no dodges gives the line, spoken by any of the three.
            Assert.Matches("^(Marco|Eri|Tarma): Not a single dodge this turn...$", Said(player, "turn"));
        }

        [Fact]
        public void Job29_MordensEscapeBringsTheProvidersGeneral_MargaretRecallsAHeavyHitInTheBossFight()
        {
            Session player = ToMorden(forceTrueEnding: false);
            Assert.Contains("Tani Oh: HP 20/20\n", player.Screen);
            // Before Marco has hit Tani Oh, moving him never draws Margaret's recall in 20 tries.
            // After his special does 8 to Tani Oh, the same moves can draw it.
            Assert.False(SaidOnce(player, "Margaret, through Marco: Hit the boss the way you hit before!", "move Marco 0 1", "move Marco 1 1"));
            player.Do("attack Marco special > Tani Oh 8");
            Assert.True(SaidOnce(player, "Margaret, through Marco: Hit the boss the way you hit before!", "move Marco 0 1", "move Marco 1 1"));
        }

        [Fact]
        public void Job24_CombatConditionsMetOpenTarmasArcEntries_KeptOverARestart_OthersStayLocked()
        {
            var player = new Session();
            // Three members joined; Marco leads, as the comment below notes.
            player.Do("press NewGame", "press Join", "pick Characters 1", "press Join", "pick Characters 2", "press Join", "press Start");
            Assert.DoesNotContain("Hands off the wheel", player.Screen); // Marco leads
            player.Do("press Unblock all", "press Go", "press Unblock all");
            Assert.DoesNotContain("The story goes on", player.Screen);
            string node = player.Screen.Split('\n').First(l => l.Contains(": Armory Raid ")).Split(':')[0].Split(' ').Last();
            player.Do("press " + node, "press Start");
            // The mine sits at (1, 2), which is the tile the rebel is moved onto before the turn
            // ends.
            Assert.Contains("Mine (mine) at (1, 2, 0)\n", player.Screen);
            Assert.Contains("Fio: HP 10/10\n", player.Screen); // lent for the mission
            player.Do("move Rebel Soldier 1 2", "turn");

            // The session returned by Restart is kept here, and the barracks are read from it.
            player = player.Restart();
            // Characters 2 is Tarma, and Arc 13 is the entry opened by the mine kill; it shows as
            // a StoryArcDialog.
            player.Do("press Barracks", "pick Characters 2", "pick Arc 13");
            player.AssertState("StoryArcDialog");
            Assert.Contains("  Tarma\n  That rebel walked right onto the mine.\n", player.Screen);
            // Arc 9's condition was not met, so picking it leaves the state at Barracks.
            player.Do("input Skip", "pick Arc 9"); // a dodge of 8 by Tarma: not met
            player.AssertState("Barracks");
        }

        [Fact]
        public void Job24_AGrenadeThrowsItsTargetBack_MetConditionsOpenTarmasArcEntriesOverARestart_OthersStayLocked()
        {
            Session player = ToMission();
            // The rebel is moved to (1, 2) with Marco at (0, 2), so the grenade throws it to (2,
            // 2), the next tile on the line from Marco through the target.
            player.Do("move Rebel Soldier 1 2", "move Marco 0 2", "special Marco Grenade > Rebel Soldier");
            Assert.Equal("the tile 2 2 is taken\n", player.Do("move Eri 2 2")); // thrown from (1, 2) to (2, 2)
            // The 4 plus 0 joint attack and a grenade in each of two turns set up the four Tarma
            // entries checked below.
            player.Do("attack Marco > Rebel Soldier 4 + Eri > Rebel Soldier 0", "turn", "special Marco Grenade > Rebel Soldier", "turn");

            player = player.Restart();
            player.Do("press Barracks", "pick Characters 2");
            foreach ((int entry, string line) in new[] { (18, "Marco's grenades move them around."), (19, "Blown back, then finished by two. Neat."),
                         (23, "Stunned in the first turn and the second. They never got up."), (24, "Marco and Eri fire as one. Show-offs.") })
            {
                // Each entry opens the dialog with Tarma's line, and input Skip closes it before
                // the next pick.
                Assert.Contains("  Tarma\n  " + line + "\n", player.Do("pick Arc " + entry));
                player.Do("input Skip");
            }
            player.Do("pick Arc 17"); // Marco and Tarma against a boss: not met
            player.AssertState("Barracks");
        }

        [Fact]
        public void AGrenadesUpperGradeStunsAndThrowsItsTarget_TwoOfEris_AGrenadeJuggler()
        {
            Session player = ToMission();
            var party = Shared<Rentetor.ValleLia.PlayerRun.PartySaveData>();
            // Member 0 (Marco) gets Grenade II and member 1 (Eri) gets Grenade III in the party
            // save while the mission is open; the special commands below use them by name.
            foreach (int member in new[] { 0, 1 }) party.AddNewAbility(member, Shared<AbilitiesTable>().GetAbilityImmediate(member == 0 ? "Grenade II" : "Grenade III"));
            player.Do("move Rebel Soldier 1 2", "move Marco 0 2");
            // The upper grade stuns without damage (4/4) and also throws, as the next move shows.
            Assert.Contains("Rebel Soldier: HP 4/4 (Stunned)\n", player.Do("special Marco Grenade II > Rebel Soldier"));
            Assert.Equal("the tile 2 2 is taken\n", player.Do("move Eri 2 2")); // thrown from (1, 2) to (2, 2)
            // Two Grenade III uses by Eri, without targets, make the asset named "Eri's two
            // grenades" valid.
            player.Do("special Eri Grenade III", "special Eri Grenade III");
            Assert.True(Wiring.AllAssets().OfType<DynamizeEnergizeCountDialogCondition>().First(c => c.name == "Eri's two grenades").Valid);
        }

        [Fact]
        public void Job24_AHeavyHitIsKeptOnceWithItsAchievement()
        {
            Session player = ToMission();
            player.Do("attack Marco special > Rebel Soldier 7");
            // 7 damage is below the achievement's 8, so no achievements file is written yet.
            Assert.False(File.Exists(Path.Combine(player.Folder, "achievements.txt")));
            Assert.Contains("  achievement popup: Heavy Hitter: Deal 8 damage in one attack with Marco\n", player.Do("attack Marco special > Rebel Soldier 8"));
            // A second 8 and a turn end still leave HEAVY_HITTER in the file only once, and the
            // narration save records the condition id.
            player.Do("attack Marco special > Rebel Soldier 8", "turn");
            Assert.Equal("HEAVY_HITTER\n", File.ReadAllText(Path.Combine(player.Folder, "achievements.txt")));
            Assert.Contains("{\"conditionId\":\"Heavy Hitter\"}", File.ReadAllText(Directory.GetFiles(player.Folder, "Narration.json", SearchOption.AllDirectories)[0]));
        }

        [Fact]
        public void Job24_ASingleAttackConditionOnTheBossOrSharedCountsOnlyTheAttacksSinceItsLastCheck()
        {
            var player = new Session();
            // Way 0 with everything unblocked leads straight to 1Boss, where Tani Oh is fought.
            player.Do("press NewGame", "press Join", "pick Characters 1", "press Join", "press Start", "pick Ways 0", "press Go", "press Unblock all", "press 1Boss", "press Start");
            // Creates the owner type's private nested SEntry by reflection; its default instance
            // is the single attack of 8 named in the trailing note.
            object Entry(System.Type owner) => System.Activator.CreateInstance(owner.GetNestedType("SEntry", System.Reflection.BindingFlags.NonPublic)); // a single attack's damage of 8
            object sharedEntry = Entry(typeof(SharedAttackDialogCondition));
            // SEntry is private, so the list for the shared condition is built as List<SEntry> at
            // run time.
            var sharedEntries = (System.Collections.IList)System.Activator.CreateInstance(typeof(List<>).MakeGenericType(sharedEntry.GetType()));
            sharedEntries.Add(sharedEntry);
            // The boss condition gets the entry and the boss sheets of the first existing
            // BossDamageDialogCondition asset, and the shared condition gets the one-entry list.
            var conditions = new SavableDialogCondition[]
            {
                UnityEngine.ScriptableObject.CreateInstance<BossDamageDialogCondition>().Set("_condition", Entry(typeof(BossDamageDialogCondition)))
                    .Set("_bossSheets", Wiring.AllAssets().OfType<BossDamageDialogCondition>().First().Get("_bossSheets")),
                UnityEngine.ScriptableObject.CreateInstance<SharedAttackDialogCondition>().Set("_conditions", sharedEntries),
            };
            // Both conditions read the units data, the flow manager and the player party that the
            // session itself uses.
            foreach (SavableDialogCondition condition in conditions)
                condition.Set("_unitsData", Shared<UnitsTrackedData>()).Set("_flow", Shared<TacticMapFlowManager>()).Set("_playerParty", player.Host.Scene.Assets.PlayerUnits);
            player.Do("attack Marco > Tani Oh 7");
            // A single 7 is below 8, so both conditions stay false.
            Assert.All(conditions, c => Assert.False(c.Evaluate()));
            player.Do("attack Marco > Tani Oh 1", "attack Eri > Tani Oh 1");
            Assert.All(conditions, c => Assert.False(c.Evaluate())); // 1 and 1 since the check: Marco's 7 is not counted again
            player.Do("attack Eri > Tani Oh 8");
            // Eri's single 8 since the last check meets both conditions.
            Assert.All(conditions, c => Assert.True(c.Evaluate()));
        }

        [Fact]
        public void ReactionsGoByTier_DeathAndSyncBeforeTheGeneralOne_MargaretLast()
        {
            Session player = ToMission();
            // 3 damage takes Marco to 7/10 and gives his hurt line.
            Assert.Equal("Marco: Ouch, that hurt!", Said(player, "attack Rebel Soldier > Marco 3"));
            // Either attacker may speak the sync line, so a pattern is used.
            Assert.Matches("^(Marco|Eri): Together, now!$", Said(player, "attack Marco special > Rebel Soldier 4 + Eri > Rebel Soldier 1"));
            // Eri's fall and Marco's hit come in one attack, and the death line wins over Marco's
            // hurt line.
            Assert.Equal("Marco: No! We lost one of ours!", Said(player, "attack Rebel Soldier > Eri 10, Marco 3"));
            // No one's reaction below 3 damage: Margaret's dodge tip, two of the party having been hit, then not again so soon.
            Assert.Equal("Margaret, through Marco: Two of you hit already? Stay in cover: a dodge builds up surge!", Said(player, "attack Rebel Soldier > Marco 2"));
            // 1 damage is below 3, and Margaret's tip has just been given, so nothing is said.
            Assert.True(string.IsNullOrEmpty(Said(player, "attack Rebel Soldier > Marco 1")));
            // Marco's HP comes out as 10 - 3 - 3 - 2 - 1 = 1.
            Assert.Contains("Marco: HP 1/10\n", player.Screen);
        }

        [Fact]
        public void TheSpecialWeaponEmptiedAndADodgeSurgeAtTheTurnsEndAreSpokenOf()
        {
            Session player = ToMission();
            // Nineteen 0-damage specials leave ammo, the twentieth gives the line, and a
            // twenty-first is refused.
            for (int i = 0; i < 19; i++) player.Do("attack Eri special > Rebel Soldier 0");
            Assert.DoesNotContain("out of ammo", player.Screen);
            Assert.Equal("Eri: I'm out of ammo!", Said(player, "attack Eri special > Rebel Soldier 0"));
            Assert.Equal("Eri's Shotgun has no ammo left\n", player.Do("attack Eri special > Rebel Soldier 0"));

            // A single dodge of 4 before the turn end gives no surge line, while dodges of 4 and 1
            // in one turn do.
            Assert.DoesNotContain("Can't touch this!", player.Do("attack Rebel Soldier > Marco dodges 4", "turn"));
            Assert.Equal("Marco: Can't touch this!", Said(player, "attack Rebel Soldier > Marco dodges 4", "attack Rebel Soldier > Marco dodges 1", "turn"));
            Assert.DoesNotContain("Can't touch this!", player.Do("turn")); // the surge was the last turn's
        }

        [Fact]
        public void CombatConditionsReadTheRecords_KillsByAllies_AbilityUsesByTurn_Statuses_AndWrappersKeepTheSavedState()
        {
            Session player = ToMission();
            List<CharacterInstance> units = player.Host.Scene.Assets.PlayerUnits.AllInstances, rebels = player.Host.Scene.Assets.EnemyUnits.AllInstances;
            // Marco is the first player unit and Eri the second, matching the join order.
            CharacterInstance marco = units[0], eri = units[1];
            TacticMapGraph map = Shared<TacticMapFlowManager>().TacticMap;
            // A rebel hitting the other rebel and itself for 4 each makes two kills by an enemy,
            // which the kill-count reaction does not count.
            var enemyKills = new AttackContext(map, rebels[0], null, null, false);
            enemyKills.Hit(rebels[1], null, 4, false);
            enemyKills.Hit(rebels[0], null, 4, false);
            Assert.False(Shared<KillCountNarReacAttackCondition>().EvaluateAttack(enemyKills, new CharacterNarrationContext()));

            var grenades = UnityEngine.ScriptableObject.CreateInstance<DynamizeEnergizeCountDialogCondition>().Set("_abilitiesToCount", new List<Ability> { Shared<AbilitiesTable>().GetAbilityImmediate("Grenade") })
                .Set("_requiredAmount", 2).Set("_abilityUsesCount", Shared<AbilityUsesCount>()).Set("_flow", Shared<TacticMapFlowManager>())
                .Set("_nadia", marco.Sheet).Set("_playerParty", player.Host.Scene.Assets.PlayerUnits);
            // One grenade in turn 1 and one in turn 2 leave the count false; a second grenade in
            // turn 2 makes it true, so the 2 are counted within one turn.
            player.Do("special Marco Grenade", "turn", "special Marco Grenade");
            Assert.False(grenades.Evaluate());
            player.Do("special Marco Grenade");
            Assert.True(grenades.Evaluate());
            // Medic is not among Marco's abilities, so the command is refused.
            Assert.Equal("Marco has no ability Medic\n", player.Do("special Marco Medic > Eri"));

            // A stun by Marco this turn: the condition on statuses by their source and turn.
            var statuses = UnityEngine.ScriptableObject.CreateInstance<StatusCondition>().Set("_playerParty", player.Host.Scene.Assets.PlayerUnits)
                .Set("_enemyParty", player.Host.Scene.Assets.EnemyUnits).Set("_players", new List<CharacterSheet>()).Set("_validStatuses", new List<Status> { Status("Stunned") })
                .Set("_invalidStatuses", new List<Status>()).Set("_requiredUnitsWithStatus", 1).Set("_unitsData", Shared<UnitsTrackedData>())
                .Set("_invoker", eri.Sheet).Set("_checkTurn", true).Set("_flow", Shared<TacticMapFlowManager>());
            // Marco's grenade stuns Eri without damage, so she stays at 10/10.
            Assert.Contains("Eri: HP 10/10 (Stunned)\n", player.Do("special Marco Grenade > Eri"));
            Assert.False(statuses.Evaluate()); // Marco's, not Eri's
            // Set returns the condition, so the same instance is evaluated again with Marco as
            // invoker.
            statuses.Set("_invoker", marco.Sheet);
            Assert.True(statuses.Evaluate());

            // Marco's attack condition with a value of 12 is met after the two hits of 6 below, 6
            // + 6 = 12.
            var bigHit = UnityEngine.ScriptableObject.CreateInstance<AttackDialogCondition>().Set("_playerParty", player.Host.Scene.Assets.PlayerUnits)
                .Set("_user", marco.Sheet).Set("_additionalUsers", new List<CharacterSheet>()).Set("_requiredPlayers", new List<CharacterSheet>()).Set("_unitsData", Shared<UnitsTrackedData>()).Set("_value", 12);
            var wrapper = UnityEngine.ScriptableObject.CreateInstance<NarrationReactionDialogAttackCondition>().Set("_condition", bigHit);
            var context = new CharacterNarrationContext();
            var attack = new AttackContext(map, marco, null, null, false);
            Assert.False(wrapper.EvaluateAttack(attack, context));
            player.Do("attack Marco special > Eri 6", "attack Marco special > Eri 6");
            // The wrapper takes its result from the inner condition and makes Marco the speaker in
            // the context.
            Assert.True(wrapper.EvaluateAttack(attack, context));
            Assert.Equal(marco, context.speaker);
            // Evaluating through the wrapper leaves the inner condition's Valid false.
            Assert.False(bigHit.Valid);
        }
    }
}
