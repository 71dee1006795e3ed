/*
 * Hosts the network settings page in a fixed-size WebView2 that fills the form and cannot be
 * closed by the user. CreateAsync builds the form and awaits the shared ExtensionsForm setup. The
 * constructor sets the hash route for the page, and only IBaseForm callers can read or replace it.
 * When navigation completes, a shared ready flag is raised. ReloadWebView then creates any
 * required dialogs and posts the initialize message to the page.
 */
namespace FC7AWindow
{
    using Common;
    using Common.Log;
    using Common.WebMessage;
    using ServiceManager;
    using Microsoft.Web.WebView2.WinForms;
    public class NetworkSettingsDialog : Form, IBaseForm, IWebMessageWebview
    {
        private System.ComponentModel.IContainer components = null;
        private WebView2 webView2;

        #region Implementation of IBaseForm
        /// <summary>
        /// Explicit implementation, so the route can only be read or replaced through an IBaseForm
        /// reference.
        /// </summary>
        string IBaseForm.HTMLPath { get => htmlPath; set => htmlPath = value; }
        #endregion

        #region Implementation of IWebMessageWebview
        public WebView2 WebView => webView2;
        public MessageWebviewEnums WebviewEnums => MessageWebviewEnums.NetworkSettingsDialog;
        public string DebugVUEServerUrl { get { return "http://localhost:5173/#/NetworkSettings"; } }
        #endregion
        /// <summary>
        /// Returns a new empty list on each read, so CreateRequiredDialog gets nothing to open for
        /// this form, and any change to the returned list is lost.
        /// </summary>
        public List<DialogEnums> requiredDialogs { get => []; }
        public List<DialogEnums> RequiredDialogs { get => requiredDialogs; }
        private string htmlPath = string.Empty;
        // Constructor
        public NetworkSettingsDialog()
        {
            InitializeComponent();
            ControlBox = false;
            // Subscribed after InitializeComponent because WebView returns the field that
            // InitializeComponent creates.
            WebView.NavigationCompleted += Webview_NavigationCompleted;
            htmlPath = "#/NetworkSettings";
        }

        /// <summary>
        /// Cancels a user's close request, so the form stays alive until it is disposed; the
        /// Disposed handler then disposes the WebView2. Shutdown, application exit and the owner's
        /// close are not cancelled.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // ユーザーが閉じる操作を行った場合、閉じないようにする
                e.Cancel = e.CloseReason == CloseReason.UserClosing;
            }
            catch (Exception ex)
            {
                // ログ出力
                LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace);
            }
        }
        public async static Task<NetworkSettingsDialog> CreateAsync()
        {
            var form = new NetworkSettingsDialog();
            // Awaited before returning, so callers get a form whose shared setup has finished.
            await form.ExtensionsForm(false);
            return form;
        }
        private void NetworkSettingsDialog_Disposed(object sender, EventArgs e)
        {
            WebView.Dispose();
        }

        public async void ReloadWebView()
        {
            try
            {
                FC7AWindow.CommonUtility.DialogManager.Instance.CreateRequiredDialog(requiredDialogs);
                // Failures in creating dialogs or posting are logged rather than rethrown, because
                // an async void method has no awaiting caller to receive them.
                await WebMessageManager.Instance.PostMessageToJs(WebView, MessagePostEnums.NetworkSettingsDialogInitialize, null);
            }
            catch (Exception ex)
            {
                // ログ出力
                LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace);
            }
        }
        private void Webview_NavigationCompleted(object sender, EventArgs e)
        {
            // このwebViewControlにあるスクリプトが初期化完了したことを知らせる
            Common.WebMessage.ActionMethods.Common.CommonActionMethods.IsNetworkSettingsDialogReady = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            webView2 = new WebView2();
            ((System.ComponentModel.ISupportInitialize)webView2).BeginInit();
            SuspendLayout();
            // 
            // webView2
            // 
            webView2.AllowExternalDrop = true;
            webView2.CreationProperties = null;
            webView2.DefaultBackgroundColor = Color.White;
            webView2.Dock = DockStyle.Fill;
            webView2.Location = new Point(0, 0);
            webView2.Name = "webView2";
            webView2.Size = new Size(1050, 460);
            webView2.TabIndex = 0;
            webView2.ZoomFactor = 1D;
            // 
            // NetworkSettingsDialog
            // 
            StartPosition = FormStartPosition.Manual;
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Font = new Font("Tahoma", 8.25F);
            ClientSize = new Size(1050, 460);
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Controls.Add(webView2);
            Name = "MainForm";
            Text = "Network";
            FormClosing += MainForm_FormClosing;
            Disposed += NetworkSettingsDialog_Disposed;
            ((System.ComponentModel.ISupportInitialize)webView2).EndInit();
            ResumeLayout(false);
        }
    }
}
