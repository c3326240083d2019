using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.ValleLia.Missions.UI;
using Rentetor.ValleLia.StrategicMap;
using UnityEngine;

namespace Rentetor.ValleLia.Missions
{
    /// <summary>
    /// Picks the secondary objective of the mission shown (drawn from the mission's seed, or the one a tester forced)
    /// into the selected objective, and shows its text.
    /// </summary>
    public class MissionPickedSecondaryObjectiveView : MissionSheetUiElement
    {
        /// <summary>The objective a tester forced, by mission.</summary>
        public static readonly Dictionary<MissionSheet, MissionObjective> ForcedObjectives = new Dictionary<MissionSheet, MissionObjective>();

        [SerializeField] private StrategicMapContext _context;
        [SerializeField] private MissionObjectiveReference _selected;
        [SerializeField] private MissionObjectiveFormatter _formatter;
        [SerializeField] private RentetorText _text;

        protected override void SetUp(MissionSheet instance)
        {
            MissionObjective objective = null;
            if (instance != null && !ForcedObjectives.TryGetValue(instance, out objective) && instance.SecondaryObjectives.Count > 0)
            {
                var random = new System.Random(_context.MissionRandomSeed(instance));
                objective = instance.SecondaryObjectives[random.Next(instance.SecondaryObjectives.Count)];
            }
            _selected.SafeSetObject(objective);
            _text.SafeSetText(objective == null ? null : _formatter != null ? _formatter.Format(objective) : objective.Format(0));
        }
    }
}
