using System;
using System.Collections.Generic;
using System.Linq;
using Rentetor.Tools.Localization;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.LevelBuilding;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.ValleLia.TacticMap;
using Seaven;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Jobs 24, 25 and 5: the desert missions' lines (a node plays one, picked by its seed); the intermission after the
    /// outskirts' boss (a radio transmission, played once; a second line once it was seen); the ways' radio lines (the Jungle Way's intro, a way lost last
    /// time, a way's end); beating a boss, kept in the profile's narration with its achievement.
    /// </summary>
    internal partial class GameContent
    {
        public ConditionalDialogsTable Intermissions;
        /// <summary>The dialog conditions a mission won meets (a boss beaten): the table of their own evaluator.</summary>
        public SavableDialogConditionsTable MissionWonConditions;
        public SavableDialogCondition BossSlayer;
        /// <summary>Tarma leads the party (way selection's line); the story's next step is in the region under way (the map's line).</summary>
        public DialogCondition TarmaLeads, StoryHere;
        /// <summary>The mission that lends Fio to the party (an assist), with an electric mine on (1, 2).</summary>
        public MissionSheet AssistMission;
        public CharacterSheet Assist;

        private void Narration(GameAssets assets)
        {
            Dialog Said(string id, params (string speaker, string line)[] lines) => new Dialog
            {
                uniqueId = id,
                entries = lines.Select(l => new DialogEntry { interlocutorId = l.speaker, localized = new LocalizedStringHandler("Dialogs", l.line) }).ToList(),
            };

            // The desert's mission lines: any desert mission of the outskirts plays one of two.
            var desert = Asset<MissionNarrationTag>("Desert");
            var tags = Shared<MissionNarrationTagsTable>().Get<List<MissionNarrationTagsTable.Entry>>("_entries");
            foreach (string mission in new[] { "Desert Patrol", "Oasis Raid", "Rescue the Scientist", "Tani Oh" })
                tags.Add(new MissionNarrationTagsTable.Entry { mission = Missions[mission], tags = { desert } });
            var lines = Activator.CreateInstance(typeof(MissionDialogByTagTable).GetNestedType("MissionDialog", System.Reflection.BindingFlags.NonPublic));
            lines.Get<List<Dialog>>("Dialogs").AddRange(new[] { Said("desert_1", ("Marco", "Sand everywhere. Stay sharp.")),
                Said("desert_2", ("Eri", "The rebels left tracks in the dunes.")) });
            AddEntry(Shared<MissionDialogByTagTable>(), "_table", desert, lines);

            // The intermission after the outskirts' boss, played once (its read count in the profile's narration); seen once
            // already (its view count in the macro data), a second line.
            NarrationSaveData profile = assets.Save.Get<NarrationSaveData>("_narration"), run = assets.Save.Get<NarrationSaveData>("_fullRunNarration");
            Shared<TransmissionDialogContext>().Set("_saves", new List<NarrationSaveData> { profile, run });
            var afterBoss = Asset<IntermissionDialogCondition>("AfterOutskirtsBoss");
            var intermission = Asset<ConditionalDialog>("Outskirts intermission").Set("_dialog", Said("intermission_1",
                ("Leader", "The outskirts are ours."), ("Margaret", "Good work. The town is next."), ("Leader", "On our way.")))
                .Set("_conditions", new List<DialogCondition> { afterBoss, Asset<UniqueDialogCondition>("PlayedOnce").Set("_save", profile) });
            var again = Asset<ConditionalDialog>("Outskirts intermission again").Set("_dialog", Said("intermission_2",
                ("Margaret", "The outskirts again? You know the way to the town by now.")))
                .Set("_conditions", new List<DialogCondition> { afterBoss, Asset<IntermissionViewCountDialogCondition>("SeenOnce").Set("_viewCount", 1) });
            Intermissions = Asset<ConditionalDialogsTable>("Intermissions").Set("_dialogs", new List<ConditionalDialog> { intermission, again });

            // A way's radio lines, as its map opens (its intro; again after a way lost last time) or after its last boss (its end).
            var intro = Asset<IntroCampaignDialogCondition>("WayIntro");
            ConditionalDialog Line(string id, string line, params DialogCondition[] conditions) => Asset<ConditionalDialog>(id)
                .Set("_dialog", Said(id, ("Margaret", line))).Set("_conditions", conditions.ToList());
            var wayLines = Asset<ConditionalDialogsTable>("Way lines").Set("_dialogs", new List<ConditionalDialog>
            {
                Line("way_lost_again", "This way beat us last time. Not again.", intro,
                    Asset<CampaignFailsCountDialogCondition>("LostLastTime").Set("_exactWinsOrDefeatCount", -1)),
                Line("jungle_intro", "The jungle hides the rebels. Watch the trees.", intro,
                    Asset<CampaignDialogCondition>("JungleWayPicked").Set("_campaigns", new List<CampaignSheet> { JungleWay }).Set("_reference", CurrentCampaign)),
                Line("way_end", "This way is clear. Pick the next one.", Asset<EndCampaignDialogCondition>("WayDone")),
            });
            Shared<SetUpRadioTransmissionDialogPostProcessor>().Set("_tables", new List<ConditionalDialogsTable> { wayLines, Intermissions });

            // A boss beaten: kept once met, with its achievement; evaluated when a mission is won (Scene.Mission).
            BossSlayer = Asset<DefeatBossCondition>("Boss Slayer").Set("_achievementData", Asset<SeavenAchievement>("BOSS_SLAYER"));
            MissionWonConditions = Asset<SavableDialogConditionsTable>("MissionWonDialogConditions").Set("_conditions", new List<SavableDialogCondition> { BossSlayer });
            profile.Set("_allConditionTables", new List<SavableDialogConditionsTable> { Shared<SavableDialogConditionsTable>(), MissionWonConditions });
        }

        /// <summary>
        /// Job 24's dialog conditions (A to F): each combat, run or profile one opens an entry of Tarma's story arc once met
        /// (kept in the saved table, evaluated after each combat line, turn end and run's end); Tarma leading and the story's
        /// step in the region under way each show a line; the admin's Validate alone opens the sealed orders.
        /// </summary>
        private void DialogConditionsA(GameAssets assets)
        {
            CharacterSheet[] team = assets.Characters.GetValue.ToArray();
            CharacterSheet marco = team[0], eri = team[1], tarma = team[2], fio = team[3];
            T Met<T>(string name) where T : SavableDialogCondition => Asset<T>(name).Unwired("_achievementData");
            Ability grenade = Shared<AbilitiesTable>().GetAbilityImmediate("Grenade");
            Shared<AbilityDependencyChainsTable>().TryGetDependencyChain(grenade, out DependencyChain grenades); // each grade counts
            var statusEntry = Entry("SEntry", typeof(AnyStatusTransactionCondition), ("targetFilter", Enum<AnyStatusTransactionCondition>("ECharacterFilter", "EnemyTeam")),
                ("transaction", Rentetor.ValleLia.TacticMap.Characters.EStatusTransaction.Applied));
            var bossEntry = Entry("SEntry", typeof(BossDamageDialogCondition), ("condition", Enum<BossDamageDialogCondition>("EConditionType", "Turn")),
                ("attackType", Enum<BossDamageDialogCondition>("EAttackType", "Any")), ("attacker", Enum<BossDamageDialogCondition>("EAttacker", "IncludeSync")),
                ("weaponFilter", Enum<BossDamageDialogCondition>("EWeaponFilter", "Any")), ("value", 10));
            var lent = new List<CharacterSheet> { fio };
            var entries = new (string title, SavableDialogCondition condition, string line)[]
            {
                ("Three of a kind", Met<AfterImageCountDialogCondition>("All three standing").Set("_leona", tarma).Set("_afterImage", new List<CharacterSheet> { marco, eri, tarma })
                    .Set("_requiredAmount", 3), "Marco, Eri and me: the old squad, all standing."),
                ("Dirty tricks", Met<AnyStatusTransactionCondition>("Status on an enemy").Set("_conditions", List(statusEntry))
                    .Set("_playerParty", assets.PlayerUnits).Set("_enemyParty", assets.EnemyUnits), "A stunned rebel is a quiet rebel."),
                ("A lent hand", Met<AndDialogCondition>("Fio lent for long").Set("_list", new List<SavableDialogCondition> {
                    Met<AssistCountCondition>("Fio lent").Set("_players", new List<CharacterSheet> { tarma }).Set("_validAssists", lent).Set("_requiredAssists", 1),
                    Met<AssistLifespanCondition>("Fio stays").Set("_players", new List<CharacterSheet> { tarma }).Set("_validAssists", lent).Set("_requiredLifespan", 2) }),
                    "Fio stuck with us two turns. Good hands."),
                ("Trigger happy", Met<AttacksCountDialogCondition>("Marco's three attacks").Set("_user", marco).Set("_requiredPlayers", new List<CharacterSheet> { tarma })
                    .Set("_owner", tarma).Set("_value", 3), "Marco, save some bullets for the rest of us."),
                ("Second wind", Met<BonusActionsCondition>("Bonus action won").Set("_players", new List<CharacterSheet> { tarma }).Set("_requiredBonuses", 1), "One more go? Don't mind if I do."),
                ("Bouncing around", Met<BonusMovementsInTurnCondition>("Eri's two jumps").Set("_sheets", new List<CharacterSheet> { eri }).Set("_requiredWonBonusesInOneTurn", 2),
                    "Eri took that trampoline twice in one turn."),
                ("Boss breaker", Met<BossDamageDialogCondition>("Boss hit for 10").Set("_bossSheets", Enemies.Get<List<EnemySheet>>("_sheets").OfType<BossSheet>().ToList())
                    .Set("_condition", bossEntry), "Ten in one turn! That boss felt it."),
                ("Untouchable", Met<DogePointsCondition>("Tarma dodged 8").Set("_players", new List<CharacterSheet> { tarma }), "They shot, I wasn't there."),
                ("Sealed orders", Met<DummyDialogCondition>("Sealed orders"), "Orders from above. Read them once they're opened."),
                ("Grenade juggler", Met<DynamizeEnergizeCountDialogCondition>("Eri's two grenades").Set("_abilitiesToCount", new List<Ability>(grenades.Abilities)).Set("_requiredAmount", 2)
                    .Set("_nadia", eri), "Two grenades in a turn, Eri? Leave some for me."),
                ("Live wires", Met<ElectricMineCountDialogCondition>("Electric mine field").Set("_requiredAmount", 1).Set("_nadia", tarma), "Electric mines. Step lightly."),
                ("Into the mines", Met<EnemiesMovedInMinesCondition>("Enemy on a mine").Set("_sheets", new List<CharacterSheet> { tarma }).Set("_value", 1), "That rebel walked right onto the mine."),
                ("Back for more", Met<FinishedRunsCountCondition>("A run finished").Set("_city", FinalWay).Set("_requiredRuns", 1).Unwired("_isDemo").Unwired("_demoCampaign"),
                    "One run behind us. The rebels remember."),
            };
            TarmaArcEntries(entries);

            // Lines shown by a condition: Tarma leading the way; the story's next step in the region under way.
            TarmaLeads = Asset<CharacterDialogCondition>("Tarma leads").Set("_characters", new List<CharacterSheet> { tarma });
            StoryHere = Asset<CurrentSequenceCondition>("Story here").Set("_sequence", Shared<MacroNarrationStructure>().Get<List<RegionSequenceSheet>>("_sequences")[0]);
            // The armory raid: its room has an electric mine on (1, 2), and Fio is lent to the party (Scene's SpawnEnemies).
            UnityEngine.GameObject armory = UnityEngine.Object.Instantiate(UnityEngine.AddressableAssets.Addressables.Prefabs[RoomId]), mine = Node("Mine", armory.transform);
            mine.transform.localPosition = new UnityEngine.Vector3(1.5f, 2.5f, 0f);
            mine.AddComponent<Rentetor.ValleLia.TacticMap.Prop>();
            mine.AddComponent<Rentetor.ValleLia.TacticMap.Props.ElectricMine>();
            UnityEngine.AddressableAssets.Addressables.Prefabs[armory.name = "Armory"] = armory;
            AssistMission = Missions["Armory Raid"].Set("_rooms", new List<string> { armory.name });
            Assist = fio;
        }

        /// <summary>Each condition opens an entry of Tarma's story arc, a line of hers, once met; it is kept in the saved table (evaluated after each combat line, turn end, mission won and run's end).</summary>
        private static void TarmaArcEntries(IEnumerable<(string title, SavableDialogCondition condition, string line)> entries)
        {
            var arc = AllAssets().OfType<CharacterStoryArc>().First(a => a.name == "Tarma story arc");
            var saved = Shared<SavableDialogConditionsTable>().Get<List<SavableDialogCondition>>("_conditions");
            foreach ((string title, SavableDialogCondition condition, string line) in entries)
            {
                var dialog = Asset<ConditionalStoryArcDialog>(condition.name).Set("condition", condition).Set("dialog", new Dialog
                {
                    uniqueId = "tarma_" + condition.name,
                    entries = new List<DialogEntry> { new DialogEntry { interlocutorId = "Tarma", localized = new LocalizedStringHandler("StoryArcs", line) } },
                });
                AddEntry(Shared<StoryArcDialogTextTable>(), "_entries", dialog, new LocalizedStringHandler("StoryArcs", title));
                arc.Get<List<ConditionalStoryArcDialog>>("_entries").Add(dialog);
                saved.Add(condition);
            }
        }

        /// <summary>The grenade's blast throws its target a tile back (a special action's move, Scene.Combat).</summary>
        public Ability Blast;
        /// <summary>The lines of the map (a miniboss on it; the story's step in the region under way, or lost) and of a node's preview (the story's node, a miniboss's).</summary>
        public DialogCondition MinibossOnMap, StoryStarts, StoryGoesOn, StoryLost, StoryNode, MinibossNode;
        /// <summary>After a miniboss's mission, the radio's line (once a profile), branched to by an FSM condition (Scene.Rewards).</summary>
        public SetUpRadioTransmissionDialogPostProcessor MinibossRadio;

        /// <summary>
        /// Job 24's dialog conditions (L to S, and F and H): each combat, run or profile one opens an entry of Tarma's story arc once
        /// met (Marco's epilogue played, job 23's, too); the map's and the preview's lines by the story's sequence, the node picked and a miniboss (the Canopy Watch's).
        /// </summary>
        private void DialogConditionsB(GameAssets assets)
        {
            CharacterSheet[] team = assets.Characters.GetValue.ToArray();
            CharacterSheet marco = team[0], eri = team[1], tarma = team[2];
            T Met<T>(string name) where T : SavableDialogCondition => Asset<T>(name).Unwired("_achievementData");
            Ability grenade = Blast = Shared<AbilitiesTable>().GetAbilityImmediate("Grenade");
            Shared<AbilitySpecialActionsTable>().TryGetValue(Shared<AbilitiesTable>().GetAbilityImmediate("Repair"), out SpecialActionProxy repair);
            var story = Shared<MacroNarrationStructure>().Get<List<RegionSequenceSheet>>("_sequences")[0];
            Shared<SequencesList>().Set("_sequences", new List<RegionSequenceSheet> { story });
            var sharedHits = Entry("SEntry", typeof(SharedAttackDialogCondition), ("condition", Enum<SharedAttackDialogCondition>("EConditionType", "Turn")),
                ("attackType", Enum<SharedAttackDialogCondition>("EAttackType", "Any")), ("attacker", Enum<SharedAttackDialogCondition>("EAttacker", "IncludeSync")),
                ("valueType", Enum<SharedAttackDialogCondition>("EValueType", "DamageDone")), ("value", 6));
            var stuns = Entry("SEntry", typeof(StatusTransactionsCondition), ("status", AbilityStatuses[grenade]),
                ("transaction", Rentetor.ValleLia.TacticMap.Characters.EStatusTransaction.Applied), ("value", 2));
            TarmaArcEntries(new (string, SavableDialogCondition, string)[]
            {
                ("Full run", Met<FullRunCompleteAtLeastOnce>("Final way won"), "We took the fortress once. We'll take it again."),
                ("Two feats", Met<ListCountCondition>("Two feats").Set("_list", AllAssets().OfType<SavableDialogCondition>().Where(c => c.name == "FioUnlock" || c.name == "Heavy Hitter").ToList())
                    .Set("_requiredValid", 2), "Fio's with us and Marco hits like a tank. Good days."),
                ("Old partners", Met<MarcoArcOpening>("Marco and Tarma against a boss").Set("_marco", marco).Set("_tarma", tarma), "Marco and me against a boss, like the old days."),
                ("Blown away", Met<MoveUnitsCondition>("A unit blown back").Set("_sheets", new List<CharacterSheet> { marco }).Set("_value", 1), "Marco's grenades move them around."),
                ("Push and finish", Met<MoveAndKillEnemiesWithSyncCondition>("Blown back and finished together").Set("_user", marco)
                    .Set("_requiredPlayers", new List<CharacterSheet> { eri }).Set("_value", 1), "Blown back, then finished by two. Neat."),
                ("The documents", Met<SequenceCompletedCondition>("Desert story told").Set("_sequence", story), "The scientist, then his documents. The desert told its story."),
                ("Team effort", Met<SharedAttackDialogCondition>("Six damage shared in a turn").Set("_playerParty", assets.PlayerUnits).Set("_conditions", List(sharedHits)),
                    "Six damage on them in one turn, counting each of us at our best hit."),
                ("Busy hands", Met<SpecialActionUseCountThisTurnCondition>("Tarma's two repairs").Set("_playerParty", assets.PlayerUnits).Set("_user", tarma)
                    .Set("_specialActions", new List<SpecialActionProxy> { repair }).Set("_requiredUsesInOneTurn", 2), "Two repairs in one turn. My wrench is hot."),
                ("Stun lock", Met<StatusTransactionsCondition>("Stuns two turns running").Set("_playerParty", assets.PlayerUnits).Set("_players", new List<CharacterSheet> { marco })
                    .Set("_entries", List(stuns)), "Stunned in the first turn and the second. They never got up."),
                ("In step", Met<SynchronizationDialogCondition>("Marco and Eri in sync").Set("_playerParty", assets.PlayerUnits).Set("_requiredPlayers", new List<CharacterSheet> { marco, eri })
                    .Set("_condition", Enum<SynchronizationDialogCondition>("EConditionType", "Participants")).Set("_requiredParticipants", new List<CharacterSheet> { marco, eri })
                    .Set("_value", 1), "Marco and Eri fire as one. Show-offs."),
                ("Marco's farewell", Met<CharacterEpilogueCondition>("Marco's epilogue played").Set("_epilogue", AllAssets().OfType<Epilogue>().First(e => e.name == "Marco epilogue")),
                    "Marco went home after the war. His tank is mine now."),
            });

            // The lines by the story's sequence and by the node picked; a miniboss leads the Canopy Watch.
            Missions["Canopy Watch"].Set("_isMiniboss", true);
            MinibossOnMap = Asset<HasMinibossMissionCondition>("Miniboss on the map").Set("_requireNotBeatenYet", true);
            StoryStarts = Asset<RegionSequenceCurrentStepCondition>("Story starts here").Set("_regionIndex", 1);
            StoryGoesOn = Asset<RegionSequenceStepCondition>("Story's second step here").Set("_sequence", story).Set("_regionIndex", 1);
            StoryLost = Asset<RegionSequenceFailedPreviousStepCondition>("Story lost").Set("_regionIndex", 1);
            StoryNode = Asset<OnNarrativeMissionNode>("Story node");
            MinibossNode = Asset<OnMinibossMissionNode>("Miniboss node");
            var minibossDown = Asset<ConditionalDialog>("Miniboss down").Set("_dialog", new Dialog
            {
                uniqueId = "miniboss_down",
                entries = new List<DialogEntry> { new DialogEntry { interlocutorId = "Margaret", localized = new LocalizedStringHandler("Dialogs", "That miniboss won't bother us again.") } },
            }).Set("_conditions", new List<DialogCondition> { AllAssets().OfType<UniqueDialogCondition>().First() });
            MinibossRadio = Asset<SetUpRadioTransmissionDialogPostProcessor>("MinibossRadio")
                .Set("_tables", new List<ConditionalDialogsTable> { Asset<ConditionalDialogsTable>("Miniboss lines").Set("_dialogs", new List<ConditionalDialog> { minibossDown }) });
        }
    }
}
