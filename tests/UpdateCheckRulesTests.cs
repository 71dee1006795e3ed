/*
 * Exercises the update check's helpers in-process rather than as a process. An application entry
 * is looked up among the numbered items of an INI. The list URL is picked by the language
 * manager's current language. The error log is written once per message and trace and rolls to the
 * next numbered file. Localized strings fall back to English and then to an empty text. Each Ini
 * call writes its own file under dir, which Dispose deletes.
 */
using Common;
using Common.Log;
using CommonLibrary.INIFileHandler;
using Xunit;
using UpdateGlobals = UpdateCheckForDotNet.Common.GlobalFunctions;

/// <summary>
/// The rules the update check rests on: finding an application's entry, the list's address per
/// language, the error log and the localized strings.
/// </summary>
public class UpdateCheckRulesTests : IDisposable
{
    private readonly string dir = Support.NewTempDir();

    private INIFile Ini(string text)
    {
        string path = Path.Combine(dir, Guid.NewGuid() + ".ini");
        File.WriteAllText(path, text);
        return new INIFile(path);
    }

    [Fact]
    public void GetAppInfoByArgumentTakesTheFirstExactMatchAmongTheItems()
    {
        // Trace: item A's argument differs in case, so it is no match; B matches first and gives
        // version 2 and URL u2; C is never reached.
        INIFile ini = Ini("[APPLICATION]\nITEMS=3\n1=A\n2=B\n3=C\n[A]\nARGUMENT=fc7a\nVERSION=1\n[B]\nARGUMENT=FC7A\nVERSION=2\nURL=u2\n[C]\nARGUMENT=FC7A\nVERSION=3\n");
        var info = UpdateGlobals.GetAppInfoByArgument(ini, "FC7A");
        Assert.Equal(("FC7A", "2", "u2"), (info.Argument, info.Version, info.URL));
        Assert.Null(UpdateGlobals.GetAppInfoByArgument(ini, "FC6A"));
    }

    [Fact]
    public void GetAppInfoByArgumentReadsOnlyItemsKeys()
    {
        // ITEMS=1 means only key 1 is read, so B's matching section is never seen.
        INIFile ini = Ini("[APPLICATION]\nITEMS=1\n1=A\n2=B\n[A]\nARGUMENT=X\n[B]\nARGUMENT=FC7A\n");
        Assert.Null(UpdateGlobals.GetAppInfoByArgument(ini, "FC7A"));
    }

    [Theory]
    [InlineData("English", "en")]
    [InlineData("Japanese", "jp")]
    [InlineData("Chinese", "zh")]
    public void GetURLByLanguageReadsTheLanguagesKey(string language, string expected)
    {
        // PreferenceIni and the language manager are shared statics, so the language is set back
        // to English afterwards for the other tests.
        UpdateGlobals.PreferenceIni = Ini("[UPDATE SETTINGS]\nURL_APL_EN=en\nURL_APL_JP=jp\nURL_APL_ZH=zh\n");
        LocalesLanguage.Manager.SetLanguage(language);
        try
        {
            Assert.Equal(expected, UpdateGlobals.GetURLByLanguage());
        }
        finally
        {
            LocalesLanguage.Manager.SetLanguage("English");
        }
    }

    [Fact]
    public void LogInfoHandlerWritesARepeatedEntryOnce()
    {
        // A fresh Guid keeps entries from earlier tests in the shared log file out of the count.
        string message = "repeated " + Guid.NewGuid();
        LogInfoHandler.Instance.AddLogInfo(message, "trace");
        LogInfoHandler.Instance.AddLogInfo(message, "trace");
        LogInfoHandler.Instance.AddLogInfo(message, "other trace");
        string text = File.ReadAllText(Support.CurrentLogFile());
        // Splitting on the message yields one more piece than there are occurrences. Of three
        // calls, the repeated message-and-trace pair is written once, so two are expected.
        Assert.Equal(2, text.Split(new[] { message }, StringSplitOptions.None).Length - 1);
    }

    [Fact]
    public void LogInfoHandlerRollsOverToTheNextNumberPastOneMiB()
    {
        LogInfoHandler.Instance.AddLogInfo("start " + Guid.NewGuid());
        string first = Support.CurrentLogFile();
        // 1048577 bytes is one MiB plus one, pushing the file just past the roll-over size.
        File.AppendAllText(first, new string('x', 1048577));
        string message = "after roll-over " + Guid.NewGuid();
        LogInfoHandler.Instance.AddLogInfo(message);
        string next = Support.CurrentLogFile();
        // E.g. UpdateCheck_ErrorLogFile~0003 gives 3, so the next file must be named ~0004.txt.
        int number = int.Parse(Path.GetFileNameWithoutExtension(first).Split('~')[1]);
        Assert.Equal("UpdateCheck_ErrorLogFile~" + (number + 1).ToString("0000") + ".txt", Path.GetFileName(next));
        Assert.Contains(message, File.ReadAllText(next));
        Assert.StartsWith(new string('*', 120), File.ReadAllText(next));
        Assert.DoesNotContain(message, File.ReadAllText(first));
    }

    [Fact]
    public void LocalesLanguageFallsBackToEnglishAndToEmptyText()
    {
        // An unknown name leaves English selected.
        LocalesLanguage.Manager.SetLanguage("Klingon");
        Assert.Equal(Languages.English, LocalesLanguage.Manager.SelectedLang);
        Assert.Equal("Options", LocalesLanguage.Manager.GetLangString("NETWORK_SEARCH_OPTION"));
        Assert.Equal("", LocalesLanguage.Manager.GetLangString("NO_SUCH_KEY"));
        Assert.Equal("オプション", LocalesLanguage.Manager.GetLangString("NETWORK_SEARCH_OPTION", (Languages)9));
    }

    public void Dispose()
    {
        Directory.Delete(dir, true);
    }
}
