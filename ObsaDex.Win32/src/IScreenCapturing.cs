/*
 * Contract for getting the desktop image as either a WPF BitmapSource or a GDI+ Bitmap, with the
 * cursor left out unless includeCursor is true.
 */
using System.Drawing;
using System.Windows.Media.Imaging;

namespace ObsaDex.Win32;

public interface IScreenCapturing
{
	BitmapSource GetDesktopBitmapSource(bool includeCursor = false);

	Bitmap GetDesktopBitmap(bool includeCursor = false);
}
