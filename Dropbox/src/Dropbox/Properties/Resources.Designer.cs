// Strongly typed access to Resources.resx (checked in so that the XAML pass sees it).
using System.Resources;

namespace Dropbox.Properties
{
	internal class Resources
	{
		private static ResourceManager resourceMan;

		public static ResourceManager ResourceManager
		{
			get { return resourceMan ?? (resourceMan = new ResourceManager("Dropbox.Properties.Resources", typeof(Resources).Assembly)); }
		}

		public static string OutputName
		{
			get { return ResourceManager.GetString("OutputName"); }
		}

		public static string OutputDescription
		{
			get { return ResourceManager.GetString("OutputDescription"); }
		}

		public static string ErrorNoFilePath
		{
			get { return ResourceManager.GetString("ErrorNoFilePath"); }
		}

		public static string ErrorFileTooLarge
		{
			get { return ResourceManager.GetString("ErrorFileTooLarge"); }
		}

		public static string ErrorCommunicatingNoInternet
		{
			get { return ResourceManager.GetString("ErrorCommunicatingNoInternet"); }
		}

		public static string ErrorDropboxCommunicatingHeader
		{
			get { return ResourceManager.GetString("ErrorDropboxCommunicatingHeader"); }
		}

		public static string ErrorDropboxCommunicatingBody
		{
			get { return ResourceManager.GetString("ErrorDropboxCommunicatingBody"); }
		}

		public static string ErrorDropboxNoSpace
		{
			get { return ResourceManager.GetString("ErrorDropboxNoSpace"); }
		}

		public static string DefaultEmptyFileName
		{
			get { return ResourceManager.GetString("DefaultEmptyFileName"); }
		}

		public static string UploadingWindowTitle
		{
			get { return ResourceManager.GetString("UploadingWindowTitle"); }
		}

		public static string MenuItemAccount
		{
			get { return ResourceManager.GetString("MenuItemAccount"); }
		}

		public static string MenuItemOptions
		{
			get { return ResourceManager.GetString("MenuItemOptions"); }
		}

		public static string RootFolderName
		{
			get { return ResourceManager.GetString("RootFolderName"); }
		}

		public static string LoadingFoldersTempString
		{
			get { return ResourceManager.GetString("LoadingFoldersTempString"); }
		}

		public static string OAuthFormTitle
		{
			get { return ResourceManager.GetString("OAuthFormTitle"); }
		}

		public static string SettingsWindowTitle
		{
			get { return ResourceManager.GetString("SettingsWindowTitle"); }
		}

		public static string SettingsFileNameLabel
		{
			get { return ResourceManager.GetString("SettingsFileNameLabel"); }
		}

		public static string SettingsFolderLabel
		{
			get { return ResourceManager.GetString("SettingsFolderLabel"); }
		}

		public static string SettingsChangeFolder
		{
			get { return ResourceManager.GetString("SettingsChangeFolder"); }
		}

		public static string SettingsPromptForSettings
		{
			get { return ResourceManager.GetString("SettingsPromptForSettings"); }
		}

		public static string ButtonOK
		{
			get { return ResourceManager.GetString("ButtonOK"); }
		}

		public static string ButtonCancel
		{
			get { return ResourceManager.GetString("ButtonCancel"); }
		}
	}
}
