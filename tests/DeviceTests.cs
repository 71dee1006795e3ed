using System.Diagnostics;
using Common;
using Common.Communications;
using Common.Globals;
using Common.MultiType;
using Common.WebMessage.ActionMethods.Common;
using CommonLibrary;
using FC7AWindow;
using FC7AWindow.CommonUtility;
using TorteRex.Common.Globals;
using Xunit;

/// <summary>
/// The FC7A controller stand-in (stubs/FC7ADevice) on a free loopback port, with what it printed.
/// </summary>
sealed class Device : IDisposable
{
    private readonly Process process;
    /// <summary>
    /// Filled on the process's output-reading thread while tests read it, so every access locks it.
    /// </summary>
    private readonly List<string> lines = new List<string>();
    public readonly int Port = Support.FreePort();

    public Device(string options = "")
    {
        string script = Path.Combine(Path.GetDirectoryName(Support.StubsBin), "FC7ADevice", "device.py");
        // Output is redirected so it can be read line by line; options passes extra script flags
        // such as --delay 3 or --os-version 0.9.0.
        process = Process.Start(new ProcessStartInfo("python3", "\"" + script + "\" --port " + Port + " " + options) { UseShellExecute = false, RedirectStandardOutput = true });
        process.OutputDataReceived += (s, e) => { lock (lines) if (e.Data != null) lines.Add(e.Data); };
        process.BeginOutputReadLine();
        // Blocks for up to WaitFor's 20 s default, so no test sends a request before the script
        // has said it listens.
        AppFixture.WaitFor(() => Lines.Any(l => l.StartsWith("LISTENING")));
        // The program reaches the controller at the Ethernet section's Target IP Address.
        GlobalFunctions.PreferenceIni.WriteValue("Ethernet", "Target IP Address", "127.0.0.1:" + Port);
    }

    public string[] Lines
    {
        // Returns a copy taken under the lock, so callers can enumerate it while new lines keep
        // arriving.
        get { lock (lines) return lines.ToArray(); }
    }

    public int Count(string start)
    {
        // Counts the printed lines with this prefix, e.g. "GET /api/status" for the status polls.
        return Lines.Count(l => l.StartsWith(start));
    }

    public void Dispose()
    {
        // Waiting after Kill ensures the process has ended before Dispose returns and the next
        // test starts another controller.
        process.Kill();
        process.WaitForExit();
    }
}

public partial class AppTests
{
    /// <summary>
    /// Program loads the root CA from ./Common.dll and the tool ini from INIFile/ beside
    /// FC7AWindow.exe; in this test process the current and program folders are the test host's,
    /// so both are loaded here from the same files.
    /// </summary>
    private static void LoadProgramFolderFiles()
    {
        // Fails at once if the resource cannot be read, because the link accepts only a controller
        // whose certificate chains to this root, as the last test checks.
        Assert.True(CommonGlobalFunctions.LoadCertificatesFromPfx(Path.Combine(Support.BinDir, "Common.dll"), "Common.Certification.rootCA.crt", out var rootCert));
        CommonDeviceCommunicationManager.Default.RootCert = rootCert;
        GlobalFunctions.UtilityToolIni = CommonLibrary.INIFileHandler.INICollection.Instance.GetINIFile(Path.Combine(Support.BinDir, "INIFile", "FC7AUtilityTool.ini"));
    }

    private static Form DialogField(string name)
    {
        // Reads a private DialogManager field by name; if no field has that name, GetField gives
        // null and GetValue throws NullReferenceException.
        return (Form)typeof(DialogManager).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(DialogManager.Instance);
    }

    /// <summary>
    /// After a request already on its way, no status request reaches the controller for longer than
    /// two polling periods.
    /// </summary>
    private static void AssertPollingStopped(Device device)
    {
        // Counting only after 1.5 s lets a request already in flight be printed first, so a late
        // line is not taken for a new poll.
        Thread.Sleep(1500);
        int polled = device.Count("GET /api/status");
        Thread.Sleep(2500);
        Assert.Equal(polled, device.Count("GET /api/status"));
    }

