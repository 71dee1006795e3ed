/*
 * The actions a page can ask the program for, by name, as WebMessageManager runs them. Each takes
 * the web view the message came from and the message's data:
 *   OpenDialog          {"dialog": DialogEnums name, "title": text}; FireWallDialog first reads
 *                       the controller's firewall settings
 *   CloseDialog         closes the page's own dialog as its close button does
 *   OpenUsersManual     {"topic": DialogNameEnums name}
 *   OpenRevisionHistory
 *   GetClipboardText    answers with the clipboard's text
 */
using Common.Globals;
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json.Linq;
using TorteRex.Common.Globals;

namespace Common.WebMessage
{
    public class ActionMessageFactory
    {
        /// <summary>
        /// Action name → what it runs for a view and the message's data.
        /// </summary>
        internal static readonly Dictionary<string, Func<object, JToken, Task<WebMessageResponse>>> Actions = new Dictionary<string, Func<object, JToken, Task<WebMessageResponse>>>();

        public static void RegisterAllAction()
        {
            Actions["OpenDialog"] = async (view, data) =>
            {
                DialogEnums dialog = (DialogEnums)Enum.Parse(typeof(DialogEnums), (string)data["dialog"]);
                if (dialog == DialogEnums.FireWallDialog)
                {
                    // The firewall page gets the settings the controller answers now; none after a
                    // failed read.
                    DataBetweenWinformServicesManager.Instance.FirewallSettings = await DataBetweenWinformServicesManager.Instance.HttpsCommunication.GetFirewallSettings();
                }
                DialogServicesManager.Instance.OpenDialog(dialog, (string)data["title"] ?? string.Empty);
                return new WebMessageResponse { Result = true };
            };
            Actions["CloseDialog"] = (view, data) =>
            {
                CloseDialog((view as Control)?.FindForm());
                return Succeeded(null);
            };
            Actions["OpenUsersManual"] = async (view, data) =>
            {
                DialogNameEnums topic = (DialogNameEnums)Enum.Parse(typeof(DialogNameEnums), (string)data["topic"]);
                await DialogServicesManager.Instance.OpenUsersManualHTML(view as WebView2, topic);
                return new WebMessageResponse { Result = true };
            };
            Actions["OpenRevisionHistory"] = async (view, data) =>
            {
                await DialogServicesManager.Instance.OpenRevisionHistoryPDF(view as WebView2);
                return new WebMessageResponse { Result = true };
            };
            Actions["GetClipboardText"] = (view, data) => Succeeded(GlobalFunctions.GetClipboardText());
        }

        private static Task<WebMessageResponse> Succeeded(object data)
        {
            return Task.FromResult(new WebMessageResponse { Result = true, Data = data });
        }

        /// <summary>
        /// Closes the form with WhetherisFromCloseButton set, so its own close branch runs; the form,
        /// when that branch left it a registered child, is hidden and its owner enabled again once
        /// it has no child left.
        /// </summary>
        private static void CloseDialog(Form form)
        {
            if (form == null) return;
            DialogServicesManager.Instance.WhetherisFromCloseButton = true;
            try
            {
                form.Close();
            }
            finally
            {
                DialogServicesManager.Instance.WhetherisFromCloseButton = false;
            }
            DialogForm dialogForm = DialogServicesManager.Instance.DialogForm;
            if (dialogForm != null && dialogForm.ChildForms.Contains(form))
            {
                // The page's own dialog is the child hidden, not the child opened last.
                DialogServicesManager.Instance.SetChildDialog(dialogForm, form);
                DialogServicesManager.Instance.CloseChildDialog(dialogForm);
            }
        }
    }
}
