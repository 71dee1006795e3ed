/*
 * Feeds JSON messages to WebMessageManager.WebMessageProcessor as a page would, then checks the
 * window chain in DialogServicesManager (CurrentForm, ChildForms, PreDialogForm), each form's
 * owner and enabled state, and the receiveMessage and receiveResponse calls in page text. Open
 * sends from the current window's page, so each new dialog becomes a child of whatever is open.
 * Tests close what they open so the chain returns to the main window for the next test.
 * CloseMessageBox dismisses the program's modal boxes so an action blocked behind one can finish.
 */
using System.Reflection;
using Common;
using Common.Globals;
using Common.WebMessage.ReceiveMessageData.BackupAndRestoreActionDTO;
using FC7AWindow;
using FC7AWindow.CommonUtility;
using Microsoft.Web.WebView2.Core;
using ServiceManager;
using TorteRex.Common.Globals;
using Xunit;

/// <summary>
/// Page-to-program messages as a page sends them with chrome.webview.postMessage.
/// </summary>
public partial class AppTests
{
    /// <summary>
    /// The window whose page is active at the end of the chain; new dialogs open as its children.
    /// </summary>
    private Form Current => DialogServicesManager.Instance.DialogForm.CurrentForm;

    private void Send(IBaseForm form, string json)
    {
        // Runs the processor on the UI thread, where the forms it opens and hides live.
        app.UiAsync(() => WebMessageManager.Instance.WebMessageProcessor(form.WebView, json));
    }

    /// <summary>Sends OpenDialog from the current window's page and gives the form it opened.</summary>
    private Form Open(DialogEnums dialog, string title = "Title")
    {
        // The id "1" gives any response a fixed key, and the dialog is named by its enum name.
        Send((IBaseForm)Current, "{\"id\":\"1\",\"action\":\"OpenDialog\",\"data\":{\"dialog\":\"" + dialog + "\",\"title\":\"" + title + "\"}}");
        DialogForm chain = DialogServicesManager.Instance.DialogForm;
        // A new child is the last of ChildForms; when there is none, as for the batch window which
        // replaces the chain, the opened form is the new CurrentForm.
        Form opened = chain.ChildForms.LastOrDefault() ?? chain.CurrentForm;
        AppFixture.WaitFor(() => app.Ui(() => opened.Visible));
        return opened;
    }

