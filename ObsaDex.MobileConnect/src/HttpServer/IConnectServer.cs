/*
 * Declares the connect server as consumers see it: transfer and connection events, starting and
 * stopping by port, the display name and maximum image dimension, and the connection data string.
 * Disposing the server ends its use.
 */
using System;

namespace ObsaDex.MobileConnect.HttpServer {
    public interface IConnectServer : IDisposable {
        event EventHandler<FileCompleteEventArgs> FileComplete;
        event EventHandler<TransferProgressEventArgs> Progress;
        event EventHandler<FileCanceledEventArgs> FileCanceled;
        event EventHandler CodeScanned;
        event EventHandler<ServerErrorEventArgs> ServerError;
        event EventHandler<TransferStartedEventArgs> TransferStarted;
        event EventHandler<TransferFaultedEventArgs> TransferFaulted;

        void Listen(int port);
        void Close();
        void SetFriendlyName(string friendlyName);
        void SetMaxImageDimension(int maxDimension);
        string GetConnectionData();
    }
}
