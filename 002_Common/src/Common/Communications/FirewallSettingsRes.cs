/*
 * The controller's firewall settings as the firewall dialog posts them to its page.
 */
namespace Common.Communications
{
    public class FirewallSettingsRes
    {
    }
}
