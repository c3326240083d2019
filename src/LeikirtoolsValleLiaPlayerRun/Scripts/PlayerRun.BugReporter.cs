/*
 * An admin window that freezes the game, lets the user draw over the screen with a coloured brush,
 * and offers a button that starts the bug report dump. Opening the window stores the current time
 * scale and the enabled state of a configured list of inputs, sets time to zero, pauses the FSMs
 * and enables the paint and clear inputs. Closing it restores all of that unless a dump is
 * running. Pause state is read only from Time.timeScale, and that one value gates the brush UI,
 * the brush inputs and raycast blocking. Painting writes into a screen-sized texture shown through
 * a UI Image.
 */
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.TacticMap;
using Rentetor.ValleLia.TacticMap.Attack;
using Rentetor.ValleLia.TacticMap.Flow;
using Rentetor.Tools;
using Rentetor.Tools.FSM;
using Rentetor.Tools.IMGUI;
using Rentetor.Tools.Inputs;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Rentetor.ValleLia.PlayerRun
{
    public partial class BugReporter : BaseAdminInterface
    {
        [Header("Pause")]
        [SerializeField]
        private FsmPause _fsmPause = null;


        [Header("Data")]
        [SerializeField]
        private PlayerSave _save = null;
        [SerializeField]
        private MissionSheetReference _selectedMission = null;
        [SerializeField]
        private TacticMapFlowManager _flow = null;
        [SerializeField]
        private DelayedHitsListValue _delayedHits = null;
        [SerializeField]
        private Values.StringValue _version = null;
        [SerializeField]
        private CanvasGroup _canvasGroup = null;
        [SerializeField]
        private Image _image = null;

        [Header("Inputs")]
        [SerializeField]
        private InputActionValueRef _pointSelector = null;
        [SerializeField]
        private InputActionValueRef _paintInput = null;
        [SerializeField]
        private InputActionValueRef _clearInput = null;
        [SerializeField]
        private List<InputActionValueRef> _toDeactivateWhileInBrush =null;

        /// <summary>
        /// Any time scale of zero or below counts as paused, including a pause set by other code.
        /// </summary>
        private bool Paused => Time.timeScale <= 0;

        protected override bool CanActivate => true;

        protected override void DrawTool(int windowID)
        {
            BrushControls();

            GUILayout.Space(10f);
            if (GUILayout.Button("Save Bug Report"))
            {
                // The dump is a coroutine and spans several frames after the button click.
                Run(PerfomDump());
            }
        }

        protected override void OnWindowEnabled()
        {
            base.OnWindowEnabled();
            _pointSelector.SafeSetEnabled(true);
            // Creation comes before the clear so that a resized screen gets a fresh texture and
            // any old strokes are wiped.
            TryCreateTexture();
            TryClearTexture();
            Pause();
        }

        protected override void OnWindowDisabled()
        {
            base.OnWindowDisabled();
            _pointSelector.SafeSetEnabled(false);
            _paintInput.SafeSetEnabled(false);
            // Skipped while a dump is running, so time stays frozen during the capture.
            if (!DumpInProgress)
            {
                UnPause();
            }
        }

        private void OnDestroy()
        {
            // Time is restored only when this window could be the one holding the pause, that is,
            // while it is active or dumping; otherwise a pause owned by something else is left
            // alone.
            if (Paused)
            {
                if (Active || DumpInProgress)
                {
                    UnPause();
                }
            }
        }

        protected override void Update()
        {
            base.Update();
            if (!Active)
            {
                return;
            }
            HandleInput();
        }

        private void UnPause()
        {
            // Falls back to 1 when the stored scale is not positive. Example: opening the window
            // while time is already 0 stores 0, so closing it resumes at 1. The -1 then marks that
            // no scale is stored.
            Time.timeScale = PreviousTimeScale > 0 ? PreviousTimeScale : 1;
            PreviousTimeScale = -1;
            PauseFsms(false);
            TryClearTexture();
            // Puts each listed input back to the enabled state recorded by Pause.
            foreach (var kvp in InputsPreviousEnabled)
            {
                kvp.Key.SafeSetEnabled(kvp.Value);
            }
            InputsPreviousEnabled.Clear();
            // Runs after time is restored, so Paused is false and the brush inputs and raycast
            // blocking are turned off.
            SetBrushInputs();
        }

        private void Pause()
        {
            PreviousTimeScale = Time.timeScale;
            Time.timeScale = 0;
            PauseFsms(true);
            InputsPreviousEnabled.Clear();
            // Records each input's state before disabling it so that UnPause can restore it
            // exactly; a duplicate entry keeps only one value.
            foreach (var inputRef in _toDeactivateWhileInBrush)
            {
                InputsPreviousEnabled[inputRef] = inputRef.SafeIsEnabled();
                inputRef.SafeSetEnabled(false);
            }
            // Runs after timeScale is set to 0, so the brush inputs are enabled and the canvas
            // blocks raycasts to the game below.
            SetBrushInputs();
        }

        private void PauseFsms(bool paused)
        {
            if (_fsmPause.IsNotNull())
            {
                _fsmPause.Pause(paused);
            }
        }

        private void SetBrushInputs()
        {
            _paintInput.SafeSetEnabled(Paused);
            _clearInput.SafeSetEnabled(Paused);
            _canvasGroup.blocksRaycasts = Paused;
        }

        #region ---- Brush ----
        [Header("Brush")]
        [SerializeField]
        private int _brushSizeInPixels = 10;
        [SerializeField]
        private TextureWrapMode _wrapMode = TextureWrapMode.Clamp;

        private Color BrushColor { get; set; } = Color.red;
        private float PreviousTimeScale { get; set; } = 1;
        /// <summary>
        /// Keyed by input reference; filled by Pause and emptied by UnPause.
        /// </summary>
        private Dictionary<InputActionValueRef, bool> InputsPreviousEnabled { get; set; } = new Dictionary<InputActionValueRef, bool>(10);
        private Texture2D Texture { get; set; }
        /// <summary>
        /// Set by any paint stroke and by creating a texture; lets TryClearTexture skip refilling a
        /// texture that is already clear.
        /// </summary>
        private bool TextureIsDirty { get; set; } = false;

        private void BrushControls()
        {
            if (!Paused)
            {
                GUILayout.Label("Pause to activate Brush");
                return;
            }

            GUILayout.Label("Brush color:", RentetorGUIStyles.BoldTitleCentered);
            using (new GUILayout.HorizontalScope())
            {
                ColorPicker(Color.red, "Red");
                ColorPicker(Color.green, "Green");
                ColorPicker(Color.blue, "Blue");
                ColorPicker(Color.white, "White");
            }
            GUILayout.Label("Paint with left mouse button\nClear with right mouse button");
        }

        private void ColorPicker(Color color, string label)
        {
            using var scope = new GUIColorScope(color);
            // The selected colour is shown as a label instead of a button, so it cannot be picked
            // again.
            if (color == BrushColor)
            {
                GUILayout.Label(label);
                return;
            }
            if (GUILayout.Button(label))
            {
                BrushColor = color;
            }
        }

        private void TryCreateTexture()
        {
            int width = Screen.width;
            int height = Screen.height;
            // A new texture is made on first use and whenever the screen size differs from the
            // current texture.
            if (Texture.IsNull() || Texture.width != width || Texture.height != height)
            {
                Texture = new Texture2D(width, height)
                {
                    wrapMode = _wrapMode
                };
                var sprite = Sprite.Create(Texture, new Rect(0.0f, 0.0f, Texture.width, Texture.height), new Vector2(0.5f, 0.5f), 100.0f);
                _image.sprite = sprite;
                _image.color = Color.white;
                // Marked dirty so that the clear below fills the new texture with transparent
                // pixels.
                TextureIsDirty = true;
                TryClearTexture();
            }
        }

        private void TryClearTexture()
        {
            if (Texture.IsNotNull() && TextureIsDirty)
            {
                Paint(0, Texture.width, 0, Texture.height, Color.clear);
                TextureIsDirty = false;
            }
        }

        private void HandleInput()
        {
            // Clearing takes priority, so no painting happens in a frame where clear fires.
            if (_clearInput.SafeIsTriggerred())
            {
                TryClearTexture();
                return;
            }

            if (!_paintInput.GetValue.IsPressed())
            {
                return;
            }

            if (!TryGetPointerWorldPosition(out var pointer))
            {
                return;
            }

            // The pointer value is truncated and used directly as pixel coordinates in the
            // screen-sized texture.
            int x = (int)pointer.x;
            int y = (int)pointer.y;
            // Example: size 10 gives halfSize 5, so a pointer at (100.7, 40.2) paints x 95–105 and
            // y 35–45, a 10×10 block. An odd size such as 11 also paints 10×10.
            int halfSize = (int)(_brushSizeInPixels / 2f);
            Paint(x - halfSize, x + halfSize, y - halfSize, y + halfSize, BrushColor);
            TextureIsDirty = true;
        }

        private bool TryGetPointerWorldPosition(out Vector2 pointer)
        {
            if (!InputSystemUtilities.IsApplicationFocused())
            {
                pointer = Vector2.zero;
                return false;
            }
            if (!_pointSelector.SafeTryReadValue<Vector2>(out pointer))
            {
                pointer = Vector2.zero;
                return false;
            }

            return true;
        }

        private void Paint(int minW, int maxW, int minH, int maxH, Color color)
        {
            // Clamps the rectangle to the texture; max bounds are exclusive, so the width is maxW
            // − minW.
            minW = Mathf.Max(0, minW);
            maxW = Mathf.Min(maxW, Texture.width);
            minH = Mathf.Max(0, minH);
            maxH = Mathf.Min(maxH, Texture.height);
            var width = maxW - minW;
            var height = maxH - minH;
            var pixelCount = width * height;
            var pixels = new Color[pixelCount];
            for (int i = 0; i < pixelCount; i++)
            {
                pixels[i] = color;
            }

            Texture.SetPixels(minW, minH, width, height, pixels);
            // Apply uploads the changed pixels to the GPU so the Image shows them.
            Texture.Apply();
        }
        #endregion
    }
}
