/*
 * Appends error entries to numbered text files in the temp folder, named with the
 * UpdateCheck_ErrorLogFile~ prefix plus a four-digit number. At startup, the lazily created
 * singleton continues the highest-numbered existing file. Writing moves to the next number once
 * the current file passes 1048576 bytes (1 MiB). All writes run under one lock and skip an entry
 * that repeats a recent one, and any failure while writing is swallowed.
 */
using System.Collections;
using System.Text.RegularExpressions;
namespace Common.Log
{
    public class LogInfoHandler
    {
        /// <summary>for thread-safe</summary>
        private static object synchronized = new object();

        /// <summary>log file size MAX</summary>
        private const int MAX_LOG_FILE_SIZE = 1048576;

        /// <summary>singleton instance</summary>
        private static LogInfoHandler instance;

        /// <summary>for error logging</summary>
        private string errorLogFileName;


        /// <summary>
        /// Singleton instance
        /// </summary>
        public static LogInfoHandler Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LogInfoHandler();
                }

                return instance;
            }
        }

        /// <summary>
        /// Version number written with each log entry
        /// </summary>
        public string VersionNo
        {
            get
            {
                return versionNo;
            }
            set
            {
                versionNo = value;
            }
        }

        /// <summary>
        /// Program sets this to the application name and installed version after it reads
        /// Preference.ini.
        /// </summary>
        private string versionNo = string.Empty;

        /// <summary>
        /// Constructor.
        /// </summary>
        private LogInfoHandler()
        {
            // This default name is kept if scanning the temp folder fails, because the empty catch
            // below leaves it in place.
            errorLogFileName = Path.Combine(Path.GetTempPath(), LogInfoConstants.DEFAULT_ERROR_LOG_FILE_NAME);

            try
            {
                if (!Directory.Exists(Path.GetTempPath()))
                {
                    Directory.CreateDirectory(Path.GetTempPath());
                }

                // Continues the highest existing file: if ~0003.txt is the largest, writing goes
                // there. With no matching file the number is 0, which gives ~0000.txt.
                int fileNum = GetMaxNum(Path.GetTempPath(), LogInfoConstants.ERROR_LOG_FILE_NAME_SEARCH);
                errorLogFileName = LogInfoConstants.ERROR_LOG_FILE_NAME_SEARCH + fileNum.ToString("0000") + ".txt";
                errorLogFileName = Path.Combine(Path.GetTempPath(), errorLogFileName);
            }
            catch { }
        }

        /// <summary>
        /// Queue.
        /// </summary>
        private Queue<LogInfo> queueLog = new Queue<LogInfo>();

        /// <summary>
        /// Makes sure the current log file exists. A missing file is created with a header. A file
        /// past the limit moves errorLogFileName to the next number and starts that new file with
        /// the header.
        /// </summary>
        private void CreateLogFile()
        {
            // get temporary log file name
            string filePath = errorLogFileName;
            string fileNamePrefix = LogInfoConstants.ERROR_LOG_FILE_NAME_SEARCH;

            // don't need to delete the directory, but has to create the directory
            // so afterward it can check the existence of the folder, in case
            // some one delete folder/file or path does not exists            
            string folder = Path.GetDirectoryName(filePath) ?? string.Empty;
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }


            // create file if not exist
            if (!File.Exists(filePath))
            {
                // Close releases the handle from File.Create so that LogFileHeader can open the
                // file for appending.
                File.Create(filePath).Close();
                LogFileHeader(filePath);
            }
            else
            {
                // role over temporary log file
                FileInfo fileInfo = new FileInfo(filePath);
                if (fileInfo.Length > MAX_LOG_FILE_SIZE)
                {
                    // If ~0003.txt is the largest, the new file is ~0004.txt, and AppendText
                    // inside LogFileHeader creates it.
                    var fileNum = GetMaxNum(folder, fileNamePrefix) + 1;
                    errorLogFileName = fileNamePrefix + fileNum.ToString("0000") + ".txt";
                    errorLogFileName = Path.Combine(folder, errorLogFileName);
                    filePath = errorLogFileName;
                    LogFileHeader(filePath);
                }
            }
        }

        /// <summary>
        /// Add log
        /// </summary>
        /// <param name="infoMessage">message</param>
        /// <param name="stackTrace">stack trace</param>
        public void AddLogInfo(string infoMessage, string stackTrace = "")
        {
            // LogInfo create
            LogInfo logInfo = new LogInfo(infoMessage, stackTrace ?? string.Empty);

            this.AddLogInfo(logInfo);
        }

        /// <summary>
        /// Write the State of ErrorLogForMe to Log File using StreamWriter Class
        /// </summary>
        /// <param name="logInfo">Log Info</param>
        private void AddLogInfo(LogInfo logInfo)
        {
            // One static lock serializes every write, including the recursive retries below; a C#
            // lock can be re-entered by the thread that holds it.
            lock (synchronized)
            {
                // Check log is same than prev log of queue
                if (queueLog.Any(l => l.IsEqual(logInfo) && (logInfo.DateTime - l.DateTime).TotalSeconds < 10))
                {
                    // An entry is skipped when the same message and stack trace were written less
                    // than 10 seconds earlier and that earlier entry is still among the 10 kept in
                    // the queue.
                    return;
                }

                try
                {
                    string filePath = errorLogFileName;

                    // For this creating a Write-only FileStream class for a file with name as filePath
                    // and the last line of this method i.e. fs.Close(), to release the object fs
                    if (File.Exists(filePath))
                    {
                        FileInfo fileInfo = new FileInfo(filePath);

                        // File size over
                        if (fileInfo.Length > MAX_LOG_FILE_SIZE)
                        {
                            CreateLogFile();
                            // The retry writes to the new file, which now exists and holds only
                            // the header, so the recursion ends after one step.
                            AddLogInfo(logInfo);
                        }
                        else
                        {
                            StreamWriter sw = File.AppendText(filePath);
                            sw.WriteLine(logInfo.GetLogMessage());
                            sw.Close();

                            // Only entries that were actually written enter the queue, which keeps
                            // the 10 most recent for the duplicate check.
                            queueLog.Enqueue(logInfo);      // Queuing
                            if (queueLog.Count > 10)        // Queue max item is 10
                            {
                                queueLog.Dequeue();         // Pop
                            }
                        }
                    }
                    else
                    {
                        CreateLogFile();
                        // CreateLogFile creates the file with its header, and then the retry
                        // appends the entry.
                        AddLogInfo(logInfo);
                    }
                }
                catch { }
            }
        }
        private const string LOG_HEAD = "Log File for UpdateCheck";

        /// <summary>
        /// Writes a banner: a line of 120 asterisks, the title indented by 50 spaces, and another
        /// line of 120 asterisks.
        /// </summary>
        private void LogFileHeader(string fileName)
        {
            StreamWriter sw = File.AppendText(fileName);
            sw.WriteLine(string.Empty.PadLeft(120, '*'));
            sw.WriteLine(string.Empty.PadLeft(50, ' ') + LOG_HEAD);
            sw.WriteLine(string.Empty.PadLeft(120, '*'));
            sw.Close();
        }
        /// <summary>
        /// Returns the largest N among the folder's files named exactly prefix + digits + .txt,
        /// matched case-insensitively, or 0 when there are none. The wildcard search narrows the
        /// list, and the regex drops names that have anything other than digits in that place.
        /// </summary>
        private int GetMaxNum(string directoryPath, string fileNamePrefix)
        {
            // Regex
            // ^: start
            // Regex.Escape(fileNamePrefix): "fileNamePrefix" Escape string
            // \d+: number(s) equal or more than one, not negative
            // \.txt: ".txt"
            // $: end
            var regex = new Regex($"^{Regex.Escape(fileNamePrefix)}(\\d+)\\.txt$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);


            int maxNum = 0;
            // equal start with "fileNamePrefix" and ended with ".txt" by using "fileNamePrefix" *.txt
            foreach (string path in Directory.EnumerateFiles(directoryPath, fileNamePrefix + "*.txt"))
            {
                // name of the file
                string fileName = Path.GetFileName(path);

                //using Regex
                var match = regex.Match(fileName);

                // A digit run too long for an int fails TryParse and is ignored.
                if (match.Success && int.TryParse(match.Groups[1].Value, out int num))
                {
                    if (num > maxNum)
                    {
                        maxNum = num;
                    }
                }
            }

            return maxNum;
        }

    }
}
