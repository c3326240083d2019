using System.Collections.Generic;
using System.Linq;
using Rentetor.Tools.FSM;
using Rentetor.Tools.Tutorials;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.Tutorials;
using UnityEngine;
using UnityEngine.UI;
using Values;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Job 32: tutorial popups over the screen (`press Close`): a mission's start and a mission won show their tutorials not
    /// shown yet (recorded in the profile's Tutorials.json, saved with the victory's result), the start's with Margaret's word on the
    /// radio (the flow paused while she speaks); a run's start shows its leader's popup, when it has one. The arsenal, way
    /// selection, the barracks, team selection and the map show theirs as they open, by whichever way they are entered.
    /// </summary>
    internal partial class Scene
    {
        private void BuildTutorials()
        {
            GameObject popup = Prefab("TutorialPopup");
            popup.Add<TutorialPopup>().Set("_title", Text("TutorialTitle", popup.transform)).Set("_text", Text("TutorialText", popup.transform))
                .Set("_close", Node("Close", popup.transform).Add<Button>());
            var root = Asset<TransformValue>("PopupsRoot").Set("_value", Node("Popups", Root.transform).transform);
            Shared<TutorialFactory>().Set("_prefab", popup.GetComponent<TutorialPopup>()).Set("_root", root);

            // A mission won: its tutorials, before the map is cleared.
            var skip = Root.GetComponentsInChildren<PublicStateActivator>(true).First(a => a.name == "SkipMission").Get<List<TransitionView>>("_transitions");
            skip.Insert(skip.FindIndex(t => t is Rentetor.ValleLia.PlayerRun.StrategicMap.ClearTacticMap), Transition<ScreenTutorialsTransition>("MissionWonTutorials")
                .Set("_tutorials", new List<Tutorial> { Content.FirstVictory }));

            // A mission's start: its tutorials, Margaret's word on the radio with them.
            Child(Root.transform, "MissionPreview/Start").GetComponent<LButtonStateActivator>().Get<List<TransitionView>>("_transitions")
                .Add(Transition<ScreenTutorialsTransition>("MissionTutorials").Set("_tutorials", new List<Tutorial> { Content.FirstMissions })
                    .Set("_whileShown", new List<TransitionView> { Transition<TutorialNarrationTransition>("TutorialNarration").Set("_playerParty", Assets.PlayerUnits) }));
            // A run's start: its leader's popup.
            var start = Child(Root.transform, "TeamSelection/Start").GetComponent<LButtonStateActivator>().Get<List<TransitionView>>("_transitions");
            start.Add(Transition<PostProcessTransition>("LeaderPopup").Set("_postProcessors", new List<FlowPostProcessor> { Shared<CharacterTutorialPopupFlow>()
                .Set("_character", AllAssets().OfType<CharacterReference>().First(r => r.name == "TeamLeader")) }));

            ScreenTutorials("ArsenalReward", Content.FullSlot, Content.ArsenalInventory, Content.WeaponInInventory);
            ScreenTutorials("WaySelection", Content.SecondWay);
            ScreenTutorials("BarracksRoute", Content.KitToBuy);
            ScreenTutorials("TeamSelection", Content.KitToChange);
            ScreenTutorials("StrategicMap", Content.MedalHeld);
        }

        /// <summary>
        /// Shows <paramref name="tutorials"/> as the screen <paramref name="screen"/> opens: last on each branch and button leading
        /// to it; one shown is saved at once (a restart on that screen doesn't show it again).
        /// </summary>
        private void ScreenTutorials(string screen, params Tutorial[] tutorials)
        {
            var show = Transition<ScreenTutorialsTransition>(screen + "Tutorials").Set("_tutorials", new List<Tutorial>(tutorials))
                .Set("_whileShown", new List<TransitionView> { Transition<SaveTransition>(screen + "TutorialsSave").Set("_save", Assets.Save) });
            StateController[] states = Root.GetComponentsInChildren<StateController>(true);
            StateController target = states.Single(s => s.name == screen);
            var ways = states.SelectMany(s => s.Get<List<StateBranch>>("_nextStates")).Where(b => b.state == target).Select(b => b.transitions)
                .Concat(Root.GetComponentsInChildren<StateActivator>(true).Where(a => a.Get<StateController>("_target") == target)
                    .Select(a => a.Get<List<TransitionView>>("_transitions")));
            foreach (List<TransitionView> way in ways.Distinct()) way.Add(show);
        }
    }
}
