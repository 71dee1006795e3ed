/*
 * Hosts the batch operation web page in a WebView2 and keeps one form instance that is reused
 * instead of closed. CreateAsync builds the form and awaits ExtensionsForm before returning it.
 * Each time the dialog is shown again, ReloadWebView registers the required dialogs and posts an
 * activation event to the page. The closing handler cancels a user's close. A close from the tree
 * view close button also steps back to the previous dialog and clears the batch operation flag,
 * and a pending OS update sends a reboot request and stops polling.
 */
using Common;
using Common.Globals;
using Common.WebMessage;
using Common.WebMessage.ActionMethods.Common;
using TorteRex.Common.Globals;
using Microsoft.Web.WebView2.WinForms;
using ServiceManager;

namespace FC7AWindow
{
    public partial class BatchOperationDialog : Form, IBaseForm, IWebMessageWebview
    {
        private string htmlPath = string.Empty;

        public BatchOperationDialog()
        {
            InitializeComponent();
            htmlPath = @"#/BatchOperation";
        }

        public WebView2 WebView => this.webView2;

        public MessageWebviewEnums WebviewEnums => MessageWebviewEnums.BatchOperationDialog;

        string IBaseForm.HTMLPath { get => this.htmlPath; set => this.htmlPath = value; }

        public string DebugVUEServerUrl
        {
            get { return "http://localhost:5173/#/BatchOperation"; }
        }

        /// <summary>
        /// A new list is built on every read, so callers cannot change this form's set of required
        /// dialogs, which always holds only BatchOperationDialog.
        /// </summary>
        public List<DialogEnums> requiredDialogs => new() { DialogEnums.BatchOperationDialog };

        public List<DialogEnums> RequiredDialogs => requiredDialogs;

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                //点击close按钮时，不会执行Dispose()方法，只有close按钮可以触发此事件
                e.Cancel = e.CloseReason == CloseReason.UserClosing;

                //判断是否是通过点击Tree View节点的Close按钮来关闭窗体的
                if (DialogServicesManager.Instance.WhetherisFromCloseButton)
                {
                    DialogServicesManager.Instance.BackToPreDialog();
                    CommonUtility.DialogManager.Instance.UninitializeRequiredDialog(this.requiredDialogs);

                    DataBetweenWinformServicesManager.Instance.IsFromBatchOperation = false;
                }

                // This runs once per pending update: setting NeedCheckOSUpdate to true at the end
                // makes the condition false on later closes.
                if (GlobalObjects.Instanse.NeedUpdateOS && !GlobalObjects.Instanse.NeedCheckOSUpdate)
                {
                    GlobalFunctions.SendRequestToFC7A(ifShutDown: false, ifReboot: true);
                    GlobalObjects.Instanse.UpdateStatusMonitorSucceed = false;
                    CommonActionMethods.StopPolling();
                    GlobalObjects.Instanse.NeedCheckOSUpdate = true;
                }
            }
            catch (Exception ex)
            {
                Common.Log.LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace!);
            }
        }

        private void BatchOperationDialog_Disposed(object sender, EventArgs e)
        {
            WebView.Dispose();
        }

        public static async Task<BatchOperationDialog> CreateAsync()
        {
            var form = new BatchOperationDialog();
            await form.ExtensionsForm();
            return form;
        }

        /// <summary>
        /// Because the method is async void, callers cannot await it or catch its errors, so
        /// exceptions are caught and logged here.
        /// </summary>
        public async void ReloadWebView()
        {
            try
            {
                CommonUtility.DialogManager.Instance.CreateRequiredDialog(this.requiredDialogs);
                await WebMessageManager.Instance.PostMessageToJs(this.WebView, MessagePostEnums.DialogsActivatedEvent, null);
            }catch(Exception ex)
            {
                Common.Log.LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace!);
            }
        }
    }
}
