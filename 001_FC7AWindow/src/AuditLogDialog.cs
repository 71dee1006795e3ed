/*
 * Shows the audit log route in a fixed 800 by 364 dialog and pushes audit data into the page.
 * After CreateAsync has run ExtensionsForm, ReloadWebView reads the shared AuditLogDatas object
 * and posts it with one of two message kinds, chosen by whether the main form opened the dialog.
 * A user's close requests are cancelled, and disposing the form releases the WebView.
 */
using Microsoft.Web.WebView2.WinForms;

namespace FC7AWindow
{
    /// <summary>
    /// Audit Log dialog window for displaying system audit logs via web interface
    /// </summary>
    public partial class AuditLogDialog : Form, IBaseForm, Common.WebMessage.IWebMessageWebview
    {
        public WebView2 WebView => webView2;

        public Common.WebMessage.MessageWebviewEnums WebviewEnums { get { return Common.WebMessage.MessageWebviewEnums.AuditLogDialog; } }

        private string htmlPath = string.Empty;
        /// <summary>
        /// This is reachable only through IBaseForm; ExtensionsForm reads it there for the first
        /// navigation and again for each timeout retry.
        /// </summary>
        string IBaseForm.HTMLPath { get { return htmlPath; } set { htmlPath = value; } }

        /// <summary>
        /// Get debug server URL for development
        /// </summary>
        public string DebugVUEServerUrl { get { return "http://localhost:5173/#/AuditLogDialog"; } }

        /// <summary>
        /// A new empty list is returned on each read, so CreateRequiredDialog receives no dialogs
        /// here.
        /// </summary>
        public List<Common.DialogEnums> requiredDialogs { get { return new List<Common.DialogEnums>() { }; } }
        public List<Common.DialogEnums> RequiredDialogs => requiredDialogs;

        /// <summary>
        /// Constructor - initializes form components and sets web path
        /// </summary>
        public AuditLogDialog()
        {
            InitializeComponent();
            this.ControlBox = false; // Remove maximize/minimize/close buttons
            htmlPath = "#/AuditLogDialog";
        }

        /// <summary>
        /// Create AuditLogDialog asynchronously with WebView initialization
        /// </summary>
        /// <returns>Initialized AuditLogDialog instance</returns>
        public static async Task<AuditLogDialog> CreateAsync()
        {
            AuditLogDialog form = new AuditLogDialog();
            // Awaited here because constructors can't await; setup failures are logged inside
            // ExtensionsForm rather than thrown.
            await form.ExtensionsForm();
            return form;
        }

        /// <summary>
        /// Cancel form closing - keep dialog open
        /// </summary>
        private void AuditLogDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // A user's close request, Close() included, is cancelled, so Close() never closes
                // this dialog; shutdown, application exit and the owner's close pass.
                e.Cancel = e.CloseReason == CloseReason.UserClosing; // Prevent form from closing
            }
            catch (Exception ex)
            {
                Common.Log.LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Dispose resources on form disposal
        /// </summary>
        private void AuditLogDialog_Disposed(object sender, EventArgs e)
        {
            WebView.Dispose();
        }

        /// <summary>
        /// Reload WebView content with audit log data
        /// </summary>
        public async void ReloadWebView()
        {
            try
            {
                CommonUtility.DialogManager.Instance.CreateRequiredDialog(requiredDialogs);

                // Send data to JavaScript for display
                if (Common.Globals.DataBetweenWinformServicesManager.Instance.AuditLogDatas.IsOpenByMainForm)
                {
                    // When IsOpenByMainForm is set, the main-form message is sent, and the early
                    // return keeps the plain reload message from being sent as well; both messages
                    // carry the same AuditLogDatas object.
                    await ServiceManager.WebMessageManager.Instance.PostMessageToJs(
                        WebView,
                        Common.WebMessage.MessagePostEnums.AuditLogDialog_ReloadFromMainForm,
                        Common.Globals.DataBetweenWinformServicesManager.Instance.AuditLogDatas);
                    return;
                }

                // Reached only when IsOpenByMainForm is false.
                await ServiceManager.WebMessageManager.Instance.PostMessageToJs(
                    WebView,
                    Common.WebMessage.MessagePostEnums.AuditLogDialog_Reload,
                    Common.Globals.DataBetweenWinformServicesManager.Instance.AuditLogDatas);
            }
            catch (Exception ex)
            {
                Common.Log.LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace);
            }
        }
    }
}
