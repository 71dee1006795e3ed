/*
 * Hosts the login web page in a WebView2 and sends it the stored login data on each reload.
 * CreateAsync finishes setup through ExtensionsForm. ReloadWebView registers LoginDialog as
 * required and posts LoginDialogData as LoginInformation. The closing handler cancels a user's
 * close so the instance is reused. When the form is hidden after a cancelled login, the visibility
 * handler unregisters LoginDialog, undoing the registration made in ReloadWebView.
 */
using Common;
using Common.Globals;
using Common.WebMessage;
using Microsoft.Web.WebView2.WinForms;
using ServiceManager;
using TorteRex.Common.Globals;

namespace FC7AWindow
{
    public partial class LoginDialog : Form, IBaseForm, IWebMessageWebview
    {
        private string htmlPath = string.Empty;
        public LoginDialog()
        {
            InitializeComponent();
            this.ControlBox = false; // 禁用关闭按钮
            htmlPath = @"#/Login";
        }

        public WebView2 WebView => this.webView2;

        public MessageWebviewEnums WebviewEnums => MessageWebviewEnums.LoginDialog;

        string IBaseForm.HTMLPath { get => this.htmlPath; set => this.htmlPath = value; }

        public string DebugVUEServerUrl
        {
            get { return "http://localhost:5173/#/Login"; }
        }

        /// <summary>
        /// A new one-item list is built on each read, so the list passed to CreateRequiredDialog
        /// cannot be changed through this property.
        /// </summary>
        public List<DialogEnums> requiredDialogs => new() { DialogEnums.LoginDialog };

        public List<DialogEnums> RequiredDialogs => requiredDialogs;

        public static async Task<LoginDialog> CreateAsync()
        {
            var form = new LoginDialog();
            await form.ExtensionsForm();
            return form;
        }

        private void LoginDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                //点击close按钮时，不会执行Dispose()方法，只有close按钮可以触发此事件
                e.Cancel = e.CloseReason == CloseReason.UserClosing;

                //点击登录界面的X关闭时，视为取消登录
                if (DialogServicesManager.Instance.WhetherisFromCloseButton)
                {
                    DataBetweenWinformServicesManager.Instance.IsLoginCancelled = true;
                }
            }
            catch (Exception ex)
            {
                Common.Log.LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace!);
            }
        }

        private void LoginDialog_Disposed(object sender, EventArgs e)
        {
            WebView.Dispose();
        }

        /// <summary>
        /// This handler fires on both show and hide. Only a hide with IsLoginCancelled set does
        /// anything, so a hide after a successful login leaves LoginDialog registered.
        /// </summary>
        private void LoginDialog_VisibleChanged(object sender, EventArgs e)
        {
            //登录界面点击X关闭后
            if (!this.Visible)
            {
                if (DataBetweenWinformServicesManager.Instance.IsLoginCancelled)
                {
                    CommonUtility.DialogManager.Instance.UninitializeRequiredDialog(new List<DialogEnums> { DialogEnums.LoginDialog });
                }
            }
        }

        public async void ReloadWebView()
        {
            try
            {
                CommonUtility.DialogManager.Instance.CreateRequiredDialog(this.requiredDialogs);
                // LoginDialogData is read at the moment of the post, so the page receives whatever
                // value is stored when the dialog is reloaded.
                await WebMessageManager.Instance.PostMessageToJs(this.WebView, MessagePostEnums.LoginInformation, DataBetweenWinformServicesManager.Instance.LoginDialogData);
            }
            catch (Exception ex)
            {
                Common.Log.LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace!);
            }
        }
    }
}
