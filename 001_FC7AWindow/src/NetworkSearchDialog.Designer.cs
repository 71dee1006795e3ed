namespace FC7AWindow
{
    partial class NetworkSearchDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetworkSearchDialog));
            webView2 = new Microsoft.Web.WebView2.WinForms.WebView2();
            menuStrip1 = new MenuStrip();
            optionsToolStripMenuItem = new ToolStripMenuItem();
            languageToolStripMenuItem = new ToolStripMenuItem();
            englishToolStripMenuItem = new ToolStripMenuItem();
            chineseToolStripMenuItem = new ToolStripMenuItem();
            japaneseToolStripMenuItem = new ToolStripMenuItem();
            functionToolStripMenuItem = new ToolStripMenuItem();
            sdCardToolStripMenuItem1 = new ToolStripMenuItem();
            openLocalAuditLogsToolStripMenuItem = new ToolStripMenuItem();
            loadingImage = new PictureBox();
            helpToolStripMenuItem = new ToolStripMenuItem();
            usersManualToolStripMenuItem = new ToolStripMenuItem();
            hardwareManualToolStripMenuItem = new ToolStripMenuItem();
            readmeToolStripMenuItem = new ToolStripMenuItem();
            aboutToolStripMenuItem = new ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)webView2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)loadingImage).BeginInit();
            menuStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // webView2
            // 
            webView2.AllowExternalDrop = true;
            webView2.CreationProperties = null;
            webView2.DefaultBackgroundColor = Color.White;
            webView2.Dock = DockStyle.None;
            webView2.Location = new Point(0, 24);
            webView2.Name = "webView2";
            webView2.Size = new Size(900, 550);
            webView2.TabIndex = 0;
            webView2.ZoomFactor = 1D;
            // 
            // menuStrip1
            // 
            menuStrip1.Items.AddRange(new ToolStripItem[] { optionsToolStripMenuItem, functionToolStripMenuItem, helpToolStripMenuItem });
            menuStrip1.Location = new Point(0, 0);
            menuStrip1.Name = "menuStrip1";
            menuStrip1.Size = new Size(900, 24);
            menuStrip1.TabIndex = 1;
            menuStrip1.Text = "menuStrip1";
            menuStrip1.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point);
            // 
            // optionsToolStripMenuItem
            // 
            optionsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { languageToolStripMenuItem });
            optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            optionsToolStripMenuItem.Size = new Size(56, 20);
            optionsToolStripMenuItem.Text = "Options";
            optionsToolStripMenuItem.Font = new Font("Tahoma", 8.25f, FontStyle.Regular);
            // 
            // languageToolStripMenuItem
            // 
            languageToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { englishToolStripMenuItem, japaneseToolStripMenuItem, chineseToolStripMenuItem });
            languageToolStripMenuItem.Name = "languageToolStripMenuItem";
            languageToolStripMenuItem.Size = new Size(121, 22);
            languageToolStripMenuItem.Text = "Language";
            languageToolStripMenuItem.Font = new Font("Tahoma", 8.25f, FontStyle.Regular);
            // 
            // englishToolStripMenuItem
            // 
            englishToolStripMenuItem.CheckOnClick = true;
            englishToolStripMenuItem.Name = "englishToolStripMenuItem";
            englishToolStripMenuItem.Size = new Size(120, 22);
            englishToolStripMenuItem.Tag = Common.Languages.English;
            englishToolStripMenuItem.Text = "English";
            englishToolStripMenuItem.Click += languageToolStripMenuItem_Click;
            englishToolStripMenuItem.Font = new Font("Tahoma", 8.25f, FontStyle.Regular);
            // 
            // chineseToolStripMenuItem
            // 
            chineseToolStripMenuItem.CheckOnClick = true;
            chineseToolStripMenuItem.Name = "chineseToolStripMenuItem";
            chineseToolStripMenuItem.Size = new Size(121, 22);
            chineseToolStripMenuItem.Tag = Common.Languages.Chinese;
            chineseToolStripMenuItem.Text = "Chinese";
            chineseToolStripMenuItem.Click += languageToolStripMenuItem_Click;
            chineseToolStripMenuItem.Font = new Font("Tahoma", 8.25f, FontStyle.Regular);
            // 
            // japaneseToolStripMenuItem
            // 
            japaneseToolStripMenuItem.CheckOnClick = true;
            japaneseToolStripMenuItem.Name = "japaneseToolStripMenuItem";
            japaneseToolStripMenuItem.Size = new Size(120, 22);
            japaneseToolStripMenuItem.Tag = Common.Languages.Japanese;
            japaneseToolStripMenuItem.Text = "Japanese";
            japaneseToolStripMenuItem.Click += languageToolStripMenuItem_Click;
            japaneseToolStripMenuItem.Font = new Font("Tahoma", 8.25f, FontStyle.Regular);
            // 
            // functionToolStripMenuItem
            // 
            functionToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { sdCardToolStripMenuItem1, openLocalAuditLogsToolStripMenuItem });
            functionToolStripMenuItem.Name = "functionToolStripMenuItem";
            functionToolStripMenuItem.Size = new Size(60, 20);
            functionToolStripMenuItem.Text = "Function";
            functionToolStripMenuItem.Font = new Font("Tahoma", 8.25f, FontStyle.Regular);
            // 
            // sdCardToolStripMenuItem1
            // 
            sdCardToolStripMenuItem1.Name = "sdCardToolStripMenuItem1";
            sdCardToolStripMenuItem1.Size = new Size(174, 22);
            sdCardToolStripMenuItem1.Text = "SD Card";
            sdCardToolStripMenuItem1.Click += sDCardToolStripMenuItem_Click;
            sdCardToolStripMenuItem1.Font = new Font("Tahoma", 8.25f, FontStyle.Regular);
            // 
            // openLocalAuditLogsToolStripMenuItem
            // 
            openLocalAuditLogsToolStripMenuItem.Name = "openLocalAuditLogsToolStripMenuItem";
            openLocalAuditLogsToolStripMenuItem.Size = new Size(174, 22);
            openLocalAuditLogsToolStripMenuItem.Text = "Open local Audit logs";
            openLocalAuditLogsToolStripMenuItem.Click += openLocalAuditLogsToolStripMenuItem_Click;
            openLocalAuditLogsToolStripMenuItem.Font = new Font("Tahoma", 8.25f, FontStyle.Regular);
            // 
            // loadingImage
            // 
            loadingImage.Image = Properties.Resources.loadingImage;
            loadingImage.Size = new Size(100, 100);
            loadingImage.SizeMode = PictureBoxSizeMode.Zoom;
            loadingImage.Location = new Point((900 - loadingImage.Width) / 2, (574 - loadingImage.Height) / 2);
            loadingImage.Name = "loadingImage";
            loadingImage.TabIndex = 0;
            loadingImage.TabStop = false;
            // 
            // helpToolStripMenuItem
            // 
            helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { usersManualToolStripMenuItem, hardwareManualToolStripMenuItem, readmeToolStripMenuItem, aboutToolStripMenuItem });
            helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            helpToolStripMenuItem.Size = new Size(40, 20);
            helpToolStripMenuItem.Text = "Help";
            // 
            // usersManualToolStripMenuItem
            // 
            usersManualToolStripMenuItem.Name = "usersManualToolStripMenuItem";
            usersManualToolStripMenuItem.Size = new Size(180, 22);
            usersManualToolStripMenuItem.Text = "User's Manual";
            usersManualToolStripMenuItem.Click += usersManualToolStripMenuItem_Click;
            // 
            // hardwareManualToolStripMenuItem
            // 
            hardwareManualToolStripMenuItem.Name = "hardwareManualToolStripMenuItem";
            hardwareManualToolStripMenuItem.Size = new Size(180, 22);
            hardwareManualToolStripMenuItem.Text = "Hardware Manual";
            hardwareManualToolStripMenuItem.Click += hardwareManualToolStripMenuItem_Click;
            // 
            // readmeToolStripMenuItem
            // 
            readmeToolStripMenuItem.Name = "readmeToolStripMenuItem";
            readmeToolStripMenuItem.Size = new Size(180, 22);
            readmeToolStripMenuItem.Text = "Readme";
            readmeToolStripMenuItem.Click += readmeToolStripMenuItem_Click;
            // 
            // aboutToolStripMenuItem
            // 
            aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            aboutToolStripMenuItem.Size = new Size(180, 22);
            aboutToolStripMenuItem.Text = "Version";
            aboutToolStripMenuItem.Click += aboutToolStripMenuItem_Click;
            // 
            // NetworkSearchDialog
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(900, 574);
            Controls.Add(loadingImage);
            Controls.Add(webView2);
            Controls.Add(menuStrip1);
            Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = new Icon(new MemoryStream(Properties.Resources.FC7AUtilityTool));
            MainMenuStrip = menuStrip1;
            MaximizeBox = false;
            Name = "NetworkSearchDialog";
            StartPosition = FormStartPosition.CenterParent;
            Text = "FC7A Utility Tool";
            FormClosed += MainForm_FormClosed;
            Load += MainFormHandler_Load;
            VisibleChanged += NetworkSearchDialog_VisibleChanged;
            ((System.ComponentModel.ISupportInitialize)webView2).EndInit();
            ((System.ComponentModel.ISupportInitialize)loadingImage).EndInit();
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Microsoft.Web.WebView2.WinForms.WebView2 webView2;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem optionsToolStripMenuItem;
        private ToolStripMenuItem languageToolStripMenuItem;
        public ToolStripMenuItem englishToolStripMenuItem;
        public ToolStripMenuItem chineseToolStripMenuItem;
        public ToolStripMenuItem japaneseToolStripMenuItem;
        private ToolStripMenuItem functionToolStripMenuItem;
        private ToolStripMenuItem sdCardToolStripMenuItem1;
        private ToolStripMenuItem openLocalAuditLogsToolStripMenuItem;
        private PictureBox loadingImage;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem usersManualToolStripMenuItem;
        private ToolStripMenuItem hardwareManualToolStripMenuItem;
        private ToolStripMenuItem readmeToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
    }
}
