using System.Collections;
using System.Collections.Generic;
using Rentetor.Tools.FSM;
using UnityEngine;

namespace Rentetor.Tools.Tutorials
{
    /// <summary>
    /// A screen's tutorials, evaluated as it opens: each one not shown yet whose conditions hold is recorded as shown in
    /// the profile's tutorials and its popup shown (and what plays with it), one after the other.
    /// </summary>
    public class ScreenTutorialsTransition : TransitionView
    {
        [SerializeField] private List<Tutorial> _tutorials = new List<Tutorial>();
        [SerializeField] private TutorialSaveData _save;
        [SerializeField] private TutorialFactory _factory;
        [SerializeField] private TutorialReference _current;
        [Tooltip("What plays while a tutorial shows (its narration...)")]
        [SerializeField] private List<TransitionView> _whileShown = new List<TransitionView>();

        protected override IEnumerator GetRun()
        {
            foreach (Tutorial tutorial in _tutorials)
            {
                if (tutorial == null || _save.IsShown(tutorial) || !tutorial.ConditionsHold()) continue;
                _save.SetShown(tutorial);
                _current.SafeSetObject(tutorial);
                yield return _factory.PopupRoutine(tutorial.Popup);
                foreach (TransitionView transition in _whileShown) yield return transition.Run();
                _current.SafePopObject();
            }
        }
    }
}