    /// <summary>Waits for the message box the program shows, closes it and gives its text.</summary>
    private string CloseMessageBox()
    {
        // Found by type name among all open forms, and WaitFor polls until the program has shown
        // it.
        Form box = AppFixture.WaitFor(() => app.Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm")));
        // The box's text lives in the private msgbox_text field, so it is read by reflection.
        string text = app.Ui(() => (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
        Assert.Equal("FC7A Utility Tool", app.Ui(() => box.Text));
        app.Ui(() => box.Close());
        // Waits until the box has left OpenForms, so a later search cannot find this one again.
        AppFixture.WaitFor(() => app.Ui(() => !Application.OpenForms.Cast<Form>().Contains(box)));
        return text;
    }

    [Theory]
    [InlineData(DialogEnums.TargetIPAdressSettingsDialog, "GotoTargetIPAddressSettingsDialog", false)]
    [InlineData(DialogEnums.NetworkSettingsDialog, "NetworkSettingsDialogInitialize", true)]
    [InlineData(DialogEnums.InternalClockDialog, "InternalClock", true)]
    [InlineData(DialogEnums.LoginDialog, "LoginInformation", false)]
    [InlineData(DialogEnums.PasswordSettingsDialog, "PasswordSettingsDialogInitialize", true)]
    [InlineData(DialogEnums.UserAccountManagerDialog, "GotoUserAccountSettingsDialog", true)]
    [InlineData(DialogEnums.FactoryResetDialog, "AfterResettingFC7A", false)]
    [InlineData(DialogEnums.ZUTLoginDialog, "FirstSetZutAccount", false)]
    [InlineData(DialogEnums.SDMemoryCardSettingsDialog, "SDMemoryCardDialogInitialize", false)]
    [InlineData(DialogEnums.AddNewUserDialog, "AddNewUserDialog_Reload", false)]
    [InlineData(DialogEnums.AuditLogDialog, "AuditLogDialog_Reload", false)]
    [InlineData(DialogEnums.UpdateExpansionModulesDialog, "GoToUpdateExpansionModulesDialog", false)]
    [InlineData(DialogEnums.ErrorStatusDialog, "ErrorStatusDialog", false)]
    [InlineData(DialogEnums.AboutDialog, "AboutDialog_Reload", false)]
    public void PageOpensADialogAsAChildAndItsCloseButtonClosesIt(DialogEnums dialog, string message, bool fromStatusMonitor)
    {
        // The flag lives on a shared singleton; clearing it before opening makes the audit log
        // dialog load as not opened from the main window.
        DataBetweenWinformServicesManager.Instance.AuditLogDatas.IsOpenByMainForm = false;
        // Dialogs flagged true are opened from Status Monitor, so their owner is that window
        // rather than the main window.
        Form opener = fromStatusMonitor ? Open(DialogEnums.StatusMonitorDialog) : app.Main;
        try
        {
            Form child = Open(dialog, "Title " + dialog);
            Assert.True(app.Ui(() => child.Owner == opener && !opener.Enabled && child.Text == "Title " + dialog));
            // Polls until the page has loaded (its text starts with the title) and holds the
            // expected message, then returns that text.
            string page = AppFixture.WaitFor(() => app.PageText(((IBaseForm)child).WebView) is string text && text.StartsWith("FC7A Utility Tool") && IndexOf(text, message) > 0 ? text : null);
            // BeforeLoad must lie between 0 and just before the expected message, i.e. it was
            // posted first.
            Assert.InRange(IndexOf(page, "BeforeLoad"), 0, IndexOf(page, message) - 1);

            Send((IBaseForm)child, "{\"action\":\"CloseDialog\"}");
            AppFixture.WaitFor(() => app.Ui(() => !child.Visible && opener.Enabled));
            Assert.Empty(DialogServicesManager.Instance.DialogForm.ChildForms);
        }
        finally
        {
            // Closes Status Monitor even on failure, so the chain is back at the main window.
            if (fromStatusMonitor) Send((IBaseForm)opener, "{\"action\":\"CloseDialog\"}");
        }
        Assert.Same(app.Main, Current);
    }

    [Fact]
    public void BatchOperationOpensAsAWindowAndItsCloseButtonGoesBack()
    {
        // Opening twice checks that the batch window can be reopened after its close button has
        // sent it back.
        for (int opening = 0; opening < 2; opening++)
        {
            Form batch = Open(DialogEnums.BatchOperationDialog, "Batch");
            // Set here so the final check shows that CloseDialog clears it.
            DataBetweenWinformServicesManager.Instance.IsFromBatchOperation = true;
            Assert.True(app.Ui(() => !app.Main.Visible && batch.Text == "Batch"));
            // The main window is kept as the current form of the previous chain, which the close
            // returns to.
            Assert.Same(app.Main, DialogServicesManager.Instance.DialogForm.PreDialogForm.CurrentForm);
            AppFixture.WaitFor(() => IndexOf(app.PageText(((IBaseForm)batch).WebView), "DialogsActivatedEvent") > IndexOf(app.PageText(((IBaseForm)batch).WebView), "BeforeLoad"));

            // The window's own close box closes nothing.
            app.Ui(() => batch.Close());
            Assert.True(app.Ui(() => batch.Visible && !app.Main.Visible));

            Send((IBaseForm)batch, "{\"action\":\"CloseDialog\"}");
            // Checked at once: the main window must be shown again by the time the CloseDialog
            // message has been handled.
            Assert.True(app.Ui(() => !batch.Visible && app.Main.Visible));
            Assert.Same(app.Main, Current);
            Assert.False(DataBetweenWinformServicesManager.Instance.IsFromBatchOperation);
        }
    }

    [Fact]
    public void CloseDialogHidesThePagesOwnDialogWhenALaterChildIsOpen()
    {
        Form statusMonitor = Open(DialogEnums.StatusMonitorDialog);
        Form accounts = Open(DialogEnums.UserAccountManagerDialog);
        // Sent from the accounts page, so AddNewUser becomes a child of the accounts dialog.
        Send((IBaseForm)accounts, "{\"action\":\"OpenDialog\",\"data\":{\"dialog\":\"AddNewUserDialog\"}}");
        Form addUser = DialogServicesManager.Instance.DialogForm.ChildForms.Last();
        AppFixture.WaitFor(() => app.Ui(() => addUser.Visible));

        Send((IBaseForm)accounts, "{\"action\":\"CloseDialog\"}");
        // Closing the accounts dialog while its child is open hides only that dialog; Status
        // Monitor stays disabled because a child is still showing.
        Assert.True(app.Ui(() => !accounts.Visible && addUser.Visible && !statusMonitor.Enabled));
        Send((IBaseForm)addUser, "{\"action\":\"CloseDialog\"}");
        // Once the last child closes, Status Monitor is enabled again.
        Assert.True(app.Ui(() => !addUser.Visible && statusMonitor.Enabled));
        Send((IBaseForm)statusMonitor, "{\"action\":\"CloseDialog\"}");
    }

    [Fact]
    public void ZUTLoginCloseButtonGivesAPendingLoginEmptyCredentialsOnce()
    {
        var given = new List<ZUTAccountRequest>();
        // Replaces the pending login callback with one that records each request it receives.
        DialogServicesManager.Instance.ActZUTAccountLogin = given.Add;
        Form zut = Open(DialogEnums.ZUTLoginDialog);
        Send((IBaseForm)zut, "{\"action\":\"CloseDialog\"}");
        Assert.True(app.Ui(() => !zut.Visible && zut.Owner == null && app.Main.Enabled));
        // Exactly one request with an empty user name and password shows the close gave the
        // pending login empty credentials once.
        Assert.Equal(("", ""), (given.Single().Username, given.Single().Password));
        // The callback is cleared after use, so a second close cannot call it.
        Assert.Null(DialogServicesManager.Instance.ActZUTAccountLogin);
    }

    [Fact]
    public void FirewallShowsTheControllersSettingsAndWithoutThemTheConversionErrorBox()
    {
        LoadProgramFolderFiles();
        Form statusMonitor, firewall;
        // Only inside this block does the controller report settings, enabled with port 443
        // allowed.
        using (new Device())
        {
            statusMonitor = Open(DialogEnums.StatusMonitorDialog);
            firewall = Open(DialogEnums.FireWallDialog);
            Assert.True(app.Ui(() => firewall.Owner == statusMonitor && !statusMonitor.Enabled));
            AppFixture.WaitFor(() => app.PageText(((IBaseForm)firewall).WebView).Contains("receiveMessage({\"Message\":\"FirewallData\",\"Data\":{\"enabled\":true,\"allowedPorts\":[443]}})"));
            Send((IBaseForm)firewall, "{\"action\":\"CloseDialog\"}");
        }

        // Text the page already holds is skipped, so the check below sees only what the second
        // opening posted.
        int shown = app.PageText(((IBaseForm)firewall).WebView).Length;
        Open(DialogEnums.FireWallDialog);
        // Without the device the settings cannot be converted, so the error box appears instead of
        // the data.
        Assert.Equal(LocalesLanguage.Manager.GetLangString("STATUSMONITOR_FIREWALL_MESSAGE_CONVERTERROR"), CloseMessageBox());
        Assert.DoesNotContain("FirewallData", app.PageText(((IBaseForm)firewall).WebView).Substring(shown));
        Send((IBaseForm)firewall, "{\"action\":\"CloseDialog\"}");
        Assert.True(app.Ui(() => !firewall.Visible && statusMonitor.Enabled));
        Send((IBaseForm)statusMonitor, "{\"action\":\"CloseDialog\"}");
    }

    [Fact]
    public void LoginDialogHiddenAfterACancelledLoginIsReleased()
    {
        Form login = Open(DialogEnums.LoginDialog);
        Send((IBaseForm)login, "{\"action\":\"CloseDialog\"}");
        // Closing the login dialog marks the login as cancelled in the shared data.
        Assert.True(DataBetweenWinformServicesManager.Instance.IsLoginCancelled);
        // DialogManager's private loginDialog field still holds the form that was shown, which
        // must now be disposed.
        var released = (Form)typeof(DialogManager).GetField("loginDialog", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(DialogManager.Instance);
        Assert.True(app.Ui(() => released.IsDisposed && !login.Visible && app.Main.Enabled));

        Form again = Open(DialogEnums.LoginDialog);
        // Reopening must give a live form, not the disposed one.
        Assert.True(app.Ui(() => again.Visible && !again.IsDisposed && !app.Main.Enabled));
        Send((IBaseForm)again, "{\"action\":\"CloseDialog\"}");
        Assert.True(app.Ui(() => !again.Visible && app.Main.Enabled));
    }

    [Fact]
    public void ClipboardTextIsTheAnswer()
    {
        app.Ui(() => Clipboard.SetText("copied text"));
        // The id "clip-1" must come back as the first argument of receiveResponse.
        Send(app.Main, "{\"id\":\"clip-1\",\"action\":\"GetClipboardText\"}");
        Assert.Contains("receiveResponse(\"clip-1\", {\"Result\":true,\"Data\":\"copied text\",\"ErrorMessage\":null})", app.PageText(app.Main.WebView));
    }

    [Fact]
    public void MalformedUnknownAndUnansweredMessagesAreLoggedAndTheProgramGoesOn()
    {
        // Has an id, so the unknown action is answered with a failure naming it.
        Send(app.Main, "{\"id\":\"bad-1\",\"action\":\"NoSuchAction\"}");
        // Cannot be parsed, so no id is read and no response can be sent.
        Send(app.Main, "{not json");
        // Without an id nothing is answered, so the action's name never reaches the page.
        Send(app.Main, "{\"action\":\"NoSuchAction2\"}");
        // An unknown dialog name gets a failure response and opens no child.
        Send(app.Main, "{\"id\":\"bad-2\",\"action\":\"OpenDialog\",\"data\":{\"dialog\":\"NoSuchDialog\"}}");
        string page = app.PageText(app.Main.WebView);
        Assert.Contains("receiveResponse(\"bad-1\", {\"Result\":false,\"Data\":null,\"ErrorMessage\":\"Unknown action: NoSuchAction\"})", page);
        Assert.Contains("receiveResponse(\"bad-2\", {\"Result\":false", page);
        Assert.DoesNotContain("NoSuchAction2", page);
        Assert.True(app.Ui(() => app.Main.Visible && app.Main.Enabled));
        Assert.Empty(DialogServicesManager.Instance.DialogForm.ChildForms);
    }

    [Fact]
    public void MessagesAndAnswersSentFromAnotherThreadReachThePage()
    {
        var view = app.Main.WebView;
        // Both calls come from thread-pool threads and are waited on before the page text is read.
        Task.Run(() => WebMessageManager.Instance.PostMessageToJs(view, Common.WebMessage.MessagePostEnums.StatusMonitorData, "from a worker")).Wait();
        Task.Run(() => WebMessageManager.Instance.WebMessageProcessor(view, "{\"id\":\"worker-1\",\"action\":\"NoSuchAction\"}")).Wait();
        string page = app.PageText(view);
        Assert.Contains("receiveMessage({\"Message\":\"StatusMonitorData\",\"Data\":\"from a worker\"})", page);
        Assert.Contains("receiveResponse(\"worker-1\", {\"Result\":false", page);
    }

    [Fact]
    public void ContextMenuKeepsTheTextBoxCommandsAndShowsNoneOutsideATextBox()
    {
        var shown = new List<string>();
        var handled = new List<bool>();
        CoreWebView2 core = app.Ui(() => app.Main.WebView.CoreWebView2);
        // Records each menu's item names and whether it arrived handled, then marks it handled so
        // no menu stays open.
        EventHandler<CoreWebView2ContextMenuRequestedEventArgs> after = (s, e) =>
        {
            shown.Add(string.Join(",", e.MenuItems.Select(i => i.Name)));
            handled.Add(e.Handled);
            e.Handled = true;
        };
        // OnMouseUp is protected, so the right-button release is raised by reflection.
        MethodInfo mouseUp = typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance);
        app.Ui(() =>
        {
            core.ContextMenuRequested += after;
            // Each TextBox child of the WebView gets a right-button release, last first; the two
            // menus recorded show the first kept the edit commands unhandled and the second
            // arrived handled with only navigation items.
            foreach (TextBox box in app.Main.WebView.Controls.OfType<TextBox>().Reverse())
            {
                mouseUp.Invoke(box, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0) });
            }
            core.ContextMenuRequested -= after;
        });
        Assert.Equal(new[] { "undo,cut,copy,paste,selectAll", "back,reload,saveAs" }, shown);
        Assert.Equal(new[] { false, true }, handled);
    }

    [Fact]
    public void ANavigationThatDoesNotCompleteIn10SecondsIsRetriedOnTheFormsRoute()
    {
        Form about = Open(DialogEnums.AboutDialog);
        CoreWebView2 core = app.Ui(() => ((IBaseForm)about).WebView.CoreWebView2);
        // The form's route before the stray navigation, which the retry must return to.
        string route = app.Ui(() => core.Source);
        var completed = new List<bool>();
        app.Ui(() =>
        {
            core.NavigationCompleted += (s, e) => completed.Add(e.IsSuccess);
            core.Navigate("http://unreachable.invalid/");
        });
        // Nine seconds pass with no completion, showing nothing ends the navigation before ten
        // seconds.
        Thread.Sleep(9000);
        Assert.Empty(completed);
        // Allows five more seconds for the retry's navigation to complete.
        AppFixture.WaitFor(() => app.Ui(() => completed.Count == 1), 5000);
        // One successful completion, with the source back at the saved route.
        Assert.Equal((true, route), (completed[0], app.Ui(() => core.Source)));
        Assert.EndsWith("#/AboutDialog", route);
        Send((IBaseForm)about, "{\"action\":\"CloseDialog\"}");
    }
}
