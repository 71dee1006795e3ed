/*
 * Runs the program's main window in this test process through AppFixture and checks its page,
 * resource handler, language menu, child dialogs and shutdown. Every WinForms access is marshalled
 * onto the UI thread with app.Ui or app.UiAsync, and asynchronous results are polled with
 * AppFixture.WaitFor. Messages a page has received are found by scanning its text for
 * receiveMessage calls, and their positions give the order of arrival. The shutdown test ends
 * Program.Main, so no test that runs after it can use the window.
 */
using Common;
using FC7AWindow;
using Microsoft.Web.WebView2.Core;
using ServiceManager;
using TorteRex.Common.Globals;
using Xunit;

/// <summary>
/// The FC7A Utility Tool as Program.Main starts it in this process: its main window, menus and
/// dialogs.
/// </summary>
[TestCaseOrderer("CloseLast", "Tests")]
public partial class AppTests : IClassFixture<AppFixture>
{
    /// <summary>
    /// One fixture serves every test in the class, so they share one running program and all of its
    /// state.
    /// </summary>
    private readonly AppFixture app;

    public AppTests(AppFixture app)
    {
        this.app = app;
    }

    private ToolStripMenuItem MenuItem(string name)
    {
        // Declared as null first so the lambda can call itself; it flattens each item followed by
        // all of its nested DropDownItems, depth first.
        Func<ToolStripItemCollection, IEnumerable<ToolStripMenuItem>> all = null;
        all = items => items.OfType<ToolStripMenuItem>().SelectMany(i => new[] { i }.Concat(all(i.DropDownItems)));
        // Single throws when no item, or more than one, has the name.
        return app.Ui(() => all(app.Main.MainMenuStrip.Items).Single(i => i.Name == name));
    }

