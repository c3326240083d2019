/*
 * Builds a bug report archive: it asks the user where to save a .zip and fills a sibling folder
 * with the player log, a zipped copy of the save folder, a screenshot, a text file of version,
 * scene, mission and tactic map state, and any recorded inputs. It then zips that folder, deletes
 * it and opens the archive. PerfomDump runs the whole sequence as a coroutine because the
 * screenshot and the archive appear on disk later and are polled frame by frame. DumpInProgress is
 * shared with the window code, which reads it to decide whether to restore time.
 */
using Rentetor.ValleLia.Missions;
using Rentetor.Tools;
using Rentetor.Tools.IMGUI;
using Seaven;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    public partial class BugReporter
    {
        /// <summary>
        /// True from the start of PerfomDump until it ends or the save dialog is cancelled;
        /// OnWindowDisabled and OnDestroy read it.
        /// </summary>
        private bool DumpInProgress { get; set; }

        private IEnumerator PerfomDump()
        {
            DumpInProgress = true;
            // The scope is disposed only at the end of the block, after the archive has been
            // opened and the texture cleared.
            using (DeactivateAdminInterfacesScope.Pool())
            {
                var bugFolder = GetBugFolder(out var destinationPath);
                // Null means the dialog was cancelled, so the flag must be reset here because
                // yield break skips the final assignment.
                if (bugFolder == null)
                {
                    DumpInProgress = false;
                    yield break;
                }
                DumpLogs(bugFolder);
                DumpSave(bugFolder);
                // Yielded so that the screenshot file exists before the folder is zipped.
                yield return Screenshot(bugFolder);
                Infos(bugFolder);

                // CreateFromDirectory throws when the target file already exists, so an older
                // archive at the same path is removed first.
                DeleteIfExists(destinationPath);
                ZipFile.CreateFromDirectory(bugFolder, destinationPath);
                yield return WaitForFileCreation(destinationPath);

                // The folder is deleted only after the archive file has been seen on disk.
                Directory.Delete(bugFolder, true);
                // Opens the finished archive with the system's handler for a file URL.
                Application.OpenURL("file:///" + destinationPath);
                TryClearTexture();
            }

            DumpInProgress = false;
        }

        private string GetBugFolder(out string destinationPath)
        {
            destinationPath = SFB.StandaloneFileBrowser.SaveFilePanel("New Bug Report Archive", null, "BugReport", "zip");
            if (string.IsNullOrEmpty(destinationPath))
            {
                return null;
            }
            // Example: ".../BugReport.zip" gives the folder ".../BugReport" next to the archive.
            // Every ".zip" in the path is removed, not only the extension.
            var bugFolder = destinationPath.Replace(".zip", string.Empty);
            // An existing folder is wiped so that files from an earlier report don't end up in the
            // new archive.
            if (Directory.Exists(bugFolder))
            {
                Directory.Delete(bugFolder, true);
            }
            Directory.CreateDirectory(bugFolder);
            return bugFolder;
        }

        private void DumpLogs(string bugFolder)
        {
            var playerLogPath = Application.persistentDataPath + "/Player.log";
            var destinationPath = GetPath(bugFolder, "Logs", "txt");
            DeleteIfExists(destinationPath);
            // Without a Player.log no file is copied, and the report has no Logs.txt.
            if (File.Exists(playerLogPath))
            {
                File.Copy(playerLogPath, destinationPath);
            }
        }

        private void DumpSave(string bugFolder)
        {
            // Only a platform manager that is a BasicFileAccessPlatformManager exposes a save
            // folder; any other produces no Save.zip.
            var fileManager = PlatformManager.Instance as BasicFileAccessPlatformManager;
            if (fileManager == null)
            {
                return;
            }
            var destinationPath = GetPath(bugFolder, "Save", "zip");
            DeleteIfExists(destinationPath);
            // The save folder becomes a nested Save.zip inside the report folder, which is later
            // zipped again along with everything else.
            ZipFile.CreateFromDirectory(fileManager.GetSaveFolderPath(), destinationPath);
        }

        private IEnumerator Screenshot(string bugFolder)
        {
            var path = GetPath(bugFolder, "screenshot", "jpg");
            DeleteIfExists(path);
            // Unity writes the capture later in the frame, so the file is polled for rather than
            // assumed to exist.
            ScreenCapture.CaptureScreenshot(path);
            yield return WaitForFileCreation(path);
        }

        private void Infos(string bugFolder)
        {
            using (PoolableStringBuilder.Pool(out var builder))
            {
                AppendVersion(builder);
                AppendScene(builder);
                AppendMission(builder);

                var infosPath = GetPath(bugFolder, "Infos", "txt");
                DeleteIfExists(infosPath);
                // This using declaration disposes the writer at the end of the pooled builder
                // scope, so Infos.txt is flushed and closed before the builder goes back to the
                // pool.
                using var streamWriter = File.CreateText(infosPath);
                streamWriter.Write(builder);
            }
            var inputs = UnityEngine.InputSystem.InputActionTraceRecorder.GetLogs();
            // Inputs.txt is written only when the recorder returned logs.
            if (inputs.IsNullOrEmpty())
            {
                return;
            }
            var inputsPath = GetPath(bugFolder, "Inputs", "txt");
            DeleteIfExists(inputsPath);
            using var streamWriter2 = File.CreateText(inputsPath);
            streamWriter2.Write(inputs);
        }

        private void AppendVersion(StringBuilder builder)
        {
            if (_version.IsNotNull() && _version.HasValue)
            {
                builder.AppendLine("Version: " + _version.GetValue);
            }

            builder.AppendLine($"Is Editor: {Application.isEditor}");
        }

        private void AppendScene(StringBuilder builder)
        {
            var scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
            builder.AppendLine("Scene: " + scene.name);
        }

        private void AppendMission(StringBuilder builder)
        {
            if (_selectedMission.IsNotNull() && _selectedMission.HasValue)
            {
                // Written only when the mission reference holds a mission.
                builder.AppendLine("Current mission: " + _selectedMission.Object.UniqueId);
            }

            // The tactic map sections and the delayed hits are added only when a flow manager is
            // assigned.
            if (_flow.IsNotNull())
            {
                builder.AppendLine();
                builder.AppendLine("TacticMap Entities:");
                _flow.TacticMap.AppendEntitiesData(builder);
                if (_delayedHits.IsNotNull() && !_delayedHits.Hits.IsNullOrEmpty())
                {
                    builder.AppendLine();
                    builder.AppendLine("Delayed Hits");
                    foreach (var delayedHit in _delayedHits.Hits)
                    {
                        // Each hit is written with Append, so line breaks come only from the hit's
                        // own text.
                        builder.Append(delayedHit);
                    }
                }
                builder.AppendLine();
                builder.AppendLine("TacticMap History:");
                _flow.TacticMap.AppendHistoryLogs(builder);
            }
        }

        /// <summary>
        /// Example: ("C:/bugs/BugReport", "Logs", "txt") gives "C:/bugs/BugReport/Logs.txt", joined
        /// with the platform's path separator.
        /// </summary>
        private string GetPath(string bugFolder, string filename, string extension) => Path.ChangeExtension(Path.Combine(bugFolder, filename), extension);

        private void DeleteIfExists(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Checks once per frame and returns as soon as the path exists; it never finishes if the
        /// file never appears.
        /// </summary>
        private IEnumerator WaitForFileCreation(string path)
        {
            while (!File.Exists(path))
            {
                yield return null;
            }
        }
    }
}
