/*
 * Downloads the vendor's update list as INI bytes, saves it to UpdateInfo.ini in the temp folder
 * and looks up one application's entry in it. A failed download yields null instead of an
 * exception. Any later error is logged and also yields null. Program deletes the temp file when
 * its run ends.
 */
using CommonLibrary.INIFileHandler;
using Common.Log;
using UpdateCheckForDotNet.Common;

namespace TorteRex.Common
{
    public class IDECOSServerHelper
    {
        HttpClient httpClient;
        public IDECOSServerHelper()
        {
            httpClient = new HttpClient();
        }
        public async Task<AppInfo?> GetLatestAppInfo(string url, string appName)
        {
            AppInfo? appInfo = null;
            try
            {

                string fileName = "UpdateInfo.ini";
                string tempPath = Path.GetTempPath();
                // GetTempPath ends with a directory separator, so plain concatenation gives a
                // valid path.
                string tempFile = tempPath + fileName;
                // Stays empty when the download fails, and that skips the parsing below.
                byte[] FileBytes = Array.Empty<byte>();

                try
                {
                    FileBytes = await httpClient.GetByteArrayAsync(url);
                }
                catch 
                { 
                    // nothing to do here: the server may be down or the request may time out
                }

                if (FileBytes.Length > 0)
                {
                    File.WriteAllBytes(tempFile, FileBytes);
                    INIFile iniFile = new INIFile(tempFile);
                    iniFile.ReadSections();
                    appInfo = GlobalFunctions.GetAppInfoByArgument(iniFile, appName);
                }
            }
            catch(Exception ex) 
            {
                LogInfoHandler.Instance.AddLogInfo(ex.Message,ex.StackTrace);
            }
            return appInfo;
        }  
    }
}
