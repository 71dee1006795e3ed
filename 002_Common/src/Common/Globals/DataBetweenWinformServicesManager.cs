/*
 * Data that the forms and the message layer hand to each other: the language, the device link and
 * its timeout, and what a dialog posts to its page when it opens.
 */
using Common.Communications;
using Common.WebMessage.PostMessageData;

namespace Common.Globals
{
    public class DataBetweenWinformServicesManager
    {
        private static readonly DataBetweenWinformServicesManager instance = new DataBetweenWinformServicesManager();

        public static DataBetweenWinformServicesManager Instance
        {
            get { return instance; }
        }

        /// <summary>Culture code of the language in force, such as en-US.</summary>
        public string GlobalLanguage { get; set; } = "en-US";

        /// <summary>Seconds a request to the controller may take.</summary>
        public double TimeoutTimes { get; set; } = 1.0;

        /// <summary>What the audit log dialog posts to its page.</summary>
        public OpenLogsDTO AuditLogDatas { get; set; } = new OpenLogsDTO();

        /// <summary>The controller's firewall settings, a FirewallSettingsRes once read.</summary>
        public object FirewallSettings { get; set; }

        /// <summary>What the login dialog posts to its page.</summary>
        public object LoginDialogData { get; set; }

        public bool IsLoginCancelled { get; set; }

        public bool IsFromBatchOperation { get; set; }

        public HttpsCommunication HttpsCommunication { get; set; } = new HttpsCommunication();
    }
}
