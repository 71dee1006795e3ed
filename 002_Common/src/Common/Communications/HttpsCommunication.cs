/*
 * The link to the FC7A controller over HTTPS. The address is the Target IP Address key (host:port)
 * of the Ethernet section of the user's Preference.ini, read for each request; a request times out
 * after DataBetweenWinformServicesManager.TimeoutTimes seconds; the controller's certificate must
 * chain to CommonDeviceCommunicationManager.Default.RootCert. A failed request is logged and gives
 * null or false.
 * Requests: GET api/status (the controller's status as JSON), GET api/firewall (its firewall
 * settings), POST api/request {"shutdown":bool,"reboot":bool}, POST api/logout.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Common.Globals;
using Common.Log;
using CommonLibrary;
using Newtonsoft.Json;
using TorteRex.Common.Globals;

namespace Common.Communications
{
    public class HttpsCommunication
    {
        /// <summary>
        /// Asks the controller to shut down and/or reboot; false when the request failed.
        /// </summary>
        public async Task<bool> SendRequest(bool ifShutDown, bool ifReboot)
        {
            return await Send(HttpMethod.Post, "api/request", JsonConvert.SerializeObject(new { shutdown = ifShutDown, reboot = ifReboot })) != null;
        }

        /// <summary>
        /// The controller's status as JSON; null when the request failed.
        /// </summary>
        public async Task<string> GetStatus()
        {
            return await Send(HttpMethod.Get, "api/status", null);
        }

        /// <summary>
        /// The controller's firewall settings; null when the request failed.
        /// </summary>
        public async Task<FirewallSettingsRes> GetFirewallSettings()
        {
            string settings = await Send(HttpMethod.Get, "api/firewall", null);
            return settings == null ? null : JsonConvert.DeserializeObject<FirewallSettingsRes>(settings);
        }

        /// <summary>
        /// Ends the session at the controller; false when the request failed.
        /// </summary>
        public async Task<bool> Logout()
        {
            return await Send(HttpMethod.Post, "api/logout", "{}") != null;
        }

        private async Task<string> Send(HttpMethod method, string path, string body)
        {
            string address = GlobalFunctions.PreferenceIni.ReadValue("Ethernet", "Target IP Address", string.Empty);
            try
            {
                var handler = new HttpClientHandler { ServerCertificateCustomValidationCallback = ChainsToRootCert };
                using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(DataBetweenWinformServicesManager.Instance.TimeoutTimes) })
                using (var request = new HttpRequestMessage(method, "https://" + address + "/" + path))
                {
                    if (body != null)
                    {
                        request.Content = new StringContent(body, Encoding.UTF8, "application/json");
                    }
                    using (HttpResponseMessage response = await client.SendAsync(request))
                    {
                        response.EnsureSuccessStatusCode();
                        return await response.Content.ReadAsStringAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                LogInfoHandler.Instance.AddLogInfo("FC7A " + address + "/" + path + ": " + ex, ex.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Accepts only a certificate whose chain ends in the root CA loaded at start-up.
        /// </summary>
        private static bool ChainsToRootCert(HttpRequestMessage request, X509Certificate2 certificate, X509Chain chain, SslPolicyErrors errors)
        {
            X509Certificate2 root = CommonDeviceCommunicationManager.Default.RootCert;
            if (root == null || certificate == null) return false;
            using (var verify = new X509Chain())
            {
                verify.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                verify.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
                verify.ChainPolicy.ExtraStore.Add(root);
                return verify.Build(certificate) && verify.ChainElements[verify.ChainElements.Count - 1].Certificate.Thumbprint == root.Thumbprint;
            }
        }
    }
}
