/*
 * Shows the About route in a fixed dialog whose user close requests are cancelled. CreateAsync
 * builds the form and then awaits ExtensionsForm, which sets up WebView2 and navigates to
 * htmlPath; after that, ReloadWebView posts a reload message to the page that is already loaded.
 */
using Microsoft.Web.WebView2.WinForms;

namespace FC7AWindow
{
    /// <summary>
    /// About dialog window for displaying application information
    /// </summary>
    public partial class AboutDialog : Form, IBaseForm, Common.WebMessage.IWebMessageWebview
    {
        public WebView2 WebView => webView2;

        public Common.WebMessage.MessageWebviewEnums WebviewEnums { get { return Common.WebMessage.MessageWebviewEnums.AboutDialog; } }

        private string htmlPath = string.Empty;
        /// <summary>
        /// HTMLPath is implemented explicitly, so it can only be reached through IBaseForm, which
        /// is how ExtensionsForm reads it to build the navigation URL.
        /// </summary>
        string IBaseForm.HTMLPath { get { return htmlPath; } set { htmlPath = value; } }

        /// <summary>
        /// Get debug server URL for development
        /// </summary>
        public string DebugVUEServerUrl { get { return "http://localhost:5173/#/AboutDialog"; } }

        /// <summary>
        /// A new empty list is built on every read, so ReloadWebView hands CreateRequiredDialog no
        /// dialogs.
        /// </summary>
        public List<Common.DialogEnums> requiredDialogs { get { return new List<Common.DialogEnums>() { }; } }
        public List<Common.DialogEnums> RequiredDialogs => requiredDialogs;

        /// <summary>
        /// Constructor - initializes form components and sets web path
        /// </summary>
        public AboutDialog()
        {
            InitializeComponent();
            this.ControlBox = false; // Remove maximize/minimize/close buttons
            // This must be set before ExtensionsForm runs, because that method appends it to the
            // virtual host for the first navigation.
            htmlPath = "#/AboutDialog";
        }

        /// <summary>
        /// Create AboutDialog asynchronously with WebView initialization
        /// </summary>
        /// <returns>Initialized AboutDialog instance</returns>
        public static async Task<AboutDialog> CreateAsync()
        {
            AboutDialog form = new AboutDialog();
            // ExtensionsForm logs its own failures instead of throwing, so the form is returned
            // even when WebView2 setup failed.
            await form.ExtensionsForm();
            return form;
        }

        /// <summary>
        /// Cancel form closing - keep dialog open
        /// </summary>
        private void AboutDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // A user's close request, Close() included, is cancelled, so Close() alone never
                // closes this dialog; shutdown, application exit and the owner's close pass.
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
        private void AboutDialog_Disposed(object sender, EventArgs e)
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
                await ServiceManager.WebMessageManager.Instance.PostMessageToJs(WebView, Common.WebMessage.MessagePostEnums.AboutDialog_Reload, null);
            }
            catch (Exception ex)
            {
                Common.Log.LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace);
            }
        }
    }
}
