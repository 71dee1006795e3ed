/*
 * Hosts the internal clock web page in a WebView2 that is kept instead of closed. CreateAsync
 * completes setup through ExtensionsForm. The first finished navigation sets
 * CommonActionMethods.IsInternalClockReady. ReloadWebView posts the InternalClock message without
 * a payload each time the dialog is reused, and disposing the form also disposes the web view.
 */
using Common;
using Common.WebMessage;
using Common.WebMessage.ActionMethods.Common;
using Microsoft.Web.WebView2.WinForms;
using ServiceManager;

namespace FC7AWindow
{
    public partial class InternalClockDialog : Form, IBaseForm, IWebMessageWebview
    {
        private string htmlPath = string.Empty;
        public InternalClockDialog()
        {
            InitializeComponent();
            this.ControlBox = false;
            // The handler is hooked in the constructor, before CreateAsync runs ExtensionsForm, so
            // it is in place for any navigation that setup starts.
            this.WebView.NavigationCompleted += Webview_NavigationCompleted;
            htmlPath = @"#/InternalClock";
        }

        string IBaseForm.HTMLPath { get => this.htmlPath; set => this.htmlPath = value; }

        public WebView2 WebView => this.webView2;

        public MessageWebviewEnums WebviewEnums => MessageWebviewEnums.InternalClockDialog;
        public string DebugVUEServerUrl
        {
            get { return "http://localhost:5173/#/InternalClock"; }
        }

        /// <summary>
        /// An empty list is returned on every read, so CreateRequiredDialog receives nothing to
        /// create.
        /// </summary>
        public List<DialogEnums> requiredDialogs => new();

        public List<DialogEnums> RequiredDialogs => requiredDialogs;

        public static async Task<InternalClockDialog> CreateAsync()
        {
            var form = new InternalClockDialog();
            await form.ExtensionsForm();
            return form;
        }

        /// <summary>
        /// With the control box removed, closes requested by code or by the system reach this
        /// handler and are refused, so the form and its web view stay alive.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                //点击close按钮时，不会执行Dispose()方法，只有close按钮可以触发此事件
                e.Cancel = e.CloseReason == CloseReason.UserClosing;
            }
            catch (Exception ex)
            {
                Common.Log.LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace!);
            }
        }

        private void InternalClockDialog_Disposed(object sender, EventArgs e)
        {
            WebView.Dispose();
        }

        public async void ReloadWebView()
        {
            try
            {
                CommonUtility.DialogManager.Instance.CreateRequiredDialog(this.requiredDialogs);
                await WebMessageManager.Instance.PostMessageToJs(this.WebView, MessagePostEnums.InternalClock, null);
            }
            catch (Exception ex)
            {
                Common.Log.LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace!);
            }
        }

        private void Webview_NavigationCompleted(object? sender, EventArgs e)
        {
            CommonActionMethods.IsInternalClockReady = true;
        }
    }
}
