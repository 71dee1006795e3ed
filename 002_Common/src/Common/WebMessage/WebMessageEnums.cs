/*
 * The interface every page-hosting form implements for the message layer, the names of those
 * pages' web views, and the names of the messages the program posts to a page.
 */
namespace Common.WebMessage
{
    /// <summary>
    /// A form whose web view takes part in page messages.
    /// </summary>
    public interface IWebMessageWebview
    {
        /// <summary>Which page this web view shows.</summary>
        MessageWebviewEnums WebviewEnums { get; }

        /// <summary>The page's address on a development server.</summary>
        string DebugVUEServerUrl { get; }
    }

    public enum MessageWebviewEnums
    {
        NETWORK_SEARCH_WEBVIEW,
        BatchOperationDialog,
        StatusMonitorDialog,
        TargetIPAddressSettingsDialog,
        NetworkSettingsDialog,
        InternalClockDialog,
        LoginDialog,
        PasswordSettingsDialog,
        UserAccountManagerDialog,
        FactoryResetDialog,
        ZUTLoginDialog,
        SDMemoryCardDialog,
        AddNewUserDialog,
        FirewallDialog,
        AuditLogDialog,
        UpdateExpansionModulesDialog,
        ErrorStatusDialog,
        AboutDialog,
    }

    /// <summary>
    /// Messages posted to a page; the name goes to the page as the message's "message".
    /// </summary>
    public enum MessagePostEnums
    {
        BeforeLoad,
        PATH_DETAIL,
        NETWORK_SEARCH_LOCALE_LANGUAGES,
        DialogsActivatedEvent,
        GotoTargetIPAddressSettingsDialog,
        NetworkSettingsDialogInitialize,
        InternalClock,
        LoginInformation,
        PasswordSettingsDialogInitialize,
        GotoUserAccountSettingsDialog,
        AfterResettingFC7A,
        FirstSetZutAccount,
        SDMemoryCardDialogInitialize,
        AddNewUserDialog_Reload,
        FirewallData,
        AuditLogDialog_Reload,
        AuditLogDialog_ReloadFromMainForm,
        GoToUpdateExpansionModulesDialog,
        ErrorStatusDialog,
        AboutDialog_Reload,
        /// <summary>The controller's status, posted by the status monitor's polling.</summary>
        StatusMonitorData,
    }

    /// <summary>
    /// A message posted to a page.
    /// </summary>
    public class PostWebMessage
    {
        public string Message { get; set; }
        public object Data { get; set; }
    }

    /// <summary>
    /// The answer to a page's message that carried an id.
    /// </summary>
    public class WebMessageResponse
    {
        public bool Result { get; set; }
        public object Data { get; set; }
        public string ErrorMessage { get; set; }
    }
}
