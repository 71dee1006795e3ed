/*
 * Hosts the status monitor page in a WebView2 and drives the session around it. CreateAsync builds
 * the form and awaits ExtensionsForm. ReloadWebView then clears the readiness flags, creates the
 * six dependent dialogs, sends the start request and starts polling through this form's web view.
 * Each completed navigation reports readiness through DialogServicesManager.IsStatusMonitorReady.
 * A close request never closes the form; a close-button close stops polling, returns to the
 * previous dialog, releases the dependent dialogs and logs out.
 */
#region using directives

using Common;
using Common.Globals;
using Common.Log;
using Common.WebMessage;
using Common.WebMessage.ActionMethods.Common;
using FC7AWindow.CommonUtility;
using TorteRex.Common.Globals;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

#endregion using directives

namespace FC7AWindow
{
	public partial class StatusMonitorDialog : Form, IBaseForm, IWebMessageWebview
	{
		#region IBaseForm

		string IBaseForm.HTMLPath { get => htmlPath; set => htmlPath = value; }

		#endregion IBaseForm

		#region IWebMessageWebview

		public WebView2 WebView => webView2;

		public MessageWebviewEnums WebviewEnums => MessageWebviewEnums.StatusMonitorDialog;

		public string DebugVUEServerUrl { get; } = "http://localhost:5173/#/StatusMonitor";

		#region Interface DialogManager

		/// <summary>
		/// Expression-bodied, so each read builds a fresh list, and a caller that changes the list
		/// it gets cannot affect later reads.
		/// </summary>
		public List<DialogEnums> requiredDialogs => new List<DialogEnums>() { DialogEnums.FC7ADialog_CommunicationSettingsDialog, DialogEnums.NetworkSettingsDialog, DialogEnums.FireWallDialog, DialogEnums.InternalClockDialog, DialogEnums.UserAccountManagerDialog, DialogEnums.PasswordSettingsDialog };

		public List<DialogEnums> RequiredDialogs => requiredDialogs;

		#endregion Interface DialogManager

		#endregion IWebMessageWebview

		#region Varriable

		#region Private Varriable

		private string htmlPath = string.Empty;

		#endregion Private Varriable

		#endregion Varriable

		#region Constructors

		public StatusMonitorDialog()
		{
			InitializeComponent();
			MinimizeBox = true;
			WebView.NavigationCompleted += Webview_NavigationCompleted;
			htmlPath = "#/StatusMonitor";
		}

		#endregion Constructors

		#region Event

		/// <summary>
		/// Cancel is set first, so the form survives a user's close request. Teardown runs only when
		/// DialogServicesManager marks the close as coming from the close button. The steps run in
		/// order, and an exception in any of them skips the rest, logout included, and is only
		/// logged. As an async void handler, the logout may still be running after the closing
		/// event has returned.
		/// </summary>
		private async void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			try
			{
				e.Cancel = e.CloseReason == CloseReason.UserClosing;

				if (DialogServicesManager.Instance.WhetherisFromCloseButton)
				{
					CommonActionMethods.StopPolling();
					Common.MultiType.MultiTypeHelper.Instance.ClearCurrType();
					DialogServicesManager.Instance.BackToPreDialog();
					DialogManager.Instance.UninitializeRequiredDialog(requiredDialogs);
					// HmiSettingsDialog is not in requiredDialogs, so it is released separately.
					DialogManager.Instance.UninitializeRequiredDialog(new List<DialogEnums>() { DialogEnums.FC7ADialog_HmiSettingsDialog });
					await DataBetweenWinformServicesManager.Instance.HttpsCommunication.Logout();
				}
			}
			catch (Exception ex)
			{
				LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace);
			}
		}

		private void StatusMonitorDialog_Disposed(object sender, EventArgs e)
		{
			WebView.Dispose();
		}

		private void Webview_NavigationCompleted(object sender, EventArgs e)
		{
			// Fires on every completed navigation, reloads included; with no subscriber the
			// null-conditional call does nothing.
			DialogServicesManager.Instance.IsStatusMonitorReady?.Invoke(true);
		}

		#endregion Event

		#region Method

		public static async Task<StatusMonitorDialog> CreateAsync()
		{
			var form = new StatusMonitorDialog();
			await form.ExtensionsForm();
			return form;
		}

		public void ReloadWebView()
		{
			try
			{
				// The flags are cleared before the dependent dialogs are recreated. A flag set
				// afterwards, such as IsUserAccountDialogReady from UserAccountManagerDialog's
				// navigation handler, therefore reflects the new load.
				CommonActionMethods.IsErrorStatusDialogReady = false;
				CommonActionMethods.IsFirewallDialogReady = false;
				CommonActionMethods.IsInternalClockReady = false;
				CommonActionMethods.IsNetworkSettingsDialogReady = false;
				CommonActionMethods.IsPasswordSettingDialogReady = false;
				CommonActionMethods.IsUserAccountDialogReady = false;

				GlobalObjects.Instanse.IsAllStatusMonitorDialogReady = false;

				DialogManager.Instance.CreateRequiredDialog(requiredDialogs);

				GlobalFunctions.SendRequestToFC7A(true, true);
				CommonActionMethods.CommonStartPollingActionMethod(webView2);
				GlobalFunctions.ReleasTaskLock();	//先開頁面，再等待
			}
			catch (Exception ex)
			{
				LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace);
			}
		}

		#endregion Method
	}
}
