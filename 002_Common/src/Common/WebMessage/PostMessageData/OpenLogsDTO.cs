/*
 * Audit log data the audit log dialog posts to its page: where the log came from and its entries.
 */
namespace Common.WebMessage.PostMessageData
{
    public class OpenLogsDTO
    {
        /// <summary>Opened from the main window's menu rather than from a controller.</summary>
        public bool IsOpenByMainForm { get; set; }
        public string FilePath { get; set; } = string.Empty;
        public List<AuditLogData> AuditLogLst { get; set; } = new List<AuditLogData>();
    }

    /// <summary>
    /// One audit log entry.
    /// </summary>
    public class AuditLogData
    {
    }
}
