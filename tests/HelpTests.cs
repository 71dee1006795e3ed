/*
 * Drives the help features through menu clicks and page messages, then checks the results three
 * ways: reading SharedHelpManager's private fields by reflection, fetching pages from the local
 * help server over HTTP, and comparing the error log after a length snapshot taken before the
 * action. Several tests change shared state: they remove a help topic, move files under the bin
 * directory or switch the language. They put it back in finally blocks so later tests in the same
 * program run see the original setup.
 */
using System.Diagnostics;
using System.Reflection;
using Common;
using FC7AWindow.CommonUtility;
using ServiceManager;
using Xunit;

/// <summary>
/// Help as Program creates SharedHelpManager: the help server, the manuals, the readme and the
/// revision history. Mono hands no URL or PDF to the desktop: that hand-off fails and is logged.
/// </summary>
public partial class AppTests
{
    private static SharedHelpManager Help => SharedHelpManager.Instance.Value;

    /// <summary>
    /// Reads a private instance field by name; a misspelt name makes GetField return null and the
    /// call throw NullReferenceException, and a wrong T throws InvalidCastException.
    /// </summary>
    private static T HelpField<T>(string name)
    {
        return (T)typeof(SharedHelpManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Help);
    }

    private static string HelpFile(string path)
    {
        return Path.Combine(Support.BinDir, path);
    }

    /// <summary>The error log's entries since the given length of the log.</summary>
    private static string LogSince(long length)
    {
        // The argument is a character count from LogLength, so only text appended after the
        // snapshot is returned; if the current log file is shorter than the snapshot, Substring
        // throws ArgumentOutOfRangeException.
        return File.ReadAllText(Support.CurrentLogFile()).Substring((int)length);
    }

    /// <summary>
    /// Zero while no log file exists, so LogSince(0) later yields the whole file once one appears.
    /// </summary>
    private static long LogLength => File.Exists(Support.CurrentLogFile()) ? File.ReadAllText(Support.CurrentLogFile()).Length : 0;

    /// <summary>GET, tried again while the help server is still starting.</summary>
    private static string Get(string url)
    {
        using (var client = new HttpClient())
        {
            return AppFixture.WaitFor(() =>
            {
                // A refused connection or a non-success status surfaces from .Result as
                // AggregateException; returning null makes WaitFor poll again, while any other
                // exception ends the wait.
                try { return client.GetStringAsync(url).Result; }
                catch (AggregateException) { return null; }
            });
        }
    }

    [Fact]
    public void UsersManualIsServedByTheHelpServerAndHandedToTheDesktop()
    {
        // Snapshot first, so an entry left by an earlier test cannot satisfy the wait below.
        long log = LogLength;
        app.Ui(() => MenuItem("usersManualToolStripMenuItem").PerformClick());
        // The failed desktop hand-off writes a log entry naming ShowHelp, which is the only
        // outward sign that the click reached it.
        AppFixture.WaitFor(() => LogSince(log).Contains("SharedHelpManager.ShowHelp"));
        var item = HelpField<Dictionary<string, SharedHelpManager.HelpItem>>("_helpData")["USERS_MANUAL_0"];
        Assert.Equal(("help\\en\\index.html", "USERS_MANUAL_0"), (item.path, item.id));
        // The URL path mirrors the item's path with slashes, so help\en\index.html is served as
        // /help/en/index.html on the port held in _port.
        Assert.Contains("<h2 id=\"USERS_MANUAL_0\">User's Manual</h2>", Get("http://localhost:" + HelpField<int>("_port") + "/help/en/index.html"));
    }

    [Theory]
    [InlineData(DialogNameEnums.UsersManual, "USERS_MANUAL_0")]
    [InlineData(DialogNameEnums.NETWORK_SEARCH_WINDOW, "USERS_MANUAL_0")]
    [InlineData(DialogNameEnums.TargetConnect, "CONNECT_A_CPU_MODULE_0")]
    [InlineData(DialogNameEnums.AuditLog, "AUDIT_LOG_0")]
    [InlineData(DialogNameEnums.UpdateFirmWare, "FIRMWARE_UPDATE_0")]
    [InlineData(DialogNameEnums.Restore, "RESTORE_0")]
    [InlineData(DialogNameEnums.ErrorStatus, "ERROR_STATUS_0")]
    [InlineData(DialogNameEnums.Firewall, "FIREWALL_0")]
    [InlineData(DialogNameEnums.Clock, "CLOCK_0")]
    [InlineData(DialogNameEnums.TargetListDialog, "TARGET_LIST_DIALOG_0")]
    [InlineData(DialogNameEnums.Network, "NETWORK_0")]
    [InlineData(DialogNameEnums.SDCard, "SD_CARD_0")]
    [InlineData(DialogNameEnums.StatusMonitor, "STATUS_MONITOR_0")]
    [InlineData(DialogNameEnums.TargetIpAddressSettings, "TARGET_IP_ADDRESS_SETTINGS_0")]
    [InlineData(DialogNameEnums.OsAccount, "OS_ACCOUNT_0")]
    public void PagesManualActionLooksItsTopicUpAndAMissingTopicShowsTheError(DialogNameEnums topic, string key)
    {
        var help = HelpField<Dictionary<string, SharedHelpManager.HelpItem>>("_helpData");
        SharedHelpManager.HelpItem item = help[key];
        // Backslashes become URL slashes, e.g. help\en\index.html -> /help/en/index.html; the
        // heading's id must equal the key, proving the topic's anchor exists on that page.
        Assert.Contains("<h2 id=\"" + key + "\">", Get("http://localhost:" + HelpField<int>("_port") + "/" + item.path.Replace('\\', '/')));
        // With the key gone the lookup fails, so the OpenUsersManual action must show
        // HELP_ERRORMESSAGE_02 instead of opening anything.
        help.Remove(key);
        try
        {
            Task sent = null;
            // BeginInvoke keeps this test thread free while the modal box blocks the UI thread;
            // the Task is captured so its completion can be awaited once the box is closed.
            app.Main.BeginInvoke(new Action(() => sent = WebMessageManager.Instance.WebMessageProcessor(app.Main.WebView, "{\"action\":\"OpenUsersManual\",\"data\":{\"topic\":\"" + topic + "\"}}")));
            Assert.Equal(LocalesLanguage.Manager.GetLangString("HELP_ERRORMESSAGE_02"), CloseMessageBox());
            AppFixture.WaitFor(() => sent != null && sent.IsCompleted);
        }
        finally
        {
            // Restored in finally because _helpData belongs to the shared manager and later tests
            // look the key up.
            help[key] = item;
        }
    }

