namespace FC7AWindow
{
    partial class UserAccountManagerDialog
    {
        private System.ComponentModel.IContainer components = null;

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
            webView2 = new Microsoft.Web.WebView2.WinForms.WebView2();
            ((System.ComponentModel.ISupportInitialize)webView2).BeginInit();
            SuspendLayout();
            // 
            // webView2
            // 
            webView2.AllowExternalDrop = true;
            webView2.CreationProperties = null;
            webView2.DefaultBackgroundColor = System.Drawing.Color.White;
            webView2.Dock = System.Windows.Forms.DockStyle.Fill;
            webView2.Location = new System.Drawing.Point(0, 0);
            webView2.Name = "webView2";
            webView2.Size = new System.Drawing.Size(684, 550);
            webView2.TabIndex = 0;
            webView2.ZoomFactor = 1D;
            // 
            // UserAccountManagerDialog
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            Font = new System.Drawing.Font("Tahoma", 8.25F);
            ClientSize = new System.Drawing.Size(684, 550);
            Controls.Add(webView2);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "UserAccountManagerDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            Text = "User Account";
            FormClosing += MainForm_FormClosing;
            Disposed += UserAccountManagerDialog_Disposed;
            ((System.ComponentModel.ISupportInitialize)webView2).EndInit();
            ResumeLayout(false);
        }

        private Microsoft.Web.WebView2.WinForms.WebView2 webView2;
    }
}
