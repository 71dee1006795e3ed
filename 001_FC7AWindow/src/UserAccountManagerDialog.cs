/*
 * Hosts the user account settings page in a dialog with no control box and marks it ready after
 * each page load. CreateAsync awaits ExtensionsForm before returning the form. ReloadWebView
 * creates the required dialogs and posts GotoUserAccountSettingsDialog. The readiness flag it sets
 * is shared with StatusMonitorDialog, which clears it before recreating this dialog. A user's close
 * request is cancelled, and disposal also disposes the web view.
 */
using Common;
using Common.Log;
using Common.WebMessage;
using FC7AWindow.CommonUtility;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FC7AWindow
{
    public partial class UserAccountManagerDialog : Form, IBaseForm, IWebMessageWebview
    {
        #region Varriable

        #region Private Varriable

        private string htmlPath = string.Empty;

        #endregion Private Varriable

        #endregion Varriable

        #region Constructors

        public UserAccountManagerDialog()
        {
            InitializeComponent();

            ControlBox = false;
            // Subscribed in the constructor, before CreateAsync awaits ExtensionsForm, so a
            // navigation started there is already observed.
            WebView.NavigationCompleted += Webview_NavigationCompleted;
            htmlPath = "#/UserAccountSettings";
        }

        public static async Task<UserAccountManagerDialog> CreateAsync()
        {
            var form = new UserAccountManagerDialog();
            await form.ExtensionsForm();
            return form;
        }

        #endregion Constructors

        #region (event)

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                e.Cancel = e.CloseReason == CloseReason.UserClosing;
            }
            catch (Exception ex)
            {
                LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace);
            }
        }

        #endregion (event)

        private void UserAccountManagerDialog_Disposed(object sender, EventArgs e)
        {
            WebView.Dispose();
        }

        public WebView2 WebView => webView2;

        public MessageWebviewEnums WebviewEnums => MessageWebviewEnums.UserAccountManagerDialog;

        string IBaseForm.HTMLPath { get => htmlPath; set => htmlPath = value; }

        public string DebugVUEServerUrl { get; } = "http://localhost:5173/#/UserAccountSettings";

        #region Interface DialogManager

        /// <summary>
        /// A fresh empty list on every read, so this dialog has no dependents to create.
        /// </summary>
        public List<DialogEnums> requiredDialogs => new();

        public List<DialogEnums> RequiredDialogs => requiredDialogs;

        #endregion Interface DialogManager

        /// <summary>
        /// Async void: callers cannot await it, and exceptions are logged here instead of reaching
        /// them.
        /// </summary>
        public async void ReloadWebView()
        {
            try
            {
                DialogManager.Instance.CreateRequiredDialog(requiredDialogs);

                await ServiceManager.WebMessageManager.Instance.PostMessageToJs(WebView, Common.WebMessage.MessagePostEnums.GotoUserAccountSettingsDialog);
            }
            catch (Exception ex)
            {
                LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace);
            }
        }

        private void Webview_NavigationCompleted(object sender, EventArgs e)
        {
            // Set on every completed navigation and never cleared here. After
            // StatusMonitorDialog.ReloadWebView resets it, true means the page has loaded since
            // that reset.
            Common.WebMessage.ActionMethods.Common.CommonActionMethods.IsUserAccountDialogReady = true;
        }
    }
}
