/*
 * Delivers script calls to a WebView2 page. Each method builds a JavaScript string through
 * JavascriptManager, one for a posted message and one for a response to a message ID, and runs it
 * on the WebView's UI thread. A call is dropped silently when the target is not a WebView2 or its
 * CoreWebView2 has not been initialised yet.
 */
using Common;
using Common.WebMessage;
using ServiceManager;

namespace FC7AWindow.CommonUtility
{
    public class WindowsServiceManager
    {
        private static WindowsServiceManager instance;

        /// <summary>
        /// Created on the first read and reused afterwards.
        /// </summary>
        public static WindowsServiceManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new WindowsServiceManager();
                }

                return instance;
            }
        }

        /// <summary>
        /// JavaScriptのPostMessage系関数を実行する
        /// </summary>
        /// <param name="view">実行するWebView</param>
        /// <param name="funcName">実行する関数名</param>
        /// <param name="arg">引数</param>
        public async System.Threading.Tasks.Task CallPostMessageToJSByWindows(object view, string funcName, PostWebMessage arg)
        {

            var webview = view as Microsoft.Web.WebView2.WinForms.WebView2;
            // CoreWebView2 can be read on the UI thread only, so from another thread it is read
            // inside Invoke.
            if (webview != null && (webview.InvokeRequired || webview.CoreWebView2 != null))
            {
                string jsString = JavascriptManager.Instance.PostMessageForJavaScript(funcName, arg);

                // From another thread the call is marshalled with Invoke. Because the lambda is
                // async, Invoke returns at the script call's first incomplete await, and this
                // method's task then completes before the script has finished.
                if (webview.InvokeRequired)
                {
                    // 別のスレッドから呼ばれた場合の処理。
                    webview.Invoke(new Action(async () =>
                        {
                            if (webview.CoreWebView2 != null)
                            {
                                await JavascriptManager.Instance.CallJavaScript(webview, jsString);
                            }
                        })
                    );
                }
                else
                {
                    await JavascriptManager.Instance.CallJavaScript(webview, jsString);
                }
            }
        }

        /// <summary>
        /// JavaScriptがコールバック関数を実行する
        /// </summary>
        /// <param name="view">実行するWebView</param>
        /// <param name="funcName">実行する関数名</param>
        /// <param name="response">引数</param>
        public async System.Threading.Tasks.Task CallJavaScriptForResponseByWindows(object view, string funcName, string messageID, WebMessageResponse response)
        {
            // The script string is built before the WebView check, so it is built even when the
            // call is then dropped.
            string jsString = JavascriptManager.Instance.GetJavaScriptStringForResponse(funcName, messageID, response);

            var webview = view as Microsoft.Web.WebView2.WinForms.WebView2;
            // CoreWebView2 can be read on the UI thread only, so from another thread it is read
            // inside Invoke.
            if (webview != null && (webview.InvokeRequired || webview.CoreWebView2 != null))
            {
                if (webview.InvokeRequired)
                {
                    // 別のスレッドから呼ばれた場合の処理。
                    webview.Invoke(new Action(async () =>
                    {
                        if (webview.CoreWebView2 != null)
                        {
                            await JavascriptManager.Instance.CallJavaScript(webview, jsString);
                        }
                    })
                    );
                }
                else
                {
                    await JavascriptManager.Instance.CallJavaScript(webview, jsString);
                }
            }
        }
    }
}
