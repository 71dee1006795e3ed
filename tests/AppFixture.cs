using System.Reflection;
using FC7AWindow;
using Microsoft.Web.WebView2.WinForms;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

/// <summary>
/// Runs the FC7A Utility Tool's Program.Main on a UI thread of the test process, with its own
/// settings folder and stubs/bin first on PATH, until the last test closes the main window.
/// </summary>
public sealed class AppFixture : IDisposable
{
    public readonly string ConfigHome = Support.NewTempDir();
    public readonly NetworkSearchDialog Main;
    public readonly Thread UiThread;

    public AppFixture()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", ConfigHome);
        Environment.SetEnvironmentVariable("PATH", Support.StubsBin + ":" + Environment.GetEnvironmentVariable("PATH"));
        Environment.SetEnvironmentVariable("SCHTASKS_DIR", Path.Combine(ConfigHome, "schtasks"));
        // A snooze task is there, so start-up does not launch the update check.
        Directory.CreateDirectory(Path.Combine(ConfigHome, "schtasks"));
        File.WriteAllText(Path.Combine(ConfigHome, "schtasks", "ToastNotification_UpdateCheckForDotNet"), "task");
        Directory.CreateDirectory(Path.Combine(ConfigHome, "Talvinia", "FC7AUtilityTool"));
        File.WriteAllText(PreferenceIni, "[Common]\nLanguage=English\n");

        UiThread = new Thread(() => typeof(NetworkSearchDialog).Assembly.GetType("FC7AWindow.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null));
        UiThread.SetApartmentState(ApartmentState.STA);
        UiThread.Start();
        Main = WaitFor(() => Application.OpenForms.OfType<NetworkSearchDialog>().FirstOrDefault(f => f.IsHandleCreated));
        WaitFor(() => Ui(() => Main.WebView.Visible));
    }

    public string PreferenceIni => Path.Combine(ConfigHome, "Talvinia", "FC7AUtilityTool", "Preference.ini");

    /// <summary>Runs f on the UI thread.</summary>
    public T Ui<T>(Func<T> f)
    {
        return (T)Main.Invoke(f);
    }

    public void Ui(Action a)
    {
        Main.Invoke(a);
    }

    /// <summary>Runs an async step on the UI thread and waits for it.</summary>
    public void UiAsync(Func<Task> f)
    {
        Task task = Ui(f);
        WaitFor(() => task.IsCompleted);
        task.GetAwaiter().GetResult();
    }

    /// <summary>Waits until f gives a value other than null or false, letting the UI thread run.</summary>
    public static T WaitFor<T>(Func<T> f, int timeoutMs = 20000)
    {
        var watch = System.Diagnostics.Stopwatch.StartNew();
        while (true)
        {
            T value = f();
            if (value != null && !value.Equals(false)) return value;
            if (watch.ElapsedMilliseconds > timeoutMs) throw new TimeoutException();
            Thread.Sleep(50);
        }
    }

    /// <summary>What the web view stand-in shows: the page's text and the scripts run in it.</summary>
    public string PageText(WebView2 view)
    {
        return Ui(() => view.Controls.OfType<TextBox>().First().Text);
    }

    public void Dispose()
    {
        if (UiThread.IsAlive)
        {
            Ui(() => Main.Close());
            UiThread.Join(20000);
        }
    }
}

/// <summary>
/// Runs the test that closes the main window after the other tests of its class.
/// </summary>
public class CloseLast : ITestCaseOrderer
{
    public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase
    {
        return testCases.OrderBy(t => t.TestMethod.Method.Name == nameof(AppTests.ClosingTheMainWindowDisposesEveryDialogAndEndsTheProgram));
    }
}
