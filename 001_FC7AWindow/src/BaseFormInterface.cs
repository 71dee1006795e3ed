/*
 * Gives every dialog form the same embedded-browser setup through one extension method on
 * IBaseForm. ExtensionsForm strips the maximize item, and optionally the close item, from the
 * window's system menu, creates a WebView2 environment in a temp folder and locks down browser
 * settings. It then wires the handlers: resource requests under the virtual host are answered from
 * bundled resources, web messages go to WebMessageManager, context menus are filtered, and a timer
 * restarts stalled navigations. Only after all handlers and the request filter are in place does
 * it navigate to the host plus the form's HTMLPath, so the very first request is already served
 * locally. The context-menu handler and the content-type provider are static and shared by all
 * forms.
 */
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using System.Runtime.InteropServices;

namespace FC7AWindow
{
    /// <summary>
    /// Interface for base form functionality with WebView2 integration
    /// </summary>
    public partial interface IBaseForm
    {
        /// <summary>
        /// Get the WebView2 control instance
        /// </summary>
        WebView2 WebView { get; }

        /// <summary>
        /// Get or set the HTML file path for this form
        /// </summary>
        string HTMLPath { get; set; }
    }

    /// <summary>
    /// Extension methods for handling base form interface operations
    /// Provides WebView2 initialization, event handling, and form management functionalities
    /// </summary>
    public static class BaseFormInterfaceExtensions
    {
        // Constant definitions
        private const string START_PAGE = "index.html";                                    // Default start page
        /// <summary>
        /// Every page is loaded from this virtual host. The request filter routes every URL that
        /// starts with it to the resource handler, and that handler always sets a response.
        /// </summary>
        private const string MAIN_DOMAIN = "http://fc7a-svr-550e8400-e29b-41d4-a716-446655440000/";  // Main domain
        private const uint SC_CLOSE = 0xF060;                                             // Close button command
        private const uint SC_MAXIMIZE = 0xF030;                                          // Maximize button command
        private const uint MF_BYCOMMAND = 0x00000000;                                     // Menu flags by command

