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
    /// a boss falls), and Marco's popup when he leads a run (no other character has one); each screen's own tutorials.
    /// </summary>
    internal partial class GameContent
    {
        public Tutorial FirstVictory, FirstMissions;
        public Tutorial FullSlot, ArsenalInventory, WeaponInInventory, SecondWay, KitToBuy, KitToChange, MedalHeld;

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
            ScreenTutorials(Popup);
        }

        /// <summary>
        /// The tutorials a screen shows as it opens, each on its own condition: the arsenal's (a character's slots all full, the
        /// inventory of use, a weapon in it), way selection's (a way played), the barracks' (a kit the credits cover), team
        /// selection's (a character with more than one kit) and the map's (a medal held).
        /// </summary>
        private void ScreenTutorials(System.Func<string, string, string, TutorialPopupAsset> popup)
        {
            Tutorial Tutorial(string name, TutorialCondition condition, string title, string text) => Asset<Tutorial>(name)
                .Set("_conditions", new List<TutorialCondition> { condition }).Set("_popup", popup(name + "Popup", title, text));
            FullSlot = Tutorial("FullSlot", Asset<AnyUnitHasNoFreeWeaponSlotTutorialCondition>("AnyUnitHasNoFreeWeaponSlot"),
                "Tutorial - a full weapon slot", "A weapon taken into a full slot sends the one it replaces to the inventory.");
            ArsenalInventory = Tutorial("ArsenalInventory", Asset<InventoryArsenalTutorialCondition>("InventoryArsenal"),
                "Tutorial - the inventory", "Send a weapon to the inventory to keep it: Drag and Drop arm a character with it later.");
            WeaponInInventory = Tutorial("WeaponInInventory", Asset<PutWeaponInInventoryTutorialCondition>("WeaponPutInInventory"),
                "Tutorial - a weapon in the inventory", "Your inventory holds a weapon: what is left there is sold at the run's end.");
            SecondWay = Tutorial("SecondWay", Asset<CampaignsPlayedCountTutorialCondition>("OneWayPlayed").Set("_missionCount", new IntValueRef(1)),
                "Tutorial - another way", "Each way keeps its wins and losses: a way completed opens the next.");
            KitToBuy = Tutorial("KitToBuy", Asset<CanBuyPackageTutorialCondition>("CanBuyPackage"),
                "Tutorial - a kit to buy", "Your credits cover a kit: pick it among the character's Kits to buy it.");
            KitToChange = Tutorial("KitToChange", Asset<CanChangePackageTutorialCondition>("CanChangePackage"),
                "Tutorial - kits", "This character has more than one kit: Prev and Next change it before it joins.");
            MedalHeld = Tutorial("MedalHeld", Asset<HasAnyMedalsTutorialCondition>("HasAnyMedals"),
                "Tutorial - medals", "A medal levels up a character at the outpost.");
        }
    }
}
