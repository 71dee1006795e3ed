/*
 * Shows the memory card configuration page in a fixed-size WebView2 form that ignores user close
 * requests. CreateAsync builds the form and awaits the ExtensionsForm setup. The constructor keeps
 * the page route in HTMLPath. ReloadWebView creates the form's required dialogs, which are none,
 * and then posts the initialize message so the page can fill itself in.
 */
using Microsoft.Web.WebView2.WinForms;
using Common;
using Common.Log;
using Common.WebMessage;
using ServiceManager;

namespace FC7AWindow
{
    /// <summary>
    /// Window form for displaying SD memory card dialog (Vue.js-based).
    /// Provides WebView2 control and SDMemoryCardDialogInitialize message.
    /// </summary>
    public class SDMemoryCardDialog : Form, IBaseForm, IWebMessageWebview
    {
        private System.ComponentModel.IContainer components = null;
        private WebView2 webView2;

        public WebView2 WebView => webView2;
        public MessageWebviewEnums WebviewEnums => MessageWebviewEnums.SDMemoryCardDialog;

        string IBaseForm.HTMLPath { get => htmlPath; set => htmlPath = value; }
        public string DebugVUEServerUrl { get { return "http://localhost:5173/#/SDMemoryCardDialog"; } }
        /// <summary>
        /// A new empty list on each read, so CreateRequiredDialog receives nothing to open for this
        /// form.
        /// </summary>
        public List<DialogEnums> requiredDialogs => [];
        public List<DialogEnums> RequiredDialogs => requiredDialogs;
        private string htmlPath = string.Empty;
        public SDMemoryCardDialog()
        {
            InitializeComponent();
            ControlBox = false;
            // Hash route for this page, exposed only through the explicit IBaseForm.HTMLPath.
            htmlPath = "#/SDMemoryCardDialog";
        }
        public static async Task<SDMemoryCardDialog> CreateAsync()
        {
            var form = new SDMemoryCardDialog();
            // Extension-method form of the shared setup call; awaiting it means callers get a form
            // whose setup has finished.
            await form.ExtensionsForm(false);
            return form;
        }

        /// <summary>
        /// Cancels a user's close request, so the form survives until Dispose, and the Disposed
        /// handler then disposes the WebView2. Shutdown, application exit and the owner's close
        /// are not cancelled.
        /// </summary>
        private void SDMemoryCardDialog_FormClosing(object sender, FormClosingEventArgs e)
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

        private void SDMemoryCardDialog_Disposed(object sender, EventArgs e)
        {
            WebView.Dispose();
        }

        #region Implementation of IWebMessageWebview
        public async void ReloadWebView()
        {
            // Errors are logged rather than rethrown, because exceptions from an async void method
            // have no awaiting caller.
            try
            {
                FC7AWindow.CommonUtility.DialogManager.Instance.CreateRequiredDialog(requiredDialogs);
                // Vueへ画面情報を送信
                await WebMessageManager.Instance.PostMessageToJs(WebView, MessagePostEnums.SDMemoryCardDialogInitialize, null);
            }
            catch (Exception ex)
            {
                // ログ出力
                LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace);
            }
        }
        #endregion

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
            webView2.Size = new Size(636, 196);
            webView2.TabIndex = 0;
            webView2.ZoomFactor = 1D;
            // 
            // SDMemoryCardDialog
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Font = new Font("Tahoma", 8.25F);
            ClientSize = new Size(636, 196);
            Controls.Add(webView2);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SDMemoryCardDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "SD Memory Card Configuration";
            FormClosing += SDMemoryCardDialog_FormClosing;
            Disposed += SDMemoryCardDialog_Disposed;
            ((System.ComponentModel.ISupportInitialize)webView2).EndInit();
            ResumeLayout(false);
        }
    }
}