        /// <summary>
        /// Extended form functionality integrating WebView2 and system menu management
        /// </summary>
        /// <param name="form">IBaseForm interface object</param>
        /// <param name="enableClose">Whether to enable the close button</param>
        public static async Task ExtensionsForm(this IBaseForm form, bool enableClose = false)
        {
            try
            {
                // Hide maximize button and conditionally hide close button
                Form? _form = form as Form;
                if (_form != null)
                {
                    // Reading Handle creates the window handle if it doesn't exist yet; passing
                    // false for bRevert returns the menu copy that RemoveMenu can edit.
                    var systemMenu = GetSystemMenu(_form.Handle, false);
                    RemoveMenu(systemMenu, SC_MAXIMIZE, MF_BYCOMMAND);

                    if (!enableClose)
                    {
                        // enableClose defaults to false, so the CreateAsync factories, which pass
                        // no argument, lose the Close item.
                        RemoveMenu(systemMenu, SC_CLOSE, MF_BYCOMMAND);
                    }
                }

                // Initialize WebView2 environment
                var userDataFolder = Path.Combine(Path.GetTempPath(), "FC7A Utility Tool");
                // All forms use the same user data folder and the same browser arguments; WebView2
                // expects environments that share a folder to use matching options, so change
                // these together.
                var environment = await CoreWebView2Environment.CreateAsync(null, userDataFolder, new CoreWebView2EnvironmentOptions()
                {
                    AdditionalBrowserArguments = "--disable-gpu --disable-dev-shm-usage"
                });

                var options = environment.CreateCoreWebView2ControllerOptions();
                await form.WebView.EnsureCoreWebView2Async(environment, options);

                // Everything below depends on CoreWebView2, so it runs only when initialization
                // produced one; otherwise the form keeps an empty control and never navigates.
                if (form.WebView.CoreWebView2 != null)
                {
                    // Enable WebMessage communication
                    form.WebView.CoreWebView2.Settings.IsWebMessageEnabled = true;

                    // Register events
                    form.WebView.CoreWebView2.ContextMenuRequested += CoreWebView2_ContextMenuRequested;
                    form.WebView.CoreWebView2.Settings.IsZoomControlEnabled = false;    // Disable zoom functionality
                    form.WebView.CoreWebView2.Settings.IsPinchZoomEnabled = false;      // Disable pinch zoom
                    form.WebView.ZoomFactor = 1.0;                                       // Set zoom to 100%
                    form.WebView.AllowExternalDrop = false;                              // Disable external file drop
                    form.WebView.CoreWebView2.Settings.AreDevToolsEnabled = false;      // Disable developer tools
                    // Default menus stay enabled so that ContextMenuRequested receives the
                    // built-in items it filters.
                    form.WebView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = true;  // Enable default context menu
                    form.WebView.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false; // Disable accelerator keys

                    // Intercept WebView2 requests
                    form.WebView.CoreWebView2.WebResourceRequested += (sender, e) =>
                    {
                        var uri = new Uri(e.Request.Uri);
                        var fileName = uri.LocalPath.Substring(1, uri.LocalPath.Length - 1);

                        // If fileName is empty string, use START_PAGE

                        if (string.IsNullOrEmpty(fileName))
                            fileName = START_PAGE;

                        // Use new HTML resource manager to get file stream
                        var stream = HtmlManager.HtmlResourceManager.GetResourceStream(fileName);

                        if (stream != null)
                        {
                            // Maps the content type from the file extension; an unknown extension
                            // leaves contentType null, and the header is then sent with an empty
                            // value.
                            contentTypeProvider.TryGetContentType(fileName, out var contentType);
                            // no-store keeps WebView2 from caching the response, so each load
                            // reads the bundled resource again.
                            var response = form.WebView.CoreWebView2.Environment.CreateWebResourceResponse(stream, 200, "OK", "Content-Type: " + contentType + "\r\nCache-Control: no-store");
                            e.Response = response;
                        }
                        else
                        {
                            // If file not found, return 404
                            var response = form.WebView.CoreWebView2.Environment.CreateWebResourceResponse(null, 404, "Not find", null);
                            // Requests under the host always get a response, so a missing file
                            // never falls through to the network.
                            e.Response = response;
                        }
                    };
                    // Filter WebView2 requests to only process requests matching the URI
                    form.WebView.CoreWebView2.AddWebResourceRequestedFilter(MAIN_DOMAIN + "*", CoreWebView2WebResourceContext.All);

                    // Register message handling
                    form.WebView.CoreWebView2.WebMessageReceived += async (sender, e) =>
                    {
                        try
                        {
                            // Get message content from webview2
                            var text = e.TryGetWebMessageAsString();
                            // Call message processing function to handle the message
                            await ServiceManager.WebMessageManager.Instance.WebMessageProcessor(form.WebView, text);
                        }
                        catch (Exception ex)
                        {
                            // Failures while reading the message or processing it are logged and
                            // go no further.
                            Common.Log.LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace);
                        }
                    };

                    // Add navigation timeout handling - use WinForms Timer to sync with UI thread
                    var navigationTimer = new System.Windows.Forms.Timer();
                    navigationTimer.Interval = 10000; // 10 seconds timeout
                    // A tick means that no NavigationCompleted arrived within the interval since
                    // the last NavigationStarting.
                    navigationTimer.Tick += (sender, e) =>
                    {
                        try
                        {
                            navigationTimer.Stop();
                            form.WebView.CoreWebView2?.Stop();
                            // Retries the form's own route, not whatever URL stalled. This
                            // Navigate raises NavigationStarting again, so a page that keeps
                            // stalling is retried every ten seconds.
                            form.WebView.CoreWebView2?.Navigate(MAIN_DOMAIN + form.HTMLPath);
                        }
                        catch (Exception ex)
                        {
                            Common.Log.LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace);
                        }
                    };

                    // Register navigation start event to start timeout timer
                    form.WebView.CoreWebView2.NavigationStarting += (sender, e) =>
                    {
                        navigationTimer.Stop();
                        // Stop followed by Start resets the countdown, so each new navigation,
                        // including redirects and retries, gets the full interval.
                        navigationTimer.Start();
                    };

                    // Register navigation completed event to stop timeout timer
                    form.WebView.CoreWebView2.NavigationCompleted += (sender, e) =>
                    {
                        // NavigationCompleted fires on success and on failure alike, so a failed
                        // load stops the timer without a retry.
                        navigationTimer.Stop();
                    };

                    // Navigate to target form
                    form.WebView.CoreWebView2?.Navigate(MAIN_DOMAIN + form.HTMLPath);
                }
            }
            catch (Exception ex)
            {
                // Any setup failure ends here without rethrowing, so the steps after the failing
                // one are skipped and the awaiting caller still continues.
                Common.Log.LogInfoHandler.Instance.AddLogInfo(ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Handle WebView2 context menu request event
        /// Allow default context menus but filter out unnecessary menu items
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Context menu request event arguments</param>
        private static void CoreWebView2_ContextMenuRequested(object? sender, CoreWebView2ContextMenuRequestedEventArgs e)
        {
            // Only show context menu when TextBox is clicked, otherwise hide it
            if (!e.MenuItems.Any(item => item.Name == "cut"))
            {
                // Setting Handled to true with no custom UI suppresses the menu entirely; a menu
                // that has no cut item is treated as one opened outside a text box.
                e.Handled = true;
                return;
            }

            // Create a copy of menu items to avoid modifying the original collection while iterating
            var originalItems = e.MenuItems.ToList();

            // Allow essential context menu items for TextBox functionality, remove others
            e.MenuItems.Clear();

            // Only add specific menu items that are needed for TextBox functionality
            for (int i = 0; i < originalItems.Count; i++)
            {
                // WebView2 CommandIds for TextBox operations
                switch (originalItems[i].CommandId)
                {
                    case 50150:
                        // Items whose CommandId matches one of the listed values are re-added in
                        // their original order, and every other item is dropped.
                        e.MenuItems.Add(originalItems[i]);
                        break;
                    case 50151:
                        e.MenuItems.Add(originalItems[i]);
                        break;
                    case 50152:
                        e.MenuItems.Add(originalItems[i]);
                        break;
                    case 50154:
                        e.MenuItems.Add(originalItems[i]);
                        break;
                    case 50156:
                        e.MenuItems.Add(originalItems[i]);
                        break;
                        // All other items will be filtered out
                }
            }
        }

        /// <summary>
        /// Instance of content type provider
        /// Used to determine file content types in WebView2
        /// </summary>
        static readonly FileExtensionContentTypeProvider contentTypeProvider = new FileExtensionContentTypeProvider();

        #region Win32 API Functions
        /// <summary>
        /// Win32 API: Get window system menu handle
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        /// <summary>
        /// Win32 API: Remove menu item from specified menu
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool RemoveMenu(IntPtr hMenu, uint uPosition, uint uFlags);
        #endregion
    }
}
