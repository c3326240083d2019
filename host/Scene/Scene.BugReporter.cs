using Rentetor.ValleLia.PlayerRun;
using UnityEngine;
using UnityEngine.UI;
using Values;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Job 33: the tester's bug reporter (`admin BugReporter`, closed at first): open, it pauses the game and shows the brush
    /// colours; "Save Bug Report" writes BugReport.zip beside the save folder (logs, save, screenshot, infos, inputs).
    /// </summary>
    internal partial class Scene
    {
        private void BuildBugReporter()
        {
            GameObject node = Node("BugReporter", Root.transform);
            node.Add<CanvasGroup>().blocksRaycasts = false; // until the reporter pauses the game
            node.Add<BugReporter>().Set("_openOnEnable", false).Set("_canvasGroup", node.GetComponent<CanvasGroup>()).Set("_image", node.Add<Image>())
                .Set("_version", Asset<StringValue>("Version").Set("_value", "1.0 (host)"));
        }
    }
}
