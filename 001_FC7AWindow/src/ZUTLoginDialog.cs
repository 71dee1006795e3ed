/*
 * Hosts the ZUT login page and works through DialogServicesManager state. ReloadWebView posts
 * FirstSetZutAccount to the page with a null payload. A user's close request is cancelled. A
 * close-button close detaches the owner, closes the current child dialog and, if a login callback
 * is pending, invokes it once with empty username and password and then clears it.
 */
using Common;
using Common.WebMessage;
using Common.WebMessage.ReceiveMessageData.BackupAndRestoreActionDTO;
using TorteRex.Common.Globals;
using Microsoft.Web.WebView2.WinForms;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FC7AWindow
{
    public partial class ZUTLoginDialog : Form, IBaseForm, IWebMessageWebview
    {
        #region Varriable

        #region Private Varriable

        private string htmlPath = string.Empty;

        #endregion Private Varriable

        #endregion Varriable

        #region Constructors

        public ZUTLoginDialog()
        {
            InitializeComponent();
            ControlBox = false;
            htmlPath = "#/ZUTLoginDialog";
        }

        #endregion Constructors

        #region IBaseForm

        string IBaseForm.HTMLPath { get => htmlPath; set => htmlPath = value; }

        public string DebugVUEServerUrl { get; } = "http://localhost:5173/#/ZUTLoginDialog";

        #region Interface DialogManager

        /// <summary>
        /// A field rather than an expression-bodied property, so every read returns the same list
        /// instance.
        /// </summary>
        private List<DialogEnums> requiredDialogs = new();

        public List<DialogEnums> RequiredDialogs => requiredDialogs;

        #endregion Interface DialogManager

        #endregion IBaseForm

        #region IWebMessageWebview

        public WebView2 WebView => zutLoginWebview;

        public MessageWebviewEnums WebviewEnums => MessageWebviewEnums.ZUTLoginDialog;

        /// <summary>
        /// There is no try/catch here, so an exception from PostDataToWebView reaches the caller.
        /// </summary>
        public void ReloadWebView()
        {
            DialogServicesManager.Instance.PostDataToWebView(
                WebView,
                MessagePostEnums.FirstSetZutAccount,
                null);
        }

        #endregion IWebMessageWebview

        public static async Task<ZUTLoginDialog> CreateAsync()
        {
            var form = new ZUTLoginDialog();
            await form.ExtensionsForm();
            return form;
        }

        private void ZUTLoginDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = e.CloseReason == CloseReason.UserClosing;
            if (DialogServicesManager.Instance.WhetherisFromCloseButton)
            {
                // With the owner cleared, this form no longer minimizes, closes or stays on top
                // together with its former owner.
                Owner = null;

                DialogServicesManager.Instance.CloseChildDialog(DialogServicesManager.Instance.DialogForm);

                if (DialogServicesManager.Instance.ActZUTAccountLogin != null)
                {
                    DialogServicesManager.Instance.ActZUTAccountLogin(new ZUTAccountRequest
                    {
                        Username = string.Empty,
                        Password = string.Empty,
                    });
                    // Cleared after the call so a later close finds no callback and cannot invoke
                    // it a second time.
                    DialogServicesManager.Instance.ActZUTAccountLogin = null;
                }
            }
        }
    }
}
