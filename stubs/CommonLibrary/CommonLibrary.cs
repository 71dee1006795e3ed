/*
 * Replacement for the maker's shared CommonLibrary (not to be had here): version comparison,
 * loading a certificate embedded in a DLL, the device link's root certificate and the settings the
 * host program hands the library.
 */
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using CommonLibrary.INIFileHandler;

namespace CommonLibrary
{
    public class Enums
    {
        public enum VersionCompareResult
        {
            MATCH,
            /// <summary>The second version is newer.</summary>
            MISMATCH_BIGGER,
            /// <summary>The second version is older.</summary>
            MISMATCH_SMALLER,
        }
    }

    public static class CommonGlobalFunctions
    {
        /// <summary>
        /// Compares dot-separated versions number by number; a missing or non-numeric part counts
        /// as 0. With majorOnly only the first number is compared.
        /// </summary>
        public static Enums.VersionCompareResult CompareVersion(string version, string otherVersion, bool majorOnly)
        {
            int[] a = (version ?? string.Empty).Split('.').Select(p => int.TryParse(p, out int n) ? n : 0).ToArray();
            int[] b = (otherVersion ?? string.Empty).Split('.').Select(p => int.TryParse(p, out int n) ? n : 0).ToArray();
            int count = majorOnly ? 1 : Math.Max(a.Length, b.Length);
            for (int i = 0; i < count; i++)
            {
                int x = i < a.Length ? a[i] : 0;
                int y = i < b.Length ? b[i] : 0;
                if (x != y) return y > x ? Enums.VersionCompareResult.MISMATCH_BIGGER : Enums.VersionCompareResult.MISMATCH_SMALLER;
            }
            return Enums.VersionCompareResult.MATCH;
        }

        /// <summary>
        /// Reads the named embedded resource of the DLL at dllPath as a certificate; false when the
        /// DLL or the resource cannot be read.
        /// </summary>
        public static bool LoadCertificatesFromPfx(string dllPath, string resourceName, out X509Certificate2 certificate)
        {
            certificate = null;
            try
            {
                using (Stream stream = Assembly.LoadFrom(dllPath).GetManifestResourceStream(resourceName))
                {
                    if (stream == null) return false;
                    using (var memory = new MemoryStream())
                    {
                        stream.CopyTo(memory);
                        certificate = new X509Certificate2(memory.ToArray());
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }

    public class CommonDeviceCommunicationManager
    {
        public static CommonDeviceCommunicationManager Default { get; } = new CommonDeviceCommunicationManager();

        /// <summary>The root CA that the device's certificate must chain to.</summary>
        public X509Certificate2 RootCert { get; set; }
    }

    public class CommonLibraryManager
    {
        public static CommonLibraryManager Instance { get; } = new CommonLibraryManager();

        public Func<string, string> GetLangString { get; set; }
        public Func<object, string, string, MessageBoxButtons, MessageBoxIcon, Task<DialogResult>> InvokeShowMessageBox { get; set; }
        public string ApplicationName { get; set; }
        public INIFile PreferenceIni { get; set; }
        public string TypenoStartWith { get; set; }
        public string IniEthernetKey { get; set; }
        public string IniNetworkAdapterKey { get; set; }
        public string PfxFilePath { get; set; }
        public string DLLFilePath { get; set; }
    }
}
