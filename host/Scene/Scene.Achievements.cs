using System.Collections.Generic;
using System.Linq;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using Rentetor.Tools.GUI.Popups;
using Rentetor.Tools.ValueTarget;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.PlayerRun.Achievements;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.ValleLia.PlayerRun.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Job 31: the achievement popup (its context set for its time by DisplayAchievement, printed when it shows); the
    /// barracks' character sheet lists its achievements (abilities, kits, story arc), locked or unlocked; a locked
    /// character's panel, a kit's tile and each story-arc entry show the achievement that unlocks them; the pointer over an
    /// achievement (or a story-arc dialog's title) opens its popup, which shows what it unlocks.
    /// </summary>
    internal partial class Scene
    {
        /// <summary>The achievement popups shown since the last screen print.</summary>
        public readonly List<string> ShownAchievements = new List<string>();

        private void BuildAchievements()
        {
            var popup = Shared<AchievementContextReference>();
            popup.Listen(this, () => { if (popup.Object != null) ShownAchievements.Add(popup.Object.DisplayName + ": " + popup.Object.description?.GetLocalizedString()); }, true);
            GameObject shown = Node("AchievementPopup", Root.transform);
            shown.Add<AchievementContextBridge>().Set("_reference", popup).Set("_ui", AchievementView(shown.transform, "Achievement unlocked!"));

            // The barracks' sheet: the achievements of the character picked.
            Transform sheet = Child(Root.transform, "Barracks/Character");
            var list = Asset<AchievementContextList>("CharacterAchievements");
            Node("Achievements", sheet).Add<CharacterSheeAchievementsListView>().Set("_target", new AchievementContextListControllerWrapper().Set("_list", list));
            Text("AchievementsTitle", sheet, "Achievements:");
            GameObject entries = Node("AchievementList", sheet), entry = Entry();
            entries.Add<AchievementContextListController>().Set("_entries", list)
                .Pooled("_pooler", entry.Add<AchievementContextControllerItem>().Set("_ui", AchievementView(entry.transform, null)), entries.transform);

            // A locked character: the achievement that unlocks it. A story-arc entry: the one that opens it.
            Transform locked = Child(Root.transform, "LockedCharacter/Character");
            Node("UnlockAchievement", locked).Add<AchievementUnlockCharacterView>().Set("_unlockAchievement", AchievementView(Node("UnlockedBy", locked).transform, "Unlocked by:"));
            var arcEntry = (Component)Child(Root.transform, "Barracks/Character/Arc").GetComponent<StoryArcDialogSelector>().Get("_pooler").Get("_prefab");
            arcEntry.gameObject.Add<StoryArcDialogAchievementView>().Set("_view", AchievementView(Node("OpenedBy", arcEntry.transform).transform, "opened by:"));
            // The pointer over a dialog's title opens the popup of the achievement that opens it.
            var title = arcEntry.transform.Cast<Transform>().First(t => t.name == "ArcTitle").gameObject;
            arcEntry.gameObject.Add<StoryArcDialogAchievementPopupView>().Set("_popup", arcEntry.gameObject.Add<AchievementPopupTrigger>().Set("_trigger", HoverTrigger(title).link));
        }

        /// <summary>
        /// The popup over every screen, for an achievement's link (that of an achievement's view or a story-arc dialog): its
        /// description, then its name, icon and what it unlocks (a character, a kit, a story arc's dialog, an ability). The pointer
        /// over a barracks ability that an achievement unlocks shows that achievement there.
        /// </summary>
        private void BuildAchievementPopups()
        {
            Transform p = Child(Root.transform, "Popup");
            var popup = p.GetComponent<DescriptionPopup>();
            popup.Get<List<LinkResolverModule>>("_resolvers").Add(Shared<AchievementLinkResolver>().Set("_table", AllAssets().OfType<SavableDialogCondition>().ToList()));
            GameObject item = Prefab("PopupAchievement");
            Transform i = item.transform;
            var ui = item.Add<AchievementContextUI>().Unwired("_reference");
            Node("Name", i).Add<AchievementContextConditionTextView>().Set("_textTable", Content.AchievementNames).Set("_target", LocalizedText(Node("NameText", i)));
            var icon = Node("Icon", i).Add<Image>();
            Node("IconView", i).Add<AchievementContextConditionSpriteView>().Set("_table", Content.AchievementIcons).Set("_target", icon.gameObject.Add<SpriteTarget>().Set("_image", icon));
            CharacterSheetUI Character(string name, bool named)
            {
                var character = Node(name, i).Add<CharacterSheetUI>().Unwired("_reference");
                if (named) CharacterName(Node("Name", character.transform));
                return character;
            }
            Node("CharacterView", i).Add<AchievementContextCharacterView>().Set("_containsCharacter", Flag(Text("ForCharacter", i, "its character:")))
                .Set("_characterUI", Character("Character", true));
            var forKit = Flag(Text("ForKit", i, "unlocks the kit:"));
            var kitOwner = Character("KitOwner", false);
            var kit = Node("Kit", i).Add<StartingKitUI>().Unwired("_reference");
            var kitText = LocalizedText(Node("KitText", kit.transform));
            kitText.gameObject.Add<StartKitTextView>().Set("_text", Content.KitTexts).Set("_character", kitOwner).Set("_target", kitText);
            Node("KitView", i).Add<AchievementContextStartingKitView>().Set("_unlockStartingKit", forKit).Set("_characterUI", kitOwner).Set("_startingKitUI", kit);
            Node("StoryArcView", i).Add<AchievementContextStoryArcView>().Set("_unlockStoryArc", Flag(Text("ForStoryArc", i, "opens a story-arc dialog of:")))
                .Set("_characterUI", Character("ArcCharacter", true));
            var forAbility = Flag(Text("ForAbility", i, "unlocks the ability:"));
            var ability = Node("UnlockedAbility", i).Add<AbilityUI>().Unwired("_reference");
            Node("AbilityName", ability.transform).Add<AbilityNameView>().Set("_text", Text("AbilityText", ability.transform));
            Node("AbilityView", i).Add<AchievementContextAbilityView>().Set("_unlockAbility", forAbility).Set("_abilityUI", ability);
            popup.Get<List<DescriptionOverride>>("_overrides").Add(Shared<AchievementContextOverridePopup>()
                .Pooled("_pooler", item.Add<AchievementContextControllerItem>().Set("_ui", ui), p));

            // An ability's link: the achievement that unlocks it, while it is locked.
            var unlockedBy = Asset<AchievementContextReference>("HoveredAbilityAchievement");
            p.gameObject.Add<SetAchievementContextFromHoverLink>().Set("_linkValue", HoverLink).Set("_achievementReference", unlockedBy);
            AchievementView(Node("AbilityAchievement", p).transform, "unlocked by the achievement:").Set("_reference", unlockedBy);
            var abilityEntry = (SelectorItem<AbilityContext>)Child(Root.transform, "Barracks/Character/OtherAbilities").GetComponent<AbilityListUIController>().Get("_pooler").Get("_prefab");
            abilityEntry.Get<List<SelectableUiElement<AbilityContext>>>("_elements")
                .Add(abilityEntry.gameObject.Add<AbilityLinkView>().Set("_trigger", HoverTrigger(Node("Ability", abilityEntry.transform)).link));
        }

        /// <summary>
        /// An achievement's view: its header (shown with one achievement), name and description, and whether it is unlocked;
        /// the pointer over it (`hover Achievement N`) opens its popup.
        /// </summary>
        private AchievementContextUI AchievementView(Transform parent, string header)
        {
            var ui = parent.gameObject.Add<AchievementContextUI>().Unwired("_reference");
            Transform state = parent;
            if (header != null)
            {
                TMP_Text shown = Text("HeaderText", parent, header);
                Node("Header", parent).Add<AchievementContextNotNullView>().Set("_target", Flag(shown));
                state = shown.transform;
            }
            // The pointer over it (shown with an achievement) opens its popup.
            parent.gameObject.Add<AchievementContextLinkView>().Set("_trigger", HoverTrigger(Node("Achievement", state)).link);
            Node("Name", parent).Add<AchievementContextConditionTextView>().Set("_textTable", Content.AchievementNames).Set("_target", LocalizedText(Node("NameText", parent)));
            var icon = Node("Icon", parent).Add<UnityEngine.UI.Image>();
            Node("IconView", parent).Add<AchievementContextConditionSpriteView>().Set("_table", Content.AchievementIcons)
                .Set("_target", icon.gameObject.Add<Rentetor.Tools.ValueTarget.SpriteTarget>().Set("_image", icon));
            Node("Description", parent).Add<AchievementContextConditionTextView>().Set("_textTable", Content.AchievementDescriptions)
                .Set("_target", LocalizedText(Node("DescriptionText", parent)));
            Node("State", parent).Add<AchievementContextConditionUnlockedView>().Set("_isUnlocked", Flag(Text("Unlocked", state, "(unlocked)")))
                .Set("_isLocked", Flag(Text("Locked", state, "(locked)")));
            return ui;
        }

        /// <summary>The node at <paramref name="path"/> (names joined by '/') below <paramref name="parent"/>.</summary>
        private static Transform Child(Transform parent, string path)
        {
            foreach (string name in path.Split('/')) parent = parent.Cast<Transform>().First(t => t.name == name);
            return parent;
        }
    }
}
