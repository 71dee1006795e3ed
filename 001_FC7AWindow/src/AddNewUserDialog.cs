/*
 * Hosts the add-user route in a fixed-size dialog that a user's close never closes. The async
 * factory builds the form and awaits the shared ExtensionsForm setup, which reads htmlPath to
 * navigate. After that, ReloadWebView reaches the loaded page only through a posted message, and
 * disposing the form also disposes its WebView.
 */
using Microsoft.Web.WebView2.WinForms;

namespace FC7AWindow
{
    /// <summary>
    /// Add New User dialog window for creating new users in the system
    /// Provides interface for user creation with web-based UI
    /// </summary>
    public partial class AddNewUserDialog : Form, IBaseForm, Common.WebMessage.IWebMessageWebview
    {
        public WebView2 WebView => webView2;

        public Common.WebMessage.MessageWebviewEnums WebviewEnums { get { return Common.WebMessage.MessageWebviewEnums.AddNewUserDialog; } }

        private string htmlPath = string.Empty;
        /// <summary>
        /// The constructor writes this field, and ExtensionsForm reads it through the IBaseForm
        /// interface, because the explicit implementation hides it on the class itself.
        /// </summary>
        string IBaseForm.HTMLPath { get { return htmlPath; } set { htmlPath = value; } }

        /// <summary>
        /// Get debug server URL for development
        /// </summary>
        public string DebugVUEServerUrl { get { return "http://localhost:5173/#/AddNewUserDialog"; } }

        public List<Common.DialogEnums> requiredDialogs { get { return new List<Common.DialogEnums>() { }; } }
        public List<Common.DialogEnums> RequiredDialogs => requiredDialogs;

        /// <summary>
        /// Constructor - initializes form components and sets web path
        /// </summary>
        public AddNewUserDialog()
        {
            InitializeComponent();
            this.ControlBox = false; // Remove maximize/minimize/close buttons
            // This route fragment is appended to the virtual host. The fragment is not part of the
            // request path, so the request for it resolves to the empty path and index.html is
            // served.
            htmlPath = "#/AddNewUserDialog";
        }

        /// <summary>
        /// Create AddNewUserDialog asynchronously with WebView initialization
        /// </summary>
        /// <returns>Initialized AddNewUserDialog instance</returns>
        public static async Task<AddNewUserDialog> CreateAsync()
        {
            AddNewUserDialog form = new AddNewUserDialog();
            // Constructors can't await, so WebView2 initialization happens here; any failure is
            // logged inside ExtensionsForm and the form is still returned.
            await form.ExtensionsForm();
            return form;
        }

        /// <summary>
        /// Cancel form closing - keep dialog open
        /// </summary>
        private void AddNewUserDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // A user's close request, Close() included, is cancelled, so calling Close() does
                // not close this form; shutdown, application exit and the owner's close pass.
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
        private void AddNewUserDialog_Disposed(object sender, EventArgs e)
        {
            WebView.Dispose();
        }

        /// <summary>
        /// Reload WebView content
        /// </summary>
        public async void ReloadWebView()
        {
            try
            {
                CommonUtility.DialogManager.Instance.CreateRequiredDialog(requiredDialogs);
                // Posts AddNewUserDialog_Reload with a null payload. Because this method is async
                // void, callers can't await it, and errors are only logged.
                await ServiceManager.WebMessageManager.Instance.PostMessageToJs(WebView, Common.WebMessage.MessagePostEnums.AddNewUserDialog_Reload, null);
            }
            catch (Exception ex)
            {
                Common.Log.LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace);
            }
        }
    }
}
