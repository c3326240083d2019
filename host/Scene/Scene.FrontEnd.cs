/*
 * Builds the front end of the state graph during scene setup. It creates condition and transition
 * assets over the player's save and profile lists, then the states from boot through the main menu
 * and the profile creation, selection and deletion screens, and finally the buttons and panels
 * that drive them. The flow starts at boot, which goes either to the start screen or to the main
 * menu, running the meta load, the save load and the difficulty fill on the way. New Game passes
 * through a check state that asks before erasing an existing run, and picking a blank profile also
 * starts a run. BuildTeamSelection and BuildMeta are called from here and add their screens to the
 * same graph.
 */
using System.Collections.Generic;
using System.Linq;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using Rentetor.Tools.Inputs;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.Profiles;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>Jobs 1-4: the start screen, the main menu, the profile screens and the save feedback; New Game leads to team selection.</summary>
    internal partial class Scene
    {
        /// <summary>
        /// Each condition and transition below is created once, and the variable is reused wherever
        /// it appears, so every branch and activator that takes the save gets this same PlayerSave.
        /// </summary>
        private void BuildFrontEnd()
        {
            GameAssets a = Assets;
            PlayerSave save = a.Save;

            // Conditions (assets).
            var hasRun = Asset<HasRunCondition>("HasRunCondition").Set("_save", save);
            var hasActiveProfile = Asset<HasActiveProfileCondition>("HasActiveProfileCondition").Set("_profiles", a.Profiles);
            // The Create button on the profile screen is gated by this condition, which is built
            // over AllProfiles with a count of 4.
            var profileLimit = Asset<LimitProfileCount>("LimitProfileCount").Set("_value", a.AllProfiles).Set("_count", 4);
            var autoStart = Asset<AutoStartRequestedCondition>("AutoStartRequestedCondition");
            var needEngagement = Asset<NeedUserEngagementCondition>("NeedUserEngagementCondition");
            var hasProfile = Asset<HasProfileCondition>("HasProfileCondition").Set("_profiles", a.Profiles);
            var isBlank = Asset<IsBlankProfileCondition>("IsBlankProfileCondition").Set("_profiles", a.Profiles);

            // Transitions.
            var loadMeta = Transition<OpenMenuLoadMetaTransition>("OpenMenuLoadMeta").Set("_save", save);
            var load = Transition<LoadPlayerSaveTransition>("LoadPlayerSave").Set("_save", save);
            var saveMeta = Transition<SaveMetaTransition>("SaveMeta").Set("_save", save);
            var saveRun = Transition<SaveTransition>("Save").Set("_save", save);
            // NewGame receives the hasRun condition as well as the save.
            var newGame = Transition<NewGameTransition>("NewGame").Set("_save", save).Set("_hasRunCondition", hasRun);
            var continueRun = Transition<ContinueTransition>("Continue").Set("_save", save);

            // States.
            var boot = AddState<ScreenState>("Boot").Set("_passThrough", true);
            var start = AddState<EngagementScreenController>("StartScreen");
            var menu = AddState<SwitchUserController>("MainMenu");
            // This state is marked pass-through and holds no widgets; it only branches to the
            // erase prompt or to team selection.
            var newGameCheck = AddState<ScreenState>("NewGameCheck").Set("_passThrough", true);
            var confirmErase = AddState<ConfirmEraseRunController>("ConfirmEraseRun");
            var profiles = AddState<SelectProfileController>("ProfileSelection");
            var create = AddState<CreateProfileController>("CreateProfile");
            var delete = AddState<DeleteProfileController>("DeleteProfile");
            Flow.Set("_initialState", boot);
            // This call comes before the lines below that read _continueRun, _setUpParty,
            // _enterTeamSelection and _teamSelection, and before BuildMeta, which reads
            // _enterTeamSelection[0].
            BuildTeamSelection(menu, saveRun, saveMeta);

            // 1. The start screen when the platform needs the user's engagement, else the profiles load at once.
            Branch(boot, start, conditions: new FsmCondition[] { needEngagement });
            // This branch has no conditions, so it is the fallback when needEngagement fails. On
            // the way to the menu it runs loadMeta, load and _fillDifficulties, in that order.
            Branch(boot, menu, new TransitionView[] { loadMeta, load, _fillDifficulties });
            // The start screen: waits for the user's engagement (the platform's prompt), or auto-starts.
            Text("Title", start.transform, "Press Start");
            // Leaving the start screen runs the same three transitions as the direct route from
            // boot, so the menu is reached through the same sequence either way.
            Branch(start, menu, new TransitionView[] { loadMeta, load, _fillDifficulties });
            // The auto-start activator has the same target and transitions as the branch above,
            // but it is gated by autoStart and set to activate automatically.
            Node("AutoStart", start.transform).Add<StateActivator>()
                .Set("_target", menu).Set("_transitions", new List<TransitionView> { loadMeta, load, _fillDifficulties })
                .Set("_conditions", new List<FsmCondition> { autoStart }).Set("_autoActivation", true);

            // 3. Main menu.
            Transform m = menu.transform;
            // Switching the user (its input action, where the platform needs the user's engagement) asks the platform to sign in again.
            var switchUser = new InputAction().Set("m_Name", "SwitchUser");
            // The action is registered under its name in _inputs, as BuildStoryArc does for Skip.
            // Assigning through the indexer replaces any earlier entry with the same key.
            _inputs["SwitchUser"] = switchUser;
            menu.Set("_switchUserAction", new InputActionValueRef().Set("_action", switchUser));
            // Shows the name held in ActiveProfile in the ProfileName text.
            Node("Profile", m).Add<SelectedProfileView>().Set("_selectedProfile", a.ActiveProfile).Set("_text", Text("ProfileName", m));
            // Continue runs continueRun first and then each transition of _setUpParty in order, on
            // the way to _continueRun. The activator also receives the save.
            Activator<ContinueButtonActivator>(Button("Continue", m), _continueRun, new TransitionView[] { continueRun }.Concat(_setUpParty)).Set("_save", save);
            Activator<LButtonStateActivator>(Button("NewGame", m), newGameCheck);
            LButton profilesButton = Button("Profiles", m);
            var toProfiles = Activator<LButtonStateActivator>(profilesButton, profiles);
            // The Profiles button carries two components: its state activator, and a
            // SelectProfileButton that is handed both that activator and the button itself.
            profilesButton.gameObject.Add<SelectProfileButton>().Set("_stateActivator", toProfiles).Set("_button", profilesButton);
            // 4. The admin save menu (a tester's window on the main menu); after loading a save it reloads the menu.
            var reload = Node("ReloadMenu", m).Add<PublicStateActivator>().Set("_target", menu).Set("_transitions", new List<TransitionView> { _fillDifficulties });
            // Unlike the branches into the menu, the reload activator runs only _fillDifficulties;
            // it does not run the load transitions.
            Node("SaveAdmin", m).Add<SaveAdminInterface>().Set("_save", save).Set("_reloadStateActivator", reload);
            // Adds the Barracks and Armory buttons and their screens to this menu. Their Back
            // buttons run saveRun.
            BuildMeta(menu, saveRun);

            // When the save holds a run, New Game asks first. Otherwise the flow takes the branch
            // without conditions below.
            Branch(newGameCheck, confirmErase, conditions: new FsmCondition[] { hasRun });
            // Every route into a new run shares this sequence: newGame, saveRun, saveMeta, then
            // each transition of _enterTeamSelection.
            TransitionView[] newRun = new TransitionView[] { newGame, saveRun, saveMeta }.Concat(_enterTeamSelection).ToArray();
            Branch(newGameCheck, _teamSelection, newRun);

            Text("Question", confirmErase.transform, "Erase the current run and start a new one?");
            // The Erase button is the controller's validate button. Confirming takes the branch
            // below, which runs the same newRun sequence.
            confirmErase.Set("_hasRun", hasRun).Set("_validate", Button("Erase", confirmErase.transform));
            Activator<LButtonStateActivator>(Button("Cancel", confirmErase.transform), menu);
            Branch(confirmErase, _teamSelection, newRun);

            // 2. Profiles.
            Transform p = profiles.transform;
            // The entries in the profile list carry delete buttons that lead to the delete state;
            // see ProfileList.
            profiles.Set("_profiles", a.Profiles).Set("_allProfiles", a.AllProfiles).Set("_selectedProfile", a.ActiveProfile)
                .Set("_selector", ProfileList(p, delete));
            // The activator is passed no transitions (null), and the button is gated by
            // profileLimit.
            Activator<LButtonStateActivator>(Button("Create", p), create, null, profileLimit);
            // Back requires an active profile. It runs saveMeta, load and _fillDifficulties, the
            // same sequence as the fallback branch below.
            Activator<LButtonStateActivator>(Button("Back", p), menu, new TransitionView[] { saveMeta, load, _fillDifficulties }, hasActiveProfile);
            // A profile picked that never started a run starts its first one; another one goes to the menu.
            Branch(profiles, _teamSelection, new[] { saveMeta, _fillDifficulties }.Concat(newRun), new FsmCondition[] { isBlank });
            // For a blank profile, the branch above runs saveMeta, _fillDifficulties, newGame,
            // saveRun, saveMeta, and then _enterTeamSelection. Any other profile takes this
            // fallback to the menu.
            Branch(profiles, menu, new TransitionView[] { saveMeta, load, _fillDifficulties });

            CanvasFade createPanel = Panel("CreatePanel", create.transform);
            TMP_InputField nameField = Node("Name", createPanel.transform).Add<TMP_InputField>();
            // This object is handed to the controller as _invalidNameFeedback, and the Name field
            // is handed over as _newProfile.
            GameObject invalid = Text("InvalidName", createPanel.transform, "This name is already used").gameObject;
            create.Set("_profiles", a.Profiles).Set("_selectedProfile", a.ActiveProfile).Set("_masterRandom", a.MasterRandom)
                .Set("_panel", createPanel).Set("_validate", Button("Validate", createPanel.transform))
                .Set("_cancel", Button("Cancel", createPanel.transform)).Set("_newProfile", nameField)
                .Set("_invalidNameFeedback", invalid);
            // After creation, the flow runs saveMeta and returns to profile selection.
            Branch(create, profiles, new TransitionView[] { saveMeta });

            CanvasFade deletePanel = Panel("DeletePanel", delete.transform);
            Text("Question", deletePanel.transform, "Delete this profile?");
            // The panel shows the name held in ProfileToDelete, the same asset that each list
            // entry receives as _toDelete.
            Node("ToDelete", deletePanel.transform).Add<SelectedProfileView>()
                .Set("_selectedProfile", a.ProfileToDelete).Set("_text", Text("ToDeleteName", deletePanel.transform));
            delete.Set("_playerSave", save).Set("_toDelete", a.ProfileToDelete).Set("_panel", deletePanel)
                .Set("_validate", Button("Confirm", deletePanel.transform)).Set("_cancel", Button("Cancel", deletePanel.transform));
            // With no profile left, one is to be created.
            Branch(delete, profiles, conditions: new FsmCondition[] { hasProfile });
            // Neither branch out of deletion runs any transitions.
            Branch(delete, create);

            // 4. Save feedback, shown while saving or loading.
            CanvasFade saving = Panel("Saving", Root.transform);
            // Both feedback panels are placed under Root, outside every state's transform.
            Text("Text", saving.transform, "Saving...");
            CanvasFade loading = Panel("Loading", Root.transform);
            Text("Text", loading.transform, "Loading...");
            // SaveFeedback receives the save, the saving fade as _fade and the loading fade as
            // _loadFade.
            Node("SaveFeedback", Root.transform).Add<SaveFeedback>()
                .Set("_save", save).Set("_fade", saving).Set("_loadFade", loading).Set("_waitFadeIn", true);
        }

        /// <summary>The profile list: a selector spawning one entry (name button and delete button) per profile.</summary>
        private ProfileSelector ProfileList(Transform parent, StateController delete)
        {
            GameObject list = Node("ProfileList", parent);
            // The entry prefab is built once, and the selector's pooler spawns copies of it under
            // the list.
            GameObject prefab = Prefab("Entry");
            prefab.Add<Button>();
            TMP_Text label = Text("Name", prefab.transform);
            // Every entry receives ProfileToDelete, which is the asset the delete panel shows.
            var item = prefab.Add<ProfileSelectorItem>().Set("_toDelete", Assets.ProfileToDelete).Set("_label", label);
            LButton deleteButton = Button("Delete", prefab.transform);
            item.Set("_deleteButton", deleteButton);
            // The delete button is part of the prefab, so each spawned entry's delete button leads
            // to the delete state passed in.
            Activator<LButtonStateActivator>(deleteButton, delete);
            // The selector takes AllProfiles as its entries and ActiveProfile as its selected
            // reference. The profile screen receives this selector as _selector.
            return list.Add<ProfileSelector>().Set("_selected", Assets.ActiveProfile).Set("_entries", Assets.AllProfiles)
                .Pooled("_pooler", item, list.transform);
        }
    }
}
