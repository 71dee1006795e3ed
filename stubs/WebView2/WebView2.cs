/*
 * Stand-in for the WebView2 browser control (Edge's runtime exists only on Windows). It has no
 * JavaScript engine and no network: Navigate raises NavigationStarting and, later on the UI thread,
 * asks the WebResourceRequested handlers for a URL under a registered filter, shows the document's
 * text and raises NavigationCompleted (IsSuccess for a 2xx status); a URL under no filter never
 * completes. ExecuteScriptAsync appends the script to the text shown, below the document, and
 * returns "null". The input box at its foot raises WebMessageReceived with the typed text on
 * Enter, as the page's chrome.webview.postMessage would; a right click raises
 * ContextMenuRequested, with a text box's items in the input box and none of them elsewhere, and
 * shows the items left unless Handled. CoreWebView2 read off the UI thread throws, as it does in
 * the real control.
 */
using System.ComponentModel;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.WinForms
{
    public class CoreWebView2CreationProperties
    {
    }

    public class WebView2 : Control, ISupportInitialize
    {
        private readonly TextBox page = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, BackColor = Color.White };
        private readonly TextBox input = new TextBox { Dock = DockStyle.Bottom };
        private readonly StringBuilder scripts = new StringBuilder();
        private CoreWebView2 core;

        public WebView2()
        {
            Controls.Add(page);
            Controls.Add(input);
            input.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Enter && CoreWebView2 != null)
                {
                    e.SuppressKeyPress = true;
                    string text = input.Text;
                    input.Clear();
                    CoreWebView2.RaiseWebMessageReceived(text);
                }
            };
            input.MouseUp += (sender, e) => OnRightClick(e, input, true);
            page.MouseUp += (sender, e) => OnRightClick(e, page, false);
            input.ContextMenu = page.ContextMenu = new ContextMenu();
        }

        /// <summary>
        /// As in the real control, read only on the thread that created the control.
        /// </summary>
        public CoreWebView2 CoreWebView2
        {
            get
            {
                if (InvokeRequired) throw new InvalidOperationException("CoreWebView2 is read on a thread other than the control's UI thread.");
                return core;
            }
        }
        public bool AllowExternalDrop { get; set; }
        public CoreWebView2CreationProperties CreationProperties { get; set; }
        public Color DefaultBackgroundColor { get; set; }
        /// <summary>
        /// A plain property with no effect on the text; it starts at 0, whereas the real control
        /// starts at 1.0.
        /// </summary>
        public double ZoomFactor { get; set; }

        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;

        /// <summary>
        /// Completes at once and ignores controllerOptions; later calls keep the first core
        /// whatever environment they pass.
        /// </summary>
        public Task EnsureCoreWebView2Async(CoreWebView2Environment environment = null, CoreWebView2ControllerOptions controllerOptions = null)
        {
            if (CoreWebView2 == null)
            {
                core = new CoreWebView2(this, environment ?? new CoreWebView2Environment());
            }
            return Task.FromResult(0);
        }

        /// <summary>
        /// Runs nothing and does not require an initialised core, unlike the real control: the
        /// script is only shown, and every result is "null".
        /// </summary>
        public Task<string> ExecuteScriptAsync(string javaScript)
        {
            scripts.Append(Environment.NewLine + javaScript);
            page.AppendText(Environment.NewLine + javaScript);
            return Task.FromResult("null");
        }

        public void BeginInit()
        {
        }

        /// <summary>
        /// Mono lays a plain control's children out only when asked.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            PerformLayout();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            PerformLayout();
        }

        public void EndInit()
        {
        }

        internal void ShowDocument(string text)
        {
            text = Regex.Replace(text, "<(script|style)[^>]*>[\\s\\S]*?</\\1>|<[^>]+>", string.Empty);
            page.Text = Regex.Replace(text.Trim(), "\\s*\\n\\s*", Environment.NewLine) + scripts;
        }

        internal void RaiseNavigationCompleted(CoreWebView2NavigationCompletedEventArgs e)
        {
            NavigationCompleted?.Invoke(this, e);
        }

        private void OnRightClick(MouseEventArgs e, TextBox box, bool editable)
        {
            if (e.Button != MouseButtons.Right || CoreWebView2 == null) return;
            var args = new CoreWebView2ContextMenuRequestedEventArgs();
            if (editable)
            {
                args.MenuItems.Add(new CoreWebView2ContextMenuItem("undo", "Undo", 50154, box.Undo));
                args.MenuItems.Add(new CoreWebView2ContextMenuItem("cut", "Cut", 50151, box.Cut));
                args.MenuItems.Add(new CoreWebView2ContextMenuItem("copy", "Copy", 50150, box.Copy));
                args.MenuItems.Add(new CoreWebView2ContextMenuItem("paste", "Paste", 50152, box.Paste));
                args.MenuItems.Add(new CoreWebView2ContextMenuItem("selectAll", "Select all", 50156, box.SelectAll));
                args.MenuItems.Add(new CoreWebView2ContextMenuItem("emoji", "Emoji", 50157, () => { }));
            }
            else
            {
                args.MenuItems.Add(new CoreWebView2ContextMenuItem("back", "Back", 33000, () => { }));
                args.MenuItems.Add(new CoreWebView2ContextMenuItem("reload", "Reload", 33002, () => CoreWebView2.Navigate(CoreWebView2.Source)));
                args.MenuItems.Add(new CoreWebView2ContextMenuItem("saveAs", "Save as", 35004, () => { }));
            }
            CoreWebView2.RaiseContextMenuRequested(args);
            if (!args.Handled && args.MenuItems.Count > 0)
            {
                var menu = new ContextMenu(args.MenuItems.Select(item => new MenuItem(item.Label, (s, a) => item.Run())).ToArray());
                menu.Show(box, e.Location);
            }
        }
    }
}

