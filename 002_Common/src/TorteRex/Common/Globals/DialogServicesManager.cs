/*
 * Keeps the chain of dialog windows: the window in front (CurrentForm), the window it replaced
 * (PreDialogForm) and the child dialogs it owns. It also holds the delegates Program wires to the
 * host (open a dialog, post to a page, open help) and the flags the dialogs' closings read.
 */
using Common;
using Common.WebMessage;
using Common.WebMessage.ReceiveMessageData.BackupAndRestoreActionDTO;
using Microsoft.Web.WebView2.WinForms;

namespace TorteRex.Common.Globals
{
    /// <summary>
    /// One window of the chain, with the window it replaced and the child dialogs it owns.
    /// </summary>
    public class DialogForm
    {
        public Form CurrentForm { get; set; }
        public DialogForm PreDialogForm { get; set; }
        public List<Form> ChildForms { get; } = new List<Form>();
    }

    public class DialogServicesManager
    {
        private static readonly DialogServicesManager instance = new DialogServicesManager();

        public static DialogServicesManager Instance
        {
            get { return instance; }
        }

        /// <summary>The window in front; null until the main window registers.</summary>
        public DialogForm DialogForm { get; private set; }

        /// <summary>The dialog a menu last asked for.</summary>
        public DialogEnums DialogEnums { get; set; }

        /// <summary>Set while a page's close button closes its dialog.</summary>
        public bool WhetherisFromCloseButton { get; set; }

        public Action<DialogEnums, string> OpenDialog { get; set; }
        public Func<object, MessagePostEnums, object, Task> PostDataToWebView { get; set; }
        public Func<WebView2, DialogNameEnums, Task> OpenUsersManualHTML { get; set; }
        public Func<WebView2, Task> OpenRevisionHistoryPDF { get; set; }
        public Action<bool> IsStatusMonitorReady { get; set; }

        /// <summary>A pending ZUT login waiting for the account the ZUT login dialog gives.</summary>
        public Action<ZUTAccountRequest> ActZUTAccountLogin { get; set; }

        /// <summary>
        /// Puts the form in front of the chain; the window it replaces becomes its PreDialogForm.
        /// </summary>
        public void SetCurrentDialog(Form form)
        {
            DialogForm = new DialogForm { CurrentForm = form, PreDialogForm = DialogForm };
        }

        public void HideCurrentDialog()
        {
            DialogForm?.CurrentForm?.Hide();
        }

        public void EnableCurrentDialog(bool enable)
        {
            if (DialogForm?.CurrentForm != null)
            {
                DialogForm.CurrentForm.Enabled = enable;
            }
        }

        public void SetChildDialog(DialogForm dialogForm, Form child)
        {
            dialogForm.ChildForms.Remove(child);
            dialogForm.ChildForms.Add(child);
        }

        /// <summary>
        /// Hides the last child dialog; the window is enabled and in front again once it has none.
        /// </summary>
        public void CloseChildDialog(DialogForm dialogForm)
        {
            if (dialogForm == null || dialogForm.ChildForms.Count == 0) return;
            Form child = dialogForm.ChildForms[dialogForm.ChildForms.Count - 1];
            dialogForm.ChildForms.Remove(child);
            child.Hide();
            if (dialogForm.ChildForms.Count == 0 && dialogForm.CurrentForm != null)
            {
                dialogForm.CurrentForm.Enabled = true;
                dialogForm.CurrentForm.Activate();
            }
        }

        /// <summary>
        /// Hides the window in front and shows the one it replaced.
        /// </summary>
        public void BackToPreDialog()
        {
            if (DialogForm?.PreDialogForm == null) return;
            DialogForm.CurrentForm?.Hide();
            DialogForm = DialogForm.PreDialogForm;
            DialogForm.CurrentForm?.Show();
            DialogForm.CurrentForm?.Activate();
        }
    }
}