    private T OpenChild<T>(string menuItem) where T : Form
    {
        ToolStripMenuItem item = MenuItem(menuItem);
        app.Ui(() => item.PerformClick());
        // WaitFor retries while no visible form of type T is open, i.e. until the click has shown
        // it.
        return AppFixture.WaitFor(() => app.Ui(() => Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible)));
    }

    private void ClosePage(IBaseForm form)
    {
        app.UiAsync(() => WebMessageManager.Instance.WebMessageProcessor(form.WebView, "{\"action\":\"CloseDialog\"}"));
        // The main window is disabled while a child is open, so its being enabled again marks the
        // close as finished.
        AppFixture.WaitFor(() => app.Ui(() => !((Form)form).Visible && app.Main.Enabled));
    }

    private static int IndexOf(string text, string message)
    {
        // The start of the receiveMessage call for that message name, or -1 if it was never
        // posted; comparing two results checks order, e.g. BeforeLoad before a reload message.
        return text.IndexOf("receiveMessage({\"Message\":\"" + message + "\"", StringComparison.Ordinal);
    }

    [Fact]
    public void MainWindowReplacesTheLoadingImageWithThePageAndPostsPathDetail()
    {
        Assert.True(app.Ui(() => !app.Main.Controls["loadingImage"].Visible && app.Main.MainMenuStrip.Visible));
        string page = app.PageText(app.Main.WebView);
        Assert.StartsWith("FC7A Utility Tool", page);
        // Greater than zero rather than non-negative, because the text starts with the title, not
        // with a message.
        Assert.True(IndexOf(page, "PATH_DETAIL") > 0);
    }

    [Fact]
    public void ResourceHandlerServesBundledFilesWithTheirTypeAndAnswers404ForOthers()
    {
        var responses = new List<CoreWebView2WebResourceResponse>();
        var completed = new List<CoreWebView2NavigationCompletedEventArgs>();
        CoreWebView2 core = app.Ui(() => app.Main.WebView.CoreWebView2);
        string host = app.Ui(() => new Uri(new Uri(core.Source), "/").ToString());
        app.Ui(() =>
        {
            core.WebResourceRequested += (s, e) => responses.Add(e.Response);
            core.NavigationCompleted += (s, e) => completed.Add(e);
            // The second navigation starts only after the first completes, so index 0 of both
            // lists belongs to missing.js and index 1 to index.html.
            core.Navigate(host + "missing.js");
        });
        AppFixture.WaitFor(() => app.Ui(() => completed.Count == 1));
        app.Ui(() => core.Navigate(host + "index.html"));
        AppFixture.WaitFor(() => app.Ui(() => completed.Count == 2));
        Assert.Equal((404, false), (responses[0].StatusCode, completed[0].IsSuccess));
        Assert.Equal((200, true), (responses[1].StatusCode, completed[1].IsSuccess));
        Assert.Equal("Content-Type: text/html\r\nCache-Control: no-store", responses[1].Headers);
    }

    [Fact]
    public void LanguageMenuSavesTheLanguagePutsItInForceAndRelabelsTheMenu()
    {
        ToolStripMenuItem chinese = MenuItem("chineseToolStripMenuItem");
        ToolStripMenuItem options = MenuItem("optionsToolStripMenuItem");
        // Text posted before this point is skipped below, so the count only sees what the two
        // clicks post.
        int before = app.PageText(app.Main.WebView).Length;
        try
        {
            app.Ui(() => chinese.PerformClick());
            AppFixture.WaitFor(() => app.Ui(() => options.Text == "选项"));
            Assert.Equal(Languages.Chinese, LocalesLanguage.Manager.SelectedLang);
            Assert.Contains("Language=Chinese", File.ReadAllText(app.PreferenceIni));
            Assert.True(app.Ui(() => chinese.Checked && !MenuItem("englishToolStripMenuItem").Checked));

            // The language in force again: nothing is posted or saved, the menu is relabelled.
            File.WriteAllText(app.PreferenceIni, "[Common]\nLanguage=Chinese\n");
            // Cleared so a relabel by the second click is visible even though the label text would
            // not change.
            app.Ui(() => options.Text = string.Empty);
            app.Ui(() => chinese.PerformClick());
            // Checked without waiting: the relabel must already have happened when the click
            // returns.
            Assert.Equal("选项", app.Ui(() => options.Text));
            string page = app.PageText(app.Main.WebView).Substring(before);
            // Exactly one language post since the snapshot, from the first click, shows the
            // repeated click posted none.
            Assert.Single(page.Split('\n'), l => l.Contains("NETWORK_SEARCH_LOCALE_LANGUAGES\",\"Data\":2"));
        }
        finally
        {
            app.Ui(() => MenuItem("englishToolStripMenuItem").PerformClick());
        }
        // Waited on outside finally, so the English labels are back before the next test reads
        // them.
        AppFixture.WaitFor(() => app.Ui(() => options.Text == "Options"));
    }

    [Fact]
    public void VersionOpensTheAboutDialogAsAChildOfTheMainWindow()
    {
        AboutDialog about = OpenChild<AboutDialog>("aboutToolStripMenuItem");
        // The dialog is owned by the main window, and the main window stays disabled while it is
        // open.
        Assert.True(app.Ui(() => about.Owner == app.Main && !app.Main.Enabled));
        Assert.Contains(about, DialogServicesManager.Instance.DialogForm.ChildForms);
        Assert.Equal(LocalesLanguage.Manager.GetLangString("ABOUT_DIALOG_TOOL_TITLE"), app.Ui(() => about.Text));
        // Centred on the main window with integer division, e.g. main at (100,100) sized 800x600
        // and dialog 400x300 gives (100+400-200, 100+300-150) = (300,250).
        Point centre = app.Ui(() => new Point(app.Main.Left + app.Main.Width / 2 - about.Width / 2, app.Main.Top + app.Main.Height / 2 - about.Height / 2));
        Assert.Equal(centre, app.Ui(() => about.Location));
        AppFixture.WaitFor(() => IndexOf(app.PageText(about.WebView), "AboutDialog_Reload") > IndexOf(app.PageText(about.WebView), "BeforeLoad"));
        ClosePage(about);
    }

    [Fact]
    public void FunctionMenuOpensTheSDCardAndAuditLogDialogs()
    {
        SDMemoryCardDialog sdCard = OpenChild<SDMemoryCardDialog>("sdCardToolStripMenuItem1");
        Assert.True(app.Ui(() => sdCard.Owner == app.Main && !app.Main.Enabled));
        Assert.Equal(LocalesLanguage.Manager.GetLangString("SDCARD_CONFIGURE_TITLE"), app.Ui(() => sdCard.Text));
        AppFixture.WaitFor(() => IndexOf(app.PageText(sdCard.WebView), "SDMemoryCardDialogInitialize") > IndexOf(app.PageText(sdCard.WebView), "BeforeLoad"));
        ClosePage(sdCard);

        AuditLogDialog auditLog = OpenChild<AuditLogDialog>("openLocalAuditLogsToolStripMenuItem");
        Assert.True(app.Ui(() => auditLog.Owner == app.Main && !app.Main.Enabled));
        // The audit log page must receive the reload marked as opened from the main window, with
        // an empty path and an empty list.
        AppFixture.WaitFor(() => app.PageText(auditLog.WebView).Contains("receiveMessage({\"Message\":\"AuditLogDialog_ReloadFromMainForm\",\"Data\":{\"IsOpenByMainForm\":true,\"FilePath\":\"\",\"AuditLogLst\":[]}})"));
        ClosePage(auditLog);
    }

    [Fact]
    public void ADialogOpenedOffScreenIsPulledOntoTheScreen()
    {
        Point before = app.Ui(() => app.Main.Location);
        try
        {
            // Moves the main window far left of the screen so a centred dialog would start
            // off-screen.
            app.Ui(() => app.Main.Location = new Point(-2000, 200));
            AboutDialog about = OpenChild<AboutDialog>("aboutToolStripMenuItem");
            Rectangle area = app.Ui(() => Screen.PrimaryScreen.WorkingArea);
            // X is pulled to the working area's left edge while Y stays centred on the main
            // window, whose top is 200.
            Assert.Equal(new Point(area.Left, 200 + app.Main.Height / 2 - about.Height / 2), app.Ui(() => about.Location));
            ClosePage(about);
        }
        finally
        {
            // Restored in finally so later placement checks start from the original position.
            app.Ui(() => app.Main.Location = before);
        }
    }

    [Fact]
    public void ClosingTheMainWindowDisposesEveryDialogAndEndsTheProgram()
    {
        // Gathers every private Form-typed field of DialogManager, i.e. the dialog objects it
        // holds, before the close disposes them.
        var dialogs = typeof(FC7AWindow.CommonUtility.DialogManager).GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .Where(f => typeof(Form).IsAssignableFrom(f.FieldType)).Select(f => (Form)f.GetValue(FC7AWindow.CommonUtility.DialogManager.Instance)).ToList();
        // Seventeen such fields exist; a change in that number fails here before the disposal
        // check runs.
        Assert.Equal(17, dialogs.Count);
        // Captured before closing, because the manager's process is what must exit afterwards.
        var helpServer = HelpField<System.Diagnostics.Process>("_serverProcess");
        app.Ui(() => app.Main.Close());
        // The UI thread ending within 20 seconds means Program.Main returned after the close.
        Assert.True(app.UiThread.Join(20000), "Program.Main did not return");
        Assert.All(dialogs, d => Assert.True(d.IsDisposed, d.Name));
        Assert.True(helpServer.WaitForExit(5000), "the help server is still running");
    }
}
