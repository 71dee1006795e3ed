/*
 * Shows the expansion module update page in a dialog with no control box. CreateAsync awaits
 * ExtensionsForm before returning the form. ReloadWebView creates the required dialogs and then
 * posts GoToUpdateExpansionModulesDialog so the page switches to this view. A user's close request
 * is cancelled, and disposing the form disposes its web view.
 */
using Common;
using Common.Log;
using Common.WebMessage;
using FC7AWindow.CommonUtility;
using Microsoft.Web.WebView2.WinForms;
using ServiceManager;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FC7AWindow
{
    public partial class UpdateExpansionModulesDialog : Form, IBaseForm, IWebMessageWebview
    {
        #region Varriable

        #region Private Varriable

        private string htmlPath = string.Empty;

        #endregion Private Varriable

        #endregion Varriable

        #region IBaseForm

        string IBaseForm.HTMLPath { get => htmlPath; set => htmlPath = value; }

        public WebView2 WebView => webView2;

        public MessageWebviewEnums WebviewEnums => MessageWebviewEnums.UpdateExpansionModulesDialog;

        public string DebugVUEServerUrl { get; } = "http://localhost:5173/#/UpdateExpansionModulesDialog";

        #region Interface DialogManager

        /// <summary>
        /// Returns a new empty list on each read, so CreateRequiredDialog in ReloadWebView has
        /// nothing to create.
        /// </summary>
        public List<DialogEnums> requiredDialogs => new();

        public List<DialogEnums> RequiredDialogs => requiredDialogs;

        #endregion Interface DialogManager

        #endregion IBaseForm

        #region Constructors

        public UpdateExpansionModulesDialog()
        {
            InitializeComponent();
            ControlBox = false;
            htmlPath = "#/UpdateExpansionModulesDialog";
        }

        public static async Task<UpdateExpansionModulesDialog> CreateAsync()
        {
            var form = new UpdateExpansionModulesDialog();
            await form.ExtensionsForm();
            return form;
        }

        #endregion Constructors

        #region (event)

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // A user's close, Close() included, is cancelled, so Close never removes this
                // dialog; disposal ends it, and the Disposed handler then disposes the web view.
                // Shutdown, application exit and the owner's close are not cancelled.
                e.Cancel = e.CloseReason == CloseReason.UserClosing;
            }
            catch (Exception ex)
            {
                LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace);
            }
        }

        private void UpdateExpansionModulesDialog_Disposed(object sender, EventArgs e)
        {
            WebView.Dispose();
        }

        #endregion (event)

        /// <summary>
        /// Async void: the caller cannot await the post, and any exception from creating dialogs or
        /// posting is logged rather than thrown.
        /// </summary>
        public async void ReloadWebView()
        {
            try
            {
                DialogManager.Instance.CreateRequiredDialog(requiredDialogs);

                // Runs only after CreateRequiredDialog returns, so the message is posted once the
                // required dialogs exist.
                await WebMessageManager.Instance.PostMessageToJs(WebView, MessagePostEnums.GoToUpdateExpansionModulesDialog);
            }
            catch (Exception ex)
            {
                LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace);
            }
        }
    }
}
