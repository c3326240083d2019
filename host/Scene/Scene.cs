/*
 * Builds the whole game scene in one static call and returns it holding the root, the flow
 * controller, the assets and the content. Build clears the assets, creates the assets and the
 * content, then makes an inactive root with the flow on it and runs each Build step to add states
 * and screens. The private helpers used by those steps create nodes, states, branches, buttons,
 * panels and transitions. Every asset and every behaviour, in the prefabs and under the root, is
 * wired before the root is activated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rentetor.Tools.FSM;
using Rentetor.Tools.GUI;
using Rentetor.ValleLia.PlayerRun;
using Rentetor.ValleLia.PlayerRun.Profiles;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// The game's scene as the host builds it: the flow (a TransitionsController and its states) with each
    /// state's screen, from the start screen on. Built under an inactive root, wired, then activated.
    /// </summary>
    internal partial class Scene
    {
        public GameObject Root { get; private set; }
        public TransitionsController Flow { get; private set; }
        public GameAssets Assets { get; private set; }
        public GameContent Content { get; private set; }

        public static Scene Build()
        {
            // Runs before the new GameAssets is created, so each Build starts from an empty asset
            // set.
            ClearAssets();
            var scene = new Scene { Assets = new GameAssets() };
            scene.Content = new GameContent(scene.Assets);
            scene.Root = Node("Game", null, false);
            scene.Flow = scene.Root.Add<TransitionsController>();
            scene.BuildFrontEnd();
            scene.BuildAchievements();
            scene.BuildTutorials();
            scene.BuildBugReporter();
            scene.BuildPopup();
            scene.BuildAchievementPopups();
            // Loops over a copy of the asset list, so wiring can add assets without breaking the
            // loop.
            foreach (ScriptableObject asset in new List<ScriptableObject>(AllAssets())) WireAssets(asset);
            // Prefabs sit outside the root, so they are wired on their own. Passing true to
            // GetComponentsInChildren also finds behaviours on inactive objects, which here means
            // all of them.
            foreach (GameObject root in scene._prefabs.Append(scene.Root))
                foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>(true)) WireAssets(behaviour);
            // Activates the root only after wiring, so the behaviours' Awake and OnEnable see
            // their references already set.
            scene.Root.SetActive(true);
            return scene;
        }

        #region Building blocks

        /// <summary>
        /// Holds every node made by Prefab, so Build can wire its behaviours as well.
        /// </summary>
        private readonly List<GameObject> _prefabs = new List<GameObject>();

        /// <summary>A prefab (outside the scene, inactive): its clones are made by a pooler.</summary>
        private GameObject Prefab(string name)
        {
            GameObject prefab = Node(name, null, false);
            _prefabs.Add(prefab);
            return prefab;
        }

        private T AddState<T>(string name) where T : StateController
        {
            // Each state gets its own inactive child of the root; the flow switches which one is
            // shown.
            return Node(name, Root.transform, false).Add<T>();
        }

        /// <summary>
        /// Adds the branch to the state's private _nextStates list. A null transitions or
        /// conditions argument becomes an empty list, and each branch gets its own list copies.
        /// </summary>
        private static void Branch(StateController from, StateController to, IEnumerable<TransitionView> transitions = null,
            IEnumerable<FsmCondition> conditions = null)
        {
            ((List<StateBranch>)from.Get("_nextStates")).Add(new StateBranch
            {
                state = to,
                transitions = new List<TransitionView>(transitions ?? Array.Empty<TransitionView>()),
                conditions = new List<FsmCondition>(conditions ?? Array.Empty<FsmCondition>()),
            });
        }

        private static TMP_Text Text(string name, Transform parent, string text = null)
        {
            var label = Node(name, parent).Add<TextMeshProUGUI>();
            // Leaves the component's default text when none is given.
            if (text != null) label.text = text;
            return label;
        }

        private static LButton Button(string name, Transform parent)
        {
            GameObject node = Node(name, parent);
            Button button = node.Add<Button>();
            // Points the LButton at the Button on the same node.
            return node.Add<LButton>().Set("_button", button);
        }

        private static CanvasFade Panel(string name, Transform parent)
        {
            GameObject node = Node(name, parent, false);
            node.Add<CanvasGroup>();
            return node.Add<CanvasFade>();
        }

        /// <summary>A button that moves the flow to <paramref name="to"/> while its state is current.</summary>
        private static T Activator<T>(LButton button, StateController to, IEnumerable<TransitionView> transitions = null,
            params FsmCondition[] conditions) where T : LButtonStateActivator
        {
            // The params array is never null in a normal call, so conditions needs no fallback;
            // only transitions does.
            return button.gameObject.Add<T>()
                .Set("_button", button)
                .Set("_target", to)
                .Set("_transitions", new List<TransitionView>(transitions ?? Array.Empty<TransitionView>()))
                .Set("_conditions", new List<FsmCondition>(conditions));
        }

        /// <summary>A transition component, kept on the flow's root as the scene keeps them.</summary>
        private T Transition<T>(string name) where T : TransitionView
        {
            return Node(name, Root.transform).Add<T>();
        }

        #endregion
    }
}
