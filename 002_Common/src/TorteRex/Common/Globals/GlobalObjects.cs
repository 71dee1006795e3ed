/*
 * Holds the values both programs share through one instance: the Preference.ini path, which each
 * Program sets at startup, the tool settings the FC7A tool reads, and the status monitor and OS
 * update state.
 */
namespace TorteRex.Common.Globals
{
    public class GlobalObjects
    {
        private static readonly GlobalObjects instanse = new GlobalObjects();

        /// <summary>
        /// The one instance, created when the class is first used.
        /// </summary>
        public static GlobalObjects Instanse
        {
            get
            {
                return instanse;
            }
        }

        private string iniFilePath = String.Empty;
        public string IniFilePath
        {
            get 
            {
                return iniFilePath; 
            }
            set 
            {
                iniFilePath = value;
            }
        }

        /// <summary>
        /// DebugMode of the tool ini is nonzero.
        /// </summary>
        public bool IsDebugMode { get; set; }

        /// <summary>
        /// Communication Protocol Version of the tool ini.
        /// </summary>
        public int CommunicationProtocolVersion { get; set; } = 1;

        /// <summary>
        /// Every dialog the status monitor depends on has loaded its page.
        /// </summary>
        public bool IsAllStatusMonitorDialogReady { get; set; }

        /// <summary>
        /// The controller's OS is older than the OS update file the tool ships; the update waits
        /// for the controller's reboot.
        /// </summary>
        public bool NeedUpdateOS { get; set; }

        /// <summary>
        /// The reboot for the pending OS update has been requested.
        /// </summary>
        public bool NeedCheckOSUpdate { get; set; }

        /// <summary>
        /// The status monitor has been updated from the controller.
        /// </summary>
        public bool UpdateStatusMonitorSucceed { get; set; }

    }
}
