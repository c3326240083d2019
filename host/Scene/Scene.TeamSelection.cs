using System.Collections.Generic;
using System.Linq;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Abilities.Descriptions;
using Rentetor.ValleLia.Characters;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.Difficulty;
using Rentetor.ValleLia.LevelBuilding;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.StrategicMap;
using Rentetor.ValleLia.PlayerRun.UI;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TeamSelection;
using Rentetor.ValleLia.Weapons.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>Jobs 6-7: the difficulty and team selection after New Game, and the party set up on the way to way selection.</summary>
    internal partial class Scene
    {
        /// <summary>The transitions into team selection (after the new run is made).</summary>
        private TransitionView[] _enterTeamSelection;

        /// <summary>
        /// Fills the difficulties open to the profile from its runs won: as its data loads and at a run's end (not on the way
        /// into team selection, so that the macro admin's unlock on the main menu lasts into it).
        /// </summary>
        private TransitionView _fillDifficulties;

        /// <summary>The transitions that set the saved party up on the way to the map (after Start or Continue).</summary>
        private TransitionView[] _setUpParty;

        /// <summary>The run's party, set up by <see cref="_setUpParty"/>.</summary>
        private CharacterList _partyCharacters;

        private StateController _teamSelection;

        private void BuildTeamSelection(StateController menu, TransitionView saveRun, TransitionView saveMeta)
        {
            GameAssets a = Assets;
            GameContent c = Content;
            var available = Asset<CharacterList>("AvailableCharacters");
            var visible = Asset<DifficultySettingsList>("VisibleDifficulties");
            var unlocked = Asset<DifficultySettingsList>("UnlockedDifficulties");
            var shown = Asset<CharacterReference>("TeamSelectionCharacter");
            var team = Asset<TeamConfig>("Team");
            CharacterList partyCharacters = _partyCharacters = Asset<CharacterList>("PartyCharacters");
            var leader = Asset<CharacterReference>("TeamLeader");

            // Transitions.
            var fillCharacters = Transition<FillAvailableCharactersTransition>("FillAvailableCharacters").Set("_playerCharacters", a.Characters)
                .Set("_availableCharacters", available).Set("_unlockedCharacters", Asset<CharacterList>("UnlockedCharacters"));
            _fillDifficulties = Transition<FillAvailableDifficultiesTransition>("FillAvailableDifficulties").Set("_allDifficulties", c.AllDifficulties)
                .Set("_visibleDifficulties", visible).Set("_unlockedDifficulties", unlocked).Set("_completionStats", new List<Rentetor.Tools.Stats.Statistic> { c.RunWon });
            var ensureCharacter = Transition<EnsureCharacterFromListTransition>("EnsureCharacterFromList")
                .Set("_reference", shown).Set("_list", new CharacterListValueRef(null).Set("_value", available));
            Shared<DifficultySettingReference>().Set("_allDifficulties", c.AllDifficulties); // the run's difficulty, saved by name
            var ensureDifficulty = Transition<EnsureDifficultyFromListTransition>("EnsureDifficultyFromList")
                .Set("_list", new DifficultySettingsListValueRef(null).Set("_value", unlocked));
            var announced = Asset<CharacterReference>("AnnouncedCharacter");
            var announce = Transition<AnnounceUnlockedCharacterTransition>("AnnounceUnlockedCharacter").Set("_unlocked", announced)
                .Set("_unlockedCharacters", fillCharacters.Get<CharacterList>("_unlockedCharacters"));
            // The character announced is one the last run unlocked, none when it unlocked none (not the one announced before).
            var ensureAnnounced = Transition<EnsureCharacterFromListTransition>("EnsureAnnouncedFromUnlocked").Set("_reference", announced)
                .Set("_list", new CharacterListValueRef(null).Set("_value", fillCharacters.Get<CharacterList>("_unlockedCharacters")));
            _enterTeamSelection = new TransitionView[] { fillCharacters, ensureCharacter, ensureDifficulty, ensureAnnounced };
            var selectTeam = Transition<SelectTeamTransition>("SelectTeam").Set("_players", team).Set("_playerParty", a.Party)
                .Set("_save", a.Save).Set("_slots", c.Slots).Set("_maxAmmo", c.MaxAmmo).Set("_playersCampaignSelector", Asset<TeamConfig>("CampaignTeam"));
            var loadCharacters = Transition<LoadPlayerCharacters>("LoadPlayerCharacters").Set("_data", a.Party)
                .Set("_playerCharacters", partyCharacters).Set("_selectedCharacter", Asset<CharacterReference>("SelectedCharacter"));
            // The party's character picked (LoadPlayerCharacters empties it): its first member.
            var pickFirst = Transition<Rentetor.ValleLia.PlayerRun.Outpost.InitCharacterReferenceIfNeededTransition>("InitSelectedCharacter").Set("_party", a.Party)
                .Set("_reference", loadCharacters.Get<CharacterReference>("_selectedCharacter"));
            var setupLeader = Transition<SetupTeamLeader>("SetupTeamLeader").Set("_data", a.Party).Set("_teamLeader", leader);
            var initParty = Transition<InitPlayerParty>("InitPlayerParty").Set("_saveData", a.Party)
                .Set("_playerParty", a.PlayerUnits).Set("_enemyParty", a.EnemyUnits)
                .Set("_availableStrategicAssets", Asset<SpecialActionProxyList>("AvailableStrategicAssets")).Set("_enemiesTable", c.Enemies);
            _setUpParty = new TransitionView[] { loadCharacters, pickFirst, setupLeader, initParty };

            // States.
            _teamSelection = AddState<ScreenState>("TeamSelection");
            Transform t = _teamSelection.transform;
            // A character the last run unlocked is announced while one is left to announce.
            var announcing = AddState<ScreenState>("AnnounceUnlocked").Set("_passThrough", true);
            Branch(announcing, _teamSelection);
            Node("AnnounceNext", t).Add<StateActivator>().Set("_target", announcing).Set("_transitions", new List<TransitionView> { announce })
                .Set("_conditions", new List<FsmCondition> { Asset<HasUnlockedCharacterCondition>("HasUnlockedCharacter")
                    .Set("_unlockedCharacters", fillCharacters.Get<CharacterList>("_unlockedCharacters")) }).Set("_autoActivation", true);

            // 6. The difficulties: the unlocked ones can be picked, the next one shows locked.
            Text("Title", t, "Pick the difficulty and your team");
            GameObject difficulties = Node("Difficulties", t);
            GameObject difficultyEntry = Entry();
            var difficultyItem = difficultyEntry.Add<DifficultySelectorItem>().Set("_label", difficultyEntry.transform.GetComponentInChildren<TMP_Text>(true))
                .Set("_unlocked", unlocked).Set("_isLocked", Flag(Text("Locked", difficultyEntry.transform, "(locked)")))
                .Set("_isPicked", Flag(Text("Picked", difficultyEntry.transform, "(picked)")));
            difficulties.Add<DifficultySelector>().Set("_entries", visible).Pooled("_pooler", difficultyItem, difficulties.transform);

            // 22. A character the last run unlocked, announced; once available, the weapons of its first kit.
            var unlockedText = LocalizedText(Node("Announced", t).Add<CharacterSheetUI>().Set("_reference", announced).gameObject);
            unlockedText.gameObject.Add<CharacterSheetLocalizedTextView>().Set("_table", c.UnlockTexts).Set("_target", unlockedText);
            var announcedKit = Node("AnnouncedKit", unlockedText.transform).Add<StartingKitUI>().Unwired("_reference");
            var announcedWeapons = KitWeapons(announcedKit.transform, announced);
            unlockedText.gameObject.Add<CharacterWeaponKitView>().Set("_startingKitUI", announcedKit).Set("_kit", announcedWeapons);
            // Each with the ammo it starts with, by the abilities of that kit (the first one, the getter's kit index left unset).
            Transform announcedWeapon = announcedWeapons.Get("_pooler").Get<WeaponDataView>("_prefab").transform;
            var startingAmmo = Node("StartingAmmo", announcedWeapon).Add<TextMeshProUGUI>();
            announcedWeapon.gameObject.Add<WeaponDataStartingAmmoView>().Set("_text", startingAmmo).Set("_format", "starts with {0}/{1}").Set("_infiniteAmmo", "starts with ∞")
                .Set("_maxAmmo", c.MaxAmmo).Set("_ammoPerAttack", c.AmmoPerAttack);
            unlockedText.gameObject.Add<CharacterIsAvailable>().Set("_target", Flag(announcedKit));

            // 7. The characters (each with the weapons of its kit picked, at their starting ammo), and the panel of the one picked:
            // name, its kits (index, lock, price), the kit picked (name, text, weapons with ammo, abilities).
            Transform tile = CharacterList(t, "Characters", available, shown).transform;
            tile.gameObject.Add<CharacterStartWeaponsListView>().Set("_startingAmmo", c.MaxAmmo).Pooled("_pooler", WeaponView(), Node("StartWeapons", tile).transform);
            var panel = Node("Character", t).Add<CharacterSheetUI>().Set("_reference", shown);
            Transform p = panel.transform;
            CharacterName(Node("Name", p));
            KitList(p, shown, null);
            var kitName = Node("KitName", p).Add<RentetorText>();
            kitName.gameObject.Add<CharacterSheetKitNameView>().Set("_text", kitName);
            var kit = Node("Kit", p).Add<StartingKitUI>();
            Node("KitSelector", p).Add<CharacterStartingKitView>().Set("_kit", kit).Set("_prevKit", Button("Prev", p)).Set("_nextKit", Button("Next", p));
            Node("Member", p).Add<TeamMemberToggle>().Set("_team", team).Set("_toggle", Button("Join", p))
                .Set("_isMember", Flag(Text("InTeam", p, "In the team")));

            Transform k = kit.transform;
            var kitText = LocalizedText(Node("KitText", k));
            kitText.gameObject.Add<StartKitTextView>()
                .Set("_text", c.KitTexts).Set("_character", panel).Set("_target", kitText);
            KitWeapons(k, shown);
            // The kit's price (shown when it has one), and the character's view of it.
            var credits = Node("Credits", k).Add<RentetorText>();
            var price = Node("Price", k).Add<CharacterPriceView>().Set("_useCredit", Flag(credits)).Set("_creditText", credits);
            price.gameObject.Add<CharacterStartKitsPriceView>().Set("_character", shown).Set("_price", price);
            GameObject abilities = Node("Abilities", k);
            var abilityItem = Prefab("Ability").Add<AbilityTooltipItemView>();
            abilityItem.Set("_name", Text("Name", abilityItem.transform));
            var abilityList = abilities.Add<AbilityListContextView>().Pooled("_pooler", abilityItem, abilities.transform);
            abilities.Add<StartKitAbilitiesView>().Set("_view", abilityList);

            BuildCampaignSelection(menu, saveRun, saveMeta, leader, team, partyCharacters);
            Activator<LButtonStateActivator>(Button("Start", t), _waySelection, new TransitionView[] { selectTeam }.Concat(_setUpParty).Concat(_enterWaySelection),
                Asset<HasTeamCondition>("HasTeamCondition").Set("_team", team));
            Activator<LButtonStateActivator>(Button("Back", t), menu);
        }

        /// <summary>The weapons of the kit of the view above <paramref name="parent"/>, a slot each, with their ammo; <paramref name="character"/> is their owner.</summary>
        private WeaponsStartKitsView KitWeapons(Transform parent, CharacterReference character)
        {
            var layout = Node("Weapons", parent).Add<WeaponSlotLayout>();
            var roots = layout.Get<List<WeaponSlotLayout.WeaponSlotRoot>>("_roots");
            foreach (string slot in new[] { "Primary", "special" })
                roots.Add(new WeaponSlotLayout.WeaponSlotRoot { key = slot, value = Node(slot, layout.transform).transform });
            return layout.gameObject.Add<WeaponsStartKitsView>().Set("_maxAmmo", Content.MaxAmmo).Set("_slotConstraint", Content.Slots).Set("_character", character)
                .Set("_slotLayout", layout).Pooled("_pooler", WeaponView().Unwired("_reference"), layout.transform);
        }

        /// <summary>
        /// The kits of <paramref name="character"/> (that of the view above <paramref name="parent"/>), each with its name, index,
        /// lock and price (or the achievement that unlocks it); pressing one picks it into <paramref name="picked"/> (none: the
        /// kits are only shown).
        /// </summary>
        private void KitList(Transform parent, CharacterReference character, StartingKitReference picked)
        {
            var kits = Asset<StartingKitList>(character.name + "Kits");
            Node("KitList", parent).Add<CharacterStartKitsListView>().Set("_kitList", kits);
            GameObject list = Node("Kits", parent), entry = Prefab("Kit");
            if (picked != null) entry.Add<Button>();
            Transform e = entry.transform;
            var item = entry.Add<StartingKitSelectorItem>().Set("_name", Text("Name", e)).Set("_ui", entry.Add<StartingKitUI>().Unwired("_reference"));
            Node("Index", e).Add<StartKitIndexView>().Set("_character", character).Set("_index", Count(e, "Index", "kit {0}"));
            Node("Unlocked", e).Add<IsUnlockedCharacterStartKitsView>().Set("_character", character).Set("_target", Flag(Text("IsUnlocked", e, "(unlocked)")));
            var credits = Node("Credits", e).Add<RentetorText>();
            var price = Node("Price", e).Add<CharacterPriceView>().Set("_useCredit", Flag(credits)).Set("_creditText", credits).Set("_creditFormat", "{Credits} credits")
                .Set("_hasAchievementCondition", Flag(Text("Achievement", e, "(by an achievement)")));
            price.gameObject.Add<CharacterStartKitsPriceView>().Set("_character", character).Set("_price", price);
            entry.Add<AchievementUnlockStartingKitView>().Set("_character", parent.GetComponent<CharacterSheetUI>()).Set("_unlockAchievement", AchievementView(Node("UnlockedBy", e).transform, "unlocked by:"));
            var selector = list.Add<StartingKitSelector>().Set("_entries", kits).Pooled("_pooler", item, list.transform);
            if (picked != null) selector.Set("_selected", picked);
            else selector.Unwired("_selected");
        }

        /// <summary>A list entry: a button with a name.</summary>
        private GameObject Entry()
        {
            GameObject entry = Prefab("Entry");
            entry.Add<Button>();
            Text("Name", entry.transform);
            return entry;
        }

        /// <summary>A text showing a localized string.</summary>
        private static LocalizeStringValueTarget LocalizedText(GameObject node)
        {
            return node.Add<LocalizeStringValueTarget>().Set("_text", node.Add<TextMeshProUGUI>());
        }

        /// <summary>The name of the character of the view above <paramref name="node"/>.</summary>
        private void CharacterName(GameObject node)
        {
            var text = LocalizedText(node);
            node.Add<CharacterSheetLocalizedTextView>().Set("_table", Content.CharacterNames).Set("_target", text);
        }

        /// <summary>Makes <paramref name="shown"/> (a text, a button...) shown only while its flag is true.</summary>
        private static BoolTarget Flag(Component shown)
        {
            shown.gameObject.SetActive(false);
            var flag = shown.gameObject.Add<BoolTarget>();
            flag.Get<List<GameObject>>("_targets").Add(shown.gameObject);
            return flag;
        }

        /// <summary>A list of characters; picking one sets <paramref name="picked"/>. Returns the entries' view of their character.</summary>
        private CharacterSheetUI CharacterList(Transform parent, string name, CharacterList characters, CharacterReference picked)
        {
            GameObject list = Node(name, parent);
            GameObject entry = Entry();
            var ui = entry.Add<CharacterSheetUI>().Unwired("_reference");
            var item = entry.Add<CharacterSelectorItem>().Set("_label", entry.transform.GetComponentInChildren<TMP_Text>(true)).Set("_ui", ui);
            list.Add<CharacterSelector>().Set("_entries", characters).Set("_selected", picked).Pooled("_pooler", item, list.transform);
            return ui;
        }

        /// <summary>A weapon's view (on <paramref name="node"/>, else a prefab): its name and ammo.</summary>
        private WeaponDataView WeaponView(GameObject node = null)
        {
            var view = (node ?? Prefab("Weapon")).Add<WeaponDataView>();
            var weaponName = Node("WeaponName", view.transform).Add<RentetorText>();
            weaponName.gameObject.Add<WeaponDataNameView>().Set("_text", weaponName);
            var ammo = Node("Ammo", view.transform).Add<TextMeshProUGUI>();
            ammo.gameObject.Add<WeaponDataAmmoView>().Set("_text", ammo).Set("_maxAmmo", Content.MaxAmmo).Set("_ammoPerAttack", Content.AmmoPerAttack);
            return view;
        }
    }
}
