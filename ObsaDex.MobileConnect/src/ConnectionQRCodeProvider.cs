/*
 * Builds the pairing QR image. Each call gets a fresh identifier from the identifier provider and
 * records it in the identifier repository, so a later Verify of that id can succeed. It then asks
 * the connect server for its connection data and hands the combined text to the QR creator, which
 * renders it in the requested colour.
 */
using System.Drawing;
using ObsaDex.MobileConnect.HttpServer;

namespace ObsaDex.MobileConnect {
    public class ConnectionQRCodeProvider : IQRCodeProvider {
        private const int _qrCodeVersion = 1;
        private readonly IQRCodeCreator _qrCodeCreator;
        private readonly IConnectServer _connectServer;
        private readonly IIdentifierProvider _idProvider;
        private readonly IIdentifierRepository _idRepository;

        /// <summary>
        /// Wires in the default creator, GUID-based provider and file-backed repository; the
        /// four-argument constructor lets every collaborator be substituted.
        /// </summary>
        public ConnectionQRCodeProvider(IConnectServer connectServer) {
            _connectServer = connectServer;
            _qrCodeCreator = new QRCodeCreator();
            _idProvider = new IdentifierProvider();
            _idRepository = new IdentifierRepository();
        }

        public ConnectionQRCodeProvider(IConnectServer connectServer, IIdentifierProvider idProvider, IQRCodeCreator qrCodeCreator, IIdentifierRepository idRepository) {
            _connectServer = connectServer;
            _qrCodeCreator = qrCodeCreator;
            _idProvider = idProvider;
            _idRepository = idRepository;
        }
        
        public Image GetQRImage(Color expectedColor) {
            return _qrCodeCreator.GetQRImage(GetDataForQRCode(), expectedColor);
        }

        /// <summary>
        /// Every QR request adds a new id to the repository, so issued ids accumulate until the
        /// repository is cleared.
        /// </summary>
        private string GetDataForQRCode() {
            var id = _idProvider.GetId();
            _idRepository.Add(id);
            var ipJsonObj = _connectServer.GetConnectionData();
            // Example: version 1, connection data D and id G give "1:D:G"; the leading field is
            // the version of the payload layout.
            return string.Format("{0}:{1}:{2}", _qrCodeVersion, ipJsonObj, id);
        }
    }
}
