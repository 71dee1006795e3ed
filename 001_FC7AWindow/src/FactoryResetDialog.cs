/*
 * Hosts the factory reset page in a WebView2 and keeps the form reusable by cancelling every
 * close. Unlike most dialogs, it posts through DialogServicesManager.PostDataToWebView, sending
 * AfterResettingFC7A with no payload on each reload. A close from the tree view close button
 * detaches the owner and closes the current child dialog.
 */
using Common;
using Common.WebMessage;
using Microsoft.Web.WebView2.WinForms;

namespace FC7AWindow
{
    public partial class FactoryResetDialog : Form, IBaseForm, IWebMessageWebview
    {

        private string htmlPath = string.Empty;
        /// <summary>
        /// This public field starts empty and is returned by reference through RequiredDialogs, so
        /// a change made through either one is seen by both.
        /// </summary>
        public List<DialogEnums> requiredDialogs = new();

        public FactoryResetDialog()
        {
            InitializeComponent();
            this.ControlBox = false;
            htmlPath = @"#/NetworkSearchFactoryReset";
        }

        string IBaseForm.HTMLPath { get => this.htmlPath; set => this.htmlPath = value; }
        public string DebugVUEServerUrl
        {
            get { return "http://localhost:5173/#/NetworkSearchFactoryReset"; }
        }

        public List<DialogEnums> RequiredDialogs
        {
            get { return this.requiredDialogs; }
        }

        public WebView2 WebView => this.webViewFactoryReset;

        public MessageWebviewEnums WebviewEnums => MessageWebviewEnums.FactoryResetDialog;

        public void ReloadWebView()
        {
            TorteRex.Common.Globals.DialogServicesManager.Instance.PostDataToWebView.Invoke(this.WebView, MessagePostEnums.AfterResettingFC7A, null);
        }

        public static async Task<FactoryResetDialog> CreateAsync()
        {
            var form = new FactoryResetDialog();
            await form.ExtensionsForm();
            return form;
        }

        private void FactoryResetDialog_FormClosing(object sender, FormClosingEventArgs e)
        {

            //点击close按钮时，不会执行Dispose()方法，只有close按钮可以触发此事件
            e.Cancel = e.CloseReason == CloseReason.UserClosing;

            //判断是否是通过点击Tree View节点的Close按钮来关闭窗体的
            if (TorteRex.Common.Globals.DialogServicesManager.Instance.WhetherisFromCloseButton)
            {
                // The owner link is cleared before CloseChildDialog runs, so WinForms no longer
                // minimizes or closes this form together with its former owner.
                this.Owner = null;
                TorteRex.Common.Globals.DialogServicesManager.Instance.CloseChildDialog(TorteRex.Common.Globals.DialogServicesManager.Instance.DialogForm);
            }
        }
    }
}
