/*
 * Runs a copy of FC7AWindow.exe under Mono against a local TextServer, and reads which update list
 * path it asks for to learn which language the tool put in force. Each test instance gets fresh
 * app, temp and config folders. The constructor copies the build output, makes UpdateCheck.exe
 * runnable and writes a Preference.ini whose three language URLs differ only in file name.
 * StartUntilUpdateCheck waits for the first request, then ends the tool and its child processes.
 * Tests then inspect the user's Preference.ini or the update check's log. The last test calls
 * OSFileManager in-process on a file it puts in the build folder.
 */
using System.Diagnostics;
using TorteRex.Common.Globals;
using Xunit;

/// <summary>
/// FC7AWindow.exe started as a process from a copy of its folder, with its own settings and temp
/// folders, until its update check asks for the update list.
/// </summary>
public class StartUpTests : IDisposable
{
    private readonly string app = Support.NewTempDir();
    private readonly string tmp = Support.NewTempDir();
    private readonly string config = Support.NewTempDir();
    /// <summary>
    /// Answers every path with a list of zero items, so the request path alone carries what the
    /// tests check.
    /// </summary>
    private readonly TextServer server = new TextServer("[APPLICATION]\nITEMS=0\n");

    public StartUpTests()
    {
        Process.Start("cp", "-a \"" + Support.BinDir + "/.\" \"" + app + "\"").WaitForExit();
        // As in the tool's own output folder: without its run bit Mono does not start ./UpdateCheck.exe.
        Process.Start("chmod", "+x \"" + Path.Combine(app, "UpdateCheck.exe") + "\"").WaitForExit();
        File.WriteAllText(Path.Combine(app, "Preference.ini"), "[UPDATE SETTINGS]\nURL_APL_EN=" + server.Url + "en.ini\nURL_APL_JP=" + server.Url + "jp.ini\nURL_APL_ZH=" + server.Url + "zh.ini\n[APPLICATION]\nITEMS=1\n1=Tool\n[Tool]\nARGUMENT=FC7A\nVERSION=1.0.0\n");
        // XDG_CONFIG_HOME points at config, so this subfolder is where the tool looks for the
        // user's settings; tests may write it before starting.
        Directory.CreateDirectory(Path.GetDirectoryName(UserPreference));
    }

    private string UserPreference => Path.Combine(config, "Talvinia", "FC7AUtilityTool", "Preference.ini");

    /// <summary>
    /// Starts the tool and waits until its update check has asked for the list; gives the path asked for.
    /// </summary>
    private string StartUntilUpdateCheck()
    {
        Process tool = Support.StartMono(app, tmp, "FC7AWindow.exe", config);
        try
        {
            // The listener thread adds to Requests concurrently, hence the lock; the first path
            // recorded is returned, waiting up to 60000 ms.
            return AppFixture.WaitFor(() => { lock (server.Requests) return server.Requests.FirstOrDefault(); }, 60000);
        }
        finally
        {
            // pkill -P ends the processes the tool started, such as the update check, before the
            // tool itself is killed if still running.
            Process.Start("pkill", "-P " + tool.Id).WaitForExit();
            if (!tool.HasExited) tool.Kill();
        }
    }

    [Fact]
    public void StartUpPutsTheSavedLanguageInForceAndChecksForUpdatesInIt()
    {
        File.WriteAllText(UserPreference, "[Common]\nLanguage=Japanese\n");
        // With the Japanese help file gone, the run logs a Japanese message about it, which shows
        // the saved language reached the log text too.
        File.Delete(Path.Combine(app, "help", "help_ja.json"));
        Assert.Equal("/jp.ini", StartUntilUpdateCheck());
        // TMPDIR is tmp, so the update check's error log lands there; WaitFor retries until a file
        // exists.
        string log = AppFixture.WaitFor(() => Directory.GetFiles(tmp, "UpdateCheck_ErrorLogFile~*").Select(File.ReadAllText).FirstOrDefault());
        Assert.Contains("\n1.0.0\n", log.Replace("\r", ""));
        Assert.Contains("言語 ja のヘルプファイルが見つかりません。", log);
    }

    [Fact]
    public void StartUpCopiesTheBundledPreferenceIni()
    {
        StartUntilUpdateCheck();
        // The config folder starts empty, so the user file must be a byte-for-byte copy of the
        // bundled one.
        Assert.Equal(File.ReadAllText(Path.Combine(app, "INIFile", "Preference.ini")), File.ReadAllText(UserPreference));
    }

    [Fact]
    public void StartUpCreatesAnEmptyPreferenceIniWithoutABundledOne()
    {
        File.Delete(Path.Combine(app, "INIFile", "Preference.ini"));
        // With an empty user file, no language is saved, and the English list is asked for.
        Assert.Equal("/en.ini", StartUntilUpdateCheck());
        Assert.Equal("", File.ReadAllText(UserPreference));
    }

    [Fact]
    public void StartUpKeepsTheUsersPreferenceIni()
    {
        File.WriteAllText(UserPreference, "[Common]\nLanguage=Chinese\n");
        Assert.Equal("/zh.ini", StartUntilUpdateCheck());
        Assert.Equal("[Common]\nLanguage=Chinese\n", File.ReadAllText(UserPreference));
    }

    [Fact]
    public void OSFileManagerRecordsTheSha256OfAModelsUpdateFileAndNothingWithoutOne()
    {
        string folder = Path.Combine(Support.BinDir, "OSUpdateFile");
        Directory.CreateDirectory(folder);
        // The name joins the model and the three version arguments with underscores; only the
        // first model has such a file, so only it gets an entry.
        File.WriteAllText(Path.Combine(folder, "FC7A-D16K4CS_1.1.0_1.0.1_3.5.19.0.bin"), "abc");
        try
        {
            OSFileManager.Instance.UpdateOSfileSHA256Dic("1.1.0", "1.0.1", "3.5.19.0", "FC7A-D16K4CS");
            OSFileManager.Instance.UpdateOSfileSHA256Dic("1.1.0", "1.0.1", "3.5.19.0", "FC7A-DAEN4CM");
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", OSFileManager.Instance.OSfileSHA256Dic["FC7A-D16K4CS"]);
            Assert.False(OSFileManager.Instance.OSfileSHA256Dic.ContainsKey("FC7A-DAEN4CM"));
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    public void Dispose()
    {
        server.Dispose();
        foreach (string dir in new[] { app, tmp, config })
        {
            Directory.Delete(dir, true);
        }
    }
}
