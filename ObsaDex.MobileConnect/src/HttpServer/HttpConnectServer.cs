/*
 * Runs a self-hosted OWIN Web API server through which a remote client connects and uploads files.
 * The constructor registers this instance and its collaborators in DependencyContainer, which is
 * how the controllers reach it, so it must exist before Listen starts serving. Listen starts the
 * host with controllers from this assembly only and with unbuffered request bodies.
 * ConnectController calls Handshake, and UploadController calls ReceiveFile, which streams an
 * upload to disk and raises TransferStarted, then Progress, then FileComplete, FileCanceled or
 * TransferFaulted. Close disposes the host and stops the logging agent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.ServiceModel.Channels;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Dispatcher;
using System.Web.Http.Hosting;
using System.Web.Http.Owin;
using Microsoft.Owin.Hosting;
using ObsaDex.DependencyInjection.Dependency;
using Owin;

namespace ObsaDex.MobileConnect.HttpServer {
    public class HttpConnectServer : IConnectServer, IServerInfoProvider {
        public event EventHandler<FileCompleteEventArgs> FileComplete;
        public event EventHandler<TransferProgressEventArgs> Progress;
        public event EventHandler<FileCanceledEventArgs> FileCanceled;
        public event EventHandler CodeScanned;
        public event EventHandler<ServerErrorEventArgs> ServerError;
        public event EventHandler<TransferStartedEventArgs> TransferStarted;
        public event EventHandler<TransferFaultedEventArgs> TransferFaulted;

        /// <summary>
        /// Compared with the lower-cased extension; only these types are ever rescaled.
        /// </summary>
        private static readonly string[] _imageExtensions = { ".jpg", ".jpeg", ".png" };
        private static readonly string _uploadDirectory = Path.Combine(Path.GetTempPath(), "SOLVOFENConnect");

        private readonly string _applicationId;
        private readonly LoggingAgent _loggingAgent = new LoggingAgent();
        private string _friendlyName;
        /// <summary>
        /// A value of 0 or less turns off image downscaling.
        /// </summary>
        private int _maxImageDimension;
        /// <summary>
        /// Reported by GetConnectionData; Listen overwrites it only after the host has started.
        /// </summary>
        private int _port;
        private IDisposable _webApp;

        /// <summary>
        /// Each registration overwrites the previous one, so the controllers resolve the most
        /// recently constructed server.
        /// </summary>
        public HttpConnectServer(string applicationId, string friendlyName, int maxImageDimension, int port = 0) {
            _applicationId = applicationId;
            _port = port;
            _friendlyName = friendlyName;
            _maxImageDimension = maxImageDimension;
            DependencyContainer.Register(this);
            DependencyContainer.Register<IServerInfoProvider>(this);
            DependencyContainer.Register<ILoggingAgent>(_loggingAgent);
            DependencyContainer.Register<ITaskFactory>(new TaskFactory());
            DependencyContainer.Register<IRequestLogWriter>(new RequestLogWriter());
            DependencyContainer.Register<IFileSystem>(new FileSystem());
            DependencyContainer.Register<IIdentifierRepository>(new IdentifierRepository());
            DependencyContainer.Register<ICallSignature>(new CallSignature());
            DependencyContainer.Register<IFileWhitelist>(new FileWhitelist());
            DependencyContainer.Register<IVersionProvider>(new VersionProvider());
        }

        public string GetApplicationId() {
            return _applicationId;
        }

        public void SetFriendlyName(string friendlyName) {
            _friendlyName = friendlyName;
        }

        public void SetMaxImageDimension(int maxDimension) {
            _maxImageDimension = maxDimension;
        }

        public string GetConnectionData() {
            // The doubled braces are string.Format escapes, giving JSON with a quoted ip and an
            // unquoted numeric port, for example "port":8080.
            return string.Format("{{\"ip\":\"{0}\",\"port\":{1}}}", NetworkAdapter.GetInterNetworkAddress(), _port);
        }

        public void Listen(int port) {
            try {
                _webApp = WebApp.Start(string.Format("http://+:{0}/", port), Configure);
                _port = port;
                _loggingAgent.Start();
            } catch (Exception ex) {
                // Start failures are not thrown to the caller; they surface only through
                // ServerError, carrying the innermost exception.
                var handler = ServerError;
                if (handler != null) handler(this, new ServerErrorEventArgs(ex.GetBaseException()));
            }
        }

        private static void Configure(IAppBuilder app) {
            var config = new HttpConfiguration();
            config.Services.Replace(typeof(IAssembliesResolver), new ControllerAssemblyResolver());
            config.MapHttpAttributeRoutes();
            // Copies the OWIN caller's IP and port into the request properties under
            // RemoteEndpointMessageProperty.Name, so code that reads that property finds them.
            config.MessageHandlers.Add(new RemoteEndpointHandler());
            // Request bodies stream instead of being buffered, so ReceiveFile sees bytes as they
            // arrive and can report progress.
            config.Services.Replace(typeof(IHostBufferPolicySelector), new StreamedInputPolicySelector());
            app.UseWebApi(config);
        }

        public void Close() {
            // Calling Close before Listen, or calling it a second time, does nothing.
            if (_webApp != null) {
                _webApp.Dispose();
                _webApp = null;
                _loggingAgent.Stop();
            }
        }

        public void Dispose() {
            Close();
        }

        internal object Handshake() {
            // CodeScanned fires on every handshake, before the version numbers are read.
            var handler = CodeScanned;
            if (handler != null) handler(this, EventArgs.Empty);
            var versionProvider = DependencyContainer.Resolve<IVersionProvider>();
            return new {
                ApplicationId = _applicationId,
                FriendlyName = _friendlyName,
                CurrentVersion = versionProvider.GetCurrent(),
                MinimumVersion = versionProvider.GetMinimum()
            };
        }

        internal async Task<string> ReceiveFile(string fileName, Stream content, long? length) {
            // The "N" format gives 32 hex digits without hyphens; this id tags every event of the
            // transfer and is returned to the uploader.
            var transferId = Guid.NewGuid().ToString("N");
            var started = new TransferStartedEventArgs(transferId, _uploadDirectory, Path.GetFileNameWithoutExtension(fileName), Path.GetExtension(fileName));
            var startedHandler = TransferStarted;
            if (startedHandler != null) startedHandler(this, started);
            // The directory and name are read back from the event args after TransferStarted has
            // been raised.
            var filePath = Path.Combine(started.FileDirectoryPath, started.FileName + started.FileExtension);
            try {
                var fileSystem = DependencyContainer.Resolve<IFileSystem>();
                if (!fileSystem.DirectoryExists(started.FileDirectoryPath)) {
                    fileSystem.CreateDirectory(started.FileDirectoryPath);
                }
                // received counts the bytes written; read keeps the last ReadOrAbort result, where
                // -1 means the stream threw.
                long received = 0;
                int read;
                using (var file = File.Create(filePath)) {
                    var buffer = new byte[81920];
                    while ((read = await ReadOrAbort(content, buffer)) > 0) {
                        await file.WriteAsync(buffer, 0, read);
                        received += read;
                        var progressHandler = Progress;
                        // Progress is a fraction of Content-Length: 40000 of 160000 bytes reports
                        // 0.25, and a missing or zero length reports 0.
                        if (progressHandler != null) progressHandler(this, new TransferProgressEventArgs(filePath, length > 0 ? (float)received / length.Value : 0, transferId));
                    }
                }
                // A failed read, or fewer bytes than announced, means cancellation. For example, a
                // length of 160000 that ends at 120000 deletes the partial file, raises
                // FileCanceled and returns null. With no length, received < null is false, so only
                // a failed read cancels.
                if (read < 0 || received < length) {
                    fileSystem.DeleteFile(filePath);
                    var canceledHandler = FileCanceled;
                    if (canceledHandler != null) canceledHandler(this, new FileCanceledEventArgs(filePath, transferId));
                    return null;
                }
                // This runs after the write stream is closed, because ScaleDownImage reopens the
                // file and overwrites it.
                ScaleDownImage(filePath);
            } catch (Exception ex) {
                var faultedHandler = TransferFaulted;
                if (faultedHandler != null) faultedHandler(this, new TransferFaultedEventArgs(ex, transferId, filePath));
                throw;
            }
            var completeHandler = FileComplete;
            if (completeHandler != null) completeHandler(this, new FileCompleteEventArgs(filePath, transferId));
            return transferId;
        }

        /// <summary>
        /// Turns a read exception, such as the client dropping the connection, into -1, so
        /// ReceiveFile treats it as a cancel rather than a fault.
        /// </summary>
        private static async Task<int> ReadOrAbort(Stream content, byte[] buffer) {
            try {
                return await content.ReadAsync(buffer, 0, buffer.Length);
            } catch (Exception) {
                return -1;
            }
        }

        private void ScaleDownImage(string filePath) {
            if (_maxImageDimension <= 0 || !_imageExtensions.Contains(Path.GetExtension(filePath).ToLower())) {
                return;
            }
            Image scaled;
            ImageFormat format;
            using (var image = Image.FromFile(filePath)) {
                // The smaller ratio keeps the aspect and fits both sides: 4000x3000 with a maximum
                // of 1000 gives min(0.25, 0.333) = 0.25, which is 1000x750. A scale of 1 or more
                // leaves the file as it is.
                var scale = Math.Min((double)_maxImageDimension / image.Width, (double)_maxImageDimension / image.Height);
                if (scale >= 1) {
                    return;
                }
                // Each side is truncated but kept at least 1 pixel wide.
                scaled = new Bitmap(image, Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale)));
                // The format is taken before the source is disposed, and the file is saved only
                // afterward, because Image.FromFile keeps the file open until disposal.
                format = image.RawFormat;
            }
            using (scaled) {
                scaled.Save(filePath, format);
            }
        }

        private class RemoteEndpointHandler : DelegatingHandler {
            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) {
                var owinRequest = request.GetOwinContext().Request;
                request.Properties[RemoteEndpointMessageProperty.Name] = new RemoteEndpointMessageProperty(owinRequest.RemoteIpAddress, owinRequest.RemotePort ?? 0);
                return base.SendAsync(request, cancellationToken);
            }
        }

        // Only this library's controllers: the host's other assemblies (some not loadable here) are not scanned.
        private class ControllerAssemblyResolver : IAssembliesResolver {
            public ICollection<Assembly> GetAssemblies() {
                return new[] { typeof(HttpConnectServer).Assembly };
            }
        }

        private class StreamedInputPolicySelector : OwinBufferPolicySelector, IHostBufferPolicySelector {
            /// <summary>
            /// Reports every request as unbuffered to the OWIN host.
            /// </summary>
            public new bool UseBufferedInputStream(object hostContext) {
                return false;
            }
        }
    }
}
