using System.Collections.Generic;
using System.Linq;
using Rentetor.ValleLia.Alert;
using Rentetor.ValleLia.Characteristics;
using Rentetor.ValleLia.Difficulty;
using Rentetor.ValleLia.LevelBuilding;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.TacticMap;
using UnityEngine;
using UnityEngine.AddressableAssets;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Jobs 9, 10, 11 and 30: the missions' objectives and room, the units' health, the XP levels, the prisoners (POWs)
    /// and their spawn odds (by difficulty), the bombings, the rooms' difficulty profiles.
    /// </summary>
    internal partial class GameContent
    {
        public const string RoomId = "Room";

        public readonly Characteristic Health = Asset<Characteristic>("Health");
        public readonly Characteristic Turns = Asset<Characteristic>("Turns");
        public readonly PrisonerSheet Pow = Asset<PrisonerSheet>("POW");
        public readonly List<RoomProfileDifficulty> RoomProfiles = new List<RoomProfileDifficulty>();
        private MissionObjective ReachExit, DefeatBoss;
        private readonly List<MissionObjective> SecondaryObjectives = new List<MissionObjective>();

        private void Objectives()
        {
            MissionObjectiveType reach = Asset<MissionObjectiveType>("ReachExit");
            ReachExit = Objective("Reach the exit", reach, "Reach the exit ({0} turns left)", 8);
            DefeatBoss = Objective("Defeat the boss", Asset<MissionObjectiveType>("DefeatBoss"), "Defeat the boss", 0);
            SecondaryObjectives.Add(Objective("Rescue a prisoner", Asset<MissionObjectiveType>("RescuePow"), "Rescue a prisoner", 0));
            SecondaryObjectives.Add(Objective("Lose no one", Asset<MissionObjectiveType>("NoLoss"), "Lose no one", 0));

            // A mission's room: a blank 4x4 room (its art in the game).
            GameObject room = Node(RoomId, null, false);
            room.Add<Room>().Set("_bounds", new BoundsInt { size = new Vector3Int(4, 4, 1) });
            Node("Tilemap", room.transform, false);
            Addressables.Prefabs[RoomId] = room;

            // XP to reach each level.
            Shared<XpTable>().Set("_entries", XpLevels((1, 20), (2, 50), (3, 100)));

            // One prisoner at most in a reach-the-exit mission; the odds drop with each prisoner spawned in the region.
            var maxPows = Asset<MaxPowPerMissionTable>("MaxPows");
            maxPows.Set("_entries", Entries(typeof(MaxPowPerMissionTable), "SEntry", ("main", reach), ("maxPOWs", 1)));
            Shared<PowSpawnComputer>().Set("_powSheet", Pow).Set("_defaultMaxPow", maxPows)
                .Set("_probability", new PowSpawnComputer.SSpawnProbability { initialSpawnProbability = 100, decreaseOnSpawn = 50, increaseIfNoSpawn = 25 });
            Shared<PrisonerSheetsTable>().Get<List<PrisonerSheet>>("_sheets").Add(Pow);
            Shared<TacticMapFactory>().Get<List<PrisonerSheet>>("_prisoners").Add(Pow);

            // Bombings from the second mission won in a region: -2 max HP.
            var malus = new Modifiers();
            malus.Get<List<Modifiers.Modifier>>("_entries").Add(new Modifiers.Modifier { characteristic = Health, add = -2 });
            Shared<BombingsFlowPostProcessor>().Set("_maxHealth", Health)
                .Set("_modifiersSteps", Entries(typeof(BombingsFlowPostProcessor), "Step", ("missionsWon", 1), ("modifiers", malus), ("level", 1)));

            // The rooms' profiles: the rookie's in a first run (as its condition says), else normal.
            RoomProfiles.Add(Asset<RoomProfileDifficulty>("Rookie.Profile").Set("_conditions", new List<RoomProfileCondition> { Shared<FirstRunRoomProfileCondition>() }));
            RoomProfiles.Add(Asset<RoomProfileDifficulty>("Normal.Profile"));
            Shared<RoomProfileDifficultyTable>().Set("_profiles", RoomProfiles);
            Shared<ObjectiveFormatter>().Set("_turnsCount", Turns);
        }

        /// <summary>
        /// The prisoners by difficulty: at Normal as by default; at Hard none in a region's first room, the odds then rising by
        /// 50 with each room without one; at Insane by 25, and only in a mission whose secondary objective is a rescue, or the scientist's.
        /// </summary>
        private void PowDifficulties()
        {
            List<DifficultySetting> difficulties = AllDifficulties.GetValue;
            var computer = Shared<PowSpawnComputer>();
            var maxPows = computer.Get<MaxPowPerMissionTable>("_defaultMaxPow");
            var rescueOnly = Asset<MaxPowPerMissionTable>("MaxPows.Insane").Set("_entries", Entries(typeof(MaxPowPerMissionTable), "SEntry",
                ("main", ReachExit.ObjectiveType), ("secondary", SecondaryObjectives[0].ObjectiveType), ("maxPOWs", 1)));
            var scientist = Asset<OverrideMaxPowPerMissionTable>("MaxPows.Scientist").Set("_entries", Entries(typeof(OverrideMaxPowPerMissionTable), "SEntry",
                ("mission", Missions["Rescue the Scientist"]), ("maxPOWs", 1)));
            Shared<MaxPowPerMissionDifficultyTable>().Get<List<MaxPowPerMissionDifficultyTable.Settings>>("_settings").AddRange(new[]
            {
                new MaxPowPerMissionDifficultyTable.Settings { difficulty = difficulties[0], table = maxPows },
                new MaxPowPerMissionDifficultyTable.Settings { difficulty = difficulties[1], table = maxPows },
                new MaxPowPerMissionDifficultyTable.Settings { difficulty = difficulties[2], table = rescueOnly },
            });
            Shared<OverrideMaxPowPerMissionDifficultyTable>().Get<List<OverrideMaxPowPerMissionDifficultyTable.Settings>>("_settings")
                .AddRange(difficulties.Select(d => new OverrideMaxPowPerMissionDifficultyTable.Settings { difficulty = d, table = scientist }));
            Shared<PowSpawnProbabilityDifficultyTable>().Get<List<PowSpawnProbabilityDifficultyTable.Settings>>("_settings").AddRange(new[]
            {
                new PowSpawnProbabilityDifficultyTable.Settings { difficulty = difficulties[0], probabilities = computer.Get<PowSpawnComputer.SSpawnProbability>("_probability") },
                new PowSpawnProbabilityDifficultyTable.Settings { difficulty = difficulties[1], probabilities = new PowSpawnComputer.SSpawnProbability
                    { initialSpawnProbability = 0, decreaseOnSpawn = 50, increaseIfNoSpawn = 50 } },
                new PowSpawnProbabilityDifficultyTable.Settings { difficulty = difficulties[2], probabilities = new PowSpawnComputer.SSpawnProbability
                    { initialSpawnProbability = 0, decreaseOnSpawn = 50, increaseIfNoSpawn = 25 } },
            });
        }

        private MissionObjective Objective(string name, MissionObjectiveType type, string text, int turns)
        {
            var objective = Asset<MissionObjective>(name).Set("_objectiveType", type).Set("_description", text);
            objective.Get<CharacteristicValues>("_values").Get<List<CharacteristicValues.Entry>>("_entries")
                .Add(new CharacteristicValues.Entry { characteristic = Turns, value = turns });
            return objective;
        }

        private static object XpLevels(params (int level, int xp)[] levels)
        {
            System.Type type = typeof(XpTable).GetNestedType("XpLevelEntry", System.Reflection.BindingFlags.NonPublic);
            var entries = System.Array.CreateInstance(type, levels.Length);
            for (int i = 0; i < levels.Length; i++)
                entries.SetValue(System.Activator.CreateInstance(type).Set("level", levels[i].level).Set("requiredXp", levels[i].xp), i);
            return entries;
        }

        /// <summary>A list of a table's private entry type, with one entry of the fields given.</summary>
        private static object Entries(System.Type owner, string type, params (string field, object value)[] fields)
        {
            object entry = Entry(type, owner, fields);
            var list = (System.Collections.IList)System.Activator.CreateInstance(typeof(List<>).MakeGenericType(entry.GetType()));
            list.Add(entry);
            return list;
        }
    }
}
