using System.Collections.Generic;
using Rentetor.Tools.Localization;
using Rentetor.Tools.Tutorials;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.ValleLia.PlayerRun.Tutorials;
using Values;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Job 32: the tutorial of a first mission won (shown once a profile), the first missions' one with Margaret's word (until
    /// a boss falls), and Marco's popup when he leads a run (no other character has one).
    /// </summary>
    internal partial class GameContent
    {
        public Tutorial FirstVictory, FirstMissions;

        private void Tutorials(GameAssets assets)
        {
            TutorialPopupAsset Popup(string name, string title, string text) => Asset<TutorialPopupAsset>(name)
                .Set("_title", new LocalizedStringHandler("Tutorials", title)).Set("_text", new LocalizedStringHandler("Tutorials", text));
            FirstVictory = Asset<Tutorial>("FirstVictory").Set("_conditions", new List<TutorialCondition>
                    { Asset<MissionWinCountTutorialCondition>("OneMissionWon").Set("_missionCount", new IntValueRef(1)) })
                .Set("_popup", Popup("FirstVictoryPopup", "Tutorial - a mission won", "Continue to share out the XP and pick your rewards."));
            // Until a boss falls, a mission's start: its tutorial, and Margaret's word on the radio.
            FirstMissions = Asset<Tutorial>("FirstMissions").Set("_conditions", new List<TutorialCondition>
                    { Asset<NarrationTutorialCondition>("NoBossBeaten").Set("_condition", BossSlayer).Set("_requiredValue", false) })
                .Set("_popup", Popup("FirstMissionsPopup", "Tutorial - a mission", "Reach the objective before the turns run out."));
            AddEntry(Shared<TutorialNarrationTable>(), "_entries", FirstMissions, new LocalizedStringHandler("Tutorials", "Welcome to the field. I'll be on the radio."));
            AddEntry(Shared<CharacterTutorialPopupTable>(), "_entries", assets.Characters.GetValue[0],
                Popup("MarcoPopup", "Marco leads", "Marco's grenades open the way. Keep him in the front line."));
        }
    }
}
