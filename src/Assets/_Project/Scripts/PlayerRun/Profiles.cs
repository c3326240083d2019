/*
 * Draws an admin window of save-folder tools, shown only when the platform manager works on plain
 * files. It can copy or open the save folder path, archive the folder into a chosen ZIP, or
 * replace the folder with a ZIP's contents and reload. Failures in the archive and restore buttons
 * are logged rather than thrown.
 */
using Rentetor.Tools.FSM;
using System;
using System.IO;
using System.IO.Compression;
using Rentetor.Helpers.Coroutines;
using Rentetor.ValleLia.PlayerRun.Profiles;
using Rentetor.Tools.Extensions;
using Rentetor.Tools.IMGUI;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun
{
    internal class SaveAdminInterface : BaseAdminInterface
    {
        [SerializeField] private PlayerSave _save;
        [SerializeField] private StateActivator _reloadStateActivator;

        protected override void DrawTool(int windowID)
        {
            // Nothing is drawn for any other platform manager.
            if (Seaven.PlatformManager.Instance is not Seaven.BasicFileAccessPlatformManager manager)
            {
                return;
            }
            if (GUILayout.Button("Copy Save folder location"))
            {
                GUIUtility.systemCopyBuffer = manager.GetSaveFolderPath();
            }
            if (GUILayout.Button("Open Save folder"))
            {
                Application.OpenURL(@"file:///" + manager.GetSaveFolderPath());
            }
            if (GUILayout.Button("Dump Save folder to ZIP"))
            {
                try
                {
                    // Errors from the file dialog or from writing the archive end in the catch
                    // below and are only logged.
                    string destination = SFB.StandaloneFileBrowser.SaveFilePanel("Archive Destination", String.Empty, "MS Dump", "zip");
                    ZipFile.CreateFromDirectory(manager.GetSaveFolderPath(), destination);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
            if (GUILayout.Button("Load Save from ZIP"))
            {
                try
                {
                    var files = SFB.StandaloneFileBrowser.OpenFilePanel("Archive", null, "zip", false);
                    var file = files.SafeGet(0);
                    if (string.IsNullOrEmpty(file))
                    {
                        return;
                    }

                    // Trailing separators are trimmed so the temporary folder becomes a sibling: a
                    // save path ending in Saves/ extracts to Saves_ plus a random name beside it,
                    // not inside it.
                    string savePath = manager.GetSaveFolderPath().TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                    string extractPath = savePath + "_" + Path.GetRandomFileName();
                    try
                    {
                        ZipFile.ExtractToDirectory(file, extractPath);
                    }
                    catch
                    {
                        // A partial extraction is removed before the error is rethrown to the
                        // outer handler, and the current save folder is left untouched.
                        if (Directory.Exists(extractPath))
                        {
                            Directory.Delete(extractPath, true);
                        }
                        throw;
                    }
                    // The old folder is deleted only after extraction has succeeded; the extracted
                    // copy then takes its place.
                    if (Directory.Exists(manager.GetSaveFolderPath()))
                    {
                        Directory.Delete(manager.GetSaveFolderPath(), true);
                    }
                    Directory.Move(extractPath, savePath);
                    // LoadMeta must run first because it restores the profile list that Load needs
                    // for its profile key; only after both is the next state requested.
                    Run(_save.LoadMeta().Append(_save.Load()).Append(_reloadStateActivator.RequestNextState));
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
        }
    }
}
