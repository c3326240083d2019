/*
 * Closes an outpost visit. During the run it marks the outpost as done on the strategic map,
 * clears the selected character and waits for the player save to finish. The outpost is released
 * from its manager only after the transition completes.
 */
using System.Collections;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.ValleLia.StrategicMap;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Outpost
{
    internal class ApplyOutpostTransition : TransitionView
    {
        [SerializeField]
        private StrategicMapContext _strategicMapContext;
        [SerializeField]
        private PlayerSave _save;
        [SerializeField]
        private Characters.CharacterReference _selectedCharacter;
        [SerializeField]
        private OutpostManager _outpostManager;
        
        protected override IEnumerator GetRun()
        {
            _strategicMapContext.AfterOutpost();
            _selectedCharacter.Reset();
            yield return _save.Save();
        }

        protected override void AfterTransition()
        {
            base.AfterTransition();
            _outpostManager.ReleaseOutpost();
        }
    }
}
