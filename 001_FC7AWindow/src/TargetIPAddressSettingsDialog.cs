/*
 * Shows the target IP address settings page in a dialog with no control box. CreateAsync awaits
 * ExtensionsForm before handing the form out. ReloadWebView then creates its empty list of
 * required dialogs and posts GotoTargetIPAddressSettingsDialog to the page. User close requests are
 * cancelled, so Close never removes the form, while disposal also disposes the web view.
 */
using Common;
using Common.Log;
using Common.WebMessage;
using FC7AWindow.CommonUtility;
using Microsoft.Web.WebView2.WinForms;
using ServiceManager;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FC7AWindow
{
	public partial class TargetIPAddressSettingsDialog : Form, IBaseForm, IWebMessageWebview
	{
		#region Varriable

		#region Private Varriable

		private string htmlPath;

		#endregion Private Varriable

		#endregion Varriable

		public WebView2 WebView => webView2;

		public MessageWebviewEnums WebviewEnums => MessageWebviewEnums.TargetIPAddressSettingsDialog;

		#region Interface Dialog

		string IBaseForm.HTMLPath { get => htmlPath; set => htmlPath = value; }

		#endregion Interface Dialog

		public string DebugVUEServerUrl { get; } = "http://localhost:5173/#/TargetIPAddressSettings";

		#region Interface DialogManager

		public List<DialogEnums> requiredDialogs => new();

		public List<DialogEnums> RequiredDialogs => requiredDialogs;

		#endregion Interface DialogManager

		public TargetIPAddressSettingsDialog()
		{
			InitializeComponent();

			ControlBox = false;
			htmlPath = "#/TargetIPAddressSettings";
		}

		public static async Task<TargetIPAddressSettingsDialog> CreateAsync()
		{
			var form = new TargetIPAddressSettingsDialog();
			await form.ExtensionsForm();
			return form;
		}

		#region (event)
		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			try
			{
				// No close request from the user or from code calling Close passes; shutdown,
				// application exit and the owner's close do.
				e.Cancel = e.CloseReason == CloseReason.UserClosing;
			}
			catch (Exception ex)
			{
				LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace);
			}
		}

		#endregion (event)

		private void TargetIPAddressSettingsDialog_Disposed(object sender, EventArgs e)
		{
			WebView.Dispose();
		}

		/// <summary>
		/// Being async void, the caller cannot await it; any exception, including one from the
		/// post, is logged here and not rethrown.
		/// </summary>
		public async void ReloadWebView()
		{
			try
			{
				DialogManager.Instance.CreateRequiredDialog(requiredDialogs);

				await WebMessageManager.Instance.PostMessageToJs(WebView, MessagePostEnums.GotoTargetIPAddressSettingsDialog);
			}
			catch (Exception ex)
			{
				LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace);
			}
		}
	}
}
