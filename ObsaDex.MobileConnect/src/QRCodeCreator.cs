/*
 * Renders a string as a 300-by-300 QR bitmap with ZXing. If a colour other than black is
 * requested, every pure-black pixel is repainted in that colour, and all other pixels keep their
 * rendered colour.
 */
using System.Drawing;
using ZXing;
using ZXing.QrCode;

namespace ObsaDex.MobileConnect {
    public class QRCodeCreator : IQRCodeCreator {
        public Image GetQRImage(string dataToEncode, Color expectedColor) {
            var writer = new QRCodeWriter();
            var matrix = writer.encode(dataToEncode, BarcodeFormat.QR_CODE, 300, 300);
            var qrCode = new BarcodeWriter().Write(matrix);

            if (expectedColor != Color.Black)
            {
                ChangeBlackToGivenColor(qrCode, expectedColor);
            }

            return qrCode;
        }

        private static void ChangeBlackToGivenColor(Bitmap qrCode, Color newColor) {
            // Reads and writes each pixel individually with GetPixel and SetPixel, so the cost is
            // proportional to the full image area.
            for (int x = 0; x < qrCode.Width; x++) {
                for (int y = 0; y < qrCode.Height; y++) {
                    var currentColor = qrCode.GetPixel(x, y);
                    // Compares ARGB values because Color equality also compares the colour's name,
                    // and an unnamed opaque black would not equal Color.Black.
                    if (currentColor.ToArgb() == Color.Black.ToArgb()) {
                        qrCode.SetPixel(x, y, newColor);
                    }
                }
            }

        }
    }
}
