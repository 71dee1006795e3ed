/*
 * Section and key names read by GetAppInfoByArgument and GetURLByLanguage. UPDATE SETTINGS, read
 * only from Preference.ini, holds one update-list address per language. APPLICATION holds ITEMS, a
 * count, plus keys 1 to ITEMS that name one section per application. Each of those sections has
 * VERSION, ARGUMENT and URL. Preference.ini and the downloaded list are both read with this
 * APPLICATION layout.
 */
namespace Communications
{
    public class INIContants
    {
        /// <summary>
        /// UPDATE SETTINGS SECTION
        /// </summary>
        public const string UPDATE_SETTINGS = "UPDATE SETTINGS";
        /// <summary>
        /// DOWNLOAD URL OF ENGLISH VERSION
        /// </summary>
        public const string URL_APL_EN = "URL_APL_EN";
        /// <summary>
        /// DOWNLOAD URL OF JAPANESE VERSION
        /// </summary>
        public const string URL_APL_JP = "URL_APL_JP";
        /// <summary>
        /// DOWNLOAD URL OF CHINESE VERSION
        /// </summary>
        public const string URL_APL_ZH = "URL_APL_ZH";

        /// <summary>
        /// APPLICATION SECTION
        /// </summary>
        public const string APPLICATION = "APPLICATION";

        /// <summary>
        /// ITEM IN APPLICATION INI
        /// </summary>
        public const string ITEMS = "ITEMS";

        // Section
        /// <summary>
        /// VERSION IN APPLICATION INI
        /// </summary>
        public const string VERSION = "VERSION";

        /// <summary>
        /// ARGUMENT IN APPLICATION INI
        /// </summary>
        public const string ARGUMENT = "ARGUMENT";

        /// <summary>
        /// URL IN APPLICATION INI
        /// </summary>
        public const string URL = "URL";
    }
}
