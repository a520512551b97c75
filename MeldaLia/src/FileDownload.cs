/*
 * Downloads one URL into a fixed folder under the machine-wide application data directory, on a
 * BackgroundWorker thread, and raises progress, success and failure events. Start records the
 * length of any existing local file and launches the worker. The worker first asks the server for
 * the content length, creates the target folder, then streams the body to disk in fixed-size
 * chunks. Percentages are reported through the worker's ProgressChanged and forwarded only when
 * they change. Completion raises FileDownloadSucceeded only when the file exists and 100 percent
 * was recorded. Stop requests cancellation, and the read loop checks for it between chunks.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;

namespace MeldaLia
{
    public class FileDownload : IDisposable
    {
        /// <summary>
        /// The worker both runs the download and carries the cancellation flag that Start, Stop and
        /// the read loop all check.
        /// </summary>
        private readonly BackgroundWorker _backgroundDownloader = new BackgroundWorker();
        private readonly string _localFolderToSaveTo;
        private readonly string _fileToDownload;
        private readonly string _localFileName;
        /// <summary>
        /// Size in bytes of the buffer used for each read from the response stream.
        /// </summary>
        private const int _transferPackageSize = 4096;
        private long _totalSize;
        /// <summary>
        /// Last percentage forwarded to subscribers; RunWorkerCompleted also uses it as the success
        /// signal, so it must reach 100 for success to be raised.
        /// </summary>
        private int _percentDone;
        /// <summary>
        /// Length of an existing local file, which DownloadFile compares with the server's size to
        /// detect an already complete download.
        /// </summary>
        private long _startingPoint;

        public bool IsRunning
        {
            get { return _backgroundDownloader.IsBusy; }
        }

        public event EventHandler FileDownloadSucceeded;
        public event EventHandler<DownloadFailedEventArgs> FileDownloadFailed;
        public event EventHandler<ProgressEventArgs> ProgressChanged;

        public FileDownload(string stringToDownloadFrom)
        {
            _startingPoint = 0;
            _percentDone = 0;
            _totalSize = 0;
            _fileToDownload = stringToDownloadFrom;
            // The save folder is fixed and does not depend on the URL; only the file name comes
            // from the URL.
            _localFolderToSaveTo = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\ObsaDex\Updater\Installers";
            _backgroundDownloader.WorkerReportsProgress = true;
            _backgroundDownloader.WorkerSupportsCancellation = true;
            _backgroundDownloader.DoWork += DownloaderDoWork;
            _backgroundDownloader.RunWorkerCompleted += RunWorkerCompleted;
            _backgroundDownloader.ProgressChanged += DownloaderProgressChanged;
            // Path.GetFileName takes the last segment of the URL string; if it returns null,
            // _localFileName stays null.
            var fileName = Path.GetFileName(_fileToDownload);
            if (fileName != null)
            {
                _localFileName = Path.Combine(_localFolderToSaveTo, fileName);
            }
        }

        public void Start()
        {
            // Calls made during a run, or while a cancel is still pending, are ignored, so the
            // worker is never started twice.
            if (IsRunning || _backgroundDownloader.CancellationPending)
            {
                return;
            }
            if (File.Exists(_localFileName))
            {
                _startingPoint = new FileInfo(_localFileName).Length;
            }
            _backgroundDownloader.RunWorkerAsync();
        }

        public void Stop()
        {
            // Only a running worker with no pending cancel is asked to stop; the read loop notices
            // the request between chunks.
            if (!IsRunning || _backgroundDownloader.CancellationPending)
            {
                return;
            }
            _backgroundDownloader.CancelAsync();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _backgroundDownloader.Dispose();
            }
        }

        private void DownloaderDoWork(object sender, DoWorkEventArgs e)
        {
            // CalculateFileSize rethrows on failure, so a failed size request ends the worker
            // before any folder or file is touched, and since _percentDone stays below 100, no
            // success event follows.
            CalculateFileSize();
            if (!Directory.Exists(_localFolderToSaveTo))
            {
                Directory.CreateDirectory(_localFolderToSaveTo);
            }
            DownloadFile();
        }

        private void DownloaderProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Repeated reports of the same percentage are dropped, so subscribers see each value
            // only when it changes.
            if (_percentDone != e.ProgressPercentage)
            {
                _percentDone = e.ProgressPercentage;
                var args = new ProgressEventArgs(_percentDone);
                if (ProgressChanged != null)
                {
                    ProgressChanged(this, args);
                }
            }
        }

        private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A cancelled, failed or short download leaves _percentDone below 100, so nothing is
            // raised here.
            if (File.Exists(_localFileName) && _percentDone == 100 && FileDownloadSucceeded != null)
            {
                FileDownloadSucceeded(sender, e);
            }
        }

        private void CalculateFileSize()
        {
            // The total is reset on each run and taken from the Content-Length of a plain GET,
            // whose body is never read. If the server sends no length, ContentLength is -1, the
            // total becomes -1 and the read loop does not run.
            _totalSize = 0;
            HttpWebResponse response = null;
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(_fileToDownload);
                response = (HttpWebResponse)request.GetResponse();
                _totalSize += response.ContentLength;
            }
            catch (Exception ex)
            {
                // Subscribers hear of the failure here, and the rethrow then ends the worker.
                var eventArgs = new DownloadFailedEventArgs(ex);
                if (FileDownloadFailed != null)
                {
                    FileDownloadFailed(this, eventArgs);
                }
                throw;
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }
            }
        }

        private void DownloadFile()
        {
            var transferPackage = new byte[_transferPackageSize];
            double dataDownloaded = _startingPoint;
            HttpWebResponse response = null;
            // Convert.ToInt32 throws OverflowException for lengths above Int32.MaxValue; only
            // WebException is caught below, so that exception ends the worker.
            var bytesStartingPoint = Convert.ToInt32(_startingPoint);
            var fileName = Path.GetFileName(_fileToDownload);
            // A local file exactly as long as the server content counts as complete: the
            // percentage is set to 100 directly so RunWorkerCompleted raises success without
            // sending a request.
            if (bytesStartingPoint == _totalSize)
            {
                _percentDone = 100;
                return;
            }
            try
            {
                if (fileName == null)
                {
                    return;
                }
                var localPathAndFileName = Path.Combine(_localFolderToSaveTo, fileName);
                if (!Directory.Exists(_localFolderToSaveTo))
                {
                    Directory.CreateDirectory(_localFolderToSaveTo);
                }
                // Any other existing local file is deleted and the offsets are reset, so the range
                // request below starts at byte 0 and the file is opened with Create.
                if (File.Exists(localPathAndFileName))
                {
                    File.Delete(localPathAndFileName);
                    _startingPoint = 0;
                    dataDownloaded = 0;
                    bytesStartingPoint = 0;
                }
                var request = (HttpWebRequest)WebRequest.Create(_fileToDownload);
                // AddRange with one offset asks the server for bytes from that offset to the end.
                request.AddRange(bytesStartingPoint);
                response = (HttpWebResponse)request.GetResponse();
                var fileMode = _startingPoint == 0 ? FileMode.Create : FileMode.Append;
                using (var fileStreamLocal = new FileStream(localPathAndFileName, fileMode))
                {
                    // The loop ends when the counted bytes reach the total, when cancellation is
                    // requested, or when a read returns 0 bytes.
                    while (dataDownloaded < _totalSize && !_backgroundDownloader.CancellationPending)
                    {
                        var responseStream = response.GetResponseStream();
                        if (responseStream != null)
                        {
                            var bytesSize = responseStream.Read(transferPackage, 0, _transferPackageSize);
                            if (bytesSize == 0)
                            {
                                break;
                            }
                            dataDownloaded += bytesSize;
                            // Example: with a total of 10,000 bytes and 4,096 read, 4096 / 10000 *
                            // 100 = 40.96, which Convert.ToInt32 rounds to 41. Progress is
                            // reported before that chunk is written to disk.
                            _backgroundDownloader.ReportProgress(Convert.ToInt32(Math.Round((dataDownloaded / _totalSize) * 100, 2)));
                            fileStreamLocal.Write(transferPackage, 0, bytesSize);
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // Web errors are reported but not rethrown, so the worker completes normally and
                // success still depends on _percentDone having reached 100.
                var eventArgs = new DownloadFailedEventArgs(ex);
                if (FileDownloadFailed != null)
                {
                    FileDownloadFailed(this, eventArgs);
                }
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }
            }
        }
    }

    /// <summary>
    /// Carries the exception from a failed size request or transfer to FileDownloadFailed
    /// subscribers.
    /// </summary>
    public class DownloadFailedEventArgs : EventArgs
    {
        private readonly Exception _exception;
        public DownloadFailedEventArgs(Exception exception)
        {
            _exception = exception;
        }

        public Exception Exception
        {
            get { return _exception; }
        }
    }

    public class ProgressEventArgs : EventArgs
    {
        private readonly int _percent;

        public ProgressEventArgs(int percent)
        {
            _percent = percent;
        }

        public int Percent
        {
            get { return _percent; }
        }
    }
}
