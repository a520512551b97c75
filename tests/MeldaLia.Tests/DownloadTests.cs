/*
 * Starts real FileDownload instances against a local server, which serves byte arrays placed under
 * "downloads/". The tests cover a full fetch, overwriting an old partial file, a 404 failure and a
 * stop partway through. The local target sits in a fixed installers folder, so each test deletes
 * its file before and after. DisableTestParallelization keeps tests from sharing that folder at
 * the same time.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using MeldaLia;
using StandInServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MeldaLia.Tests
{
    public class DownloadTests
    {
        /// <summary>
        /// The installers folder under common application data where FileDownload writes each file,
        /// named after the file.
        /// </summary>
        private static string InstallersFile(string name) =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\ObsaDex\Updater\Installers", name);

        /// <summary>
        /// The byte at position i is i × 7 wrapped to 0–255, so a wrong offset in the saved file
        /// changes its content.
        /// </summary>
        private static byte[] Content(int length) => Enumerable.Range(0, length).Select(i => (byte)(i * 7)).ToArray();

        /// <summary>Runs what is posted to it one at a time and in order, as the UI thread of the host that starts a
        /// FileDownload does: its BackgroundWorker reports progress and completion there.</summary>
        private sealed class HostThreadContext : SynchronizationContext
        {
            private readonly BlockingCollection<Action> _posted = new BlockingCollection<Action>();

            public HostThreadContext()
            {
                // One consumer thread drains the queue, so posted callbacks run one at a time and
                // in the order they were posted.
                new Thread(() => { foreach (var action in _posted.GetConsumingEnumerable()) action(); }) { IsBackground = true }.Start();
            }

            /// <summary>
            /// Only Post is overridden, and that is the call through which the worker queues
            /// progress and completion.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) => _posted.Add(() => d(state));
        }

        [Fact]
        public void Start_FetchesTheFileIntoTheInstallersFolder()
        {
            // The context is installed on the test thread before Start, so the worker's events are
            // posted to its queue.
            SynchronizationContext.SetSynchronizationContext(new HostThreadContext());
            using (var server = Server.Start())
            {
                var content = Content(10000);
                server.Service<UpdateDownloads>().Files["setup-1.bin"] = content;
                var local = InstallersFile("setup-1.bin");
                File.Delete(local);
                var percents = new List<int>();
                var done = new ManualResetEventSlim();
                using (var download = new FileDownload(server.BaseUrl + "downloads/setup-1.bin"))
                {
                    download.ProgressChanged += (s, e) => { lock (percents) percents.Add(e.Percent); };
                    download.FileDownloadSucceeded += (s, e) => done.Set();
                    download.Start();
                    Assert.True(done.Wait(10000));
                }
                Assert.Equal(content, File.ReadAllBytes(local));
                // The handler runs on the context's thread, so percents is locked while it is read
                // here.
                lock (percents) Assert.Contains(100, percents);
                File.Delete(local);
            }
        }

        [Fact]
        public void Start_ReplacesAStalePartialFile()
        {
            SynchronizationContext.SetSynchronizationContext(new HostThreadContext());
            using (var server = Server.Start())
            {
                var content = Content(6000);
                server.Service<UpdateDownloads>().Files["setup-2.bin"] = content;
                var local = InstallersFile("setup-2.bin");
                Directory.CreateDirectory(Path.GetDirectoryName(local));
                // A 3-byte leftover file is placed at the target first. The test checks it is
                // replaced, not appended to or resumed.
                File.WriteAllBytes(local, new byte[] { 1, 2, 3 });
                var done = new ManualResetEventSlim();
                using (var download = new FileDownload(server.BaseUrl + "downloads/setup-2.bin"))
                {
                    download.FileDownloadSucceeded += (s, e) => done.Set();
                    download.Start();
                    Assert.True(done.Wait(10000));
                }
                Assert.Equal(content, File.ReadAllBytes(local));
                File.Delete(local);
            }
        }

        [Fact]
        public void Start_MissingFileRaisesTheFailureEvent()
        {
            using (var server = Server.Start())
            {
                Exception failure = null;
                var failed = new ManualResetEventSlim();
                var succeeded = false;
                using (var download = new FileDownload(server.BaseUrl + "downloads/none.bin"))
                {
                    download.FileDownloadFailed += (s, e) => { failure = e.Exception; failed.Set(); };
                    download.FileDownloadSucceeded += (s, e) => succeeded = true;
                    download.Start();
                    Assert.True(failed.Wait(10000));
                    // Waiting until IsRunning is false stops the download from being disposed
                    // while it is still finishing.
                    SpinWait.SpinUntil(() => !download.IsRunning, 10000);
                }
                // The failure carries the WebException, whose response shows the server's 404.
                Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)((WebException)failure).Response).StatusCode);
                Assert.False(succeeded);
                // A failed download leaves no file behind.
                Assert.False(File.Exists(InstallersFile("none.bin")));
            }
        }

        [Fact]
        public void Stop_CancelsTheDownloadBeforeItCompletes()
        {
            using (var server = Server.Start())
            {
                // 32 MB is large enough that the Stop issued on the first progress event lands
                // before the transfer ends.
                var length = 32 * 1024 * 1024;
                server.Service<UpdateDownloads>().Files["setup-3.bin"] = new byte[length];
                var local = InstallersFile("setup-3.bin");
                File.Delete(local);
                var succeeded = false;
                using (var download = new FileDownload(server.BaseUrl + "downloads/setup-3.bin"))
                {
                    download.ProgressChanged += (s, e) => download.Stop();
                    download.FileDownloadSucceeded += (s, e) => succeeded = true;
                    download.Start();
                    Assert.True(SpinWait.SpinUntil(() => !download.IsRunning, 20000));
                }
                Assert.False(succeeded);
                // Stopping leaves a partial file, at least 1 byte and short of the full length.
                Assert.InRange(new FileInfo(local).Length, 1, length - 1);
                File.Delete(local);
            }
        }
    }
}
