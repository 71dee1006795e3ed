/*
 * Serves the bundled page files, embedded in this assembly under HtmlManager/html.
 */
using System.Reflection;

namespace HtmlManager
{
    public static class HtmlResourceManager
    {
        private const string RESOURCE_PREFIX = "HtmlManager.html.";

        /// <summary>
        /// The bundled file's content; null when there is no such file.
        /// </summary>
        public static Stream GetResourceStream(string fileName)
        {
            return Assembly.GetExecutingAssembly().GetManifestResourceStream(RESOURCE_PREFIX + fileName.Replace('/', '.'));
        }
    }
}
