/*
 * Carries messages between the program and its pages. PostMessageToJs posts a message to a page's
 * receiveMessage(json). WebMessageProcessor takes a page's chrome.webview.postMessage text, a JSON
 * object {"id": "...", "action": "...", "data": ...}, runs the action ActionMessageFactory
 * registered under that name and, when the message has an id, answers with
 * receiveResponse("id", json). A malformed message or an unknown action is logged and answered as
 * failed.
 */
using Common.Log;
using Common.WebMessage;
using Newtonsoft.Json.Linq;
using TorteRex.Common.Globals;

namespace ServiceManager
{
    public class WebMessageManager
    {
        /// <summary>The page's function that receives posted messages.</summary>
        private const string POST_MESSAGE_FUNCTION = "receiveMessage";

        /// <summary>The page's function that receives the answers to its messages.</summary>
        private const string RESPONSE_FUNCTION = "receiveResponse";

        private static readonly WebMessageManager instance = new WebMessageManager();

        public static WebMessageManager Instance
        {
            get { return instance; }
        }

        public async Task PostMessageToJs(object view, MessagePostEnums message, object data = null)
        {
            await GlobalFunctions.CallPostMessageToJS(view, POST_MESSAGE_FUNCTION, new PostWebMessage { Message = message.ToString(), Data = data });
        }

        public async Task WebMessageProcessor(object view, string text)
        {
            string id = null;
            WebMessageResponse response;
            try
            {
                JObject message = JObject.Parse(text);
                id = (string)message["id"];
                string action = (string)message["action"] ?? string.Empty;
                if (!ActionMessageFactory.Actions.TryGetValue(action, out var run))
                {
                    throw new InvalidOperationException("Unknown action: " + action);
                }
                response = await run(view, message["data"]);
            }
            catch (Exception ex)
            {
                LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace);
                response = new WebMessageResponse { Result = false, ErrorMessage = ex.Message };
            }

            if (!string.IsNullOrEmpty(id))
            {
                await GlobalFunctions.CallJSForResponse(view, RESPONSE_FUNCTION, id, response);
            }
        }
    }
}
