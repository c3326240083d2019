/*
 * Draws an IMGUI admin window for viewing and changing story-arc progress. DrawTool shows a grid
 * of every arc in the table and keeps the chosen arc in _selected across GUI passes. For that arc,
 * it then draws one coloured row per dialog and an epilogue toggle. Each row has buttons to play
 * the dialog, mark it played or validate its condition. Playing a dialog hands it to the shared
 * dialog context before asking the state activator to advance, so the next state finds it already
 * set.
 */
using Rentetor.Tools.IMGUI;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.Narration
{
    public class StoryArcAdminInterface : BaseAdminInterface
    {
        [SerializeField]
        private CharacterStoryArcsTable _storyArcs;
        [SerializeField]
        private StoryArcDialogContext _context;
        [SerializeField]
        private Rentetor.Tools.FSM.StateActivator _activator;

        /// <summary>
        /// Arc picked in the grid, kept between GUI passes so its dialogs stay listed until another
        /// arc is picked; nothing is drawn below the grid while it is null.
        /// </summary>
        private CharacterStoryArc _selected;

        protected override void DrawTool(int windowID)
        {
            // The arcs list is pooled and released when this block ends; only the chosen arc
            // reference outlives it.
            using (_storyArcs.PoolArcs(out var characters))
            {
                if (ImguiGridLayout.SelectGrid(WindowRect.width, characters, _selected, null, out var selection))
                {
                    _selected = selection;
                }
            }

            if (_selected.IsNull())
            {
                return;
            }

            Dialogs();
            Epilogue();
        }

        private void Dialogs()
        {
            // The dialog list is pooled for this GUI pass and released when the block ends.
            using (_selected.Pool(out var dialogs))
            {
                using (new GUILayout.HorizontalScope())
                {
                    if (GUILayout.Button("Set Played All"))
                    {
                        dialogs.ForEach((d) => d.HasBeenPlayed = true);
                    }

                    if (GUILayout.Button("Validate All"))
                    {
                        dialogs.ForEach((d) =>
                        {
                            // Dialogs without a condition are skipped here; they already count as
                            // valid.
                            if (d.condition.IsNotNull())
                            {
                                d.condition.Validate();
                            }
                        });
                    }
                }
                foreach (var dialog in dialogs)
                {
                    using (new GUILayout.HorizontalScope())
                    {
                        using (new GUIColorScope(GetColor(dialog)))
                        {
                            Dialog(dialog);
                        }
                    }
                }
            }
        }

        private void Epilogue()
        {
            if (_selected.Epilogue.IsNotNull())
            {
                // The toggle result is written back on every GUI pass, so the flag follows the
                // checkbox directly.
                _selected.Epilogue.HasBeenPlayed = GUILayout.Toggle(_selected.Epilogue.HasBeenPlayed, "Played Epilogue");
            }
        }

        private Color GetColor(ConditionalStoryArcDialog dialog)
        {
            // Played takes precedence: a played dialog is green whatever its condition, an
            // unplayed valid or condition-free one gets the sum of yellow and red, and the rest
            // keep the current GUI colour.
            if (dialog.HasBeenPlayed)
            {
                return Color.green;
            }

            if (dialog.IsValid)
            {
                return Color.yellow + Color.red;
            }

            return GUI.color;
        }

        private void Dialog(ConditionalStoryArcDialog dialog)
        {
            GUILayout.Label(dialog.UniqueId);

            if (GUILayout.Button("Play"))
            {
                _context.Set(dialog);
                _activator.RequestNextState();
                // Ends this GUI pass at once, so no further controls are laid out after the state
                // change has been requested.
                GUIUtility.ExitGUI();
            }

            if (dialog.HasBeenPlayed == false)
            {
                if (GUILayout.Button("Set Played"))
                {
                    dialog.HasBeenPlayed = true;
                }
            }

            // IsValid is false only when a condition exists, so condition is non-null here without
            // the check that Validate All needs.
            if (dialog.IsValid == false)
            {
                if (GUILayout.Button("Validate"))
                {
                    dialog.condition.Validate();
                }
            }
        }
    }
}