namespace Microsoft.Web.WebView2.Core
{
    public enum CoreWebView2WebResourceContext
    {
        All,
    }

    public class CoreWebView2EnvironmentOptions
    {
        public string AdditionalBrowserArguments { get; set; }
    }

    public class CoreWebView2ControllerOptions
    {
    }

    public class CoreWebView2Environment
    {
        /// <summary>
        /// Ignores every argument, including the browser folder, user data folder and
        /// AdditionalBrowserArguments.
        /// </summary>
        public static Task<CoreWebView2Environment> CreateAsync(string browserExecutableFolder = null, string userDataFolder = null, CoreWebView2EnvironmentOptions options = null)
        {
            return Task.FromResult(new CoreWebView2Environment());
        }

        public CoreWebView2ControllerOptions CreateCoreWebView2ControllerOptions()
        {
            return new CoreWebView2ControllerOptions();
        }

        public CoreWebView2WebResourceResponse CreateWebResourceResponse(Stream content, int statusCode, string reasonPhrase, string headers)
        {
            return new CoreWebView2WebResourceResponse { Content = content, StatusCode = statusCode, ReasonPhrase = reasonPhrase, Headers = headers };
        }
    }

    /// <summary>
    /// Plain flags that change nothing here: messages typed in the input box and right-click menus
    /// still happen when IsWebMessageEnabled or AreDefaultContextMenusEnabled is false.
    /// </summary>
    public class CoreWebView2Settings
    {
        public bool IsWebMessageEnabled { get; set; }
        public bool IsZoomControlEnabled { get; set; }
        public bool IsPinchZoomEnabled { get; set; }
        public bool AreDevToolsEnabled { get; set; }
        public bool AreDefaultContextMenusEnabled { get; set; }
        public bool AreBrowserAcceleratorKeysEnabled { get; set; }
    }

    public class CoreWebView2WebResourceRequest
    {
        public string Uri { get; internal set; }
    }

    public class CoreWebView2WebResourceResponse
    {
        public Stream Content { get; internal set; }
        public int StatusCode { get; internal set; }
        public string ReasonPhrase { get; internal set; }
        public string Headers { get; internal set; }
    }

    public class CoreWebView2WebResourceRequestedEventArgs : EventArgs
    {
        public CoreWebView2WebResourceRequest Request { get; internal set; }
        public CoreWebView2WebResourceResponse Response { get; set; }
    }

    public class CoreWebView2WebMessageReceivedEventArgs : EventArgs
    {
        private readonly string message;

        internal CoreWebView2WebMessageReceivedEventArgs(string message)
        {
            this.message = message;
        }

