/*
 * Records, per model, the SHA-256 of the OS update file the tool ships for the versions in the
 * tool ini: OSUpdateFile/<model>_<OS>_<boot>_<runtime>.bin beside the executable.
 */
using System.Security.Cryptography;

namespace TorteRex.Common.Globals
{
    public class OSFileManager
    {
        private static readonly OSFileManager instance = new OSFileManager();

        public static OSFileManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Model → SHA-256 (lower-case hex) of its OS update file.
        /// </summary>
        public Dictionary<string, string> OSfileSHA256Dic { get; } = new Dictionary<string, string>();

        /// <summary>
        /// Records the SHA-256 of the model's OS update file; with no file nothing is recorded.
        /// </summary>
        public void UpdateOSfileSHA256Dic(string osVersion, string bootVersion, string firmwareVersion, string model)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OSUpdateFile", model + "_" + osVersion + "_" + bootVersion + "_" + firmwareVersion + ".bin");
            if (!File.Exists(path))
            {
                return;
            }
            using (var sha = SHA256.Create())
            using (var stream = File.OpenRead(path))
            {
                OSfileSHA256Dic[model] = BitConverter.ToString(sha.ComputeHash(stream)).Replace("-", string.Empty).ToLowerInvariant();
            }
        }
    }
}