    /// <summary>
    /// The DialogManager fields of the dialogs that open along with the status monitor and are
    /// disposed when it closes.
    /// </summary>
    private static readonly string[] Dependents = { "networkSettingsDialog", "firewallDialog", "internalClockDialog", "userAccountManagerDialog", "passwordSettingsDialog" };

    [Fact]
    public void StatusMonitorSendsItsRequestPollsTheControllerAndClosesTheSession()
    {
        LoadProgramFolderFiles();
        using (var device = new Device())
        {
            // Set true beforehand, so the asserts below show that opening the monitor clears the
            // first two flags.
            CommonActionMethods.IsErrorStatusDialogReady = CommonActionMethods.IsNetworkSettingsDialogReady = true;
            GlobalObjects.Instanse.IsAllStatusMonitorDialogReady = true;
            Form statusMonitor = Open(DialogEnums.StatusMonitorDialog);
            // Length of the text before any status arrives; later checks look only past it, so
            // only scripts run after opening can match.
            int shown = app.PageText(((IBaseForm)statusMonitor).WebView).Length;
            Assert.True(app.Ui(() => !app.Main.Visible));
            Assert.False(GlobalObjects.Instanse.IsAllStatusMonitorDialogReady);
            Assert.False(CommonActionMethods.IsErrorStatusDialogReady);
            // Waits for every dependent dialog's ready flag; after that, each dialog must be open
            // with its web view initialised.
            AppFixture.WaitFor(() => CommonActionMethods.IsNetworkSettingsDialogReady && CommonActionMethods.IsFirewallDialogReady && CommonActionMethods.IsInternalClockReady && CommonActionMethods.IsUserAccountDialogReady && CommonActionMethods.IsPasswordSettingDialogReady);
            Assert.All(Dependents.Select(DialogField), d => Assert.True(app.Ui(() => !d.IsDisposed && ((IBaseForm)d).WebView.CoreWebView2 != null)));

            // The controller records the request and reboots, and the posted status follows it.
            AppFixture.WaitFor(() => device.Lines.Contains("POST /api/request {\"shutdown\":true,\"reboot\":true}"));
            // The regex needs a nonzero uptime and a lastRequest that echoes the body posted
            // above.
            AppFixture.WaitFor(() => System.Text.RegularExpressions.Regex.IsMatch(app.PageText(((IBaseForm)statusMonitor).WebView).Substring(shown), "\"status\":\"RUN\",\"uptime\":[1-9][0-9]*,\"loggedIn\":true,\"lastRequest\":{\"shutdown\":true,\"reboot\":true}}"));
            Assert.Contains("receiveMessage({\"Message\":\"StatusMonitorData\",\"Data\":{\"typeNo\":\"FC7A-D16R4CS\"", app.PageText(((IBaseForm)statusMonitor).WebView).Substring(shown));
            // The status's type number becomes the current type, and closing the monitor clears it
            // again.
            Assert.Equal("FC7A-D16R4CS", MultiTypeHelper.Instance.CurrType);
            // Without --os-version the status calls for no OS update, unlike the next test.
            Assert.False(GlobalObjects.Instanse.NeedUpdateOS);

            // Closing brings the main window back, disposes each dependent dialog, clears the type
            // and logs out, and after that no polls follow.
            Send((IBaseForm)statusMonitor, "{\"action\":\"CloseDialog\"}");
            Assert.True(app.Ui(() => !statusMonitor.Visible && app.Main.Visible));
            Assert.Equal("", MultiTypeHelper.Instance.CurrType);
            Assert.All(Dependents.Select(DialogField), d => Assert.True(d.IsDisposed));
            AppFixture.WaitFor(() => device.Lines.Contains("POST /api/logout {}"));
            AssertPollingStopped(device);
        }
    }

