/*
 * Appends timestamped request lines to a rotating set of numbered log files in a Logs folder under
 * roaming application data. Each Write makes sure the folder exists, picks the target file afresh
 * and then appends the line. File access goes through IFileSystem, and the application id comes
 * from IServerInfoProvider; both are resolved from the dependency container. An IOException during
 * the append is written to debug output and the line is dropped.
 */
using System;
using System.Diagnostics;
using System.IO;
using ObsaDex.DependencyInjection.Dependency;
using ObsaDex.MobileConnect.HttpServer;

namespace ObsaDex.MobileConnect {
    public class RequestLogWriter : IRequestLogWriter {
        private static readonly string _logPath = GetLogPath();

        private string _logFileName;
        /// <summary>
        /// One mebibyte (1,048,576 bytes); a file at or above this size counts as full.
        /// </summary>
        private long _logFileMaxSize = 1024*1024;
        private int _maxLogFileCount = 9;

        public long LogFileMaxSize {
            get { return _logFileMaxSize; }
            set { _logFileMaxSize = value; }
        }

        public int MaxLogFileCount {
            get { return _maxLogFileCount; }
            set { _maxLogFileCount = value; }
        }

        /// <summary>
        /// Scans files 1 through MaxLogFileCount in order and returns the first one that is missing
        /// or below the size limit. When it picks a missing file, it also deletes the next file in
        /// the cycle, so the oldest log is cleared one step ahead of the writer.
        /// </summary>
        private string GetLogFileName() {
            var appId = DependencyContainer.Resolve<IServerInfoProvider>().GetApplicationId();
            var fileSystem = DependencyContainer.Resolve<IFileSystem>();
            for (var i = 1; i <= MaxLogFileCount; i++) {
                var logFileName = string.Format("{0}_Requests{1}.log", appId, i);
                var fullPath = Path.Combine(_logPath, logFileName);
                if (!fileSystem.FileExists(fullPath)) {
                    // Example: with 9 files, a missing file 4 causes file 5 to be deleted; a
                    // missing file 9 wraps to 1 and causes file 1 to be deleted.
                    var nextFileIndex = (i%MaxLogFileCount) + 1;
                    var nextFileName = string.Format("{0}_Requests{1}.log", appId, nextFileIndex);
                    fileSystem.DeleteFile(Path.Combine(_logPath, nextFileName));
                    return logFileName;
                }
                if (fileSystem.GetFileLength(fullPath) < LogFileMaxSize) {
                    return string.Format("{0}_Requests{1}.log", appId, i);
                }
            }

            // Reached only when every numbered file exists and is full; writing then continues
            // into file 1 past the size limit.
            return appId + "_Requests1.log";
        }

        private static string GetLogPath() {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ObsaDex\\SOLVOFENConnect\\Logs");
        }

        public void Write(string dataToLog) {
            EnsureLogFileDirectoryExists();
            _logFileName = GetLogFileName();
            AppendToLogFile(dataToLog);
        }

        private static void EnsureLogFileDirectoryExists() {
            var fileSystem = DependencyContainer.Resolve<IFileSystem>();
            if (!fileSystem.DirectoryExists(_logPath)) {
                fileSystem.CreateDirectory(_logPath);
            }
        }

        private void AppendToLogFile(string data) {
            var now = DateTime.Now;
            var fullPath = Path.Combine(_logPath, _logFileName);
            // Produces lines like "[date time] data", using the current culture's short date and
            // long time formats and ending in the platform newline.
            var dataToLog = string.Format("[{0} {1}] {2}{3}", now.ToShortDateString(), now.ToLongTimeString(), data, Environment.NewLine);
            var fileSystem = DependencyContainer.Resolve<IFileSystem>();
            try {
                fileSystem.AppendAllText(fullPath, dataToLog);
            } catch (IOException ioEx) {
                Debug.WriteLine("IOException: " + ioEx);
            }
        }
    }
}
