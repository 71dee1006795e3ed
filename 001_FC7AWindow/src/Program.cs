/*
 * Prepares and starts the application. It sets the working folder, makes sure the per-user
 * preference file exists, loads the tool settings file, launches the update check and records
 * firmware checksums for each supported model. It then wires the shared service delegates and
 * library settings to this Windows host and loads a root certificate into the device communication
 * manager. Finally it runs the network search dialog as the main form. Every setup step comes
 * before Application.Run; any exception is logged, and the help server process is stopped on every
 * exit path.
 */
using CommonLibrary;
using Communications;
using System;
using System.Diagnostics;
using System.Windows.Forms;
using TorteRex.Common.Globals;
using Common.WebMessage;
using FC7AWindow.CommonUtility;
using static Common.LocalesLanguage;

namespace FC7AWindow
{
    static class Program
    {
        private const string INI_FILE = "Preference.ini"; // 任意のファイル名
        private const string BIN_INI_FOLDER = @"/INIFile"; //初期値保存用のフォルダ名
        /// <summary>
        /// Appended straight to the roaming application-data folder; the leading slash acts as a
        /// separator on Windows, and Main adds the platform separator and the file name after it.
        /// </summary>
        private const string APP_DATA_FOLDER = @"/Talvinia/FC7AUtilityTool"; //UI Builderフォルダ       
        /// <summary>
        /// Relative path, resolved against the current directory that Main sets to the executable
        /// folder.
        /// </summary>
        private const string UPDATE_CHECK_EXE_PATH = "./UpdateCheck.exe"; // アップデートチェックプログラム
        private const string FC7AUtilityTool_INI_FILE = "FC7AUtilityTool.ini"; // 任意のファイル名
        [STAThread]
        static void Main()
        {
            // To customize application configuration such as set high DPI settings or default font,
            // see https://aka.ms/applicationconfiguration.
            // 起動時にToolIniファイルがあるか確認
            try
            {
                ApplicationConfiguration.Initialize();
                string? exePath = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
                if (!string.IsNullOrEmpty(exePath) && System.IO.Directory.Exists(exePath))
                {
                    // Makes later relative paths, such as the update checker and the certificate
                    // DLL, resolve beside the executable instead of in the folder the tool was
                    // launched from.
                    Environment.CurrentDirectory = exePath;
                }
                GlobalObjects.Instanse.IniFilePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + APP_DATA_FOLDER + System.IO.Path.DirectorySeparatorChar + INI_FILE;
                // CreateDirectory has no effect when the folder already exists, and it ensures the
                // copy or create below has a target folder.
                System.IO.Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + APP_DATA_FOLDER);
                // Only a missing file is seeded: the bundled default is copied if present,
                // otherwise an empty file is created; an existing user file is never overwritten.
                if (!System.IO.File.Exists(GlobalObjects.Instanse.IniFilePath))
                {
                    if (System.IO.File.Exists(Application.StartupPath + BIN_INI_FOLDER + System.IO.Path.DirectorySeparatorChar + INI_FILE))
                    {
                        System.IO.File.Copy(Application.StartupPath + BIN_INI_FOLDER + System.IO.Path.DirectorySeparatorChar + INI_FILE, GlobalObjects.Instanse.IniFilePath);
                    }
                    else
                    {
                        // File.Create returns an open stream; disposing it at once releases the
                        // handle so the INI reader can open the file.
                        System.IO.File.Create(GlobalObjects.Instanse.IniFilePath).Dispose();
                    }
                }
                GlobalFunctions.PreferenceIni = CommonLibrary.INIFileHandler.INICollection.Instance.GetINIFile(GlobalObjects.Instanse.IniFilePath);
                // The language saved by the Language menu is put in force before anything reads it.
                Manager.SetLanguage(GlobalFunctions.PreferenceIni.ReadValue("Common", "Language", "English"));
                // Preference情報が"./INIFile"にあるか確認し、あったらそれを読み込み=>ToolIniファイルに設定
                if (System.IO.File.Exists(Application.StartupPath + BIN_INI_FOLDER + System.IO.Path.DirectorySeparatorChar + FC7AUtilityTool_INI_FILE))
                {
                    // Assigned only when the bundled tool settings file exists; otherwise
                    // UtilityToolIni keeps its earlier value, and the reads below use that value.
                    GlobalFunctions.UtilityToolIni = CommonLibrary.INIFileHandler.INICollection.Instance.GetINIFile(Application.StartupPath + BIN_INI_FOLDER + System.IO.Path.DirectorySeparatorChar + FC7AUtilityTool_INI_FILE);
                }
                // An empty string is the fallback when the version key is missing.
                Common.Log.LogInfoHandler.Instance.VersionNo = GlobalFunctions.UtilityToolIni.ReadValue("Common", "Tool Version", string.Empty);
                // Blocks startup until the scheduled-task query returns; a checker it launches
                // keeps running without being waited for.
                StartUpdateCheck();

                // A missing key yields 0, so debug mode is on only for a nonzero value.
                GlobalObjects.Instanse.IsDebugMode = GlobalFunctions.UtilityToolIni.ReadValue("Common", "DebugMode", 0) != 0;
                string OSVersion = GlobalFunctions.GetOSVersionInTool();
                string bootVersion = GlobalFunctions.UtilityToolIni.Read3DigitVersion("OSUPDATEFILE", "Boot Version", string.Empty);
                string firmwareVersion = GlobalFunctions.UtilityToolIni.Read4DigitVersion("OSUPDATEFILE", "CODESYS Runtime Version", string.Empty);
                // The same OS, boot and runtime versions are recorded for each of the five model
                // numbers, one call per model.
                OSFileManager.Instance.UpdateOSfileSHA256Dic(OSVersion, bootVersion, firmwareVersion, "FC7A-D16R4CS");
                OSFileManager.Instance.UpdateOSfileSHA256Dic(OSVersion, bootVersion, firmwareVersion, "FC7A-D16K4CS");
                OSFileManager.Instance.UpdateOSfileSHA256Dic(OSVersion, bootVersion, firmwareVersion, "FC7A-D16P4CS");
                OSFileManager.Instance.UpdateOSfileSHA256Dic(OSVersion, bootVersion, firmwareVersion, "FC7A-DAEN4CS");
                OSFileManager.Instance.UpdateOSfileSHA256Dic(OSVersion, bootVersion, firmwareVersion, "FC7A-DAEN4CM");
                // Register all action
                ActionMessageFactory.RegisterAllAction();
                // These assignments route the shared library's JavaScript calls, clipboard reads,
                // posts and dialog openings to the Windows implementations, and they are all made
                // before any form runs.
                GlobalFunctions.CallJSForResponse = WindowsServiceManager.Instance.CallJavaScriptForResponseByWindows;
                // Clipboard functions
                GlobalFunctions.GetClipboardText = Clipboard.GetText;
                // Post message
                GlobalFunctions.CallPostMessageToJS = WindowsServiceManager.Instance.CallPostMessageToJSByWindows;
                // Service
                DialogServicesManager.Instance.PostDataToWebView = ServiceManager.WebMessageManager.Instance.PostMessageToJs;
                DialogServicesManager.Instance.OpenDialog = CommonUtility.DialogManager.Instance.OpenDialog;
                DialogServicesManager.Instance.OpenUsersManualHTML = CommonUtility.SharedHelpManager.Instance.Value.OpenUsersManualHTML;
                DialogServicesManager.Instance.OpenRevisionHistoryPDF = CommonUtility.SharedHelpManager.Instance.Value.OpenRevisionHistoryPDF;
                // Defaults to 1 when the key is absent.
                GlobalObjects.Instanse.CommunicationProtocolVersion = GlobalFunctions.UtilityToolIni.ReadValue("Common", "Communication Protocol Version", 1);
                CommonLibraryManager.Instance.GetLangString = Manager.GetLangString;
                CommonLibraryManager.Instance.InvokeShowMessageBox = async (control, message, title, buttons, icon) =>
                {
                    // The control is cast with as, so any control that is not a WebView2 reaches
                    // InvokeShowMessageBox as null.
                    return await GlobalFunctions.InvokeShowMessageBox(control as Microsoft.Web.WebView2.WinForms.WebView2, message, title, buttons, icon);
                };
                CommonLibraryManager.Instance.ApplicationName = "FC7A Utility Tool";
                CommonLibraryManager.Instance.PreferenceIni = GlobalFunctions.PreferenceIni;
                CommonLibraryManager.Instance.TypenoStartWith = "FC7A";
                CommonLibraryManager.Instance.IniEthernetKey = "Ethernet";
                CommonLibraryManager.Instance.IniNetworkAdapterKey = "Network Adapter";
                // The resource name and DLL path stored here are the same pair passed to the
                // certificate loader below.
                CommonLibraryManager.Instance.PfxFilePath = "Common.Certification.rootCA.crt";
                CommonLibraryManager.Instance.DLLFilePath = @"./Common.dll";
                // When loading fails, RootCert is not assigned here, and startup goes on without
                // it.
                if (CommonLibrary.CommonGlobalFunctions.LoadCertificatesFromPfx(@"./Common.dll", "Common.Certification.rootCA.crt", out var rootCert))
                {
                    CommonLibrary.CommonDeviceCommunicationManager.Default.RootCert = rootCert;
                }
                // Blocks until the main form closes; other dialogs are opened later through the
                // DialogManager delegate wired above.
                Application.Run(new FC7AWindow.NetworkSearchDialog());
            }
            catch (Exception e)
            {
                // エラーのログ出力
                Common.Log.LogInfoHandler.Instance.AddLogInfo(e.Message, e.StackTrace);
            }
            finally
            {
                // Runs after a normal exit and after a logged exception alike, so the help server
                // process does not outlive the tool.
                CommonUtility.SharedHelpManager.Instance.Value.KillHelpServerProcess();
            }
        }
        // アップデート確認メソッド
        private static void StartUpdateCheck()
        {
            try
            {
                // 事前にアップデート確認プログラムがインストールされているか確認
                //コマンド
                string command = @"/query /tn ""ToastNotification_UpdateCheckForDotNet""";
                // 実行するコマンドのプロセスを作成
                using Process cmd = new Process()
                {
                    StartInfo = new ProcessStartInfo()
                    {
                        FileName = "schtasks",
                        Arguments = command,
                        WindowStyle = ProcessWindowStyle.Hidden,
                        UseShellExecute = false,
                    },
                };
                // プロセスの開始
                cmd.Start();
                // ExitCode can only be read once the process has exited; schtasks returns 1 when
                // the query fails, and only that code launches the update checker.
                cmd.WaitForExit();
                // 戻り値チェック
                if (cmd.ExitCode == 1)
                {
                    // English is both the starting value and the fallback for any language not
                    // listed below.
                    string Lang = "English";
                    switch (Manager.SelectedLang)
                    {
                        case Common.Languages.English:
                            Lang = "English";
                            break;
                        case Common.Languages.Chinese:
                            Lang = "Chinese";
                            break;
                        case Common.Languages.Japanese:
                            Lang = "Japanese";
                            break;
                        default:
                            Lang = "English";
                            break;
                    }
                    // For example, with Japanese selected the arguments become CHECK Japanese
                    // followed by the model-family prefix.
                    string arg = Constants.ArgumentCheck + " " + Lang + " " + Constants.FC7A;
                    using Process start_check = new Process()
                    {
                        StartInfo = new ProcessStartInfo()
                        {
                            FileName = UPDATE_CHECK_EXE_PATH,
                            Arguments = arg,
                            WindowStyle = ProcessWindowStyle.Hidden,
                            UseShellExecute = false,
                        },
                    };
                    // Not waited on, so the checker runs alongside the tool.
                    start_check.Start();
                }
            }
            catch (Exception e)
            {
                // Failures are logged and swallowed, so a missing schtasks or checker never stops
                // startup.
                Common.Log.LogInfoHandler.Instance.AddLogInfo(e.ToString(), e.StackTrace);
            }
        }
    }
}
