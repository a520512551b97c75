/*
 * Starts the SOLVOFENConnect phone service from an app id, a port, a friendly name and an optional
 * maximum image dimension, and prints each event it raises. The handlers are attached before
 * StartServer, so events raised as the server starts are printed too. The pairing QR code is saved
 * as a PNG and read back with ZXing to print its payload. The service then runs until Enter is
 * pressed and is stopped before it is disposed. Fewer than three arguments print the usage text
 * and return 2.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using ObsaDex.MobileConnect;
using ZXing;

namespace Examples
{
	/// <summary>
	/// mobileconnect &lt;appId&gt; &lt;port&gt; &lt;friendlyName&gt; [maxImageDimension]: starts the phone service, writes the pairing
	/// QR code to mobileconnect-qr.png, prints its payload and every event, and stops on Enter.
	/// </summary>
	public static class MobileConnectExample
	{
		public static int Run(string[] args)
		{
			if (args.Length < 3)
			{
				Console.WriteLine("usage: mobileconnect <appId> <port> <friendlyName> [maxImageDimension]");
				return 2;
			}
			// Passes 0 as the maximum image dimension when the fourth argument is absent.
			using (var connect = new SOLVOFENConnect(args[0], int.Parse(args[1]), args[2], args.Length > 3 ? int.Parse(args[3]) : 0))
			{
				connect.CodeScanned += (s, e) => Console.WriteLine("CodeScanned");
				connect.TransferStarted += (s, e) => Console.WriteLine("TransferStarted {0} {1}{2} in {3}", e.TransferId, e.FileName, e.FileExtension, e.FileDirectoryPath);
				connect.Progress += (s, e) => Console.WriteLine("Progress {0} {1:P0}", e.TransferId, e.Progress);
				connect.FileComplete += (s, e) => Console.WriteLine("FileComplete {0} {1}", e.TransferId, e.FilePath);
				connect.FileCanceled += (s, e) => Console.WriteLine("FileCanceled {0} {1}", e.TransferId, e.FilePath);
				connect.TransferFaulted += (s, e) => Console.WriteLine("TransferFaulted {0} {1}", e.TransferId, e.Exception.Message);
				connect.ServerError += (s, e) => Console.WriteLine("ServerError {0}", e.Exception.Message);
				connect.StartServer();
				using (var qrCode = (Bitmap)connect.GetQrCodeForConnection(Color.Black))
				{
					qrCode.Save("mobileconnect-qr.png", ImageFormat.Png);
					// PureBarcode tells ZXing that the image holds only the code with no
					// surroundings, which fits a freshly generated QR bitmap.
					Console.WriteLine("QR code written to mobileconnect-qr.png; payload: {0}", new BarcodeReader { Options = { PureBarcode = true } }.Decode(qrCode).Text);
				}
				Console.WriteLine("Listening on port {0}; press Enter to stop.", args[1]);
				// Blocks here while events from the running service keep printing.
				Console.ReadLine();
				connect.StopServer();
			}
			return 0;
		}
	}
}
