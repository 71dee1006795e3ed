using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Helpers for running the built programs as their users run them.
/// </summary>
static class Support
{
    /// <summary>The test's output folder, which holds both built programs.</summary>
    public static readonly string BinDir = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory).TrimEnd(Path.DirectorySeparatorChar);

    /// <summary>stubs/bin of the repository, put first on PATH.</summary>
    public static readonly string StubsBin = FindStubsBin();

    static string FindStubsBin()
    {
        for (var dir = new DirectoryInfo(BinDir); dir != null; dir = dir.Parent)
        {
            if (File.Exists(Path.Combine(dir.FullName, "stubs", "bin", "schtasks"))) return Path.Combine(dir.FullName, "stubs", "bin");
        }
        throw new DirectoryNotFoundException("stubs/bin");
    }

    /// <summary>The error log file this process writes to now.</summary>
    public static string CurrentLogFile()
    {
        return (string)typeof(Common.Log.LogInfoHandler).GetField("errorLogFileName", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Common.Log.LogInfoHandler.Instance);
    }

    public static string NewTempDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "fc7a-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// Starts "mono exe args" in dir with its own temp and schtasks folders, stubs/bin first on
    /// PATH. With configHome (the FC7A tool's settings folder, XDG_CONFIG_HOME) its output is not
    /// captured; without, standard output and error are, for Run. lang sets the locale (LANG).
    /// </summary>
    public static Process StartMono(string dir, string tmp, string args, string configHome = null, string lang = null)
    {
        var info = new ProcessStartInfo("mono", args) { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = configHome == null, RedirectStandardError = configHome == null };
        if (configHome != null) info.EnvironmentVariables["XDG_CONFIG_HOME"] = configHome;
        if (lang != null) info.EnvironmentVariables["LANG"] = lang;
        info.EnvironmentVariables["TMPDIR"] = tmp;
        info.EnvironmentVariables["SCHTASKS_DIR"] = Path.Combine(tmp, "schtasks");
        info.EnvironmentVariables["PATH"] = StubsBin + ":" + Environment.GetEnvironmentVariable("PATH");
        return Process.Start(info);
    }

    /// <summary>
    /// Runs the process to its end and gives its exit code and standard output.
    /// </summary>
    public static (int ExitCode, string Output) Run(Process process, int timeoutMs = 60000)
    {
        var error = process.StandardError.ReadToEndAsync();
        string output = process.StandardOutput.ReadToEnd();
        Assert.True(process.WaitForExit(timeoutMs), "the process did not end");
        error.Wait();
        return (process.ExitCode, output);
    }
}

/// <summary>
/// An HTTP server on 127.0.0.1 that answers every GET with one text and records the paths asked for.
/// </summary>
sealed class TextServer : IDisposable
{
    private readonly HttpListener listener = new HttpListener();
    public readonly List<string> Requests = new List<string>();
    public readonly string Url;

    public TextServer(string body, int status = 200)
    {
        Url = "http://127.0.0.1:" + Support.FreePort() + "/";
        listener.Prefixes.Add(Url);
        listener.Start();
        Task.Run(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); } catch { return; }
                lock (Requests) Requests.Add(context.Request.Url.AbsolutePath);
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        });
    }

    public void Dispose()
    {
        listener.Close();
    }
}
