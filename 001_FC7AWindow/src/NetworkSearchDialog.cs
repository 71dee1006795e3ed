/*
 * Hosts the network search web page in a WebView2 control and wraps it with a localized menu for
 * language, SD card, audit log and help actions. The constructor labels the menus from the current
 * language, stores the Ethernet timeout and hides everything except a loading image. The Load
 * handler creates the dialogs listed in requiredDialogs, sets up the page and registers this form
 * as the current dialog. Once navigation succeeds, the page and menu replace the loading image.
 * Language clicks post the new language to the page, save it to the preference ini and relabel the
 * menu, while the other items hand off to the shared dialog and help managers.
 */
using Common;
using Common.Globals;
using Common.Log;
using static Common.LocalesLanguage;
using Common.WebMessage;
using Common.WebMessage.PostMessageData;
using FC7AWindow.CommonUtility;
using FC7AWindow.Properties;
using TorteRex.Common.Globals;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;
using HtmlManager;
using ServiceManager;

namespace FC7AWindow
{
    public partial class NetworkSearchDialog : Form, IBaseForm, IWebMessageWebview
    {
        /// <summary>
        /// Page file name read and written through the explicit IBaseForm.HTMLPath; the constructor
        /// sets it to index.html.
        /// </summary>
        private string htmlPath = string.Empty;
        /// <summary>
        /// Language last applied by this window; the language click handler compares against it, so
        /// reselecting the current language sends nothing to the page and writes nothing to the
        /// ini.
        /// </summary>
        Languages preSelectedLanguage;

        public WebView2 WebView { get { return this.webView2; } }
        public MessageWebviewEnums WebviewEnums { get => MessageWebviewEnums.NETWORK_SEARCH_WEBVIEW; }
        string IBaseForm.HTMLPath { get => htmlPath; set => htmlPath = value; }
        public string DebugVUEServerUrl { get => "http://localhost:5173/#/"; }
        /// <summary>
        /// Builds a new list on every read; the Load handler passes it to DialogManager to create
        /// these dialogs, and RequiredDialogs returns the same contents.
        /// </summary>
        public List<DialogEnums> requiredDialogs { get => new List<DialogEnums>() {
            DialogEnums.DeviceList,
            DialogEnums.AddEditForceRoute,
            DialogEnums.ForceRouteList,
            DialogEnums.DataSharing,
            DialogEnums.SDMemoryCardSettingsDialog,
            DialogEnums.FirmwareUpdate,
            DialogEnums.AuditLogDialog,
            DialogEnums.AboutDialog,
        };}
        public List<DialogEnums> RequiredDialogs { get => requiredDialogs; }

        #region CONSTRUCTORS

        /// <summary>
        /// Menu labels, check marks and the timeout are all set before the form is shown. The menu
        /// and web view then stay hidden behind the loading image until Webview_NavigationCompleted
        /// reports a successful navigation.
        /// </summary>
        public NetworkSearchDialog()
        {
            InitializeComponent();
            InitOptionData();
            InitGlobalValues();
            htmlPath = "index.html";
            menuStrip1.Visible = false;
            webView2.Visible = false;
            this.loadingImage.BringToFront();
            this.loadingImage.Visible = true;
        }

