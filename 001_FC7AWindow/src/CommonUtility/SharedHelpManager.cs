/*
 * Opens help content in the user's selected language. It loads a language-specific JSON map from
 * help keys to page paths and anchors, and runs a PowerShell script as a local HTTP server on a
 * free loopback port. It launches help URLs, PDF manuals, readmes and revision histories with the
 * shell's default handler. Initialize runs from the private constructor on the first read of
 * Instance.Value and may be called again; ShowHelp builds URLs from the port it stores, and
 * KillHelpServerProcess ends the process it starts. Missing files are logged or shown in a message
 * box.
 */
using Common;
using TorteRex.Common.Globals;
using ServiceManager;
using System.Net;
using System.Net.Sockets;
using System.Diagnostics;
using System.Text;
using Common.Log;

using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace FC7AWindow.CommonUtility
{
    public class SharedHelpManager
    {
        /// <summary>
        /// Value type of the JSON map: path is a relative page path that may use backslashes, and
        /// id is an optional anchor within that page.
        /// </summary>
        public class HelpItem
        {
            public string path { get; set; }
            public string id { get; set; }
        }
        /// <summary>
        /// Lazy wrapper, so the constructor, and with it Initialize and the server start, runs on
        /// the first read of Value rather than when Instance itself is read.
        /// </summary>
        private static Lazy<SharedHelpManager> _instance;

        private Process _serverProcess;
        /// <summary>
        /// Loopback port chosen in Initialize; it stays 0 until a server has been started.
        /// </summary>
        private int _port;
        public static Lazy<SharedHelpManager> Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Lazy<SharedHelpManager>(() => new SharedHelpManager());
                }
                return _instance;
            }
        }

        /// <summary>
        /// Starts empty, so ShowHelp reports a missing key when no language file could be loaded; a
        /// successful load replaces it wholesale.
        /// </summary>
        private Dictionary<string, HelpItem> _helpData = new Dictionary<string, HelpItem>();

        private SharedHelpManager()
        {
            Initialize();
        }

        /// <summary>
        /// Jsonファイル読み込みとローカルサーバー起動
        /// </summary>
        public void Initialize()
        {
            // 現在の言語設定を取得
            var lang = LocalesLanguage.Manager.SelectedLang;

            //読むファイル言語に合わせて
            string langCode = "en";
            // Maps the selected language to the file suffix, and any other language falls back to
            // English; for example, Chinese reads help_zh.json.
            switch (lang)
            {
                case Languages.Japanese:
                    langCode = "ja";
                    break;
                case Languages.English:
                    langCode = "en";
                    break;
                case Languages.Chinese:
                    langCode = "zh";
                    break;
                default:
                    langCode = "en";
                    break;
            }

            string jsonFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "help", "help_" + langCode + ".json");


            if (File.Exists(jsonFilePath))
            {
                try
                {
                    // Read as UTF-16 little-endian unless the file begins with a byte-order mark
                    // for another encoding.
                    string jsonContent = File.ReadAllText(jsonFilePath, Encoding.Unicode);
                    // Keys are the lookup keys used by ShowHelp; JSON content of null yields a
                    // null map, which ShowHelp checks for.
                    _helpData = JsonConvert.DeserializeObject<Dictionary<string, HelpItem>>(jsonContent);

                    //ローカルサーバ起動
                    string helpRootDir = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "help"));
                    string scriptPath = Path.Combine(helpRootDir, "localServer.ps1");

                    // Without the script the map stays loaded but no server is started, and the
                    // message is only logged.
                    if (!File.Exists(scriptPath))
                    {
                        string mes = LocalesLanguage.Manager.GetLangString("HELP_ERRORMESSAGE_04");
                        LogInfoHandler.Instance.AddLogInfo(mes, "");
                        return;
                    }

                    // A server is started only when none is running, so calling Initialize again
                    // after a language change reloads the map but keeps the existing process and
                    // port.
                    if (_serverProcess == null || _serverProcess.HasExited)
                    {
                        // 空いているポートを事前に取得してPowershellへ渡す
                        var listener = new TcpListener(IPAddress.Loopback, 0);
                        // Binding to port 0 lets the OS pick a free loopback port; the listener is
                        // stopped right away so the script can bind that port itself.
                        listener.Start();
                        _port = ((IPEndPoint)listener.LocalEndpoint).Port;
                        listener.Stop();

                        // Runs the script hidden, without a profile and with the execution policy
                        // bypassed for this process only, passing the chosen port and using the
                        // help folder as the working directory.
                        ProcessStartInfo startInfo = new ProcessStartInfo
                        {
                            FileName = "powershell.exe",
                            Arguments = $"-NoProfile -ExecutionPolicy Bypass -File \"{scriptPath}\" -Port {_port}",
                            WorkingDirectory = helpRootDir,
                            CreateNoWindow = true,
                            UseShellExecute = false,
                            WindowStyle = ProcessWindowStyle.Hidden
                        };
                        // The fixed 500 ms sleep that follows blocks the calling thread to give
                        // the server time to start listening.
                        _serverProcess = Process.Start(startInfo);

                        // サーバー起動待機（簡易的）
                        System.Threading.Thread.Sleep(500);
                    }
                }
                catch (Exception e)
                {
                    // Read, parse and process-start failures are logged and not rethrown.
                    LogInfoHandler.Instance.AddLogInfo(e.Message, e.StackTrace);
                }
            }
            else
            {
                // The localized format string receives the language code.
                string mes = string.Format(LocalesLanguage.Manager.GetLangString("HELP_ERRORMESSAGE_03"), langCode);
                LogInfoHandler.Instance.AddLogInfo(mes, "");
            }
        }


        public async Task ShowHelp(WebView2 parent, DialogNameEnums dialogName)
        {
            //JSONファイルの検索キー
            string key = string.Empty;

            // Maps each dialog to the key of its first help topic; UsersManual and any unlisted
            // value use the users' manual key.
            switch (dialogName)
            {
                case DialogNameEnums.TargetConnect:
                    key = "CONNECT_A_CPU_MODULE_0";
                    break;
                case DialogNameEnums.AuditLog:
                    key = "AUDIT_LOG_0";
                    break;
                case DialogNameEnums.UpdateFirmWare:
                    key = "FIRMWARE_UPDATE_0";
                    break;
                case DialogNameEnums.Restore:
                    key = "RESTORE_0";
                    break;
                case DialogNameEnums.ErrorStatus:
                    key = "ERROR_STATUS_0";
                    break;
                case DialogNameEnums.Firewall:
                    key = "FIREWALL_0";
                    break;
                case DialogNameEnums.Clock:
                    key = "CLOCK_0";
                    break;
                case DialogNameEnums.TargetListDialog:
                    key = "TARGET_LIST_DIALOG_0";
                    break;
                case DialogNameEnums.Network:
                    key = "NETWORK_0";
                    break;
                case DialogNameEnums.SDCard:
                    key = "SD_CARD_0";
                    break;
                case DialogNameEnums.StatusMonitor:
                    key = "STATUS_MONITOR_0";
                    break;
                case DialogNameEnums.TargetIpAddressSettings:
                    key = "TARGET_IP_ADDRESS_SETTINGS_0";
                    break;
                case DialogNameEnums.OsAccount:
                    key = "OS_ACCOUNT_0";
                    break;
                case DialogNameEnums.UsersManual:
                default:
                    key = "USERS_MANUAL_0";
                    break;
            }

            // A missing key, or a null map, shows an error box for the parent WebView instead of
            // opening anything.
            if (_helpData != null && _helpData.TryGetValue(key, out var item))
            {
                try
                {
                    // パスの結合 (HTMLPath + path)
                    // item.path は "help\ja\CONNECT_A_CPU_MODULE_0.html" のような形式
                    string path = item.path?.Replace("\\", "/"); // URL用にスラッシュへ

                    string url = $"http://localhost:{_port}/{path}";

                    // アンカー指定
                    if (!string.IsNullOrEmpty(item.id))
                    {
                        url += $"#{item.id}";
                    }

                    // ブラウザで開く
                    Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
                }
                catch (Exception ex)
                {
                    // Failures to launch the URL are logged, not shown to the user.
                    LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace);
                }
            }
            else
            {
                // キーが見つからない場合、エラー表示
                string mes = LocalesLanguage.Manager.GetLangString("HELP_ERRORMESSAGE_02");
                await GlobalFunctions.InvokeShowMessageBox(parent, mes, "FC7A Utility Tool", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //ハード側のマニュアル
        public async System.Threading.Tasks.Task OpenHardwareManualPDF(WebView2 webView2)
        {
            // For a language without a case the file name stays empty, so the combined path is the
            // folder itself. File.Exists returns false for it, and OpenPDF throws the
            // FileNotFoundException shown below.
            try
            {
                var selectedLang = LocalesLanguage.Manager.SelectedLang;
                var fileName = "";
                switch (selectedLang)
                {
                    case Languages.Japanese:
                        fileName = "Hardware_Manual_JA.pdf";
                        break;
                    case Languages.English:
                        fileName = "Hardware_Manual_EN.pdf";
                        break;
                    case Languages.Chinese:
                        fileName = "Hardware_Manual_ZH.pdf";
                        break;
                }
                await OpenPDF("Manual", fileName);
            }
            catch (FileNotFoundException exception)
            {
                // A missing PDF is reported to the user in a message box; any other error is only
                // logged.
                string mes = exception.Message ?? "";
                await GlobalFunctions.InvokeShowMessageBox(webView2, mes, "FC7A Utility Tool", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace);
            }
        }

        //Readmeマニュアル
        public async System.Threading.Tasks.Task OpenReadmeManualPDF(WebView2 webView2)
        {
            try
            {
                var selectedLang = LocalesLanguage.Manager.SelectedLang;
                var fileName = "";
                switch (selectedLang)
                {
                    case Languages.Japanese:
                        fileName = "Readme_JA_FC7A.pdf";
                        break;
                    case Languages.English:
                        fileName = "Readme_EN_FC7A.pdf";
                        break;
                    case Languages.Chinese:
                        fileName = "Readme_ZH_FC7A.pdf";
                        break;
                }
                await OpenPDF("Readme", fileName);
            }
            catch (FileNotFoundException exception)
            {
                string mes = exception.Message ?? "";
                await GlobalFunctions.InvokeShowMessageBox(webView2, mes, "FC7A Utility Tool", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace);
            }
        }

        //Revision history PDF
        public async System.Threading.Tasks.Task OpenRevisionHistoryPDF(WebView2 webView2)
        {
            try
            {
                var selectedLang = LocalesLanguage.Manager.SelectedLang;
                var fileName = "";
                switch (selectedLang)
                {
                    case Languages.Japanese:
                        fileName = "RevisionHistory_JA.pdf";
                        break;
                    case Languages.English:
                        fileName = "RevisionHistory_EN.pdf";
                        break;
                    case Languages.Chinese:
                        fileName = "RevisionHistory_ZH.pdf";
                        break;
                }
                // Revision histories are read from the Manual folder, alongside the hardware
                // manual.
                await OpenPDF("Manual", fileName);
            }
            catch (FileNotFoundException exception)
            {
                string mes = exception.Message ?? "";
                await GlobalFunctions.InvokeShowMessageBox(webView2, mes, "FC7A Utility Tool", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace);
            }
        }
        
        public async System.Threading.Tasks.Task OpenUsersManualHTML(WebView2 webView2, DialogNameEnums dialogName)
        {
            try
            {
                // ShowHelp logs its own launch failures, so these handlers see only errors that
                // escape it, such as from the message box call.
                await this.ShowHelp(webView2, dialogName);
            }
            catch (FileNotFoundException exception)
            {
                string mes = exception.Message ?? "";
                await GlobalFunctions.InvokeShowMessageBox(webView2, mes, "FC7A Utility Tool", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace);
            }
        }

        //PDFの表示
        private async Task OpenPDF(string subFolder, string fileName)
        {
            // Resolves to <base directory>\<subFolder>\<fileName>.
            var filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, subFolder, fileName);
            if (File.Exists(filePath))
            {
                var process = new Process
                {
                    StartInfo = new ProcessStartInfo
                    {
                        FileName = filePath,
                        UseShellExecute = true
                    }
                };
                // UseShellExecute opens the PDF in whatever application Windows associates with
                // PDF files.
                process.Start();

                // The task then waits a further 2 seconds before completing, so callers awaiting
                // it resume only after that delay.
                await System.Threading.Tasks.Task.Delay(2000);
            }
            else
            {
                // The localized message receives the file name; every Open...PDF caller catches
                // this type and shows its message.
                throw new FileNotFoundException(string.Format(LocalesLanguage.Manager.GetLangString("HELP_ERRORMESSAGE_01"), fileName));
            }
        }

        public void KillHelpServerProcess()
        {
            // Does nothing when no server process was started.
            _serverProcess?.Kill();
        }
    }
}