        public string TryGetWebMessageAsString()
        {
            return message;
        }
    }

    public class CoreWebView2NavigationStartingEventArgs : EventArgs
    {
    }

    public class CoreWebView2NavigationCompletedEventArgs : EventArgs
    {
        public bool IsSuccess { get; internal set; }
    }

    public class CoreWebView2ContextMenuItem
    {
        internal readonly Action Run;

        internal CoreWebView2ContextMenuItem(string name, string label, int commandId, Action run)
        {
            Name = name;
            Label = label;
            CommandId = commandId;
            Run = run;
        }

        public string Name { get; }
        public string Label { get; }
        public int CommandId { get; }
    }

    public class CoreWebView2ContextMenuRequestedEventArgs : EventArgs
    {
        public IList<CoreWebView2ContextMenuItem> MenuItems { get; } = new List<CoreWebView2ContextMenuItem>();
        public bool Handled { get; set; }
    }

    public class CoreWebView2
    {
        private readonly WinForms.WebView2 control;
        private readonly List<string> filters = new List<string>();
        private int navigation;

        internal CoreWebView2(WinForms.WebView2 control, CoreWebView2Environment environment)
        {
            this.control = control;
            Environment = environment;
        }

        public CoreWebView2Environment Environment { get; }
        public CoreWebView2Settings Settings { get; } = new CoreWebView2Settings();
        public string Source { get; private set; } = "about:blank";

        public event EventHandler<CoreWebView2ContextMenuRequestedEventArgs> ContextMenuRequested;
        public event EventHandler<CoreWebView2WebResourceRequestedEventArgs> WebResourceRequested;
        public event EventHandler<CoreWebView2WebMessageReceivedEventArgs> WebMessageReceived;
        public event EventHandler<CoreWebView2NavigationStartingEventArgs> NavigationStarting;
        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;

        /// <summary>
        /// resourceContext is ignored, and Navigate matches a filter only exactly or by a single
        /// trailing '*'.
        /// </summary>
        public void AddWebResourceRequestedFilter(string uri, CoreWebView2WebResourceContext resourceContext)
        {
            filters.Add(uri);
        }

        /// <summary>
        /// Raises NavigationStarting now and loads the document later on the UI thread. A URL
        /// under no filter stays pending until Stop or the next Navigate.
        /// </summary>
        public void Navigate(string uri)
        {
            int current = ++navigation;
            Source = uri;
            NavigationStarting?.Invoke(this, new CoreWebView2NavigationStartingEventArgs());
            if (!filters.Any(f => f.EndsWith("*") ? uri.StartsWith(f.TrimEnd('*')) : uri == f)) return;
            SynchronizationContext context = SynchronizationContext.Current ?? new WindowsFormsSynchronizationContext();
            context.Post(_ =>
            {
                if (current != navigation || control.IsDisposed) return;
                var request = new CoreWebView2WebResourceRequestedEventArgs { Request = new CoreWebView2WebResourceRequest { Uri = uri } };
                WebResourceRequested?.Invoke(this, request);
                // When no handler sets a Response, the stub shows 404 and fails the navigation,
                // whereas the real control then loads the URL from the network.
                int status = request.Response?.StatusCode ?? 404;
                if (request.Response?.Content != null)
                {
                    using (var reader = new StreamReader(request.Response.Content))
                    {
                        control.ShowDocument(reader.ReadToEnd());
                    }
                }
                else
                {
                    control.ShowDocument(status + " " + request.Response?.ReasonPhrase);
                }
                var completed = new CoreWebView2NavigationCompletedEventArgs { IsSuccess = status >= 200 && status < 300 };
                NavigationCompleted?.Invoke(this, completed);
                control.RaiseNavigationCompleted(completed);
            }, null);
        }

        public void Stop()
        {
            navigation++;
        }

        internal void RaiseWebMessageReceived(string message)
        {
            WebMessageReceived?.Invoke(this, new CoreWebView2WebMessageReceivedEventArgs(message));
        }

        internal void RaiseContextMenuRequested(CoreWebView2ContextMenuRequestedEventArgs e)
        {
            ContextMenuRequested?.Invoke(this, e);
        }
    }
}
