/*
 * Provides two static Windows helpers: one copies a file to a location the user picks in a save
 * dialog and reports where it went, and one flashes a window through the Win32 FlashWindowEx call.
 */
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace OutputUtils 
{
	public static class OfficeCommon
	{
		public static bool SaveFileForLinking(string originalFile, string defaultSaveLocation, out string newFile, out string fileSaveLocation)
		{
			string extension = System.IO.Path.GetExtension(originalFile);
			SaveFileDialog theSaveFileDialog = new SaveFileDialog()
			{
				FileName = System.IO.Path.GetFileName(originalFile),
				DefaultExt = extension,
				Filter = "Image Files (*.bmp, *.jpg, *.png, *.gif, *.tiff)|*.bmp;*.jpg;*.png;*.gif;*.tiff",
				InitialDirectory = defaultSaveLocation,
				AddExtension = true, // Adds the default extension if none was supplied
				OverwritePrompt = true // Gives the user the option of overwriting their file instead of renaming
			};	

			// The DialogResult of SaveFileDialog open is a nullable bool
			if (theSaveFileDialog.ShowDialog() == true)
			{
				// On success the out values describe the copy: the chosen path and its folder,
				// which callers can reuse as the next default location.
				newFile = theSaveFileDialog.FileName;				
				fileSaveLocation = System.IO.Directory.GetParent(newFile).FullName;
				System.IO.File.Copy(originalFile, newFile, true);
				return true;
			}

			// On cancel both out values fall back to the inputs, so callers always get usable
			// paths.
			fileSaveLocation = defaultSaveLocation;
			newFile = originalFile;
			return false;
		}

		public static void FlashWindow(System.IntPtr windowHandle)
		{
			NativeMethods.FLASHWINFO flashWindowInfo = new NativeMethods.FLASHWINFO()
			{
				uCount = 3, 
				dwFlags = 3,
				hwnd = windowHandle,
				dwTimeout = 0
			};
			
			// Win32 requires cbSize to hold the struct's marshalled size before it accepts the
			// call.
			flashWindowInfo.cbSize = (uint)Marshal.SizeOf(flashWindowInfo);
			NativeMethods.FlashWindowEx(ref flashWindowInfo);
			
		}
	}
}
