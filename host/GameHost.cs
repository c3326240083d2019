using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Rentetor.Tools.Audio;
using Rentetor.Tools.FSM;
using Rentetor.Tools.IMGUI;
using Seaven;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PlayerRun.Host
{
    /// <summary>
    /// Does the Unity player's part: sets up the game's assets and scene objects, runs frames,
    /// carries out the player's input lines and prints what the screen shows.
    /// </summary>
    internal class GameHost
    {
        private const int MaxFramesPerLine = 3000;
        private const string PlatformPrompt = "Start";

        public string SaveFolder { get; }
        public Scene Scene { get; private set; }
        public TransitionsController Flow => Scene.Flow;

        /// <summary>A platform that needs the user's engagement (a console: "press start", sign-in, switch user).</summary>
        public bool Console { get; }

        private static UserEngagementManager Engagement => PlatformManager.Instance.GetUserEngagementManager();

        /// <summary>The platform asks the game to start on its own (launched into a session).</summary>
        public bool AutoStart { get; }

        public GameHost(string saveFolder, bool console = false, bool autoStart = false)
        {
            Console = console;
            AutoStart = autoStart;
            SaveFolder = Path.GetFullPath(saveFolder);
            Directory.CreateDirectory(SaveFolder);
        }

        /// <summary>Loads the game: its assets and scene, then runs frames until it waits for the player.</summary>
        public string Start()
        {
            PlayerLoopStandIn.Reset();
            Application.persistentDataPath = SaveFolder;
            PlatformManager.Instance = null;
            Engagement.NeedEngagement = Console;
            PlatformManager.Instance.AutoStart = AutoStart;
            if (AutoStart)
            {
                // Launched into a session, the platform has the user who launched it signed in.
                Engagement.EngageUser();
                Engagement.Engage();
            }
            Scene = Scene.Build();
            RunUntilIdle();
            return Screen();
        }

        /// <summary>Carries out one input line, runs frames until the game is idle, then prints the screen.</summary>
        public string Input(string line)
        {
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            string error = words.Length == 0 ? "empty line" : words[0] switch
            {
                "press" when words.Length >= 2 => Press(string.Join(' ', words.Skip(1))),
                "type" when words.Length >= 2 => Type(words[1], words.Length > 2 ? words[2] : string.Empty),
                "pick" when words.Length == 3 => Pick(words[1], words[2].Split(' ', 2)),
                "wait" when words.Length == 2 => Wait(words[1]),
                "turn" when words.Length == 1 => Scene.EndTurn(),
                "defeat" when words.Length == 1 => Scene.Defeat(),
                "rescue" when words.Length == 2 => Scene.Rescue(words[1]),
                "asset" when words.Length == 3 => Scene.UseAsset(words[1], words[2]),
                "attack" when words.Length == 3 => Scene.Attack(words[1] + " " + words[2]),
                "special" when words.Length == 3 => Scene.Special(words[1] + " " + words[2]),
                "move" when words.Length == 3 && (words[1] + " " + words[2]).Split(' ') is var move && move.Length >= 3 =>
                    Scene.Move(string.Join(' ', move.SkipLast(2)), move[^2], move[^1]),
                "input" when words.Length == 2 => Scene.Input(words[1]),
                "admin" when words.Length >= 2 => Admin(string.Join(' ', words.Skip(1))),
                "hover" or "unhover" when words.Length >= 2 => Hover(words[0] == "hover", words[1], words.Length > 2 ? words[2] : "0"),
                _ => "unknown input: " + line.Trim(),
            };
            if (error != null) return error + "\n";
            RunUntilIdle();
            return Screen();
        }

        #region Input

        private string Press(string name)
        {
            if (name == PlatformPrompt && Engagement.Prompting)
            {
                Engagement.Engage();
                return null;
            }
            Button button = ActiveButtons().FirstOrDefault(b => b.name == name && b.interactable)
                            ?? ActiveButtons().FirstOrDefault(b => b.name == name);
            if (button != null)
            {
                if (!button.interactable) return $"button {name} can't be pressed now";
                if (Cover(button) is CanvasGroup cover) return $"button {name} is under {cover.name}";
                button.onClick.Invoke();
                return null;
            }
            if (IMGUIStandIn.Labels.Contains(name))
            {
                IMGUIStandIn.Press(name);
                return null;
            }
            return $"no button {name} on screen";
        }

        /// <summary>Opens or closes the admin window TITLE shown on screen (its tester's key).</summary>
        private string Admin(string title)
        {
            BaseAdminInterface window = Scene.Root.GetComponentsInChildren<BaseAdminInterface>(false).FirstOrDefault(w => w.Title == title);
            if (window == null) return $"no admin window {title} on screen";
            window.Toggle();
            return null;
        }

        private Rentetor.Tools.GUI.Popups.PopupTrigger _hovered;

        /// <summary>Puts the pointer over (or takes it off) the popup trigger NAME, the Nth of that name on screen: its popup opens (or closes).</summary>
        private string Hover(bool over, string name, string number)
        {
            if (!int.TryParse(number, out int index) || index < 0) return $"not an entry number: {number}";
            var triggers = Scene.Root.GetComponentsInChildren<Rentetor.Tools.GUI.Popups.PopupTrigger>(false).Where(t => t.name == name).ToList();
            if (index >= triggers.Count) return triggers.Count == 0 ? $"no popup trigger {name} on screen" : $"{triggers.Count} popup trigger(s) {name} on screen";
            if (!over)
            {
                if (_hovered != triggers[index]) return $"the pointer is not over {name}";
                _hovered = null;
                triggers[index].Trigger(false);
                return null;
            }
            if (_hovered != null && _hovered != triggers[index] && _hovered.IsOpen) _hovered.Trigger(false);
            (_hovered = triggers[index]).Trigger(true);
            return null;
        }

        private string Type(string name, string text)
        {
            TMP_InputField field = Scene.Root.GetComponentsInChildren<TMP_InputField>(false).FirstOrDefault(f => f.name == name);
            if (field == null) return $"no input field {name} on screen";
            field.text = text;
            field.onSubmit.Invoke(field.text);
            return null;
        }

        /// <summary>Picks entry N of a list (its first button), or presses the named button inside that entry.</summary>
        private string Pick(string name, string[] entry)
        {
            string number = entry[0], buttonName = entry.Length > 1 ? entry[1] : null;
            if (!int.TryParse(number, out int index) || index < 0) return $"not an entry number: {number}";
            GameObject list = Scene.Root.GetComponentsInChildren<Transform>(false).Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
            if (list == null) return $"no list {name} on screen";
            // An entry is a child holding buttons; its first button picks it.
            List<Button> entries = new List<Button>();
            foreach (Transform child in list.transform)
            {
                if (!child.gameObject.activeInHierarchy) continue;
                Button button = buttonName == null
                    ? child.GetComponentInChildren<Button>(false)
                    : child.GetComponentsInChildren<Button>(false).FirstOrDefault(b => b.name == buttonName);
                if (button != null) entries.Add(button);
            }
            if (index >= entries.Count) return $"list {name} has {entries.Count} entries" + (buttonName != null ? $" with a button {buttonName}" : "");
            if (!entries[index].interactable) return $"entry {index} of {name} can't be picked now";
            if (Cover(entries[index]) is CanvasGroup cover) return $"entry {index} of {name} is under {cover.name}";
            entries[index].onClick.Invoke();
            return null;
        }

        private string Wait(string frames)
        {
            if (!int.TryParse(frames, out int count) || count < 0) return $"not a frame count: {frames}";
            for (int i = 0; i < count; i++) PlayerLoopStandIn.RunFrame();
            return null;
        }

        #endregion

        #region Frames and screen

        /// <summary>Runs frames until no coroutine or transition runs and a press has been consumed (bounded).</summary>
        public void RunUntilIdle()
        {
            int frames = 0;
            StateController entered;
            do
            {
                entered = Flow.Current;
                PlayerLoopStandIn.RunFrame();
                frames++;
                // A state just entered gets a frame of its own: it may move on by itself (a pass-through, an automatic activator).
            } while (frames < MaxFramesPerLine && (frames < 2 || entered != Flow.Current || !PlayerLoopStandIn.IsIdle || Flow.IsTransitionRunning
                                                    || IMGUIStandIn.PressPending));
        }

        private IEnumerable<Button> ActiveButtons() => Scene.Root.GetComponentsInChildren<Button>(false);

        /// <summary>An image over the screen whose CanvasGroup blocks raycasts (the bug reporter's while it pauses the game): clicks don't reach the buttons under it.</summary>
        private CanvasGroup Cover(Button button) => Scene.Root.GetComponentsInChildren<CanvasGroup>(false)
            .FirstOrDefault(g => g.blocksRaycasts && g.GetComponent<Image>() != null && !g.GetComponentsInChildren<Button>(false).Contains(button));

        /// <summary>The active state and what the screen shows: texts, buttons, input fields, admin-menu labels.</summary>
        private AudioEvent _music, _ambiance;
        private string _sounds = "";

        public string Screen()
        {
            var screen = new StringBuilder();
            screen.Append("state: ").Append(Flow.Current != null ? Flow.Current.name : "(none)").Append(Time.timeScale <= 0 ? " (paused)" : "").Append('\n');
            // The music and the ambiance playing, when they changed.
            AudioPlayer audio = Wiring.Shared<AudioPlayer>();
            if (audio.Music != _music) screen.Append("  music: ").Append((_music = audio.Music)?.name ?? "(none)").Append('\n');
            if (audio.Ambiance != _ambiance) screen.Append("  ambiance: ").Append((_ambiance = audio.Ambiance)?.name ?? "(none)").Append('\n');
            // The other sounds of the content playing (an outpost character's; not the blank shared event), when they changed.
            string sounds = string.Join(", ", FMOD.Studio.EventInstance.PlayingNow.Select(e => e.Path.Substring("event:/".Length))
                .Where(n => n != _music?.name && n != _ambiance?.name && n != Wiring.Shared<AudioEvent>().name).Distinct());
            if (sounds != _sounds) screen.Append("  sounds: ").Append((_sounds = sounds).Length > 0 ? sounds : "(none)").Append('\n');
            foreach (string achievement in Scene.ShownAchievements) screen.Append("  achievement popup: ").Append(achievement).Append('\n');
            Scene.ShownAchievements.Clear();
            foreach (string reward in RewardFlightView.Landed) screen.Append("  reward flown: ").Append(reward).Append('\n');
            RewardFlightView.Landed.Clear();
            foreach (Component element in Scene.Root.GetComponentsInChildren<Component>(false))
            {
                switch (element)
                {
                    case TMP_InputField input:
                        screen.Append("  input ").Append(input.name).Append(": ").Append(input.text).Append('\n');
                        break;
                    case TMP_Text text when text.enabled && !string.IsNullOrEmpty(text.text) && text.GetComponentInParent<TMP_InputField>() == null:
                        screen.Append("  ").Append(text.text).Append('\n');
                        break;
                    // Art is a blank placeholder: an image prints its named sprite and its tint; a bar its fill.
                    case Image image:
                        if (image.sprite != null && !string.IsNullOrEmpty(image.sprite.name)) screen.Append("  sprite: ").Append(image.sprite.name).Append('\n');
                        if (image.color != Color.white) screen.Append("  colour: ").Append(ColourName(image.color)).Append('\n');
                        break;
                    case RectTransform bar when bar.name.EndsWith("Bar"):
                        screen.Append("  ").Append(bar.name).Append(": ").Append(Mathf.RoundToInt(bar.anchorMax.x * 100)).Append("%\n");
                        break;
                    case Button button:
                        screen.Append("  [").Append(button.name).Append(button.interactable ? "]" : "] (disabled)").Append('\n');
                        break;
                }
            }
            if (Rentetor.ValleLia.TacticMap.Weapons.UI.WeaponTooltipPreview.WeaponId is string weapon)
                screen.Append("  preview: ").Append(Rentetor.ValleLia.TacticMap.Weapons.UI.WeaponTooltipPreview.UnitId).Append(" with ").Append(weapon).Append('\n');
            // What the system shows outside the game: the clipboard, the pages or folders opened.
            if (!string.IsNullOrEmpty(GUIUtility.systemCopyBuffer))
                screen.Append("  clipboard: ").Append(GUIUtility.systemCopyBuffer).Append('\n');
            foreach (string url in Application.OpenedUrls)
                screen.Append("  opened: ").Append(url).Append('\n');
            Application.OpenedUrls.Clear();
            if (Engagement.Prompting)
                screen.Append("  platform: press [").Append(PlatformPrompt).Append("] to sign in\n");
            foreach (string label in IMGUIStandIn.Labels)
                screen.Append("  admin: ").Append(label).Append('\n');
            return screen.ToString();
        }

        /// <summary>A colour's name (Unity's named colours), else its RGBA values.</summary>
        private static string ColourName(Color colour) =>
            new[] { (Color.red, "red"), (Color.green, "green"), (Color.blue, "blue"), (Color.yellow, "yellow"), (Color.clear, "clear") }
                .FirstOrDefault(named => named.Item1 == colour).Item2 ?? colour.ToString();

        #endregion
    }
}
