/*
 * Represents one error-log entry: a version label, the time it was created, a message and a stack
 * trace. LogInfoHandler creates the entries and writes their text through GetLogMessage. It uses
 * IsEqual to drop entries that repeat ones written shortly before.
 */
namespace Common.Log
{
    public class LogInfo
    {
        /// <summary>
        /// Version number for error logging.
        /// </summary>
        private string versionNo;

        /// <summary>
        /// Date & time for error logging.
        /// </summary>
        private DateTime dateTime;

        /// <summary>
        /// Message for error logging.
        /// </summary>
        private string infoMessage;

        /// <summary>
        /// Stack trace for error logging.
        /// </summary>
        private string stackTrace;

        #region Public properties

        /// <summary>
        /// Version number property.
        /// </summary>
        public string VersionNo
        {
            get
            {
                return this.versionNo;
            }

            set
            {
                this.versionNo = value;
            }
        }

        /// <summary>
        /// DateTime property.
        /// </summary>
        public DateTime DateTime
        {
            get
            {
                return this.dateTime;
            }

            set
            {
                this.dateTime = value;
            }
        }

        /// <summary>
        /// Message property.
        /// </summary>
        public string InfoMessage
        {
            get
            {
                return this.infoMessage;
            }

            set
            {
                this.infoMessage = value;
            }
        }

        /// <summary>
        /// Stack trace property.
        /// </summary>
        public string StackTrace
        {
            get
            {
                return this.stackTrace;
            }

            set
            {
                this.stackTrace = value;
            }
        }
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="infoMessage">Message for error logging.</param>
        /// <param name="stackTrace">Stack trace for error logging.</param>
        public LogInfo(string infoMessage, string stackTrace)
        {
            // Copies the handler's current VersionNo, so entries made before Program sets it carry
            // an empty version.
            this.versionNo = LogInfoHandler.Instance.VersionNo;
            // Local time; the handler subtracts these stamps to suppress an identical entry
            // written within 10 seconds.
            this.dateTime = DateTime.Now;
            this.infoMessage = infoMessage;
            this.stackTrace = stackTrace;
        }

        /// <summary>
        /// Get Log Message by String
        /// </summary>
        /// <returns> message</returns>
        public string GetLogMessage()
        {
            // Each field goes on its own line after a leading newline. Together with WriteLine's
            // trailing newline, this separates entries in the file by a blank line. The time uses
            // the current culture's default format.
            return Environment.NewLine + this.versionNo + Environment.NewLine + this.dateTime.ToString() + Environment.NewLine + this.infoMessage + Environment.NewLine + stackTrace;
        }

        /// <summary>
        /// Compare Log Info
        /// </summary>
        /// <param name="target">target is LogInfo</param>
        /// <returns>bool</returns>
        public bool IsEqual(LogInfo target)
        {
            bool isSame = false;

            // Version and time are not compared. Only the message and stack trace count, both
            // compared ordinally, so a difference in case makes entries unequal.
            if (string.Equals(infoMessage, target.InfoMessage, StringComparison.Ordinal)
                && string.Equals(this.stackTrace, target.StackTrace))
            {
                isSame = true;
            }

            return isSame;
        }
    }

}
