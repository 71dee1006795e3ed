/*
 * The controller's firewall settings as the firewall dialog posts them to its page: every member
 * of the controller's answer to GET api/firewall, kept as it came.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Common.Communications
{
    public class FirewallSettingsRes
    {
        [JsonExtensionData]
        public IDictionary<string, JToken> Settings { get; set; } = new Dictionary<string, JToken>();
    }
}
