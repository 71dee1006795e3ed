/*
 * Runs one update check. A launch with the three arguments CHECK, language and application name
 * first removes any pending snooze task. It then compares the installed version from
 * Preference.ini with the downloaded list and shows a toast when CompareVersion reports the list
 * as newer. A launch without those arguments is treated as a toast click. It restores the
 * arguments saved in the temp file and schedules the next check for the following day through
 * schtasks. The downloaded list is deleted on every exit, and the argument file is deleted once it
 * is read or when the run fails.
 */
using CommonLibrary.INIFileHandler;
using Windows.UI.Notifications;
using Common;
using Common.Log;
using Communications;
using UpdateCheckForDotNet.Common;
using Microsoft.Toolkit.Uwp.Notifications;
using TorteRex.Common;
using TorteRex.Common.Globals;
using System.Diagnostics;
using System.Globalization;
using System.Text.RegularExpressions;
using CommonLibrary;
using GlobalFunctions = UpdateCheckForDotNet.Common.GlobalFunctions;
namespace UpdateCheckForDotNet
{
    internal static class Program
    {
        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        static async Task Main(string[] args)
        {
            try
            {
                #region Init

                // Without this file next to the executable, the process exits before any logging.
                GlobalObjects.Instanse.IniFilePath = AppDomain.CurrentDomain.BaseDirectory + "Preference.ini";

                if (!File.Exists(GlobalObjects.Instanse.IniFilePath))
                {
                    return;
                }

                // Register com server and activator
                // Needed for the activation to route to your notification handler
                ToastNotificationManagerCompat.OnActivated += toastArgs =>
                {
                    // Only the snooze button carries action=Later, so other activations schedule
                    // nothing in this handler.
                    ToastArguments arguments = ToastArguments.Parse(toastArgs.Argument);
                    if (arguments.Contains("action")
                        && arguments["action"] == "Later")
                    {
                        // Later(true) may run both here and in the toast branch below; /f makes
                        // schtasks replace the task of the same name, so only one task remains.
                        Later(true);
                    }
                };

                // Must run before any lookup, because GetAppInfoByArgument and GetURLByLanguage
                // read PreferenceIni.
                GlobalFunctions.PreferenceIni = INICollection.Instance.GetINIFile(GlobalObjects.Instanse.IniFilePath);

                #endregion 
                // Two case of launching : 1. Toast 2.Start from starting point of application
                #region Launch Toast
                //1. Toast Activation
                if (args.Length != 3 && File.Exists(Path.GetTempPath() + Constants.ArgumentTempFile))
                {
                    string argumentString = File.ReadAllText(System.IO.Path.GetTempPath() + Constants.ArgumentTempFile);
                    // ShowToastContent wrote the file as "CHECK language app", so args[1] and
                    // args[2] are the language and the application. A shorter text throws and
                    // lands in the outer catch.
                    args = argumentString.Split(' ');
                    File.Delete(Path.GetTempPath() + Constants.ArgumentTempFile);
                    GlobalFunctions.Language = args[1];
                    GlobalFunctions.ApplicationName = args[2];
                    AppInfo? appInfo = GlobalFunctions.GetAppInfoByArgument(GlobalFunctions.PreferenceIni, GlobalFunctions.ApplicationName);
                    LogInfoHandler.Instance.VersionNo = GlobalFunctions.ApplicationName + " " + appInfo?.Version;
                    // When the process was not started by a toast, execution leaves this branch
                    // and the run ends with no further work.
                    if (ToastNotificationManagerCompat.WasCurrentProcessToastActivated())
                    {
                        // A toast click on this path schedules the check for tomorrow at the
                        // current time. The helper is then built with show false, so no new toast
                        // appears.
                        Later(true);
                        ToastNotificationHelper toastNotificationHelper = new ToastNotificationHelper("https://www.vendor.example/", string.Empty, GlobalFunctions.Language, GlobalFunctions.ApplicationName);
                        toastNotificationHelper.ShowToastContent(false);

                        return;
                    }
                }
                
                //2.Launch starting point of application don't have case start from Toast
                else
                {
                    //Delete Old Toast Task
                    if (args.Length != 3 || args[0] != Constants.ArgumentCheck) return;
                    // Removes any pending task with the snooze name before checking. /f skips the
                    // confirmation prompt, and the exit code is not checked, so a missing task
                    // does not stop the run.
                    var argument = $"/delete /tn \"ToastNotification_UpdateCheckForDotNet\" /f";
                    using Process proc = new Process
                    {
                        StartInfo = new ProcessStartInfo
                        {
                            FileName = "schtasks",
                            Arguments = argument,
                            WindowStyle = ProcessWindowStyle.Hidden,
                            UseShellExecute = false
                        }
                    };
                    proc.Start();
                    proc.WaitForExit();

                    GlobalFunctions.Language = args[1];
                    GlobalFunctions.ApplicationName = args[2];
                    // Must come before GetURLByLanguage, which picks the update-list key from
                    // SelectedLang; an unknown name falls back to English.
                    LocalesLanguage.Manager.SetLanguage(args[1]);
                    AppInfo? appInfo = GlobalFunctions.GetAppInfoByArgument(GlobalFunctions.PreferenceIni, GlobalFunctions.ApplicationName);

                    // An application with no ARGUMENT match in Preference.ini ends the run without
                    // a download.
                    if (appInfo != null)
                    {
                        LogInfoHandler.Instance.VersionNo = GlobalFunctions.ApplicationName + " " + appInfo.Version;

                        IDECOSServerHelper iDECOSServerHelper = new IDECOSServerHelper();
                        // The language's UPDATE SETTINGS address supplies the update list; the URL
                        // in that list's entry becomes the toast's download link.
                        AppInfo? latestAppInfo = await iDECOSServerHelper.GetLatestAppInfo(GlobalFunctions.GetURLByLanguage(), GlobalFunctions.ApplicationName);
                        //CheckVersion
                        if (latestAppInfo != null)
                        {
                            CommonLibrary.Enums.VersionCompareResult result = CommonGlobalFunctions.CompareVersion(appInfo.Version, latestAppInfo.Version, false);
                            // Only the MISMATCH_BIGGER result, with the installed version passed
                            // first, produces a toast.
                            if (result == CommonLibrary.Enums.VersionCompareResult.MISMATCH_BIGGER)
                            {
                                ToastNotificationHelper toastNotificationHelper = new ToastNotificationHelper(latestAppInfo.URL, latestAppInfo.Version, GlobalFunctions.Language, GlobalFunctions.ApplicationName);
                                toastNotificationHelper.ShowToastContent(true);
                            }
                        }
                    }
                }
                #endregion               
            }
            catch (Exception ex)
            {
                LogInfoHandler.Instance.AddLogInfo(ex.ToString(), ex.StackTrace);
                // Deleting the argument file here keeps a failed run from leaving it for the next
                // launch without arguments.
                if (File.Exists(Path.GetTempPath() + Constants.ArgumentTempFile))
                {
                    File.Delete(Path.GetTempPath() + Constants.ArgumentTempFile);
                }               
            }
            finally
            {              
                // Runs on every exit path, including the early returns, and removes the list that
                // GetLatestAppInfo saved.
                if (File.Exists(Path.GetTempPath() + "UpdateInfo.ini"))
                {
                    File.Delete(Path.GetTempPath() + "UpdateInfo.ini");
                }
            }
            
        }
        #region Toast
        /// <summary>
        /// SNOOZE FOR 1 DAY
        /// </summary>
        /// <param name="excute">Create Task</param>
        static void Later(bool excute)
        {
            string exePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdateCheck.exe");
            // Quotes are stripped because the whole command is wrapped in quotes after /tr below;
            // the program's path is quoted inside it (\") so that a path with spaces stays whole.
            string argument = "\\\"" + exePath + "\\\" " + Constants.ArgumentCheck + " " + GlobalFunctions.Language.Replace("\"", string.Empty) + " " + GlobalFunctions.ApplicationName.Replace("\"", string.Empty);
            // Creates a one-time task at the current clock time on the next day, so a run at 14:05
            // schedules the next check for 14:05 tomorrow. /f overwrites an existing task with the
            // same name. schtasks reads /st as HH:mm and /sd in the order and separator of the
            // system's short date, with a two-digit day and month and a four-digit year.
            string dateFormat = Regex.Replace(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, "d+|M+|y+", m => m.Value[0] == 'y' ? "yyyy" : new string(m.Value[0], 2));
            string cmdArgument = $"/create /tn \"ToastNotification_UpdateCheckForDotNet\" /tr \"{argument}\" /sc once /st {DateTime.Now.ToString("HH:mm", CultureInfo.InvariantCulture)} /sd {DateTime.Now.AddDays(1).ToString(dateFormat)} /f";

            try
            {
                if (excute)
                {
                    using Process proc = new Process
                    {
                        StartInfo = new ProcessStartInfo
                        {
                            FileName = "schtasks",
                            Arguments = cmdArgument,
                            WindowStyle = ProcessWindowStyle.Hidden,
                            RedirectStandardError = true,
                            RedirectStandardOutput = true,
                            UseShellExecute = false,
                        }
                    };
                    proc.Start();
                    proc.WaitForExit();
                }
            }
            catch (Exception ex)
            {
                LogInfoHandler.Instance.AddLogInfo(ex.ToString(), ex.StackTrace);
            }
        }
        #endregion
    }

}
