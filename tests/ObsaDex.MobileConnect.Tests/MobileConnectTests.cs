/*
 * Plays a phone against the connect service over HTTP on 127.0.0.1. Each test gets a fresh service
 * on a free port with a new application id. It scans the service's QR code for the pairing id and
 * sends requests carrying a `ConnectAuth` signature, `X-Request-Timestamp` and `X-QRCode-Id`. The
 * tests cover start and stop, a busy port, the QR payload, request authentication, the handshake
 * answer, uploads and their events, the upload whitelist, aborted uploads, the request log and its
 * rotation, and forgetting paired ids. Test parallelization is disabled for the assembly because
 * tests share the configuration folder, the log folder and the identifier store.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using ObsaDex.MobileConnect;
using Xunit;
using ZXing;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObsaDex.MobileConnect.Tests {
    /// <summary>Each test plays the phone against SOLVOFENConnect as a host program starts it, on 127.0.0.1.</summary>
    public class MobileConnectTests : IDisposable {
        /// <summary>
        /// Key that `Sign` mixes into every signature; requests signed with it are accepted by the
        /// service.
        /// </summary>
        private const string SecretKey = "SIGNING_SECRET_PLACEHOLDER";
        /// <summary>
        /// A unique id per instance keeps each test's log file names apart.
        /// </summary>
        private readonly string _appId = "test" + Guid.NewGuid().ToString("N");
        private readonly int _port = FreePort();
        private readonly SOLVOFENConnect _connect;
        private readonly HttpClient _phone = new HttpClient();

        static MobileConnectTests() {
            // The pairing ids and the request log go under the application data folder: keep them in a test folder.
            var folder = Path.Combine(Path.GetTempPath(), "MobileConnectTests" + Guid.NewGuid().ToString("N"));
            // On Unix, `Environment.GetFolderPath` for ApplicationData follows this variable, so
            // the log paths the tests build point into the same folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
        }

        /// <summary>
        /// xUnit builds one instance per test, so every test starts its own server and `Dispose`
        /// shuts it down.
        /// </summary>
        public MobileConnectTests() {
            _connect = new SOLVOFENConnect(_appId, _port, "Desk PC");
            _connect.StartServer();
        }

        public void Dispose() {
            _connect.Dispose();
            _phone.Dispose();
        }

        /// <summary>
        /// Binding port 0 lets the OS pick a port, which is read and then released. It is free at
        /// that moment but is not reserved for `StartServer`.
        /// </summary>
        private static int FreePort() {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Signs as lowercase hex SHA-512 of the UTF-8 text `key__timestamp__key`. `BitConverter`
        /// yields pairs such as `AB-CD`, which lose their dashes and are lowercased.
        /// </summary>
        private static string Sign(string timestamp) {
            var data = string.Format("{0}__{1}__{0}", SecretKey, timestamp);
            using (var sha512 = SHA512.Create()) {
                return BitConverter.ToString(sha512.ComputeHash(Encoding.UTF8.GetBytes(data))).Replace("-", "").ToLower();
            }
        }

        /// <summary>
        /// An empty default colour falls back to black. `PureBarcode` tells ZXing the image holds
        /// only the code.
        /// </summary>
        private string ScanQrCode(Color color = default(Color)) {
            using (var image = (Bitmap)_connect.GetQrCodeForConnection(color.IsEmpty ? Color.Black : color)) {
                return new BarcodeReader { Options = { PureBarcode = true } }.Decode(image).Text;
            }
        }

        /// <summary>
        /// Stamps the current UTC ticks and signs them unless a signature is given, and omits the
        /// id header when `qrId` is null. It blocks on `Result` until the response arrives.
        /// </summary>
        private HttpResponseMessage Send(HttpMethod method, string path, string qrId, HttpContent content = null, string signature = null) {
            var request = new HttpRequestMessage(method, string.Format("http://127.0.0.1:{0}/api/{1}", _port, path)) { Content = content };
            var timestamp = DateTime.UtcNow.Ticks.ToString();
            request.Headers.Authorization = new AuthenticationHeaderValue("ConnectAuth", signature ?? Sign(timestamp));
            request.Headers.Add("X-Request-Timestamp", timestamp);
            if (qrId != null) request.Headers.Add("X-QRCode-Id", qrId);
            return _phone.SendAsync(request).Result;
        }

        private HttpResponseMessage Upload(string fileName, byte[] data) {
            return Send(HttpMethod.Post, "upload/" + fileName, PairingId(), new ByteArrayContent(data));
        }

        /// <summary>
        /// The payload has the form `1:{json}:id`, and the JSON holds colons of its own, so the id
        /// is taken as the last part rather than the second.
        /// </summary>
        private string PairingId() {
            return ScanQrCode().Split(':').Last();
        }

        [Fact]
        public void StartServer_Serves_And_StopServer_FreesThePort() {
            // Sends no auth headers, so a 401 proves the server is listening.
            Assert.Equal(HttpStatusCode.Unauthorized, _phone.GetAsync(string.Format("http://127.0.0.1:{0}/api/connect", _port)).Result.StatusCode);
            _connect.StopServer();
            // Binding the same port on any address succeeds only if `StopServer` released it;
            // otherwise `Start` throws.
            var listener = new TcpListener(IPAddress.Any, _port);
            listener.Start();
            listener.Stop();
        }

        [Fact]
        public void StartServer_OnABusyPort_RaisesServerError() {
            Exception error = null;
            // The second instance tries the port the first already serves; the failure arrives
            // through `ServerError` rather than being thrown by `StartServer`.
            using (var other = new SOLVOFENConnect(_appId, _port, "Other")) {
                other.ServerError += (s, e) => error = e.Exception;
                other.StartServer();
            }
            Assert.NotNull(error);
        }

        [Fact]
        public void QrCode_IsInTheColour_AndCarriesConnectionDataAndARememberedId() {
            // A service not started yet: the payload carries the port it will listen on.
            using (var notStarted = new SOLVOFENConnect(_appId, _port + 1, "Desk PC"))
            using (var image = (Bitmap)notStarted.GetQrCodeForConnection(Color.DarkBlue)) {
                // Some pixel on the middle row must have exactly the requested colour.
                Assert.Contains(Enumerable.Range(0, image.Width), x => image.GetPixel(x, image.Height / 2).ToArgb() == Color.DarkBlue.ToArgb());
                var payload = new BarcodeReader { Options = { PureBarcode = true } }.Decode(image).Text;
                // Expects version 1, the ip and the not-yet-used port as JSON, and a 36-character
                // GUID-style id.
                Assert.Matches("^1:\\{\"ip\":\"[0-9.]+\",\"port\":" + (_port + 1) + "\\}:[0-9a-f-]{36}$", payload);
                // The id in the payload has already been stored, so a separate
                // `IdentifierRepository` accepts it.
                Assert.True(new IdentifierRepository().Verify(payload.Split(':').Last()));
            }
        }

        [Fact]
        public void Requests_PassOnlyWithAValidSignatureAndARememberedId() {
            var id = PairingId();
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Get, "connect", id).StatusCode);
            // The signature covers timestamp `"1"` while the header carries the current ticks, so
            // the two do not match. The next two requests have no id and an unknown id.
            Assert.Equal(HttpStatusCode.Unauthorized, Send(HttpMethod.Get, "connect", id, signature: Sign("1")).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, Send(HttpMethod.Get, "connect", null).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, Send(HttpMethod.Get, "connect", Guid.NewGuid().ToString()).StatusCode);
        }

        [Fact]
        public void Handshake_RaisesCodeScanned_AndAnswersNameAndVersions() {
            var scanned = 0;
            _connect.CodeScanned += (s, e) => scanned++;
            // A name set after construction replaces `"Desk PC"` in the handshake answer.
            _connect.SetFriendlyName("Studio PC");
            var answer = Send(HttpMethod.Get, "connect", PairingId()).Content.ReadAsStringAsync().Result;
            // Checked right after the blocking send, so `CodeScanned` has been raised by the time
            // the response arrives.
            Assert.Equal(1, scanned);
            Assert.Equal("{\"ApplicationId\":\"" + _appId + "\",\"FriendlyName\":\"Studio PC\",\"CurrentVersion\":1,\"MinimumVersion\":1}", answer);
        }

        [Fact]
        public void Upload_OfPhotoAndVideo_ArrivesWhole_WithEventsOfOneTransfer_AndScalesThePhotoDown() {
            var events = new List<string>();
            string directory = null;
            _connect.TransferStarted += (s, e) => { events.Add("started " + e.TransferId); directory = e.FileDirectoryPath; };
            _connect.Progress += (s, e) => events.Add("progress " + e.TransferId + " " + e.Progress);
            _connect.FileComplete += (s, e) => events.Add("complete " + e.TransferId + " " + e.FilePath);
            // With a 50-pixel limit, the 200×100 photo is expected at 50×25 with its aspect ratio
            // kept.
            _connect.SetMaxImageDimension(50);
            byte[] photo;
            using (var bitmap = new Bitmap(200, 100))
            using (var stream = new MemoryStream()) {
                bitmap.Save(stream, ImageFormat.Png);
                photo = stream.ToArray();
            }
            // 300000 bytes of a repeating 0–255 pattern, compared byte for byte after the upload.
            var video = Enumerable.Range(0, 300000).Select(i => (byte)i).ToArray();

            Assert.Equal(HttpStatusCode.OK, Upload("photo.png", photo).StatusCode);
            var videoAnswer = Upload("clip.mp4", video).Content.ReadAsStringAsync().Result;

            // The last event belongs to the video's transfer, and its second word is the transfer
            // id.
            var transferId = events.Last().Split(' ')[1];
            Assert.Contains(transferId, videoAnswer);
            Assert.Equal("started " + transferId, events.First(e => e.Contains(transferId)));
            // A progress value of 1 must appear among the events for this transfer.
            Assert.Contains("progress " + transferId + " 1", events);
            Assert.Equal("complete " + transferId + " " + Path.Combine(directory, "clip.mp4"), events.Last());
            Assert.Equal(video, File.ReadAllBytes(Path.Combine(directory, "clip.mp4")));
            using (var image = Image.FromFile(Path.Combine(directory, "photo.png"))) {
                Assert.Equal(new Size(50, 25), image.Size);
            }
        }

        [Fact]
        public void Upload_OutsideTheWhitelist_IsRefused() {
            var started = false;
            _connect.TransferStarted += (s, e) => started = true;
            // An `.exe` is refused with 400 before any `TransferStarted` is raised.
            Assert.Equal(HttpStatusCode.BadRequest, Upload("tool.exe", new byte[10]).StatusCode);
            Assert.False(started);
        }

        [Fact]
        public void Upload_AbortedByThePhone_RaisesFileCanceled() {
            var canceled = new ManualResetEventSlim();
            string path = null;
            _connect.FileCanceled += (s, e) => { path = e.FilePath; canceled.Set(); };
            var timestamp = "42";
            using (var client = new TcpClient("127.0.0.1", _port)) {
                // Declares 100000 body bytes but sends ten, then closes the socket after 300 ms,
                // so the server sees the upload end early.
                var head = string.Format("POST /api/upload/cut.mov HTTP/1.1\r\nHost: 127.0.0.1\r\nAuthorization: ConnectAuth {0}\r\n"
                    + "X-Request-Timestamp: {1}\r\nX-QRCode-Id: {2}\r\nContent-Length: 100000\r\n\r\n0123456789", Sign(timestamp), timestamp, PairingId());
                var bytes = Encoding.ASCII.GetBytes(head);
                client.GetStream().Write(bytes, 0, bytes.Length);
                Thread.Sleep(300);
            }
            // Waits up to 5 s because `FileCanceled` is raised on the server side; the partly
            // written file must already be gone.
            Assert.True(canceled.Wait(5000));
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void Requests_AreAppendedToTheRequestLog() {
            Send(HttpMethod.Get, "connect", PairingId());
            var log = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ObsaDex\\SOLVOFENConnect\\Logs", _appId + "_Requests1.log");
            var expected = string.Format("] 127.0.0.1 GET http://127.0.0.1:{0}/api/connect", _port);
            // Polls up to 50 × 100 ms, about 5 s, until the expected line appears, because the log
            // is written in the background.
            for (var i = 0; i < 50 && !(File.Exists(log) && File.ReadAllText(log).Contains(expected)); i++) Thread.Sleep(100);
            Assert.Contains(expected, File.ReadAllText(log));
        }

        [Fact]
        public void RequestLog_RotatesToTheNextFile_WhenFull() {
            // A one-byte limit makes the first file full after one write, so the second write goes
            // to `_Requests2.log`. The writer is built without an application id, yet the files
            // checked are named after this instance's `_appId`.
            var writer = new RequestLogWriter { LogFileMaxSize = 1 };
            writer.Write("first");
            writer.Write("second");
            var logs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ObsaDex\\SOLVOFENConnect\\Logs");
            Assert.EndsWith("first" + Environment.NewLine, File.ReadAllText(Path.Combine(logs, _appId + "_Requests1.log")));
            Assert.EndsWith("second" + Environment.NewLine, File.ReadAllText(Path.Combine(logs, _appId + "_Requests2.log")));
        }

        [Fact]
        public void ClearAll_ForgetsPairedPhones() {
            var id = PairingId();
            // A fresh repository clears the store the running service reads, so the id scanned
            // before is rejected.
            new IdentifierRepository().ClearAll();
            Assert.Equal(HttpStatusCode.Unauthorized, Send(HttpMethod.Get, "connect", id).StatusCode);
        }
    }
}
