/*
 * Hosts the error status web page in a WebView2 that can only be hidden, not closed: the control
 * box is removed and user closes are cancelled. CreateAsync finishes setup through ExtensionsForm.
 * NavigationCompleted marks the page as ready in CommonActionMethods.IsErrorStatusDialogReady.
 * ReloadWebView posts the ErrorStatusDialog message to the page whenever the dialog is reused.
 */
using Common;
using Common.WebMessage;
using Common.WebMessage.ActionMethods.Common;
using Microsoft.Web.WebView2.WinForms;
using ServiceManager;

namespace FC7AWindow
{
    public partial class ErrorStatusDialog : Form,IBaseForm, IWebMessageWebview
    {
        private string htmlPath = string.Empty;

        public ErrorStatusDialog()
        {
            InitializeComponent();
            this.ControlBox = false; // 禁用关闭按钮
            // The handler is subscribed before CreateAsync runs ExtensionsForm, so it is in place
            // for the first navigation. Nothing here clears the flag, so it stays true afterwards.
            this.WebView.NavigationCompleted += Webview_NavigationCompleted;
            htmlPath = @"#/ErrorStatusDialog";
        }

        public static async Task<ErrorStatusDialog> CreateAsync()
        {
            var form = new ErrorStatusDialog();
            await form.ExtensionsForm();
            return form;
        }

        private void ErrorStatusDialog_FormClosing(object sender, FormClosingEventArgs e)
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

        private void ErrorStatusDialog_Disposed(object sender, EventArgs e)
        {
            WebView.Dispose();
        }

        /// <summary>
        /// Exceptions are logged rather than rethrown, because this method is async void and no
        /// caller can await it.
        /// </summary>
        public async void ReloadWebView()
        {
            try
            {
                CommonUtility.DialogManager.Instance.CreateRequiredDialog(this.requiredDialogs);
                await WebMessageManager.Instance.PostMessageToJs(this.WebView, MessagePostEnums.ErrorStatusDialog, null);
            }catch(Exception ex)
            {
                Common.Log.LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace!);
            }
        }

        private void Webview_NavigationCompleted(object? sender, EventArgs e)
        {
            CommonActionMethods.IsErrorStatusDialogReady = true;
        }

        public WebView2 WebView => this.webView2;

        public MessageWebviewEnums WebviewEnums => MessageWebviewEnums.ErrorStatusDialog;

        string IBaseForm.HTMLPath { get => this.htmlPath; set => this.htmlPath = value; }

        public string DebugVUEServerUrl { get { return "http://localhost:5173/#/ErrorStatusDialog"; } }

        /// <summary>
        /// A fresh empty list is returned on each read, so CreateRequiredDialog in ReloadWebView is
        /// given no dialogs to create.
        /// </summary>
        public List<DialogEnums> requiredDialogs => new();

        public List<DialogEnums> RequiredDialogs => requiredDialogs;
    }
}
