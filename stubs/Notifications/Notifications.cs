/*
 * Stand-in for Windows toast notifications (Microsoft.Toolkit.Uwp.Notifications needs WinRT at run
 * time). ToastContentBuilder builds real toast XML; Show writes it to standard output. A process
 * counts as toast-activated when it was started with "-ToastActivated <arguments>", and those
 * arguments go to the OnActivated handlers as they are added.
 */
using System.Xml;

namespace Microsoft.Toolkit.Uwp.Notifications
{
    public class ToastButton
    {
        internal string Content = string.Empty;
        internal string Arguments = string.Empty;
        internal string ActivationType = "foreground";

        public ToastButton SetContent(string content)
        {
            Content = content;
            return this;
        }

        public ToastButton SetProtocolActivation(Uri protocol)
        {
            ActivationType = "protocol";
            Arguments = protocol.ToString();
            return this;
        }

        /// <summary>
        /// Pairs are joined as given, without the escaping of ';', '=' and '%' that the toolkit's
        /// ToastArguments applies, and Parse below does not unescape either.
        /// </summary>
        public ToastButton AddArgument(string key, string value)
        {
            Arguments = (Arguments.Length > 0 ? Arguments + ";" : string.Empty) + key + "=" + value;
            return this;
        }
    }

    public class ToastContentBuilder
    {
        private readonly List<string> texts = new List<string>();
        private readonly List<ToastButton> buttons = new List<ToastButton>();

        public ToastContentBuilder AddText(string text)
        {
            texts.Add(text);
            return this;
        }

        public ToastContentBuilder AddButton(ToastButton button)
        {
            buttons.Add(button);
            return this;
        }

        public XmlDocument GetXml()
        {
            var doc = new XmlDocument();
            XmlElement toast = doc.CreateElement("toast");
            doc.AppendChild(toast);
            XmlElement binding = doc.CreateElement("binding");
            binding.SetAttribute("template", "ToastGeneric");
            toast.AppendChild(doc.CreateElement("visual")).AppendChild(binding);
            foreach (string text in texts)
            {
                binding.AppendChild(doc.CreateElement("text")).InnerText = text;
            }
            XmlNode actions = toast.AppendChild(doc.CreateElement("actions"));
            foreach (ToastButton button in buttons)
            {
                XmlElement action = doc.CreateElement("action");
                action.SetAttribute("content", button.Content);
                action.SetAttribute("arguments", button.Arguments);
                action.SetAttribute("activationType", button.ActivationType);
                actions.AppendChild(action);
            }
            return doc;
        }
    }

    public class ToastArguments
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public string this[string key]
        {
            get { return values[key]; }
        }

        public bool Contains(string key)
        {
            return values.ContainsKey(key);
        }

        /// <summary>
        /// Reads "key=value;key2=value2".
        /// </summary>
        public static ToastArguments Parse(string toastArgumentsStr)
        {
            var arguments = new ToastArguments();
            foreach (string pair in (toastArgumentsStr ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                arguments.values[eq < 0 ? pair : pair.Substring(0, eq)] = eq < 0 ? string.Empty : pair.Substring(eq + 1);
            }
            return arguments;
        }
    }

    public class ToastNotificationActivatedEventArgsCompat
    {
        public string Argument { get; internal set; }
    }

    public delegate void OnActivated(ToastNotificationActivatedEventArgsCompat e);

    public class ToastNotifierCompat
    {
        /// <summary>
        /// Writes the toast XML to standard output instead of showing a notification as the toolkit
        /// does.
        /// </summary>
        public void Show(Windows.UI.Notifications.ToastNotification notification)
        {
            Console.WriteLine(notification.Content.OuterXml);
        }
    }

    public static class ToastNotificationManagerCompat
    {
        private const string ACTIVATED_FLAG = "-ToastActivated";

        public static event OnActivated OnActivated
        {
            // Calls the new handler at once, and only if the command line holds the flag, rather
            // than on a later activation; remove does nothing.
            add
            {
                string[] args = Environment.GetCommandLineArgs();
                int at = Array.IndexOf(args, ACTIVATED_FLAG);
                if (at >= 0)
                {
                    value(new ToastNotificationActivatedEventArgsCompat { Argument = at + 1 < args.Length ? args[at + 1] : string.Empty });
                }
            }
            remove { }
        }

        public static bool WasCurrentProcessToastActivated()
        {
            return Environment.GetCommandLineArgs().Contains(ACTIVATED_FLAG);
        }

        public static ToastNotifierCompat CreateToastNotifier()
        {
            return new ToastNotifierCompat();
        }
    }
}

namespace Windows.UI.Notifications
{
    public class ToastNotification
    {
        public ToastNotification(XmlDocument content)
        {
            Content = content;
        }

        public XmlDocument Content { get; }
    }
}
