/*
 * Holds shared constants: the XML kinds, status message strings and numbered update status codes.
 */
namespace MeldaLia
{
	public enum XmlType
	{
		ProductSetting,
		ProductUpdate
	}

	public static class Messages
	{
		public const string Done = "Done";
		public const string ReadyToInstall = "Ready To Install";
		public const string Installed = "Installed";
	}

	/// <summary>
	/// Each phase (check, download, verify, install) has four codes in the order Begin, InProcess,
	/// Complete, Failed, so phase n's Failed is 4n+3; for example, verify (n=2) gives 11, and Idle
	/// follows at 16.
	/// </summary>
	public enum StatusValue : int
	{
		BeginCheck = 0,
		CheckingInProcess = 1,
		CheckingComplete = 2,
		CheckingFailed = 3,
		BeginDownload = 4,
		DownloadInProcess = 5,
		DownloadComplete = 6,
		DownloadFailed = 7,
		BeginVerify = 8,
		VerifyInProcess = 9,
		VerifyComplete = 10,
		VerifyFailed = 11,
		BeginInstall = 12,
		InstallInProcess = 13,
		InstallComplete = 14,
		InstallFailed = 15,
		Idle = 16,
	}
}
