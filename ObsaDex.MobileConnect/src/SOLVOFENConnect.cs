/*
 * Public facade over a connect server. It builds or accepts the server and a QR provider,
 * re-raises the server's seven events as its own, and forwards start, stop and setting changes.
 * The server's events are subscribed to in the constructor, so handlers attached here receive
 * events as soon as the server raises them. StartServer listens on the port given at construction.
 * Dispose disposes the server, including one passed in from outside.
 */
using System;
using System.Drawing;
using ObsaDex.DependencyInjection.Dependency;
using ObsaDex.MobileConnect.HttpServer;

namespace ObsaDex.MobileConnect {
    public class SOLVOFENConnect : IDisposable {
        public event EventHandler<FileCompleteEventArgs> FileComplete;
	    public event EventHandler<TransferProgressEventArgs> Progress;
	    public event EventHandler<FileCanceledEventArgs> FileCanceled;
	    public event EventHandler CodeScanned;
        public event EventHandler<ServerErrorEventArgs> ServerError;
        public event EventHandler<TransferStartedEventArgs> TransferStarted;
        public event EventHandler<TransferFaultedEventArgs> TransferFaulted;

	    private readonly IQRCodeProvider _qrCodeProvider;
	    private readonly IConnectServer _connectServer;
        private readonly int _portToListenOn;
        
	    /// <summary>
	    /// Builds an HTTP connect server from the id, display name, image dimension limit and port,
	    /// plus a QR provider whose codes carry that server's connection data.
	    /// </summary>
	    public SOLVOFENConnect(string applicationId, int portToListenOn, string friendlyName, int maxImageDimension = 0) {
	        _portToListenOn = portToListenOn;
            _connectServer = new HttpConnectServer(applicationId, friendlyName, maxImageDimension, portToListenOn);
	        _qrCodeProvider = new ConnectionQRCodeProvider(_connectServer);
			RegisterEvents();
		}

	    /// <summary>
	    /// Accepts an existing server; if no QR provider is given, the field stays null and
	    /// GetQrCodeForConnection throws a NullReferenceException.
	    /// </summary>
	    public SOLVOFENConnect(IConnectServer connectServer, int port, IQRCodeProvider qrCodeProvider = null) {
	        _portToListenOn = port;
            _qrCodeProvider = qrCodeProvider;
            _connectServer = connectServer;
	        RegisterEvents();
	    }

	    /// <summary>
	    /// Each server event is routed to a protected virtual handler, so a subclass can change how
	    /// an event is surfaced.
	    /// </summary>
	    private void RegisterEvents() {
	        _connectServer.FileComplete += ConnectServerOnFileComplete;
	        _connectServer.Progress += ConnectServerOnProgress;
	        _connectServer.FileCanceled += ConnectServerOnFileCanceled;
	        _connectServer.CodeScanned += ConnectedServerOnCodeScanned;
            _connectServer.ServerError += ConnectServerOnServerError;
	        _connectServer.TransferStarted += ConnectedServerOnTransferStarted;
            _connectServer.TransferFaulted += ConnectServerOnTransferFaulted;
	    }

        /// <summary>
        /// Each call goes through the provider; with ConnectionQRCodeProvider, that records a new
        /// identifier every time a code is produced.
        /// </summary>
        public Image GetQrCodeForConnection(Color qrColor) {
            return _qrCodeProvider.GetQRImage(qrColor);
        }

        /// <summary>
        /// Start the server so that you don't miss any uploads
        /// </summary>
        public void StartServer() {
            // Uses the port captured at construction; with the first constructor, the HTTP server
            // was built with the same port.
            _connectServer.Listen(_portToListenOn);
        }

        public void StopServer() {
            _connectServer.Close();
        }

	    public void SetFriendlyName(string expectedFriendlyName) {
	        _connectServer.SetFriendlyName(expectedFriendlyName);
	    }

	    public void SetMaxImageDimension(int maxDimension) {
	        _connectServer.SetMaxImageDimension(maxDimension);
	    }

	    /// <summary>
	    /// Copies the delegate to a local before the null check, so an unsubscribe on another
	    /// thread can't leave a null delegate to invoke; the server's sender is passed on
	    /// unchanged.
	    /// </summary>
	    protected virtual void ConnectServerOnFileComplete(object sender, FileCompleteEventArgs e) {
	        EventHandler<FileCompleteEventArgs> handler = FileComplete;
	        if (handler != null) handler(sender, e);
	    }

        protected virtual void ConnectServerOnProgress(object sender, TransferProgressEventArgs e) {
            EventHandler<TransferProgressEventArgs> handler = Progress;
            if (handler != null) handler(sender, e);
        }

        protected virtual void ConnectServerOnFileCanceled(object sender, FileCanceledEventArgs e) {
            EventHandler<FileCanceledEventArgs> handler = FileCanceled;
            if (handler != null) handler(sender, e);
        }

		protected virtual void ConnectedServerOnCodeScanned(object sender, EventArgs e) {
            EventHandler handler = CodeScanned;
            if (handler != null) handler(sender, e);
        }

        protected virtual void ConnectServerOnServerError(object sender, ServerErrorEventArgs e) {
            EventHandler<ServerErrorEventArgs> handler = ServerError;
            if (handler != null) handler(sender, e);
	    }

	    protected virtual void ConnectedServerOnTransferStarted(object sender, TransferStartedEventArgs e) {
            EventHandler<TransferStartedEventArgs> handler = TransferStarted;
            if (handler != null) handler(sender, e);
	    }

        protected virtual void ConnectServerOnTransferFaulted(object sender, TransferFaultedEventArgs e) {
            EventHandler<TransferFaultedEventArgs> handler = TransferFaulted;
            if (handler != null) handler(sender, e);
        }
        
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Event subscriptions on the server are not removed here; only the server itself is
        /// disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                if (_connectServer != null) {
                    _connectServer.Dispose();
                }
            }
        }
    }
}