        /// <summary>
        /// Tears down the dialog manager, then the web view, then this form; any exception is
        /// logged and not rethrown, so this handler never throws.
        /// </summary>
        private  void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                DialogManager.Instance.Uninitialize();
                this.WebView.Dispose();
                this.Dispose();
            }
            catch (Exception ex)
            {
                LogInfoHandler.Instance.AddLogInfo(ex.ToString(), ex.StackTrace);
            }
        }

        #endregion CONSTRUCTORS

        #region EVENT CALLS METHODS

        private async void MainFormHandler_Load(object sender, EventArgs e)
        {
            try
            {

                // Initialize required dialogs by name
                DialogManager.Instance.CreateRequiredDialog(requiredDialogs);

                // Call ExtensionsForm method to
                // Intitialize Webview page
                await this.ExtensionsForm(true);

                // Attached after the page setup has been awaited; only a successful navigation
                // reveals the page and menu.
                WebView.NavigationCompleted += Webview_NavigationCompleted;   
                // Registers this form with DialogServicesManager as the current dialog.
                DialogServicesManager.Instance.SetCurrentDialog(this);
            }
            catch(Exception ex)
            {
                LogInfoHandler.Instance.AddLogInfo(ex.ToString(), ex.StackTrace);
            }
        }

        /// <summary>
        /// Reads the localized title at click time, so it follows the latest language, and sets the
        /// manager's DialogEnums before asking it to open the SD card dialog.
        /// </summary>
        private void sDCardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                string _titleFormName = LocalesLanguage.Manager.GetLangString("SDCARD_CONFIGURE_TITLE");
                DialogServicesManager.Instance.DialogEnums = DialogEnums.SDMemoryCardSettingsDialog;
                DialogServicesManager.Instance.OpenDialog(DialogEnums.SDMemoryCardSettingsDialog, _titleFormName);
            }
            catch (Exception ex)
            {
                LogInfoHandler.Instance.AddLogInfo(ex.ToString(), ex.StackTrace);
            }
        }

        private async void languageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The sender is the clicked English, Japanese or Chinese item; a sender of any
                // other type, or one without an owner, skips the whole handler.
                ToolStripMenuItem? clickedItem = sender as ToolStripMenuItem;

                if (clickedItem != null && clickedItem.Owner != null)
                {
                    // Unchecks every sibling in the Language drop-down so that exactly one
                    // language stays checked.
                    foreach (ToolStripMenuItem? item in clickedItem.Owner.Items)
                    {
                        if (item != clickedItem)
                            item.Checked = false;
                    }

                    // These items use CheckOnClick, so clicking the already checked item unchecks
                    // it before this handler runs; this line checks it again.
                    clickedItem.Checked = true; // Check out the selected item

                    // Get language code
                    if (clickedItem.Tag != null && (Languages)clickedItem.Tag != preSelectedLanguage)
                    {
                        // Example: with English applied, clicking Japanese posts Japanese to the
                        // page, stores it in preSelectedLanguage, writes Japanese under
                        // Common/Language, puts it in force and reinitializes the help manager.
                        // Clicking Japanese again fails the check above and only relabels the
                        // menu.
                        await WebMessageManager.Instance.PostMessageToJs(this.WebView, MessagePostEnums.NETWORK_SEARCH_LOCALE_LANGUAGES, clickedItem.Tag);
                        preSelectedLanguage = (Languages)clickedItem.Tag;
                        string tag = Languages.English.ToString();
                        // Turns the tag into the enum name stored in the ini; any value outside
                        // the three languages is saved as English.
                        switch ((Languages)clickedItem.Tag) // Cast Tag to Languages type
                        {
                            case Languages.English:
                                tag = Languages.English.ToString();
                                break;
                            case Languages.Japanese:
                                tag = Languages.Japanese.ToString();
                                break;
                            case Languages.Chinese:
                                tag = Languages.Chinese.ToString();
                                break;
                            default:
                                tag = Languages.English.ToString();
                                break;
                        }
                        // save language in ini file
                        GlobalFunctions.PreferenceIni.WriteValue("Common", "Language", tag);
                        LocalesLanguage.Manager.SetLanguage(tag);

                        // Reinitializes the shared help manager after the new language has been
                        // saved.
                        SharedHelpManager.Instance.Value.Initialize();
                    }

                    // Common
                    optionsToolStripMenuItem.Text = LocalesLanguage.Manager.GetLangString("NETWORK_SEARCH_OPTION");
                    // Menu texts are reread from LocalesLanguage.Manager on every click, including
                    // a reselection, using the same keys as InitOptionData.
                    functionToolStripMenuItem.Text = LocalesLanguage.Manager.GetLangString("FUNCTION_MENU_ITEM");
                    sdCardToolStripMenuItem1.Text = LocalesLanguage.Manager.GetLangString("SDCARD_BUTTON");
                    openLocalAuditLogsToolStripMenuItem.Text = LocalesLanguage.Manager.GetLangString("NETWORK_SEARCH_FUNCTION_OPEN_AUDITLOG");
                    languageToolStripMenuItem.Text = LocalesLanguage.Manager.GetLangString("NETWORK_SEARCH_LANGUAGE");
                    englishToolStripMenuItem.Text = LocalesLanguage.Manager.GetLangString("NETWORK_SEARCH_LANGUAGE_ENGLISH");
                    japaneseToolStripMenuItem.Text = LocalesLanguage.Manager.GetLangString("NETWORK_SEARCH_LANGUAGE_JAPANESE");
                    chineseToolStripMenuItem.Text = LocalesLanguage.Manager.GetLangString("NETWORK_SEARCH_LANGUAGE_CHINESE");
                    
                    helpToolStripMenuItem.Text = LocalesLanguage.Manager.GetLangString("NETWORK_SEARCH_HELP_BUTTON");
                    usersManualToolStripMenuItem.Text = LocalesLanguage.Manager.GetLangString("NETWORK_SEARCH_USERS_MANUAL");
                    hardwareManualToolStripMenuItem.Text = LocalesLanguage.Manager.GetLangString("NETWORK_SEARCH_HARDWARE_MANUAL");
                    readmeToolStripMenuItem.Text = LocalesLanguage.Manager.GetLangString("NETWORK_SEARCH_README");
                    aboutToolStripMenuItem.Text = LocalesLanguage.Manager.GetLangString("NETWORK_SEARCH_VERSION");
                }
            }
            catch (Exception ex)
            {
                LogInfoHandler.Instance.AddLogInfo(ex.ToString(), ex.StackTrace);
            }
        }

        /// <summary>
        /// Only a successful navigation swaps the loading image for the page and menu; a failed one
        /// leaves the loading image showing and the menu hidden.
        /// </summary>
        private void Webview_NavigationCompleted(object? sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            if (e.IsSuccess)
            {
                webView2.Visible = true;
                menuStrip1.Visible = true;
                this.loadingImage.Visible = false;
                // Gives keyboard focus to the page once it is visible.
                webView2.Focus();
            }
        }

        /// <summary>
        /// Posts PATH_DETAIL with no payload each time the form becomes visible; hiding the form
        /// sends nothing.
        /// </summary>
        private async void NetworkSearchDialog_VisibleChanged(object sender, EventArgs e)
        {
            if(this.Visible)
                await WebMessageManager.Instance.PostMessageToJs(this.WebView, MessagePostEnums.PATH_DETAIL, null);
        }
        #endregion

        #region PRIVATE METHODS
        /// <summary>
        /// Runs from the constructor. It labels every menu item from the current language, then
        /// mirrors SelectedLang into preSelectedLanguage, the shared GlobalLanguage culture code
        /// and the check marks. Example: Chinese gives zh-CN with only the Chinese item checked. A
        /// language outside these three leaves every item unchecked and preSelectedLanguage at its
        /// default value.
        /// </summary>
        private void InitOptionData()
        {
            Languages language = LocalesLanguage.Manager.SelectedLang;
            optionsToolStripMenuItem.Text = LocalesLanguage.Manager.GetLangString("NETWORK_SEARCH_OPTION");
            functionToolStripMenuItem.Text = LocalesLanguage.Manager.GetLangString("FUNCTION_MENU_ITEM");
            sdCardToolStripMenuItem1.Text = LocalesLanguage.Manager.GetLangString("SDCARD_BUTTON");
            openLocalAuditLogsToolStripMenuItem.Text = LocalesLanguage.Manager.GetLangString("NETWORK_SEARCH_FUNCTION_OPEN_AUDITLOG");
            languageToolStripMenuItem.Text = LocalesLanguage.Manager.GetLangString("NETWORK_SEARCH_LANGUAGE");
            englishToolStripMenuItem.Text = LocalesLanguage.Manager.GetLangString("NETWORK_SEARCH_LANGUAGE_ENGLISH");
            japaneseToolStripMenuItem.Text = LocalesLanguage.Manager.GetLangString("NETWORK_SEARCH_LANGUAGE_JAPANESE");
            chineseToolStripMenuItem.Text = LocalesLanguage.Manager.GetLangString("NETWORK_SEARCH_LANGUAGE_CHINESE");

            helpToolStripMenuItem.Text = LocalesLanguage.Manager.GetLangString("NETWORK_SEARCH_HELP_BUTTON");
            usersManualToolStripMenuItem.Text = LocalesLanguage.Manager.GetLangString("NETWORK_SEARCH_USERS_MANUAL");
            hardwareManualToolStripMenuItem.Text = LocalesLanguage.Manager.GetLangString("NETWORK_SEARCH_HARDWARE_MANUAL");
            readmeToolStripMenuItem.Text = LocalesLanguage.Manager.GetLangString("NETWORK_SEARCH_README");
            aboutToolStripMenuItem.Text = LocalesLanguage.Manager.GetLangString("NETWORK_SEARCH_VERSION");

            // Option chack default language
            if (language == Languages.English)
            {
                preSelectedLanguage = Languages.English;
                DataBetweenWinformServicesManager.Instance.GlobalLanguage = "en-US";
                englishToolStripMenuItem.Checked = true;
                chineseToolStripMenuItem.Checked = false;
                japaneseToolStripMenuItem.Checked = false;
            }
            else if (language == Languages.Chinese)
            {
                preSelectedLanguage = Languages.Chinese;
                DataBetweenWinformServicesManager.Instance.GlobalLanguage = "zh-CN";
                englishToolStripMenuItem.Checked = false;
                chineseToolStripMenuItem.Checked = true;
                japaneseToolStripMenuItem.Checked = false;
            }
            else if (language == Languages.Japanese)
            {
                preSelectedLanguage = Languages.Japanese;
                DataBetweenWinformServicesManager.Instance.GlobalLanguage = "ja-JP";
                englishToolStripMenuItem.Checked = false;
                chineseToolStripMenuItem.Checked = false;
                japaneseToolStripMenuItem.Checked = true;
            }
        }

        /// <summary>
        /// Reads Timeout from the Ethernet section of the preference ini, defaulting to 1.0, and
        /// stores it as TimeoutTimes. Example: 2.5 is stored as 2.5, while an unparsable value such
        /// as abc falls back to 1.0.
        /// </summary>
        private void InitGlobalValues()
        {
            string timeoutStr = GlobalFunctions.PreferenceIni.ReadValue("Ethernet", "Timeout", "1.0");
            double time;
            if (!double.TryParse(timeoutStr, out time))
            {
                time = 1.0;
            }
            DataBetweenWinformServicesManager.Instance.TimeoutTimes = time;
        }
        #endregion

        public void ReloadWebView()
        {

        }

        /// <summary>
        /// Replaces the shared AuditLogDatas with a fresh entry flagged as opened from the main
        /// form, with an empty path and an empty list. It also sets the manager's DialogEnums
        /// before opening the audit log dialog with a title localized at click time.
        /// </summary>
        private void openLocalAuditLogsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                string _titleFormName = LocalesLanguage.Manager.GetLangString("AUDITLOG_LIST_TITLE");
                DialogServicesManager.Instance.DialogEnums = DialogEnums.AuditLogDialog;

                DataBetweenWinformServicesManager.Instance.AuditLogDatas = new OpenLogsDTO
                {
                    IsOpenByMainForm = true,
                    FilePath = string.Empty,
                    AuditLogLst = new List<AuditLogData>()
                };
                DialogServicesManager.Instance.OpenDialog(DialogEnums.AuditLogDialog, _titleFormName);
            }
            catch (Exception ex)
            {
                LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace);
            }
        }
        /// <summary>
        /// Each help item passes this window's web view to the shared help manager; the user's
        /// manual call also names this window.
        /// </summary>
        private async void usersManualToolStripMenuItem_Click(object sender, EventArgs e)
        {
            await SharedHelpManager.Instance.Value.OpenUsersManualHTML(webView2, DialogNameEnums.NETWORK_SEARCH_WINDOW);
        }

        private async void hardwareManualToolStripMenuItem_Click(object sender, EventArgs e)
        {
            await SharedHelpManager.Instance.Value.OpenHardwareManualPDF(webView2);
        }

        private async void readmeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            await SharedHelpManager.Instance.Value.OpenReadmeManualPDF(webView2);
        }

        /// <summary>
        /// Opens the version dialog through DialogManager, unlike the SD card and audit log
        /// dialogs, which go through DialogServicesManager.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogManager.Instance.OpenDialog(Common.DialogEnums.AboutDialog, LocalesLanguage.Manager.GetLangString("ABOUT_DIALOG_TOOL_TITLE"));
        }
    }
}
