using System.Collections.Generic;
using System.Linq;
using Rentetor.Tools.FSM;
using Rentetor.ValleLia.Characters.UI;
using Rentetor.ValleLia.PlayerRun.Achievements;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.ValleLia.PlayerRun.UI;
using TMPro;
using UnityEngine;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Job 31: the achievement popup (its context set for its time by DisplayAchievement, printed when it shows); the
    /// barracks' character sheet lists its achievements (abilities, kits, story arc), locked or unlocked; a locked
    /// character's panel and each story-arc entry show the achievement that unlocks them.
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
        }

        /// <summary>An achievement's view: its header (shown with one achievement), name and description, and whether it is unlocked.</summary>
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
