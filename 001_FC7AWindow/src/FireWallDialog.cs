/*
 * Shows firewall settings from the controller in an embedded web page, and reports a localized
 * error when that data is missing. ReloadWebView takes the FirewallSettings shared through
 * DataBetweenWinformServicesManager and posts them to the page as FirewallData.
 * NavigationCompleted sets IsFirewallDialogReady. A user's close is cancelled so the instance is
 * reused, and a close from the tree view close button also detaches the owner and closes the
 * current child dialog.
 */
using Common;
using Common.Communications;
using Common.Globals;
using Common.WebMessage;
using Common.WebMessage.ActionMethods.Common;
using Microsoft.Web.WebView2.WinForms;

namespace FC7AWindow
{
    public partial class FireWallDialog : Form,IBaseForm, IWebMessageWebview
    {
        private string htmlPath = string.Empty;
        /// <summary>
        /// for State Monitory Page jump to Firewall Dialog menu url
        /// </summary>
        public FireWallDialog()
        {
            InitializeComponent();
            this.ControlBox = false; // 禁用关闭按钮
            this.WebView.NavigationCompleted += Webview_NavigationCompleted;
            htmlPath = @"#/FireWall";
        }

        public WebView2 WebView => this.webView;

        public MessageWebviewEnums WebviewEnums => MessageWebviewEnums.FirewallDialog;

        public string DebugVUEServerUrl
        {
            get { return "http://localhost:5173/#/FireWall"; }
        }

        string IBaseForm.HTMLPath { get => this.htmlPath; set => this.htmlPath = value; }
        public List<DialogEnums> requiredDialogs => new();

        public List<DialogEnums> RequiredDialogs => requiredDialogs;

        public void ReloadWebView()
        {
            // FC7A 返回的消息数据
            if (DataBetweenWinformServicesManager.Instance.FirewallSettings is FirewallSettingsRes firewallSettingsRes)
            {
                TorteRex.Common.Globals.DialogServicesManager.Instance.PostDataToWebView.Invoke(this.webView, MessagePostEnums.FirewallData, firewallSettingsRes);
            }
            else
            {
                // firewall数据传到web端失败
                string messageBoxDescription = Common.LocalesLanguage.Manager.GetLangString("STATUSMONITOR_FIREWALL_MESSAGE_CONVERTERROR");
                // The message box runs in a background task that is not awaited, so ReloadWebView
                // returns at once without waiting for the user.
                _ = Task.Run(async () =>
                {
                    await TorteRex.Common.Globals.GlobalFunctions.InvokeShowMessageBox(this.webView, messageBoxDescription, "FC7A Utility Tool", MessageBoxButtons.OK, MessageBoxIcon.Error);
                });
            }
        }

        public static async Task<FireWallDialog> CreateAsync()
        {
            var form = new FireWallDialog();
            await form.ExtensionsForm();
            return form;
        }

        private void FireWallDialog_FormClosing(object sender, FormClosingEventArgs e)
        {

            //点击close按钮时，不会执行Dispose()方法，只有close按钮可以触发此事件
            e.Cancel = e.CloseReason == CloseReason.UserClosing;

            //判断是否是通过点击Tree View节点的Close按钮来关闭窗体的
            if (TorteRex.Common.Globals.DialogServicesManager.Instance.WhetherisFromCloseButton)
            {
                // The owner is cleared before the child dialog is closed, so WinForms stops tying
                // this form's minimize and close to its former owner.
                this.Owner = null;
                TorteRex.Common.Globals.DialogServicesManager.Instance.CloseChildDialog(TorteRex.Common.Globals.DialogServicesManager.Instance.DialogForm);
            }
        }

        private void Webview_NavigationCompleted(object? sender, EventArgs e)
        {
            CommonActionMethods.IsFirewallDialogReady = true;
        }
    }
}
