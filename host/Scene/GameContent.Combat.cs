using System.Collections.Generic;
using System.Linq;
using Rentetor.Tools.Localization;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Bosses.JupiterKing;
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.LevelBuilding;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Adrenaline;
using Rentetor.ValleLia.TacticMap.Attack;
using Rentetor.ValleLia.TacticMap.Characters;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.ValleLia.TacticMap.Heal;
using Rentetor.ValleLia.TacticMap.Narration;
using Rentetor.ValleLia.TacticMap.Objectives;
using Rentetor.ValleLia.TacticMap.Path;
using Rentetor.ValleLia.TacticMap.Props;
using Rentetor.ValleLia.TacticMap.SpecialActions;
using Seaven;
using UnityEngine;
using UnityEngine.AddressableAssets;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Jobs 28, 29 and job 24's combat conditions: the enemies each mission starts with (two rebels, and its boss; General
    /// Morden's phases), Margaret's tent in Morden's mission, the units' reactions (a death, a synchronised attack, two kills
    /// at once, the special weapon emptied, a heal, a turn ended with a dodge surge, Margaret's on her tent, in a boss fight
    /// and her dodge tip once two of the party were hit within two turns) and the "Heavy Hitter" condition (8 damage in one attack) with its achievement.
    /// </summary>
    internal partial class GameContent
    {
        /// <summary>The enemies each mission starts with.</summary>
        public readonly Dictionary<MissionSheet, List<EnemySheet>> MissionEnemies = new Dictionary<MissionSheet, List<EnemySheet>>();
        public readonly List<AttackPostProcessor> AttackPostProcessors = new List<AttackPostProcessor>();
        public readonly List<PathPostProcessor> PathPostProcessors = new List<PathPostProcessor>();
        /// <summary>The status an ability puts on its target (a grenade stuns).</summary>
        public readonly Dictionary<Ability, Status> AbilityStatuses = new Dictionary<Ability, Status>();
        public MissionSheet MordenMission;

        private void Combat(GameAssets assets)
        {
            // The enemies' health; each mission has two rebels, a boss mission its boss (Morden rises twice as the Jupiter King).
            List<EnemySheet> enemies = Enemies.Get<List<EnemySheet>>("_sheets");
            EnemySheet rebel = WithHealth(enemies[0], 4);
            WithHealth(enemies[1], 6);
            WithHealth(enemies[2], 12);
            foreach (MissionSheet mission in Missions.Values)
            {
                MissionEnemies[mission] = new List<EnemySheet> { rebel, rebel };
                if (mission.IsBossMission) MissionEnemies[mission].Insert(0, WithHealth(Asset<BossSheet>(mission.UniqueId), 20));
            }
            MordenMission = Missions["General Morden"];
            BossSheet morden = (BossSheet)MissionEnemies[MordenMission][0], king = WithHealth(Asset<BossSheet>("Jupiter King"), 20),
                unleashed = WithHealth(Asset<BossSheet>("Jupiter King Unleashed"), 30);
            enemies.AddRange(MissionEnemies.Values.Select(e => e[0]).OfType<BossSheet>().Append(king).Append(unleashed));
            var defeatMorden = Asset<MissionObjectiveType>("DefeatMorden");
            MordenMission.Set("_mainObjective", Objective("Defeat Morden", defeatMorden, "Defeat Morden", 0));
            // Morden's mission starts in his camp: the room with Margaret's communications tent, which the room brings back on a resume.
            GameObject camp = Object.Instantiate(Addressables.Prefabs[RoomId]), tent = Node("Tent", camp.transform);
            tent.transform.localPosition = new Vector3(3.5f, 2.5f, 0f);
            tent.AddComponent<Prop>();
            tent.Add<DestructibleProp>().Set("_maxHP", 10).Set("_currentHP", 10);
            tent.AddComponent<CommunicationsTent>();
            Addressables.Prefabs[camp.name = "Morden's camp"] = camp;
            MordenMission.Set("_rooms", new List<string> { camp.name });
            Shared<JupiterKingController>().Set("_phases", new List<BossSheet> { morden, king, unleashed });
            Shared<DefeatMordenObjective>().Set("_defeatMorden", defeatMorden).Set("_phase1", morden).Set("_phase2", king)
                .Set("_phase3Condition", Shared<UnlockTrueEndingCondition>())
                .Set("_localizedDescription", new LocalizedStringHandler("Objectives", "Defeat Morden"));
            // The mission's save keeps its boss through the game's boss table.
            assets.Save.Get<TacticMapContext>("_tacticMapContext").Set("_bossTable", Shared<BossTable>());
            Shared<ObjectivesContext>().Set("_computers", new List<MissionObjectiveComputer> { Shared<DefeatMordenObjective>() });

            // The reactions' lines, by character.
            CharacterSheet[] team = assets.Characters.GetValue.ToArray();
            CharacterInstanceTextTable Lines(string name, string line)
            {
                var table = Asset<CharacterInstanceTextTable>(name);
                foreach (CharacterSheet sheet in team)
                    AddEntry(table, "_entries", sheet, new List<LocalizedStringHandler> { new LocalizedStringHandler("Reactions", line) });
                return table;
            }
            MargaretReaction Margaret(string name, string line) =>
                Asset<MargaretReaction>(name).Set("_lines", new List<LocalizedStringHandler> { new LocalizedStringHandler("Reactions", line) });
            object Pair(System.Type owner, string type, object condition, object texts) => Entry(type, owner, ("condition", condition), ("texts", texts));
            System.Collections.IList Pairs(System.Type owner, string type, params (object condition, object texts)[] pairs)
            {
                var list = (System.Collections.IList)System.Activator.CreateInstance(typeof(List<>).MakeGenericType(Pair(owner, type, null, null).GetType()));
                foreach ((object condition, object texts) in pairs) list.Add(Pair(owner, type, condition, texts));
                return list;
            }

            // Attacks: a death, a synchronised attack, two kills at once, the special weapon emptied, a hit of 3 or more; Margaret on her tent.
            var heal = Shared<HealManager>();
            System.Type attack = typeof(CharacterNarrationReactionAttackPostProcessor);
            Shared<CharacterNarrationReactionAttackPostProcessor>().Set("_healManager", heal)
                .Set("_deathReactions", Pairs(attack, "ConditionnalReactionPair", (Shared<AllyDiedNarReacAttackCondition>(), Lines("Death lines", "No! We lost one of ours!"))))
                .Set("_specificSyncReactions", Pairs(attack, "ConditionnalReactionPair", (Shared<SynchroCountNarReacAttackCondition>().Set("_synchroCount", 2), Lines("Sync lines", "Together, now!"))))
                .Set("_specificReactions", Pairs(attack, "ConditionnalReactionPair",
                    (Shared<KillCountNarReacAttackCondition>().Set("_killCount", 2), Lines("Kill lines", "Two with one shot!")),
                    (Shared<EmptySpecialWeaponNarReacAttackCondition>(), Lines("Empty lines", "I'm out of ammo!"))))
                .Set("_reactions", Pairs(attack, "ConditionnalReactionPair", (Shared<SufferDamageNarReacAttackCondition>().Set("_damageThreshold", 3), Lines("Hurt lines", "Ouch, that hurt!"))))
                .Set("_margaretReactions", Pairs(attack, "ConditionnalMargaretReactionPair",
                    (Shared<MargaretTentAttackedCondition>().Set("_hpRatio", new UnityEngine.Vector2(0f, 0.99f)), Margaret("Tent attacked", "They're hitting my tent! Do something!")),
                    (Shared<DodgeTutorialAttackCondition>().Set("_enemyParty", assets.EnemyUnits), Margaret("Dodge tip", "Two of you hit already? Stay in cover: a dodge builds up surge!"))));
            AttackPostProcessors.AddRange(new AttackPostProcessor[] { Shared<ApplyAdrenaline>(), Shared<CharacterNarrationReactionAttackPostProcessor>() });

            AbilityStatuses[Shared<AbilitiesTable>().GetAbilityImmediate("Grenade")] = Asset<Status>("Stunned");

            // Special actions: a heal; paths: Margaret in a boss fight; the turn's end: a dodge surge of 5 or more.
            Shared<HealAttackCondition>().Set("_healManager", heal);
            Shared<CharacterNarrationReactionSAPostProcessor>().Set("_healManager", heal)
                .Set("_reactions", Pairs(typeof(CharacterNarrationReactionSAPostProcessor), "ConditionnalReactionPair",
                    (Shared<HealAttackSpecialActionCondition>(), Lines("Healed lines", "Thanks, I feel better!"))));
            Shared<CharacterNarrationReactionPathPostProcessor>().Set("_margaretReactions", Pairs(typeof(CharacterNarrationReactionPathPostProcessor),
                "ConditionnalMargaretReactionPair", (Shared<NarrationReactionDialogPathCondition>().Set("_condition", Shared<FightBossCondition>()),
                    Margaret("Boss fight", "Careful, the boss is watching every move!"))));
            Shared<FightBossCondition>().Set("_boss", morden);
            PathPostProcessors.AddRange(new PathPostProcessor[] { Shared<ApplyBonusMovement>(), Shared<CharacterNarrationReactionPathPostProcessor>() });
            Shared<CharacterNarrationReactionTurnEndFlowPostProcessor>().Set("_reactions", Pairs(typeof(CharacterNarrationReactionTurnEndFlowPostProcessor),
                "ConditionnalReactionPair", (Shared<EndTurnWithDodgeNarReacFlowCondition>(), Lines("Dodge lines", "Can't touch this!"))));

            // 8 damage in one attack: kept once met, with its achievement.
            Shared<UnitsTrackedData>().Set("_playerParty", assets.PlayerUnits).Set("_enemyParty", assets.EnemyUnits);
            var heavyHitter = Asset<AttackDialogCondition>("Heavy Hitter").Set("_user", team[0]).Set("_condition", Enum<AttackDialogCondition>("EConditionType", "SingleAttack"))
                .Set("_achievementData", Asset<SeavenAchievement>("HEAVY_HITTER")).Unwired("_requiredWeapon").Unwired("_owner");
            Shared<SavableDialogConditionsTable>().Get<List<SavableDialogCondition>>("_conditions").Add(heavyHitter);
        }

        private T WithHealth<T>(T sheet, int health) where T : CharacterSheet
        {
            sheet.Get<CharacteristicValues>("_characteristics").Get<List<CharacteristicValues.Entry>>("_entries")
                .Add(new CharacteristicValues.Entry { characteristic = Health, value = health });
            return sheet;
        }

        private static object Enum<TOwner>(string type, string value) =>
            System.Enum.Parse(typeof(TOwner).GetNestedType(type, System.Reflection.BindingFlags.NonPublic), value);
    }
}