    [Fact]
    public void ClosingTheBatchWindowWithAPendingOSUpdateRebootsTheControllerOnce()
    {
        LoadProgramFolderFiles();
        using (var device = new Device("--os-version 0.9.0"))
        {
            Form statusMonitor = Open(DialogEnums.StatusMonitorDialog);
            AppFixture.WaitFor(() => GlobalObjects.Instanse.NeedUpdateOS);
            Form batch = Open(DialogEnums.BatchOperationDialog, "Batch");
            // Set true so that the assert after the close shows the close cleared it.
            GlobalObjects.Instanse.UpdateStatusMonitorSucceed = true;
            try
            {
                Send((IBaseForm)batch, "{\"action\":\"CloseDialog\"}");
                // With NeedUpdateOS set, closing the batch window returns to the status monitor
                // and posts a reboot without shutdown.
                Assert.Same(statusMonitor, Current);
                AppFixture.WaitFor(() => device.Lines.Contains("POST /api/request {\"shutdown\":false,\"reboot\":true}"));
                Assert.False(GlobalObjects.Instanse.UpdateStatusMonitorSucceed);
                AssertPollingStopped(device);
                // A second Close of the same form must not post the reboot again; Assert.Single
                // checks that exactly one such line exists after a second's wait.
                app.Ui(() => batch.Close());
                Thread.Sleep(1000);
                Assert.Single(device.Lines, l => l == "POST /api/request {\"shutdown\":false,\"reboot\":true}");
            }
            finally
            {
                // Cleared by hand so that a pending OS update does not carry into later tests
                // through the shared globals.
                GlobalObjects.Instanse.NeedUpdateOS = false;
                Send((IBaseForm)statusMonitor, "{\"action\":\"CloseDialog\"}");
            }
        }
    }

    [Fact]
    public void ASlowControllerIsPolledAgainEachPeriodAndTheWindowsStayUsable()
    {
        LoadProgramFolderFiles();
        // --delay 3 makes each reply slower than the link's timeout, which the last test measures
        // as under 2.9 s.
        using (var device = new Device("--delay 3"))
        {
            Form statusMonitor = Open(DialogEnums.StatusMonitorDialog);
            int shown = app.PageText(((IBaseForm)statusMonitor).WebView).Length;
            try
            {
                // Three polls while no reply arrives show that a new request goes out each period
                // rather than waiting on the slow one; the longer timeout allows for the delay.
                AppFixture.WaitFor(() => device.Count("GET /api/status") >= 3, 30000);
                Assert.DoesNotContain("StatusMonitorData", app.PageText(((IBaseForm)statusMonitor).WebView).Substring(shown));
                // Opening and closing another dialog during the slow polls checks that they do not
                // block the UI thread.
                Form clock = Open(DialogEnums.InternalClockDialog);
                Send((IBaseForm)clock, "{\"action\":\"CloseDialog\"}");
            }
            finally
            {
                Send((IBaseForm)statusMonitor, "{\"action\":\"CloseDialog\"}");
            }
            Assert.True(app.Ui(() => app.Main.Visible && app.Main.Enabled));
        }
    }

    [Fact]
    public async Task RequestsFailAndAreLoggedWhenTheControllerIsAbsentSlowOrNotSignedByTheRootCA()
    {
        LoadProgramFolderFiles();
        var link = new HttpsCommunication();
        // Log length before the call, so only lines written afterwards can match the Contains
        // check.
        long log = LogLength;
        // A free port with nothing listening, so the request fails with HttpRequestException and
        // GetStatus gives null.
        GlobalFunctions.PreferenceIni.WriteValue("Ethernet", "Target IP Address", "127.0.0.1:" + Support.FreePort());
        Assert.Null(await link.GetStatus());
        Assert.Contains("/api/status: System.Net.Http.HttpRequestException", LogSince(log));

        using (var slow = new Device("--delay 3"))
        {
            log = LogLength;
            var watch = Stopwatch.StartNew();
            Assert.False(await link.SendRequest(false, true));
            // The call gives up between 0.5 s and 2.9 s, before the 3 s reply, and the timeout
            // shows in the log as TaskCanceledException.
            Assert.InRange(watch.ElapsedMilliseconds, 500, 2900);
            Assert.Contains("/api/request: System.Threading.Tasks.TaskCanceledException", LogSince(log));
        }

        // A controller signed by another CA fails the TLS check, so Logout returns false and no
        // POST line ever reaches it.
        using (var other = new Device("--pem \"" + Path.Combine(Support.BinDir, "data", "otherCA.pem") + "\""))
        {
            log = LogLength;
            Assert.False(await link.Logout());
            Assert.Contains("/api/logout: System.Net.Http.HttpRequestException", LogSince(log));
            Assert.DoesNotContain(other.Lines, l => l.StartsWith("POST"));
        }
    }
}
