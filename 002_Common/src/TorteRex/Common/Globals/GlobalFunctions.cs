/*
 * The FC7A tool's shared state and services: its two INI files, the delegates Program wires to the
 * Windows host (page scripts, clipboard), message boxes on a web view's UI thread, and the requests
 * the status monitor and batch operation send to the controller.
 */
using Common.Globals;
using Common.Log;
using Common.WebMessage;
using CommonLibrary.INIFileHandler;
using Microsoft.Web.WebView2.WinForms;

namespace TorteRex.Common.Globals
{
    public class GlobalFunctions
    {
        /// <summary>
        /// The user's Preference.ini; Program assigns it at start-up.
        /// </summary>
        public static INIFile PreferenceIni { get; set; } = new INIFile(string.Empty);

        /// <summary>
        /// INIFile/FC7AUtilityTool.ini; Program assigns it when the file exists.
        /// </summary>
        public static INIFile UtilityToolIni { get; set; } = new INIFile(string.Empty);

        /// <summary>
        /// Runs the answer to a page's message: view, function name, message id, response.
        /// </summary>
        public static Func<object, string, string, WebMessageResponse, Task> CallJSForResponse { get; set; }

        /// <summary>
        /// Reads the clipboard's text.
        /// </summary>
        public static Func<string> GetClipboardText { get; set; }

        /// <summary>
        /// Posts a message to a page: view, function name, message.
        /// </summary>
        public static Func<object, string, PostWebMessage, Task> CallPostMessageToJS { get; set; }

        /// <summary>
        /// Held until ReleasTaskLock: the status monitor's polling waits on it.
        /// </summary>
        internal static readonly SemaphoreSlim TaskLock = new SemaphoreSlim(0, 1);

        /// <summary>
        /// The OS version of the update file the tool ships, from the tool ini.
        /// </summary>
        public static string GetOSVersionInTool()
        {
            return UtilityToolIni.Read3DigitVersion("OSUPDATEFILE", "OS Version", string.Empty);
        }

        /// <summary>
        /// Shows a message box over the web view's form, on that form's UI thread (the form's
        /// handle exists before the web view's does).
        /// </summary>
        public static Task<DialogResult> InvokeShowMessageBox(WebView2 webView, string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            Form owner = webView?.FindForm();
            Func<DialogResult> show = () => MessageBox.Show(owner, message, title, buttons, icon);
            if (owner != null && owner.InvokeRequired)
            {
                return Task.FromResult((DialogResult)owner.Invoke(show));
            }
            return Task.FromResult(show());
        }

        /// <summary>
        /// Sends the controller a shut-down and/or reboot request; a failure is logged.
        /// </summary>
        public static async Task SendRequestToFC7A(bool ifShutDown, bool ifReboot)
        {
            await DataBetweenWinformServicesManager.Instance.HttpsCommunication.SendRequest(ifShutDown, ifReboot);
        }

        /// <summary>
        /// Lets the waiting polling start.
        /// </summary>
        public static void ReleasTaskLock()
        {
            if (TaskLock.CurrentCount == 0)
            {
                TaskLock.Release();
            }
        }
    }
}
