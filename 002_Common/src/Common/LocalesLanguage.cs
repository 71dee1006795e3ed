/*
 * Serves localized UI strings from three JSON documents embedded in the assembly, one per
 * language. A single eager instance loads all three when the class is first used. SetLanguage
 * picks the current language, and GetLangString looks a key up at the root of that language's
 * document. A missing resource, missing key or non-string value gives an empty string instead of
 * an error.
 */
using Common.Log;
using System.Reflection;
using System.Text.Json;

namespace Common
{

    public class LocalesLanguage
    {
        /// <summary>
        /// The static initializer creates this instance, so an exception rethrown from the
        /// constructor surfaces as a TypeInitializationException on the first access to Manager.
        /// </summary>
        private static readonly LocalesLanguage _instance = new LocalesLanguage();

        /// <summary>
        /// Starts as English, the enum's zero value, until SetLanguage runs.
        /// </summary>
        private Languages language;


        /// <summary>
        /// A resource name must equal this prefix plus the file name exactly; otherwise that
        /// language's document stays null.
        /// </summary>
        private const string RESOURCE_PREFIX = "UpdateCheckForDotNet.Common.Locales.locales.";

        private const string JP_JSON_FILE_NAME = "ja-JP.json";
        private const string US_JSON_FILE_NAME = "en-US.json";
        private const string CN_JSON_FILE_NAME = "zh-CN.json";
        private JsonDocument? documentJP;
        private JsonDocument? documentUS;
        private JsonDocument? documentCN;
        public static LocalesLanguage Manager
        {
            get
            {
                return _instance;
            }
        }

        public Languages SelectedLang
        {
            get { return language; }
        }

        private LocalesLanguage()
        {
            GetJsonDocument(RESOURCE_PREFIX + JP_JSON_FILE_NAME, ref documentJP);
            GetJsonDocument(RESOURCE_PREFIX + US_JSON_FILE_NAME, ref documentUS);
            GetJsonDocument(RESOURCE_PREFIX + CN_JSON_FILE_NAME, ref documentCN);

        }

        private void GetJsonDocument(string path, ref JsonDocument? document)
        {
            try
            {
                // A null stream means no resource has that name; the document then stays null and
                // lookups for that language return empty.
                using Stream? stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(path);
                if (stream != null)
                {
                    document = JsonDocument.Parse(stream);
                }
            }
            catch (Exception ex)
            {
                LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace);
                // Parse errors are logged and rethrown, while lookup errors in GetLangString are
                // only logged.
                throw;
            }

        }

        public void SetLanguage(string language)
        {
            // Matching is exact and case-sensitive, so a value such as "english" falls back to
            // English.
            if (language == "English")
            {
                this.language = Languages.English;
            }
            else if (language == "Chinese")
            {
                this.language = Languages.Chinese;

            }
            else if (language == "Japanese")
            {
                this.language = Languages.Japanese;

            }
            else
            {
                this.language = Languages.English;
            }


        }
        public string GetLangString(string langKey)
        {
            return GetLangString(langKey, language);

        }

        public string GetLangString(string langKey, Languages lan)
        {
            string locText = string.Empty;
            try
            {

                // Japanese, and any value outside the three named cases, falls through to the
                // Japanese document.
                if (lan == Languages.Chinese)
                {
                    if (documentCN != null)
                    {
                        if (documentCN.RootElement.TryGetProperty(langKey, out JsonElement envelope))
                        {
                            // GetString throws for a non-string value such as a number, and the
                            // catch turns that into an empty result; a JSON null also becomes
                            // empty.
                            locText = envelope.GetString() ?? string.Empty;
                        }
                    }
                }
                else if (lan == Languages.English)
                {
                    if (documentUS != null)
                    {
                        if (documentUS.RootElement.TryGetProperty(langKey, out JsonElement envelope))
                        {
                            locText = envelope.GetString() ?? string.Empty;
                        }
                    }

                }
                else
                {
                    if (documentJP != null)
                    {
                        if (documentJP.RootElement.TryGetProperty(langKey, out JsonElement envelope))
                        {
                            locText = envelope.GetString() ?? string.Empty;
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace);
            }

            return locText;

        }

    }
}