    [Fact]
    public void LanguageChangeReadsTheNewLanguagesHelpOnTheSameServer()
    {
        // Captured before switching, so the asserts below can show the language change reused the
        // running server and its port.
        Process server = HelpField<Process>("_serverProcess");
        int port = HelpField<int>("_port");
        try
        {
            app.Ui(() => MenuItem("japaneseToolStripMenuItem").PerformClick());
            // Polls until the reloaded table points FIREWALL_0 at the Japanese index page.
            AppFixture.WaitFor(() => HelpField<Dictionary<string, SharedHelpManager.HelpItem>>("_helpData")["FIREWALL_0"].path == "help\\ja\\index.html");
            Assert.Same(server, HelpField<Process>("_serverProcess"));
            Assert.Equal(port, HelpField<int>("_port"));
            Assert.False(server.HasExited);
            Assert.Contains("<h2 id=\"FIREWALL_0\">ファイアウォール</h2>", Get("http://localhost:" + port + "/help/ja/index.html"));
        }
        finally
        {
            // Switching back in finally keeps later tests on English text and help paths.
            app.Ui(() => MenuItem("englishToolStripMenuItem").PerformClick());
        }
    }

    [Fact]
    public void ManualsReadmeAndRevisionHistoryOpenTheLanguagesPdfAndAMissingOneShowsItsName()
    {
        long log = LogLength;
        app.Ui(() => MenuItem("hardwareManualToolStripMenuItem").PerformClick());
        Send(app.Main, "{\"action\":\"OpenRevisionHistory\"}");
        // Both PDF hand-offs fail and are logged, so each method name in the log shows its action
        // ran: one from a menu click, one from a page message.
        AppFixture.WaitFor(() => LogSince(log).Contains("SharedHelpManager.OpenHardwareManualPDF") && LogSince(log).Contains("SharedHelpManager.OpenRevisionHistoryPDF"));

        // With the English readme moved away, the readme click finds it missing and shows
        // HELP_ERRORMESSAGE_01 formatted with the file name.
        File.Move(HelpFile("Readme/Readme_EN_FC7A.pdf"), HelpFile("Readme/moved.pdf"));
        try
        {
            // Posted, not run through app.Ui, because the click does not return until the modal
            // box is closed.
            app.Main.BeginInvoke(new Action(() => MenuItem("readmeToolStripMenuItem").PerformClick()));
            Assert.Equal(string.Format(LocalesLanguage.Manager.GetLangString("HELP_ERRORMESSAGE_01"), "Readme_EN_FC7A.pdf"), CloseMessageBox());
        }
        finally
        {
            File.Move(HelpFile("Readme/moved.pdf"), HelpFile("Readme/Readme_EN_FC7A.pdf"));
        }
    }

    [Fact]
    public void MissingHelpFilesAreLoggedAndTheProgramGoesOn()
    {
        long log = LogLength;
        // Hides the Chinese help table and the server script; both are moved back in finally
        // whatever the asserts do.
        File.Move(HelpFile("help/help_zh.json"), HelpFile("help/moved.json"));
        File.Move(HelpFile("help/localServer.ps1"), HelpFile("help/moved.ps1"));
        try
        {
            app.Ui(() => MenuItem("chineseToolStripMenuItem").PerformClick());
            // The missing table is reported with HELP_ERRORMESSAGE_03 in Chinese, formatted with
            // the language code "zh".
            AppFixture.WaitFor(() => LogSince(log).Contains(string.Format(LocalesLanguage.Manager.GetLangString("HELP_ERRORMESSAGE_03", Languages.Chinese), "zh")));
            app.Ui(() => MenuItem("englishToolStripMenuItem").PerformClick());
            // Switching to English with the script still missing must log HELP_ERRORMESSAGE_04 in
            // English.
            AppFixture.WaitFor(() => LogSince(log).Contains(LocalesLanguage.Manager.GetLangString("HELP_ERRORMESSAGE_04", Languages.English)));
            Assert.True(app.Ui(() => app.Main.Visible && app.Main.Enabled));
        }
        finally
        {
            File.Move(HelpFile("help/moved.json"), HelpFile("help/help_zh.json"));
            File.Move(HelpFile("help/moved.ps1"), HelpFile("help/localServer.ps1"));
        }
    }
}
