using System.Collections.Generic;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.Outpost;
using UnityEngine;
using Values;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// The outpost (its shop comes with the outpost issue) with job 16's medal pieces: a medal of the run given to a character
    /// (then its level up), and Margaret's medal: an ability upgrade for a price.
    /// </summary>
    internal partial class Scene
    {
        private StateController BuildOutpost(StateController map, TransitionView saveRun)
        {
            var outpost = AddState<ScreenState>("Outpost");
            Transform o = outpost.transform;
            Text("Title", o, "Outpost (its shop comes with the outpost issue)");
            Coins(o);
            Medals(o);

            // A medal for a character that can take one more: its next level previewed, then given (and its level up).
            var unit = Asset<CharacterReference>("OutpostCharacter");
            var give = AddState<Rentetor.ValleLia.PlayerRun.Outpost.MedalController>("GiveMedal").Set("_selectedUnit", unit);
            var preview = AddState<ScreenState>("MedalPreview");
            var afterMedal = AddState<ScreenState>("AfterMedal").Set("_passThrough", true);
            Activator<LButtonStateActivator>(Button("Medal", o), give);
            Transform g = give.transform;
            Text("Title", g, "Give a medal to");
            CharacterList(g, "Party", _partyCharacters, unit);
            Activator<LButtonStateActivator>(Button("Back", g), outpost);
            Branch(give, preview, new TransitionView[] { PreviewMedal(preview.transform, unit) },
                new FsmCondition[] { Shared<SelectedUnitCanReceiveMedalCondition>().Set("_selectedUnit", unit), Shared<HasMedalCondition>() });
            Activator<LButtonStateActivator>(Button("Confirm", preview.transform), afterMedal,
                new[] { Transition<OutpostLevelUpTransition>("OutpostLevelUp").Set("_selectedCharacter", unit) });
            Activator<LButtonStateActivator>(Button("Back", preview.transform), give);
            BuildLevelUp("OutpostLevelUp", afterMedal, out _);
            Branch(afterMedal, outpost);

            // Margaret's medal: two upgrades offered for 100 coins (by difficulty); Validate pays and applies the one picked.
            var margaret = AddState<OutpostMedalRewardController>("MargaretMedal");
            var offers = AddState<ScreenState>("MargaretOffers").Set("_passThrough", true);
            Activator<LButtonStateActivator>(Button("Margaret", o), offers, new[] { Transition<InitMargaretMedalRewardTransition>("InitMargaretMedal")
                .Set("_rewardCount", new IntValueRef(2)) });
            Branch(offers, margaret, conditions: new FsmCondition[] { Shared<OutpostHasMedalRewardCondition>() });
            Branch(offers, outpost);
            Transform ma = margaret.transform;
            Text("Title", ma, "Margaret's medal");
            Coins(ma);
            MedalChoices(ma, "Choices");
            var cost = Asset<IntValue>("MargaretMedalCost");
            margaret.Set("_referenceCost", new IntValueRef(100)).Set("_cost", new IntValueRef(0).Set("_value", cost))
                .Set("_validateButton", Button("Validate", ma)).Set("_hasEnoughCoins", Flag(Text("Affordable", ma, "You have the coins")))
                .Set("_owner", Asset<CharacterReference>("MargaretMedalOwner"));
            Branch(margaret, outpost, new[] { Transition<ApplyOutpostMedalRewardTransition>("ApplyMargaretMedal").Set("_costCoin", cost), saveRun });
            Activator<LButtonStateActivator>(Button("Back", ma), outpost);

            Activator<LButtonStateActivator>(Button("Continue", o), map, _enterMap);
            return outpost;
        }

        /// <summary>The medal's preview: the character, its level now and next, the abilities of its next level, the medals left.</summary>
        private TransitionView PreviewMedal(Transform parent, CharacterReference unit)
        {
            Text("Title", parent, "Medal for");
            Transform c = Node("Character", parent).Add<CharacterSheetUI>().Set("_reference", unit).transform;
            CharacterName(Node("Name", c));
            Node("Medals", c).Add<CharacterSheetMedalsView>().Set("_medalCount", Count(c, "Medals", "Medals given: {0}"))
                .Set("_maxMedalCount", Count(c, "MaxMedals", "(at most {0})"));
            var next = Prefab("NextAbility").Add<AbilityUI>().Unwired("_reference");
            AbilityText(next.transform, "next level offers {0}");
            return Transition<SetupMedalPreviewTransition>("SetupMedalPreview").Set("_selectedUnit", unit)
                .Set("_from", Count(parent, "From", "Level {0}")).Set("_to", Count(parent, "To", "-> level {0}"))
                .Set("_medalsCount", Count(parent, "MedalsLeft", "Medals left: {0}")).Pooled("_pooler", next, Node("NextAbilities", parent).transform);
        }
    }
}
