/*
 * Holds one application's ARGUMENT, VERSION and URL from an INI section; all three start empty
 * until GetAppInfoByArgument fills them.
 */
namespace UpdateCheckForDotNet.Common
{
    /// <summary>
    /// AppInfo 
    /// </summary>
    public class AppInfo
    {
		public string URL { get; set; }
		public string Version { get; set; }
		public string Argument { get; set; }
        /// <summary>
        /// AppInfo
        /// </summary>
        public AppInfo()
        {
            URL = string.Empty;
            Version = string.Empty;
            this.Argument = string.Empty;
        }

    }
}
