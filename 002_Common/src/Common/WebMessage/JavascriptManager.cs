/*
 * Builds the script strings that call the page's two host-called functions, fn(json) for a posted
 * message and fn("id", json) for the answer to a message, and runs a script in a web view.
 */
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;

namespace Common.WebMessage
{
    public class JavascriptManager
    {
        private static JavascriptManager instance;

        /// <summary>
        /// Created on the first read and reused afterwards.
        /// </summary>
        public static JavascriptManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new JavascriptManager();
                }

                return instance;
            }
        }

        /// <summary>
        /// funcName(json of the message)
        /// </summary>
        public string PostMessageForJavaScript(string funcName, PostWebMessage arg)
        {
            return funcName + "(" + JsonConvert.SerializeObject(arg) + ")";
        }

        /// <summary>
        /// funcName("messageID", json of the response)
        /// </summary>
        public string GetJavaScriptStringForResponse(string funcName, string messageID, WebMessageResponse response)
        {
            return funcName + "(" + JsonConvert.SerializeObject(messageID) + ", " + JsonConvert.SerializeObject(response) + ")";
        }

        public async Task<string> CallJavaScript(WebView2 webview, string jsString)
        {
            return await webview.ExecuteScriptAsync(jsString);
        }
    }
}
