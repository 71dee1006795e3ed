/*
 * Shared log file names. GetMaxNum and the rollover search for the prefix, and the default name is
 * used only when the startup scan of the temp folder fails.
 */
namespace Common.Log
{
    public static class LogInfoConstants
    {
        /// <summary>Default file name of temporary log file created by LogInfoHandler</summary>
        public const string DEFAULT_ERROR_LOG_FILE_NAME = "UpdateCheck_ErrorLogFile~0001.txt";

        /// <summary>File name when searching temporary log file created by LogInfoHandler</summary>
        public const string ERROR_LOG_FILE_NAME_SEARCH = "UpdateCheck_ErrorLogFile~";

    }
}
