namespace FC7AWindow
{
    partial class ZUTLoginDialog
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
            zutLoginWebview = new Microsoft.Web.WebView2.WinForms.WebView2();
            ((System.ComponentModel.ISupportInitialize)zutLoginWebview).BeginInit();
            SuspendLayout();
            // 
            // zutLoginWebview
            // 
            zutLoginWebview.AllowExternalDrop = true;
            zutLoginWebview.CreationProperties = null;
            zutLoginWebview.DefaultBackgroundColor = System.Drawing.Color.White;
            zutLoginWebview.Dock = System.Windows.Forms.DockStyle.Fill;
            zutLoginWebview.Location = new System.Drawing.Point(0, 0);
            zutLoginWebview.Name = "zutLoginWebview";
            zutLoginWebview.Size = new System.Drawing.Size(388, 124);
            zutLoginWebview.TabIndex = 0;
            zutLoginWebview.ZoomFactor = 1D;
            // 
            // ZUTLoginDialog
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(388, 124);
            Controls.Add(zutLoginWebview);
            Font = new System.Drawing.Font("Tahoma", 8.25F);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ZUTLoginDialog";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "ZUTLoginDialog";
            FormClosing += ZUTLoginDialog_FormClosing;
            ((System.ComponentModel.ISupportInitialize)zutLoginWebview).EndInit();
            ResumeLayout(false);
        }

        private Microsoft.Web.WebView2.WinForms.WebView2 zutLoginWebview;
    }
}
