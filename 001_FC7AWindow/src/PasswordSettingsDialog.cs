/*
 * Shows the password settings page in a small fixed-size WebView2 window that refuses user close
 * requests. CreateAsync builds the form and awaits the shared ExtensionsForm setup. The
 * constructor stores the hash route for the page, and it is exposed only through the explicit
 * IBaseForm.HTMLPath. When navigation completes, the shared password ready flag is set.
 * ReloadWebView creates the required dialogs, which for this form are none, and then posts the
 * initialize message.
 */
using Microsoft.Web.WebView2.WinForms;
using Common;
using Common.Log;
using Common.WebMessage;
using ServiceManager;

namespace FC7AWindow
{
    public class PasswordSettingsDialog : Form, IBaseForm, IWebMessageWebview
    {
        private System.ComponentModel.IContainer components = null;
        private WebView2 webView2;

        public WebView2 WebView => webView2;
        public MessageWebviewEnums WebviewEnums => MessageWebviewEnums.PasswordSettingsDialog;
        #region Implementation of IBaseForm

        string IBaseForm.HTMLPath { get => htmlPath; set => htmlPath = value; }
        #endregion
        public string DebugVUEServerUrl { get { return "http://localhost:5173/#/PasswordSettings"; } }
        private string _tempWebDirectory = string.Empty;
        /// <summary>
        /// Expression-bodied, so each read yields a fresh empty list and no dialogs are ever
        /// requested for this form.
        /// </summary>
        public List<DialogEnums> requiredDialogs => [];
        public List<DialogEnums> RequiredDialogs => requiredDialogs;
        private string htmlPath = string.Empty;
        // Constructor
        public PasswordSettingsDialog()
        {
            InitializeComponent();
            ControlBox = false;
            // Must come after InitializeComponent, because WebView reads the field that
            // InitializeComponent creates.
            WebView.NavigationCompleted += Webview_NavigationCompleted;
            htmlPath = "#/PasswordSettings";
        }
        public async static Task<PasswordSettingsDialog> CreateAsync()
        {
            var form = new PasswordSettingsDialog();
            await form.ExtensionsForm(false);
            return form;
        }
        /// <summary>
        /// Setting Cancel on a user's close request keeps the form alive; it is released through
        /// Dispose, whose Disposed handler also disposes the WebView2. Shutdown, application exit
        /// and the owner's close are not cancelled.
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

        private void PasswordSettingsDialog_Disposed(object sender, EventArgs e)
        {
            WebView.Dispose();
        }
        public async void ReloadWebView()
        {
            // Runs before the post, so any required dialogs exist by the time the page receives
            // its initialize message; here the list is empty.
            FC7AWindow.CommonUtility.DialogManager.Instance.CreateRequiredDialog(requiredDialogs);
            await WebMessageManager.Instance.PostMessageToJs(WebView, MessagePostEnums.PasswordSettingsDialogInitialize, null);
        }
        private void Webview_NavigationCompleted(object sender, EventArgs e)
        {
            // このwebViewControlにあるスクリプトが初期化完了したことを知らせる
            Common.WebMessage.ActionMethods.Common.CommonActionMethods.IsPasswordSettingDialogReady = true;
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
            webView2.Size = new Size(388, 124);
            webView2.TabIndex = 0;
            webView2.ZoomFactor = 1D;
            // 
            // PasswordSettingsDialog
            // 
            StartPosition = FormStartPosition.Manual;
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Font = new Font("Tahoma", 8.25F);
            ClientSize = new Size(388, 124);
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Controls.Add(webView2);
            Name = "PasswordSettingsDialog";
            Text = "Password Settings";
            FormClosing += MainForm_FormClosing;
            Disposed += PasswordSettingsDialog_Disposed;
            ((System.ComponentModel.ISupportInitialize)webView2).EndInit();
            ResumeLayout(false);
        }
    }
}
