/*
 * Builds and shows the update notification for one application. The constructor prepares two
 * buttons: one opens the new version's URL through protocol activation, and a snooze button
 * carries action=Later, which Program's activation handler reads. ShowToastContent then puts the
 * text and both buttons into toast XML. Before showing the toast, it saves the launch arguments to
 * a temp file so that a process started by a toast click can recover them.
 */
using UpdateCheckForDotNet.Common;
using Common.Log;
using Microsoft.Toolkit.Uwp.Notifications;
using Common;
using Communications;

namespace TorteRex.Common
{
    public class ToastNotificationHelper
    {
        Windows.UI.Notifications.ToastNotification toast;
        ToastButton openAppDownloadPage;
        ToastButton later;
        string newVersion;
        string language;
        string appName;
        public ToastNotificationHelper(string downloadUrl, string newVersion, string language, string appName)
        {
            this.newVersion = newVersion;
            this.language = language;
            this.appName = appName;
            string downloadMessage = string.Empty;
            if (appName == Constants.FC7A)
            {
                downloadMessage = LocalesLanguage.Manager.GetLangString("DOWNLOAD_NEW_FC7A");
            }
            else
            {
                downloadMessage = LocalesLanguage.Manager.GetLangString("DOWNLOAD_NEW_FC7A");
            }

            try
            {
                // new Uri throws on a malformed or empty URL; the catch below logs it and leaves
                // both buttons unset.
                openAppDownloadPage = new ToastButton()
                    .SetContent(downloadMessage)
                    .SetProtocolActivation(new Uri(downloadUrl));

                // Program's OnActivated handler matches this action=Later argument to schedule the
                // next day's check.
                later = new ToastButton()
                    .SetContent(LocalesLanguage.Manager.GetLangString("SNOOZE_FOR_ONE_DAY"))
                    .AddArgument("action", "Later");
            }
            catch (Exception ex)
            {

                LogInfoHandler.Instance.AddLogInfo(ex.ToString(), ex.StackTrace);
            }

        }
        public void ShowToastContent(bool show)
        {
            string message = String.Empty;
            if (appName == Constants.FC7A)
            {
                // string.Format puts newVersion into placeholder 0 of the localized text; a text
                // without that placeholder shows no version.
                message = string.Format(LocalesLanguage.Manager.GetLangString("NEW_FC7A_AVAILABLE"), newVersion);
            }
            else
            {
                message = string.Format(LocalesLanguage.Manager.GetLangString("NEW_FC7A_AVAILABLE"), newVersion);
            }
            try
            {

                var toastContent = new ToastContentBuilder()
                        .AddText(message)
                        .AddButton(openAppDownloadPage)
                        .AddButton(later)
                        .GetXml();


                toast = new Windows.UI.Notifications.ToastNotification(toastContent);

                if (show)
                {
                    // The "CHECK language app" order must match Program's split on spaces,
                    // which reads args[1] and args[2].
                    System.IO.File.WriteAllText(System.IO.Path.GetTempPath() + Constants.ArgumentTempFile, Constants.ArgumentCheck + " " + language + " " + appName);
                    ToastNotificationManagerCompat.CreateToastNotifier().Show(toast);
                }
                else
                {
                    // With show false the toast is built but only a notifier is created, so
                    // nothing is displayed.
                    ToastNotificationManagerCompat.CreateToastNotifier();
                }
            }
            catch(Exception ex)
            {
                LogInfoHandler.Instance.AddLogInfo(ex.ToString(), ex.StackTrace);
            }
            
        }        
    }
}
