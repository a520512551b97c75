/*
 * Declares a QR code image in a color, with data the implementation supplies.
 */
using System.Drawing;

namespace ObsaDex.MobileConnect {
    public interface IQRCodeProvider {
        Image GetQRImage(Color expectedColor);
    }
}
