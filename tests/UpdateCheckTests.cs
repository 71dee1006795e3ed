using Common;
using Communications;
using Xunit;

/// <summary>
/// UpdateCheck.exe run as a process from its own folder, against an update list on 127.0.0.1.
/// </summary>
public class UpdateCheckTests : IDisposable
{
    private const string TASK = "ToastNotification_UpdateCheckForDotNet";
    /// <summary>
    /// The folder name holds a space, so the scheduled task line must quote the executable's path.
    /// </summary>
    private readonly string app = Directory.CreateDirectory(Path.Combine(Support.NewTempDir(), "Update Check")).FullName;
    private readonly string tmp = Support.NewTempDir();

    public UpdateCheckTests()
    {
        // Copies every DLL and any file whose name starts with UpdateCheck.exe, so the program
        // runs from a folder of its own.
        foreach (string file in Directory.GetFiles(Support.BinDir).Where(f => f.EndsWith(".dll") || Path.GetFileName(f).StartsWith("UpdateCheck.exe")))
        {
            File.Copy(file, Path.Combine(app, Path.GetFileName(file)));
        }
    }

    private string ArgumentFile => tmp + Path.DirectorySeparatorChar + Constants.ArgumentTempFile;
    /// <summary>
    /// The schtasks stub writes each task to a file named after it under SCHTASKS_DIR, which
    /// StartMono sets to tmp/schtasks.
    /// </summary>
    private string TaskFile => Path.Combine(tmp, "schtasks", TASK);

    private void WritePreference(string listUrl, string argument = "FC7A")
    {
        // The installed application is version 1.0.0; the list's version decides whether a newer
        // one is offered.
        File.WriteAllText(Path.Combine(app, "Preference.ini"),
            "[UPDATE SETTINGS]\nURL_APL_EN=" + listUrl + "en.ini\nURL_APL_JP=" + listUrl + "jp.ini\nURL_APL_ZH=" + listUrl + "zh.ini\n" +
            "[APPLICATION]\nITEMS=1\n1=Tool\n[Tool]\nARGUMENT=" + argument + "\nVERSION=1.0.0\nURL=http://127.0.0.1/installed/\n");
    }

    private static string List(string version)
    {
        return "[APPLICATION]\nITEMS=1\n1=FC7A Utility Tool\n[FC7A Utility Tool]\nARGUMENT=FC7A\nVERSION=" + version + "\nURL=http://127.0.0.1/download/\n";
    }

