/*
 * Holds the Preference.ini path in a static field, which Program sets at startup from the
 * executable's directory.
 */
namespace TorteRex.Common.Globals
{
    public class GlobalObjects
    {
        private static string iniFilePath = String.Empty;
        public static string IniFilePath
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

    }
}
