/*
 * Builds the between-runs part of the state graph that hangs off the main menu: the barracks
 * (entered through a pass-through route state), the armory, a story-arc dialog state, and the
 * menu's buy badges, notification detail and admin windows. The route branches on whether the
 * character in BarracksCharacter is unlocked. Every barracks purchase and every dialog that ends
 * returns to the route, so the screen is chosen again after each change. In the armory, entering
 * fills the system list; the system picked then drives the weapon list, and buying a weapon
 * branches back into the armory. Back on any of these screens runs the save transition that
 * BuildFrontEnd passes in.
 */
using System;
using System.Collections.Generic;
using Rentetor.Tools.FSM;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.Difficulty;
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
        /// <summary>
        /// The macro admin window reads _enterTeamSelection[0] and _fillDifficulties, and
        /// BuildFrontEnd calls this method after BuildTeamSelection.
        /// </summary>
        private void BuildMeta(StateController menu, TransitionView save)
        {
            GameAssets a = Assets;
            Transform m = menu.transform;
            // This is the pass-through route: unlocking, every purchase, and each dialog or empty
            // NextStory come back here and are sent on to the unlocked or locked screen.
            var route = AddState<ScreenState>("BarracksRoute").Set("_passThrough", true);
            var barracks = AddState<ScreenState>("Barracks");
            var locked = AddState<ScreenState>("LockedCharacter");
            var armory = AddState<ArmoryBuyWeaponController>("Armory");
            // This single character reference is shared by the roster selectors, the route's
            // condition and every barracks purchase.
            var picked = Asset<CharacterReference>("BarracksCharacter");
            // This runs first on entering the barracks and is given the reference and the
            // profile's character list.
            var ensure = Transition<EnsureCharacterFromListTransition>("EnsureBarracksCharacter").Set("_reference", picked)
                .Set("_list", new CharacterListValueRef(null).Set("_value", a.Characters));
            // Gathers the systems of every slot, skipping any already in the list. For slots {A,
            // B} and {B, C}, the list ends as A, B, C, so the per-system rows below get one row
            // per system.
            var allSystems = Asset<WeaponSystemList>("AllSystems");
            foreach (WeaponSlotsConstraints.Slot slot in Content.Slots.Get<List<WeaponSlotsConstraints.Slot>>("_slots"))
                foreach (WeaponSystem weaponSystem in slot.systems) if (!allSystems.Contains(weaponSystem)) allSystems.Add(weaponSystem);
            // Badge kind 0. Entering runs ensure and then the weapon-system setup, which is given
            // all systems along with the common and other lists.
            Activator<LButtonStateActivator>(Badge(Button("Barracks", m), 0), route, new TransitionView[] { ensure,
                Transition<SetupBarracksWeaponSystemsTransition>("SetupBarracksWeaponSystems").Set("_allSystems", allSystems)
                    .Set("_commonSystems", Asset<WeaponSystemList>("CommonSystems")).Set("_otherSystems", Asset<WeaponSystemList>("OtherSystems")) });
            // The lists of available characters and of visible and unlocked difficulties are read
            // by field name from transitions built earlier, so the admin window works on the same
            // lists those transitions fill.
            Node("MacroAdmin", m).Add<MacroAdminInterface>().Set("_characters", a.Characters).Set("_availableCharacters", _enterTeamSelection[0].Get<CharacterList>("_availableCharacters"))
                .Set("_allDifficulties", Content.AllDifficulties).Set("_visibleDifficulties", _fillDifficulties.Get<DifficultySettingsList>("_visibleDifficulties"))
                .Set("_unlockedDifficulties", _fillDifficulties.Get<DifficultySettingsList>("_unlockedDifficulties")).Set("_enemies", Content.Enemies);

            // 21. The badge's detail while the pointer is over Barracks or Armory (`hover Barracks`): what can be bought there.
            GameObject notifications = Node("Notifications", m);
            Transform d = Node("Detail", notifications.transform).transform;
            // The whole detail node is shown through its own flag, and each kind of thing to buy
            // gets its own flag text inside it.
            notifications.Add<NotificationsUi>().Set("_show", Flag(d)).Set("_title", LocalizedText(Node("DetailTitle", d)))
                .Set("_prestige", Flag(Text("Prestige", d, "a promotion"))).Set("_ability", Flag(Text("Ability", d, "an ability")))
                .Set("_package", Flag(Text("Package", d, "a kit"))).Set("_rerolls", Flag(Text("Rerolls", d, "a reroll"))).Set("_weaponMods", Flag(Text("WeaponMods", d, "a mod chain")));

            // 19. The roster, the character picked: a locked one's unlock; an unlocked one's promotion and kits.
            Node("BarracksOverview", Root.transform).Add<BarracksLockedCharacterOverviewActivator>().Set("_selected", picked).Set("_target", route);
            // The route tests whether the picked character is unlocked; the branch without
            // conditions that follows sends a locked character to the unlock screen.
            Branch(route, barracks, conditions: new FsmCondition[] { Shared<SeletedCharacterUnlockedCondition>().Set("_selected", picked) });
            Branch(route, locked);
            // Builds a single-transition array and applies each field pair in order. For example,
            // BarracksBuyAbility gets _character = picked and then _reference = ability.
            TransitionView[] Bought<T>(string name, params (string field, object value)[] fields) where T : TransitionView
            {
                T transition = Transition<T>(name);
                foreach ((string field, object value) in fields) transition.Set(field, value);
                return new TransitionView[] { transition };
            }
            // BarracksScreen returns the character node rather than the state's own transform, so
            // the widgets below hang under the character sheet.
            Transform l = BarracksScreen(locked, picked, save, menu);
            Node("Locked", l).Add<UnlockCharacterView>().Set("_unlockable", Flag(Text("Unlockable", l, "Locked: unlock for credits")));
            // Unlocking returns to the route, which then sends the character to the full barracks
            // if its unlock condition now holds.
            Activator<BarracksUnlockCharacterActivator>(Button("Unlock", l), route, Bought<BarracksUnlockCharacterTransition>("BarracksUnlockCharacter", ("_unlockedCharacter", picked)))
                .Set("_unlockedCharacter", picked);
            Transform b = BarracksScreen(barracks, picked, save, menu);
            var ability = Asset<AbilityReference>("BarracksAbility");
            BarracksCharacterPanel(b, allSystems, ability);
            // An ability picked in its lists is bought for the character (refused when the credits don't cover it).
            AbilityText(Node("AbilityToBuy", b).Add<AbilityUI>().Set("_reference", ability).transform, "Picked: {0}");
            // Buying an ability also returns through the route, so the screen is chosen again
            // after the purchase.
            Activator<LButtonStateActivator>(Button("BuyAbility", b), route, Bought<BarracksBuyAbilityTransition>("BarracksBuyAbility", ("_character", picked), ("_reference", ability)));
            // How the character can use each system: common to all, in its kits, masterable through its tree, mastered by its party's abilities.
            foreach (WeaponSystem weaponSystem in allSystems.GetValue)
            {
                // Each system gets its own reference asset, named after the system and holding it,
                // which drives that row's WeaponSystemUI.
                var use = Asset<WeaponSystemReference>(weaponSystem.name + "Use");
                use.SetObject(weaponSystem);
                Transform u = Node(use.name, b).Add<WeaponSystemUI>().Set("_reference", use).transform;
                Text("System", u, weaponSystem.name + ":");
                // b is the node that BarracksScreen gave a CharacterSheetUI, so each row reads the
                // picked character from there.
                u.gameObject.Add<IsAvailableWeaponSystemView>().Set("_character", b.GetComponent<CharacterSheetUI>()).Set("_isCommon", Flag(Text("Common", u, "common")))
                    .Set("_isStarting", Flag(Text("Starting", u, "in its kits"))).Set("_isMasterable", Flag(Text("Masterable", u, "masterable")))
                    .Set("_isMastered", Flag(Text("Mastered", u, "mastered"))).Set("_isUnavailable", Flag(Text("Unavailable", u, "unavailable")));
            }
            Node("Prestige", b).Add<CharacterPrestigeView>().Set("_prestigeLevel", Count(b, "PrestigeLevel", "Prestige {0}"));
            Node("Promote", b).Add<PromoteCharacterView>().Set("_promotable", Flag(Text("Promotable", b, "Can be promoted")))
                .Set("_price", Price(Node("PromotePrice", b), "next prestige: {Credits} credits"));
            // Promotion returns to the route like the other purchases, and the activator also
            // receives the picked character.
            Activator<BarracksPromoteCharacterActivator>(Button("Promote", b), route, Bought<BarracksPromoteCharacterTransition>("BarracksPromoteCharacter", ("_promotededCharacter", picked)))
                .Set("_promotedCharacter", picked);
            var kit = Asset<StartingKitReference>("BarracksKit");
            KitList(b, picked, kit);
            // Kit purchase is a component rather than a button. It receives the character, the kit
            // reference, and the route with its purchase transition.
            Node("BuyKit", b).Add<BarracksBuyPackageActivator>().Set("_character", picked).Set("_startingKit", kit).Set("_target", route)
                .Set("_transitions", new List<TransitionView>(Bought<BarracksBuyPackageTransition>("BarracksBuyPackage", ("_character", picked), ("_startingKit", kit))));

            // 26. The character's story arc: its dialogs' titles; an open one picked plays (`input Skip` then leaves), Tarma's with its music.
            var entries = Asset<Rentetor.ValleLia.PlayerRun.Narration.StoryArcDialogList>("StoryArcEntries");
            Node("StoryArc", b).Add<CharacterStoryArcsListView>().Set("_list", new StoryArcDialogListControllerWrapper().Set("_list", entries));
            // arcEntry is the prefab that the arc selector below pools.
            GameObject arcs = Node("Arc", b), arcEntry = Entry();
            // The entry's dialog reference is left unwired here.
            var arcView = arcEntry.Add<StoryArcDialogUI>().Unwired("_reference");
            arcEntry.Add<StoryArcDialogTextView>().Set("_target", LocalizedText(Node("ArcTitle", arcEntry.transform)));
            // Who speaks with the character in a dialog (`with NAME`, none when it speaks alone); the dialog picked (a locked one stays
            // picked) shown again below the list, through its bridge.
            void Partner(GameObject view)
            {
                GameObject with = Node("With", view.transform);
                with.Add<CharacterSheetLocalizedTextView>().Set("_table", Content.ArcPartners).Set("_target", LocalizedText(with));
                // The partner view looks among the characters list, excluding the picked
                // character, and shows the result through the With node's own CharacterSheetUI.
                view.Add<StoryArcDialogOtherCharacterView>().Set("_sheets", a.Characters).Set("_exclude", picked).Set("_other", with.Add<CharacterSheetUI>().Unwired("_reference"));
            }
            // The same partner wiring goes on each list entry and on the picked dialog's view
            // below.
            Partner(arcEntry);
            var arcPicked = Node("ArcPicked", b).Add<StoryArcDialogUI>().Unwired("_reference");
            arcPicked.gameObject.Add<StoryArcDialogTextView>().Set("_target", LocalizedText(Node("ArcPickedTitle", arcPicked.transform)));
            Partner(arcPicked.gameObject);
            // The bridge and the selector's _selected are both given
            // Shared<StoryArcDialogReference>(), which links the pick in the list to the ArcPicked
            // view.
            b.gameObject.Add<StoryArcDialogBridge>().Set("_reference", Shared<StoryArcDialogReference>()).Set("_ui", arcPicked);
            arcs.Add<StoryArcDialogSelector>().Set("_entries", entries).Set("_selected", Shared<StoryArcDialogReference>()).Set("_separatorPooler", null)
                .Pooled("_pooler", arcEntry.Add<StoryArcDialogSelectorItem>().Set("_view", arcView), arcs.transform);
            // The dialog state returns to the route. playArc is reused by the PlayArc activator,
            // the NextStory branch and the admin window.
            StateController storyArc = BuildStoryArc(route, save, out TransitionView[] playArc);
            Node("PlayArc", b).Add<BarracksPlayDialogActivator>().Set("_target", storyArc).Set("_transitions", new List<TransitionView>(playArc));
            // `NextStory`: the roster's next story-arc dialog (an arc's opening, else a dialog, else its ending, open and not played yet) plays.
            var nextStory = AddState<ScreenState>("NextStoryArc").Set("_passThrough", true);
            // NextStory first runs the setup transition over all characters. The pass-through
            // state then checks Shared<StoryArcDialogContext>(), which is also passed to the
            // dialog state as its context.
            Activator<LButtonStateActivator>(Button("NextStory", b), nextStory, new TransitionView[] { Transition<SetUpStoryArcDialogTransition>("SetUpStoryArcDialog")
                .Set("_characters", a.Characters) });
            Branch(nextStory, storyArc, playArc, new FsmCondition[] { Asset<HasDialogCondition>("HasStoryArcDialog").Set("_dialog", Shared<StoryArcDialogContext>()) });
            // When no dialog is found, the flow returns to the route without playing anything.
            Branch(nextStory, route);
            Node("StoryArcAdmin", b).Add<StoryArcAdminInterface>().Set("_activator", Node("ToStoryArc", b).Add<StateActivator>().Set("_target", storyArc)
                .Set("_transitions", new List<TransitionView>(playArc)));

            // 20. The armory: the systems the characters can use, the weapons of the one picked (picking a locked one buys it).
            Transform r = armory.transform;
            var systemList = Asset<WeaponSystemList>("ArmorySystems");
            var weapon = Asset<WeaponSheetReference>("ArmoryWeapon");
            // Badge kind 1. Entering runs a post-process that fills systemList, which becomes the
            // entries of the systems selector below.
            Activator<LButtonStateActivator>(Badge(Button("Armory", m), 1), armory, new TransitionView[] { Transition<PostProcessTransition>("FillArmorySystems")
                .Set("_postProcessors", new List<FlowPostProcessor> { Shared<FillAvailableWeaponSystemsFlowProcessor>()
                    .Set("_list", systemList) }) });
            Text("Title", r, "Armory");
            Credits(r);
            var system = Asset<WeaponSystemReference>("ArmorySystem");
            var systems = Node("Systems", r);
            GameObject systemEntry = Entry();
            // The selector's pick goes to ArmorySystem. That is the reference the System node
            // shows and the one FillMacroWeaponSheetList works from to fill weaponList.
            systems.Add<WeaponSystemUIController>().Set("_entries", systemList).Set("_selected", system)
                .Pooled("_pooler", systemEntry.Add<SelectorItem<WeaponSystem>>().Set("_label", systemEntry.transform.GetComponentInChildren<TMP_Text>(true)), systems.transform);
            Transform s = Node("System", r).Add<WeaponSystemUI>().Set("_reference", system).transform;
            var weaponList = Asset<WeaponSheetList>("ArmoryWeapons");
            s.gameObject.Add<FillMacroWeaponSheetList>().Set("_list", weaponList);
            s.gameObject.Add<UnlockWeaponsView>().Set("_unlocked", Count(s, "Unlocked", "Unlocked: {0}")).Set("_unlockable", Count(s, "Unlockable", "of {0}"));
            s.gameObject.Add<WeaponSystemNotificationView>().Set("_target", Flag(Text("CanBuy", s, "(a mod chain to buy)")));
            // Its weapons in the kits (each a starter's, else unlocked with its kit), and its mod chains (each with its lock and price; Buy when the credits cover it).
            var kitWeapons = Asset<WeaponSheetList>("ArmoryKitWeapons");
            // A single BoolValueRef set to true is shared by the kit components below, so they all
            // filter with the same setting.
            var unlockedCharacters = new BoolValueRef(true);
            s.gameObject.Add<FillMacroWeaponSheetByPackageList>().Set("_list", kitWeapons).Set("_onlyUnlockedCharacter", unlockedCharacters);
            s.gameObject.Add<UnlockWeaponsByPackageView>().Set("_includeStarter", new BoolValueRef(true)).Set("_onlyUnlockedCharacters", unlockedCharacters)
                .Set("_unlocked", Count(s, "KitWeaponsUnlocked", "In the kits: {0} unlocked")).Set("_unlockable", Count(s, "KitWeapons", "of {0}"));
            s.gameObject.Add<AnyUnlockedWeaponsByPackageView>().Set("_onlyUnlockedCharacters", unlockedCharacters).Set("_anyUnlocked", Flag(Text("KitWeaponBought", s, "(a weapon from a kit bought)")));
            GameObject kitEntry = Entry();
            Transform k = kitEntry.transform;
            var kitViews = new List<WeaponSheetUiElement> { kitEntry.Add<IsWeaponUnlockedByPackage>().Set("_onlyUnlockedCharacters", unlockedCharacters).Set("_isStarter", Flag(Text("IsStarter", k, "(a starter)")))
                .Set("_isUnlocked", Flag(Text("IsUnlocked", k, "(unlocked)"))) };
            Text("KitWeaponsTitle", r, "The kits' weapons:");
            GameObject kitList = Node("KitWeapons", r);
            Text("ModsTitle", r, "Mod chains:");
            GameObject chains = Node("Mods", r);
            // The kit list's selected reference is left unwired, unlike the weapon list below.
            kitList.Add<WeaponSheetSelector>().Set("_entries", kitWeapons).Unwired("_selected")
                .Pooled("_pooler", kitEntry.Add<WeaponSheetSelectorItem>().Set("_label", k.GetComponentInChildren<TMP_Text>(true)).Set("_views", kitViews), kitList.transform);
            s.gameObject.Add<FillMacroModsList>();
            // A second UnlockWeaponsByPackageView, given a _mods getter set to true, has counts
            // labelled as mod chains.
            s.gameObject.Add<UnlockWeaponsByPackageView>().Set("_mods", Node("ModsMode", s).Add<BoolTargetGetter>().Set("_valueRef", true))
                .Set("_unlocked", Count(s, "ChainsUnlocked", "Mod chains unlocked: {0}")).Set("_unlockable", Count(s, "Chains", "of {0}"));
            GameObject chainEntry = Entry();
            Transform e = chainEntry.transform;
            LButton buy = Button("Buy", e);
            TMP_Text chainLocked = Text("Locked", e, "(locked)");
            // The price text sits under the locked label. Both the Buy button's flag and the
            // button itself are handed to the view.
            chainEntry.Add<ModChainContextBuyView>().Set("_price", Count(chainLocked.transform, "Price", "{0} credits")).Set("_locked", Flag(chainLocked))
                .Set("_canBuy", Flag(buy)).Set("_button", buy);
            chains.Add<ModChainContextSelector>().Unwired("_selected").Set("_separatorPooler", null).Pooled("_pooler", chainEntry.Add<ModChainContextSelectorItem>()
                .Set("_label", e.GetComponentInChildren<TMP_Text>(true)).Set("_view", chainEntry.Add<ModChainContextUI>().Unwired("_reference")), chains.transform);
            // ArmoryModChains receives the armory screen, the chain prefab and the chain selector.
            ArmoryModChains(r, chainEntry, chains.GetComponent<ModChainContextSelector>());
            var weapons = Node("Weapons", r);
            GameObject weaponEntry = Entry();
            Transform w = weaponEntry.transform;
            // Each weapon entry shows two things: whether the weapon is unlocked, and its price in
            // credits.
            var views = new List<WeaponSheetUiElement> { weaponEntry.Add<IsWeaponUnlocked>().Set("_isUnlocked", Flag(Text("IsUnlocked", w, "(unlocked)"))),
                weaponEntry.Add<ArmoryWeaponPrice>().Set("_priceView", Price(Node("Price", w), "{Credits} credits")) };
            // The weapon picked is held in ArmoryWeapon, which is also given to ArmoryWeapon(),
            // the armory controller and the buy transition.
            weapons.Add<WeaponSheetSelector>().Set("_entries", weaponList).Set("_selected", weapon)
                .Pooled("_pooler", weaponEntry.Add<WeaponSheetSelectorItem>().Set("_label", w.GetComponentInChildren<TMP_Text>(true)).Set("_views", views), weapons.transform);
            ArmoryWeapon(r, weapon, w, views);
            armory.Set("_weaponSheet", weapon);
            // Buying branches from the armory back to the armory, so the flow re-enters the same
            // screen instead of leaving it.
            Branch(armory, armory, new TransitionView[] { Transition<ArmoryBuyWeaponTransition>("ArmoryBuyWeapon").Set("_weaponSheet", weapon) });
            // Back returns to the menu and runs the save transition that was passed in.
            Activator<LButtonStateActivator>(Button("Back", r), menu, new[] { save });
        }

        /// <summary>A story-arc dialog's screen: a speaker each (name, line); its lines play as it opens; `input Skip` leaves it, read and saved.</summary>
        private StateController BuildStoryArc(StateController back, TransitionView save, out TransitionView[] play)
        {
            var storyArc = AddState<SkipDialogController>("StoryArcDialog");
            Transform s = storyArc.transform;
            var context = Shared<StoryArcDialogContext>();
            // The nested type is looked up by its assembly-qualified name. If the name does not
            // resolve, GetType returns null and MakeGenericType below throws.
            var bubbles = Type.GetType("Rentetor.ValleLia.PlayerRun.Narration.StoryArcDialogCharacterController+BubbleOverride, PlayerRun");
            StoryArcDialogCharacterController Speaker(int index)
            {
                CanvasFade panel = Panel("Speaker" + index, s);
                CharacterName(Node("Name", panel.transform));
                // Each speaker gets its own panel, sheet, animation player and line text, a
                // character speed of 50, and an empty list built from the looked-up bubble type.
                return panel.gameObject.Add<StoryArcDialogCharacterController>().Set("_ui", panel.gameObject.Add<CharacterSheetUI>().Unwired("_reference"))
                    .Set("_animPlayer", panel.gameObject.Add<Rentetor.ValleLia.Characters.CharacterAnimPlayer>()).Set("_dialogText", Text("Line", panel.transform))
                    .Set("_fade", panel).Set("_charSpeed", new FloatValueRef(50f)).Set("_bubbles", System.Activator.CreateInstance(typeof(List<>).MakeGenericType(bubbles)));
            }
            var skip = new UnityEngine.InputSystem.InputAction().Set("m_Name", "Skip");
            _inputs["Skip"] = skip;
            // The dialog state and the skip condition below are both given the same shared
            // context.
            storyArc.Set("_context", context).Set("_skipInput", new Rentetor.Tools.Inputs.InputActionValueRef().Set("_action", skip));
            // Opening a dialog runs these in order: the open transition with speakers 0 and 1, the
            // music, then the lines.
            play = new TransitionView[] { Transition<OpenStoryArcTransition>("OpenStoryArc").Set("_sheets", Assets.Characters)
                    .Set("_characterController", new List<StoryArcDialogCharacterController> { Speaker(0), Speaker(1) }),
                Transition<PlayAudioTransition>("StoryArcMusic").Set("_music", Shared<StoryArcMusicProvider>()), Transition<StoryArcDialogTransition>("StoryArcLines") };
            // Once the dialog is skipped, it is marked read, the save runs, and the flow returns
            // to back.
            Branch(storyArc, back, new[] { Transition<MarkDialogAsReadTransition>("MarkStoryArcRead").Set("_context", context), save },
                new FsmCondition[] { Shared<DialogSkippedCondition>().Set("_dialog", context) });
            return storyArc;
        }

        /// <summary>A barracks screen: the credits, the roster (each with its badge), the character picked (name, tokens); Back.</summary>
        private Transform BarracksScreen(StateController state, CharacterReference picked, TransitionView save, StateController menu)
        {
            Transform t = state.transform;
            Text("Title", t, "Barracks");
            Credits(t);
            // entry is the prefab for the roster, and each spawned copy shows its character's buy
            // notification.
            GameObject list = Node("Characters", t), entry = Entry();
            var ui = entry.Add<CharacterSheetUI>();
            entry.Add<CharacterBarrackTabNotification>().Set("_target", Flag(Text("ToBuy", entry.transform, "(something to buy)")));
            // The roster's selected reference is the picked reference passed in, the same one the
            // route's condition and the purchases use.
            list.Add<CharacterSelector>().Set("_entries", Assets.Characters).Set("_selected", picked)
                .Pooled("_pooler", entry.Add<CharacterSelectorItem>().Set("_ui", ui).Set("_label", entry.transform.GetComponentInChildren<TMP_Text>(true)), list.transform);
            Transform c = Node("Character", t).Add<CharacterSheetUI>().Set("_reference", picked).transform;
            CharacterName(Node("Name", c));
            Node("Tokens", c).Add<TokenView>().Set("_target", Count(c, "TokenCount", "Tokens: {0}"));
            Activator<LButtonStateActivator>(Button("Back", t), menu, new[] { save });
            // Returns the character node; callers add their widgets there and look up its
            // CharacterSheetUI on it.
            return c;
        }

        /// <summary>An ability's entry <paramref name="e"/> in the barracks: while locked for the character <paramref name="character"/> shows, its price.</summary>
        private static AbilitySelectorItem AbilityLock(Transform e, CharacterSheetUI character)
        {
            TMP_Text locked = Text("Locked", e, "(locked)");
            var credits = Node("Credits", locked.transform).Add<RentetorText>();
            // The credits text is switched on by the price view's _useCredit flag and filled with
            // the credit format.
            var price = Node("Price", locked.transform).Add<CharacterPriceView>().Set("_useCredit", Flag(credits)).Set("_creditText", credits).Set("_creditFormat", "{Credits} credits");
            // The returned item has one view, the lock view, which is given the character, the
            // locked flag and the price.
            return e.gameObject.Add<AbilitySelectorItem>().Set("_views", new List<AbilityUiElement> { e.gameObject.Add<AbilityLockView>()
                .Set("_character", character).Set("_isLocked", Flag(locked)).Set("_priceView", price) });
        }

        /// <summary>The profile's credits.</summary>
        private static void Credits(Transform parent) => Node("Credits", parent).Add<CreditView>().Set("_target", Count(parent, "CreditCount", "Credits: {0}"));

        /// <summary>A price's view: its credits through <paramref name="format"/>.</summary>
        private static CharacterPriceView Price(GameObject node, string format) =>
            node.Add<CharacterPriceView>().Set("_creditText", node.Add<RentetorText>()).Set("_creditFormat", format);

        /// <summary>The buy notifications' badge on a main-menu button (0 the barracks, 1 the armory): how many things can be bought there.</summary>
        private LButton Badge(LButton button, int kind)
        {
            // Looks up the non-public nested enum by reflection. If it is not found, type is null
            // and Enum.ToObject throws.
            Type type = typeof(BuyNotification).GetNestedType("ENotification", System.Reflection.BindingFlags.NonPublic);
            var targets = new List<BoolTarget>();
            // Adds three badge texts as siblings of the button. For the Barracks button with i =
            // 2, the text is named BarracksBadge2 and reads "(2 to buy at the Barracks)".
            for (int i = 1; i <= 3; i++) targets.Add(Flag(Text(button.name + "Badge" + i, button.transform.parent, $"({i} to buy at the {button.name})")));
            // Enum.ToObject turns kind into the nested enum's value. The notification also gets a
            // PopupTrigger on the button.
            button.gameObject.Add<BuyNotification>().Set("_notification", Enum.ToObject(type, kind)).Set("_targets", targets)
                .Set("_popupTrigger", button.gameObject.Add<Rentetor.Tools.GUI.Popups.PopupTrigger>());
            return button;
        }
    }
}