    /// <summary>
    /// Stands in for an earlier snooze task, so a test can see whether the run deletes it.
    /// </summary>
    private void AddTask()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(TaskFile));
        File.WriteAllText(TaskFile, "earlier task");
    }

    private (int ExitCode, string Output) Check(string language)
    {
        // No config folder is given, so StartMono redirects output for Support.Run.
        return Support.Run(Support.StartMono(app, tmp, "UpdateCheck.exe CHECK " + language + " FC7A"));
    }

    [Theory]
    [InlineData("English", Languages.English, "/en.ini")]
    [InlineData("Japanese", Languages.Japanese, "/jp.ini")]
    [InlineData("Chinese", Languages.Chinese, "/zh.ini")]
    public void NewerVersionShowsTheLocalizedToastAndSavesTheArguments(string language, Languages lang, string listPath)
    {
        using (var server = new TextServer(List("1.1.0")))
        {
            WritePreference(server.Url);
            AddTask();
            var run = Check(language);
            Assert.Equal(0, run.ExitCode);
            // Exactly one request, for the chosen language's list.
            Assert.Equal(new[] { listPath }, server.Requests);
            Assert.Contains(string.Format(LocalesLanguage.Manager.GetLangString("NEW_FC7A_AVAILABLE", lang), "1.1.0"), run.Output);
            // The download button opens the list's URL as a protocol activation.
            Assert.Contains("content=\"" + LocalesLanguage.Manager.GetLangString("DOWNLOAD_NEW_FC7A", lang) + "\" arguments=\"http://127.0.0.1/download/\" activationType=\"protocol\"", run.Output);
            Assert.Contains("content=\"" + LocalesLanguage.Manager.GetLangString("SNOOZE_FOR_ONE_DAY", lang) + "\" arguments=\"action=Later\"", run.Output);
            // The command line is saved so that a later toast click can schedule the same check
            // again.
            Assert.Equal("CHECK " + language + " FC7A", File.ReadAllText(ArgumentFile));
            Assert.False(File.Exists(TaskFile), "the snooze task was not deleted");
            Assert.False(File.Exists(Path.Combine(tmp, "UpdateInfo.ini")));
        }
    }

    [Fact]
    public void SameVersionShowsNothing()
    {
        using (var server = new TextServer(List("1.0.0")))
        {
            WritePreference(server.Url);
            var run = Check("English");
            Assert.Single(server.Requests);
            Assert.DoesNotContain("<toast>", run.Output);
            Assert.False(File.Exists(ArgumentFile));
            Assert.False(File.Exists(Path.Combine(tmp, "UpdateInfo.ini")));
        }
    }

    [Fact]
    public void FailedDownloadShowsNothingAndLogsNothing()
    {
        // Every request gets a 404, so the list download fails.
        using (var server = new TextServer("missing", 404))
        {
            WritePreference(server.Url);
            var run = Check("English");
            Assert.Equal(0, run.ExitCode);
            Assert.Single(server.Requests);
            Assert.DoesNotContain("<toast>", run.Output);
            Assert.Empty(Directory.GetFiles(tmp, "UpdateCheck_ErrorLogFile~*"));
        }
    }

    [Fact]
    public void ApplicationWithoutMatchingArgumentEndsWithoutDownload()
    {
        using (var server = new TextServer(List("9.0.0")))
        {
            // No item's argument is FC7A, so the program ends before asking for any list.
            WritePreference(server.Url, "OTHER");
            var run = Check("English");
            Assert.Equal(0, run.ExitCode);
            Assert.Empty(server.Requests);
            Assert.DoesNotContain("<toast>", run.Output);
        }
    }

    [Fact]
    public void ToastClickSchedulesTomorrowsCheck()
    {
        // A list URL on port 1, which the program must not need here.
        WritePreference("http://127.0.0.1:1/");
        File.WriteAllText(ArgumentFile, "CHECK Japanese FC7A");
        // The locale is German, yet the /sd date below is expected in the dd.MM.yyyy form for
        // tomorrow.
        var run = Support.Run(Support.StartMono(app, tmp, "UpdateCheck.exe -ToastActivated action=Later", lang: "de_DE.UTF-8"));
        Assert.Equal(0, run.ExitCode);
        // Reading the saved arguments consumes the file.
        Assert.False(File.Exists(ArgumentFile));
        string task = File.ReadAllText(TaskFile);
        Assert.Contains("/create /tn " + TASK + " /tr \"" + Path.Combine(app, "UpdateCheck.exe") + "\" CHECK Japanese FC7A /sc once", task);
        Assert.Contains("/sd " + DateTime.Now.AddDays(1).ToString("dd.MM.yyyy", System.Globalization.CultureInfo.InvariantCulture), task);
    }

    [Fact]
    public void WithoutPreferenceIniTheProgramExitsAtOnce()
    {
        // Without Preference.ini the task must survive, as the program stops before touching it.
        AddTask();
        var run = Check("English");
        Assert.Equal(0, run.ExitCode);
        Assert.True(File.Exists(TaskFile), "the snooze task was deleted");
        Assert.Equal("", run.Output);
    }

    public void Dispose()
    {
        // The app folder lives inside its own temp folder, so the parent is deleted.
        Directory.Delete(Path.GetDirectoryName(app), true);
        Directory.Delete(tmp, true);
    }
}
