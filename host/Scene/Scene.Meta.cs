using System;
using System.Collections.Generic;
using Rentetor.Tools.FSM;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.ValleLia.Weapons;
using Rentetor.ValleLia.Weapons.UI;
using TMPro;
using UnityEngine;
using Values;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Jobs 19, 20 and 21: between runs, from the main menu (each button with its badge: how many things can be bought
    /// there). The barracks: the roster, a locked character's unlock, a promotion, the kits; the armory: a system's weapons,
    /// each bought by picking it; the macro admin menu. Back saves (MacroData is saved with the player's save).
    /// </summary>
    internal partial class Scene
    {
        private void BuildMeta(StateController menu, TransitionView save)
        {
            GameAssets a = Assets;
            Transform m = menu.transform;
            var route = AddState<ScreenState>("BarracksRoute").Set("_passThrough", true);
            var barracks = AddState<ScreenState>("Barracks");
            var locked = AddState<ScreenState>("LockedCharacter");
            var armory = AddState<ArmoryBuyWeaponController>("Armory");
            var picked = Asset<CharacterReference>("BarracksCharacter");
            var ensure = Transition<EnsureCharacterFromListTransition>("EnsureBarracksCharacter").Set("_reference", picked)
                .Set("_list", new CharacterListValueRef(null).Set("_value", a.Characters));
            var allSystems = Asset<WeaponSystemList>("AllSystems");
            foreach (WeaponSlotsConstraints.Slot slot in Content.Slots.Get<List<WeaponSlotsConstraints.Slot>>("_slots"))
                foreach (WeaponSystem weaponSystem in slot.systems) if (!allSystems.Contains(weaponSystem)) allSystems.Add(weaponSystem);
            Activator<LButtonStateActivator>(Badge(Button("Barracks", m), 0), route, new TransitionView[] { ensure,
                Transition<SetupBarracksWeaponSystemsTransition>("SetupBarracksWeaponSystems").Set("_allSystems", allSystems)
                    .Set("_commonSystems", Asset<WeaponSystemList>("CommonSystems")).Set("_otherSystems", Asset<WeaponSystemList>("OtherSystems")) });
            Node("MacroAdmin", m).Add<MacroAdminInterface>().Set("_characters", a.Characters).Set("_availableCharacters", _enterTeamSelection[0].Get<CharacterList>("_availableCharacters"));

            // 19. The roster, the character picked: a locked one's unlock; an unlocked one's promotion and kits.
            Node("BarracksOverview", Root.transform).Add<BarracksLockedCharacterOverviewActivator>().Set("_selected", picked).Set("_target", route);
            Branch(route, barracks, conditions: new FsmCondition[] { Shared<SeletedCharacterUnlockedCondition>().Set("_selected", picked) });
            Branch(route, locked);
            TransitionView[] Bought<T>(string name, params (string field, object value)[] fields) where T : TransitionView
            {
                T transition = Transition<T>(name);
                foreach ((string field, object value) in fields) transition.Set(field, value);
                return new TransitionView[] { transition };
            }
            Transform l = BarracksScreen(locked, picked, save, menu);
            Node("Locked", l).Add<UnlockCharacterView>().Set("_unlockable", Flag(Text("Unlockable", l, "Locked: unlock for credits")));
            Activator<BarracksUnlockCharacterActivator>(Button("Unlock", l), route, Bought<BarracksUnlockCharacterTransition>("BarracksUnlockCharacter", ("_unlockedCharacter", picked)))
                .Set("_unlockedCharacter", picked);
            Transform b = BarracksScreen(barracks, picked, save, menu);
            Node("Prestige", b).Add<CharacterPrestigeView>().Set("_prestigeLevel", Count(b, "PrestigeLevel", "Prestige {0}"));
            Node("Promote", b).Add<PromoteCharacterView>().Set("_promotable", Flag(Text("Promotable", b, "Can be promoted")))
                .Set("_price", Price(Node("PromotePrice", b), "next prestige: {Credits} credits"));
            Activator<BarracksPromoteCharacterActivator>(Button("Promote", b), route, Bought<BarracksPromoteCharacterTransition>("BarracksPromoteCharacter", ("_promotededCharacter", picked)))
                .Set("_promotedCharacter", picked);
            var kit = Asset<StartingKitReference>("BarracksKit");
            KitList(b, picked, kit);
            Node("BuyKit", b).Add<BarracksBuyPackageActivator>().Set("_character", picked).Set("_startingKit", kit).Set("_target", route)
                .Set("_transitions", new List<TransitionView>(Bought<BarracksBuyPackageTransition>("BarracksBuyPackage", ("_character", picked), ("_startingKit", kit))));

            // 26. The character's story arc: its dialogs' titles; an open one picked plays (`input Skip` then leaves), Tarma's with its music.
            var entries = Asset<Rentetor.ValleLia.PlayerRun.Narration.StoryArcDialogList>("StoryArcEntries");
            Node("StoryArc", b).Add<CharacterStoryArcsListView>().Set("_list", new StoryArcDialogListControllerWrapper().Set("_list", entries));
            GameObject arcs = Node("Arc", b), arcEntry = Entry();
            var arcView = arcEntry.Add<StoryArcDialogUI>().Unwired("_reference");
            arcEntry.Add<StoryArcDialogTextView>().Set("_target", LocalizedText(Node("ArcTitle", arcEntry.transform)));
            arcs.Add<StoryArcDialogSelector>().Set("_entries", entries).Set("_selected", Shared<StoryArcDialogReference>()).Set("_separatorPooler", null)
                .Pooled("_pooler", arcEntry.Add<StoryArcDialogSelectorItem>().Set("_view", arcView), arcs.transform);
            StateController storyArc = BuildStoryArc(route, save, out TransitionView[] playArc);
            Node("PlayArc", b).Add<BarracksPlayDialogActivator>().Set("_target", storyArc).Set("_transitions", new List<TransitionView>(playArc));
            Node("StoryArcAdmin", b).Add<StoryArcAdminInterface>().Set("_activator", Node("ToStoryArc", b).Add<StateActivator>().Set("_target", storyArc)
                .Set("_transitions", new List<TransitionView>(playArc)));

            // 20. The armory: the systems the characters can use, the weapons of the one picked (picking a locked one buys it).
            Transform r = armory.transform;
            var systemList = Asset<WeaponSystemList>("ArmorySystems");
            var weapon = Asset<WeaponSheetReference>("ArmoryWeapon");
            Activator<LButtonStateActivator>(Badge(Button("Armory", m), 1), armory, new TransitionView[] { Transition<PostProcessTransition>("FillArmorySystems")
                .Set("_postProcessors", new List<FlowPostProcessor> { Shared<FillAvailableWeaponSystemsFlowProcessor>()
                    .Set("_list", systemList) }) });
            Text("Title", r, "Armory");
            Credits(r);
            var system = Asset<WeaponSystemReference>("ArmorySystem");
            var systems = Node("Systems", r);
            GameObject systemEntry = Entry();
            systems.Add<WeaponSystemUIController>().Set("_entries", systemList).Set("_selected", system)
                .Pooled("_pooler", systemEntry.Add<SelectorItem<WeaponSystem>>().Set("_label", systemEntry.transform.GetComponentInChildren<TMP_Text>(true)), systems.transform);
            Transform s = Node("System", r).Add<WeaponSystemUI>().Set("_reference", system).transform;
            var weaponList = Asset<WeaponSheetList>("ArmoryWeapons");
            s.gameObject.Add<FillMacroWeaponSheetList>().Set("_list", weaponList);
            s.gameObject.Add<UnlockWeaponsView>().Set("_unlocked", Count(s, "Unlocked", "Unlocked: {0}")).Set("_unlockable", Count(s, "Unlockable", "of {0}"));
            s.gameObject.Add<WeaponSystemNotificationView>().Set("_target", Flag(Text("CanBuy", s, "(a weapon to buy)")));
            ArmoryModChains(r, s);
            var weapons = Node("Weapons", r);
            GameObject weaponEntry = Entry();
            Transform w = weaponEntry.transform;
            var views = new List<WeaponSheetUiElement> { weaponEntry.Add<IsWeaponUnlocked>().Set("_isUnlocked", Flag(Text("IsUnlocked", w, "(unlocked)"))),
                weaponEntry.Add<ArmoryWeaponPrice>().Set("_priceView", Price(Node("Price", w), "{Credits} credits")) };
            weapons.Add<WeaponSheetSelector>().Set("_entries", weaponList).Set("_selected", weapon)
                .Pooled("_pooler", weaponEntry.Add<WeaponSheetSelectorItem>().Set("_label", w.GetComponentInChildren<TMP_Text>(true)).Set("_views", views), weapons.transform);
            armory.Set("_weaponSheet", weapon);
            Branch(armory, armory, new TransitionView[] { Transition<ArmoryBuyWeaponTransition>("ArmoryBuyWeapon").Set("_weaponSheet", weapon) });
            Activator<LButtonStateActivator>(Button("Back", r), menu, new[] { save });
        }

        /// <summary>A story-arc dialog's screen: a speaker each (name, line); its lines play as it opens; `input Skip` leaves it, read and saved.</summary>
        private StateController BuildStoryArc(StateController back, TransitionView save, out TransitionView[] play)
        {
            var storyArc = AddState<SkipDialogController>("StoryArcDialog");
            Transform s = storyArc.transform;
            var context = Shared<StoryArcDialogContext>();
            var bubbles = Type.GetType("Rentetor.ValleLia.PlayerRun.Narration.StoryArcDialogCharacterController+BubbleOverride, PlayerRun");
            StoryArcDialogCharacterController Speaker(int index)
            {
                CanvasFade panel = Panel("Speaker" + index, s);
                CharacterName(Node("Name", panel.transform));
                return panel.gameObject.Add<StoryArcDialogCharacterController>().Set("_ui", panel.gameObject.Add<CharacterSheetUI>().Unwired("_reference"))
                    .Set("_animPlayer", panel.gameObject.Add<Rentetor.ValleLia.Characters.CharacterAnimPlayer>()).Set("_dialogText", Text("Line", panel.transform))
                    .Set("_fade", panel).Set("_charSpeed", new FloatValueRef(50f)).Set("_bubbles", System.Activator.CreateInstance(typeof(List<>).MakeGenericType(bubbles)));
            }
            var skip = new UnityEngine.InputSystem.InputAction().Set("m_Name", "Skip");
            _inputs["Skip"] = skip;
            storyArc.Set("_context", context).Set("_skipInput", new Rentetor.Tools.Inputs.InputActionValueRef().Set("_action", skip));
            play = new TransitionView[] { Transition<OpenStoryArcTransition>("OpenStoryArc").Set("_sheets", Assets.Characters)
                    .Set("_characterController", new List<StoryArcDialogCharacterController> { Speaker(0), Speaker(1) }),
                Transition<PlayAudioTransition>("StoryArcMusic").Set("_music", Shared<StoryArcMusicProvider>()), Transition<StoryArcDialogTransition>("StoryArcLines") };
            Branch(storyArc, back, new[] { Transition<MarkDialogAsReadTransition>("MarkStoryArcRead").Set("_context", context), save });
            return storyArc;
        }

        /// <summary>A barracks screen: the credits, the roster (each with its badge), the character picked (name, tokens); Back.</summary>
        private Transform BarracksScreen(StateController state, CharacterReference picked, TransitionView save, StateController menu)
        {
            Transform t = state.transform;
            Text("Title", t, "Barracks");
            Credits(t);
            GameObject list = Node("Characters", t), entry = Entry();
            var ui = entry.Add<CharacterSheetUI>();
            entry.Add<CharacterBarrackTabNotification>().Set("_target", Flag(Text("ToBuy", entry.transform, "(something to buy)")));
            list.Add<CharacterSelector>().Set("_entries", Assets.Characters).Set("_selected", picked)
                .Pooled("_pooler", entry.Add<CharacterSelectorItem>().Set("_ui", ui).Set("_label", entry.transform.GetComponentInChildren<TMP_Text>(true)), list.transform);
            Transform c = Node("Character", t).Add<CharacterSheetUI>().Set("_reference", picked).transform;
            CharacterName(Node("Name", c));
            Node("Tokens", c).Add<TokenView>().Set("_target", Count(c, "TokenCount", "Tokens: {0}"));
            Activator<LButtonStateActivator>(Button("Back", t), menu, new[] { save });
            return c;
        }

        /// <summary>The profile's credits.</summary>
        private static void Credits(Transform parent) => Node("Credits", parent).Add<CreditView>().Set("_target", Count(parent, "CreditCount", "Credits: {0}"));

        /// <summary>A price's view: its credits through <paramref name="format"/>.</summary>
        private static CharacterPriceView Price(GameObject node, string format) =>
            node.Add<CharacterPriceView>().Set("_creditText", node.Add<RentetorText>()).Set("_creditFormat", format);

        /// <summary>The buy notifications' badge on a main-menu button (0 the barracks, 1 the armory): how many things can be bought there.</summary>
        private LButton Badge(LButton button, int kind)
        {
            Type type = typeof(BuyNotification).GetNestedType("ENotification", System.Reflection.BindingFlags.NonPublic);
            var targets = new List<BoolTarget>();
            for (int i = 1; i <= 3; i++) targets.Add(Flag(Text(button.name + "Badge" + i, button.transform.parent, $"({i} to buy at the {button.name})")));
            button.gameObject.Add<BuyNotification>().Set("_notification", Enum.ToObject(type, kind)).Set("_targets", targets)
                .Set("_popupTrigger", button.gameObject.Add<Rentetor.Tools.GUI.Popups.PopupTrigger>());
            return button;
        }
    }
}
