/*
 * Declares the creation of a QR code image from data and a color.
 */
using System.Drawing;

namespace ObsaDex.MobileConnect {
    public interface IQRCodeCreator {
        Image GetQRImage(string dataToEncode, Color expectedColor);
    }
}
