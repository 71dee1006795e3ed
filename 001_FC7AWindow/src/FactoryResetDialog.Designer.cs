namespace FC7AWindow
{
    partial class FactoryResetDialog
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
            webViewFactoryReset = new Microsoft.Web.WebView2.WinForms.WebView2();
            ((System.ComponentModel.ISupportInitialize)webViewFactoryReset).BeginInit();
            SuspendLayout();
            // 
            // webViewFactoryReset
            // 
            webViewFactoryReset.AllowExternalDrop = true;
            webViewFactoryReset.CreationProperties = null;
            webViewFactoryReset.DefaultBackgroundColor = System.Drawing.Color.White;
            webViewFactoryReset.Dock = System.Windows.Forms.DockStyle.Fill;
            webViewFactoryReset.Location = new System.Drawing.Point(0, 0);
            webViewFactoryReset.Name = "webViewFactoryReset";
            webViewFactoryReset.Size = new System.Drawing.Size(780, 179);
            webViewFactoryReset.TabIndex = 0;
            webViewFactoryReset.ZoomFactor = 1D;
            // 
            // FactoryResetDialog
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(780, 179);
            Controls.Add(webViewFactoryReset);
            Font = new System.Drawing.Font("Tahoma", 8.25F);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            ImeMode = System.Windows.Forms.ImeMode.Alpha;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FactoryResetDialog";
            ShowIcon = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = " ";
            FormClosing += FactoryResetDialog_FormClosing;
            ((System.ComponentModel.ISupportInitialize)webViewFactoryReset).EndInit();
            ResumeLayout(false);
        }

        private Microsoft.Web.WebView2.WinForms.WebView2 webViewFactoryReset;
    }
}
