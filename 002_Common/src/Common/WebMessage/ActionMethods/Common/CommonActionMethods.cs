/*
 * The status monitor's shared state: the ready flags its dependent dialogs set when their pages
 * have loaded, and the polling that posts the controller's status to the status monitor's page
 * once GlobalFunctions.ReleasTaskLock lets it start, noting an OS update the controller needs.
 */
using Common.Globals;
using Common.Log;
using Common.MultiType;
using CommonLibrary;
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json.Linq;
using ServiceManager;
using TorteRex.Common.Globals;

namespace Common.WebMessage.ActionMethods.Common
{
    public class CommonActionMethods
    {
        /// <summary>Milliseconds between two status requests.</summary>
        private const int POLLING_PERIOD = 1000;

        private static CancellationTokenSource polling;

        public static bool IsErrorStatusDialogReady { get; set; }
        public static bool IsFirewallDialogReady { get; set; }
        public static bool IsInternalClockReady { get; set; }
        public static bool IsNetworkSettingsDialogReady { get; set; }
        public static bool IsPasswordSettingDialogReady { get; set; }
        public static bool IsUserAccountDialogReady { get; set; }

        /// <summary>
        /// Starts polling the controller's status for this web view, in place of any polling
        /// before it.
        /// </summary>
        public static void CommonStartPollingActionMethod(WebView2 webView)
        {
            StopPolling();
            polling = new CancellationTokenSource();
            _ = Poll(webView, polling.Token);
        }

        public static void StopPolling()
        {
            polling?.Cancel();
            polling = null;
        }

        private static async Task Poll(WebView2 webView, CancellationToken token)
        {
            try
            {
                await GlobalFunctions.TaskLock.WaitAsync(token);
                while (!token.IsCancellationRequested)
                {
                    // A failed request is logged by HttpsCommunication and tried again next period.
                    string status = await DataBetweenWinformServicesManager.Instance.HttpsCommunication.GetStatus();
                    if (status != null && !token.IsCancellationRequested)
                    {
                        JObject data = JObject.Parse(status);
                        MultiTypeHelper.Instance.CurrType = (string)data["typeNo"] ?? string.Empty;
                        // An OS older than the OS update file the tool ships is to be updated.
                        if (CommonGlobalFunctions.CompareVersion((string)data["osVersion"], GlobalFunctions.GetOSVersionInTool(), false) == CommonLibrary.Enums.VersionCompareResult.MISMATCH_BIGGER)
                        {
                            GlobalObjects.Instanse.NeedUpdateOS = true;
                        }
                        await WebMessageManager.Instance.PostMessageToJs(webView, MessagePostEnums.StatusMonitorData, data);
                    }
                    await Task.Delay(POLLING_PERIOD, token);
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace);
            }
        }
    }
}
