namespace FC7AWindow
{
	partial class StatusMonitorDialog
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatusMonitorDialog));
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
			webView2.Size = new System.Drawing.Size(884, 664);
			webView2.TabIndex = 0;
			webView2.ZoomFactor = 1D;
			// 
			// StatusMonitorDialog
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			Font = new System.Drawing.Font("Tahoma", 8.25F);
			ClientSize = new System.Drawing.Size(884, 664);
			Controls.Add(webView2);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			Icon = new System.Drawing.Icon(new System.IO.MemoryStream(FC7AWindow.Properties.Resources.FC7AUtilityTool));
			MaximizeBox = false;
			Name = "StatusMonitorDialog";
			StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			Text = "Status Monitor";
			FormClosing += MainForm_FormClosing;
			Disposed += StatusMonitorDialog_Disposed;
			((System.ComponentModel.ISupportInitialize)webView2).EndInit();
			ResumeLayout(false);
		}

		private Microsoft.Web.WebView2.WinForms.WebView2 webView2;
	}
}
