/*
 * Fills a mission sheet's UI value targets with the upcoming bombing state. It asks the bombings
 * post-processor for the mission's bombing data, then pushes the flag, the missions-left count,
 * the max HP malus, the level and a colour-coded graphic set into the serialized targets.
 * GetGraphics picks that set from three serialized entries, so the sprite, style and colour pushed
 * together always come from one entry.
 */
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.Missions.UI;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    /// <summary>
    /// UI component handling display of elements linked to bomber. 
    /// Currently display a warning signs if the experience bombings will start soon
    /// </summary>
    internal class BombingsUI : MissionSheetUiElement
    {
        [SerializeField]
        private BombingsFlowPostProcessor _bombingsPostProcessor;

        [Header("Targets")]
        [SerializeField]
        private BoolTarget _hasBombings;
        [SerializeField]
        private IntTarget _missionsLeftBeforeBombings;
        [SerializeField]
        private IntTarget _maxHpMalus;
        [SerializeField]
        private IntTarget _bombingsLevel;
        [SerializeField]
        private SpriteTarget _warningSprite;
        [SerializeField]
        private StringTarget _style;
        [SerializeField]
        private ColorTarget _color;

        [Header("Graphics")]
        [SerializeField]
        private GraphicEntry _green;
        [SerializeField]
        private GraphicEntry _yellow;
        [SerializeField]
        private GraphicEntry _red;

        /// <summary>
        /// Number of missions left before the warning display turns yellow
        /// </summary>
        [SerializeField]
        private int _warningThreshold = 1;
        
        [SerializeField]
        private bool _allowNull = true;

        protected override void SetUp(MissionSheet instance)
        {
            bool hasBombings = _bombingsPostProcessor.TryGetBombings(instance, out int missionsLeftBeforeBombings, out int hpLoss, out int level);

            // When null instances are not allowed, a null sheet takes the no-bombings path even if
            // the post-processor reported bombings. The out counts are still pushed unchanged.
            if(!_allowNull && instance.IsNull())
            {
                hasBombings = false;
            }

            GraphicEntry graphics = GetGraphics(hasBombings, missionsLeftBeforeBombings);

            _hasBombings.SafeSetValue(hasBombings);
            _missionsLeftBeforeBombings.SafeSetValue(missionsLeftBeforeBombings);
            _maxHpMalus.SafeSetValue(hpLoss);
            _bombingsLevel.SafeSetValue(level);
            _warningSprite.SafeSetValue(graphics.sprite);
            _style.SafeSetValue(graphics.style);
            _color.SafeSetValue(graphics.color);
        }

        /// <summary>
        /// Red wins whenever bombings are active; otherwise the count decides. For example, with a
        /// threshold of 1, one or zero missions left gives yellow and two gives green.
        /// </summary>
        private GraphicEntry GetGraphics(bool hasBombings, int missionsLeftBeforeBombings)
        {
            if(hasBombings)
            {
                return _red;
            }

            if(missionsLeftBeforeBombings <= _warningThreshold)
            {
                return _yellow;
            }

            return _green;
        }

        [System.Serializable]
        private class GraphicEntry
        {
            public Sprite sprite;
            public string style;
            public Color color;
        }
    }
}
