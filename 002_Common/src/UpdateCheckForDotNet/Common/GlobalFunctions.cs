/*
 * Static state and INI lookups shared by Program and IDECOSServerHelper. Program stores the parsed
 * Preference.ini, the language and the application name here. GetAppInfoByArgument finds one
 * application's entry in any INI that uses the APPLICATION layout. GetURLByLanguage picks the
 * update-list address for the current language.
 */
using Common;
using CommonLibrary.INIFileHandler;
using Communications;
using Microsoft.Win32;

namespace UpdateCheckForDotNet.Common
{
    public class GlobalFunctions
    {
        public static INIFile PreferenceIni
        {
            get { return preferenceIni; }
            set { preferenceIni = value; }
        }

        /// <summary>
        /// Program assigns the parsed Preference.ini before any lookup uses this.
        /// </summary>
        private static INIFile preferenceIni = new INIFile(String.Empty);

        private static string language = String.Empty;
        private static string applicationName = String.Empty;

        /// <summary>
        /// Selected language name
        /// </summary>
        public static string Language
        {
            get { return language; }
            set { language = value; }
        }
        public static string ApplicationName
        {
            get { return applicationName; }
            set { applicationName = value; }
        }

        /// <summary>
        /// Get app information from INI file by argument of application
        /// </summary>
        /// <param name="iniFile">iniFile</param>
        /// <param name="appName">Argument of application</param>
        /// <returns>AppInfo</returns>
        public static AppInfo? GetAppInfoByArgument(INIFile iniFile, string appName)
        {
            List<string> applicationSectionList = new List<string>();
            // ITEMS gives how many numbered keys to read; when it is 0, both loops do nothing and
            // the result is null.
            int items = iniFile.ReadValue(INIContants.APPLICATION, INIContants.ITEMS, 0);


            for (int i = 0; i < items; i++)
            {
                // Keys run from 1 to ITEMS, and each value names the section that describes one
                // application; with ITEMS=2, keys 1 and 2 are read.
                applicationSectionList.Add(iniFile.ReadValue(INIContants.APPLICATION, (i + 1).ToString(), string.Empty));
            }


            AppInfo? appInfo = null;

            for (int i = 0; i < applicationSectionList.Count; i++)
            {
                string argument = iniFile.ReadValue(applicationSectionList[i], INIContants.ARGUMENT, string.Empty);
                // The match is exact and case-sensitive; the first section whose ARGUMENT equals
                // appName wins, and later duplicates are ignored.
                if (argument == appName)
                {
                    string version = iniFile.ReadValue(applicationSectionList[i], INIContants.VERSION, string.Empty);
                    string url = iniFile.ReadValue(applicationSectionList[i], INIContants.URL, string.Empty);

                    appInfo = new AppInfo();
                    appInfo.Argument = argument;
                    appInfo.Version = version;
                    appInfo.URL = url;
                    break;
                }
            }

            return appInfo;
        }

        /// <summary>
        /// GET URL OF DOWNLOAD PAGE
        /// </summary>
        /// <returns>URL</returns>
        public static string GetURLByLanguage()
        {
            string urlKey = string.Empty;

            // SelectedLang comes from SetLanguage, so Program must call that first; without it,
            // English is used.
            switch (LocalesLanguage.Manager.SelectedLang)
            {
                case Languages.English:
                    urlKey = INIContants.URL_APL_EN;
                    break;
                case Languages.Japanese:
                    urlKey = INIContants.URL_APL_JP;
                    break;
                case Languages.Chinese:
                    urlKey = INIContants.URL_APL_ZH;
                    break;
            }

            // The key is URL_APL_EN, URL_APL_JP or URL_APL_ZH, and Program passes the returned
            // value to GetLatestAppInfo as the update-list address.
            string url = PreferenceIni.ReadValue(INIContants.UPDATE_SETTINGS, urlKey, string.Empty);
            return url;
        }
    }
}
