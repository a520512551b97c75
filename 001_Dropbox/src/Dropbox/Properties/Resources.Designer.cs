// Strongly typed access to Resources.resx (checked in so that the XAML pass sees it).
using System.Resources;

namespace Dropbox.Properties
{
	internal class Resources
	{
		private static ResourceManager resourceMan;

		internal static ResourceManager ResourceManager
		{
			get { return resourceMan ?? (resourceMan = new ResourceManager("Dropbox.Properties.Resources", typeof(Resources).Assembly)); }
		}

		internal static string OutputName
		{
			get { return ResourceManager.GetString("OutputName"); }
		}

		internal static string OutputDescription
		{
			get { return ResourceManager.GetString("OutputDescription"); }
		}

		internal static string ErrorNoFilePath
		{
			get { return ResourceManager.GetString("ErrorNoFilePath"); }
		}

		internal static string ErrorFileTooLarge
		{
			get { return ResourceManager.GetString("ErrorFileTooLarge"); }
		}

		internal static string ErrorCommunicatingNoInternet
		{
			get { return ResourceManager.GetString("ErrorCommunicatingNoInternet"); }
		}

		internal static string ErrorDropboxCommunicatingHeader
		{
			get { return ResourceManager.GetString("ErrorDropboxCommunicatingHeader"); }
		}

		internal static string ErrorDropboxCommunicatingBody
		{
			get { return ResourceManager.GetString("ErrorDropboxCommunicatingBody"); }
		}

		internal static string ErrorDropboxNoSpace
		{
			get { return ResourceManager.GetString("ErrorDropboxNoSpace"); }
		}

		internal static string DefaultEmptyFileName
		{
			get { return ResourceManager.GetString("DefaultEmptyFileName"); }
		}

		internal static string UploadingWindowTitle
		{
			get { return ResourceManager.GetString("UploadingWindowTitle"); }
		}

		internal static string MenuItemAccount
		{
			get { return ResourceManager.GetString("MenuItemAccount"); }
		}

		internal static string MenuItemOptions
		{
			get { return ResourceManager.GetString("MenuItemOptions"); }
		}

		internal static string RootFolderName
		{
			get { return ResourceManager.GetString("RootFolderName"); }
		}

		internal static string LoadingFoldersTempString
		{
			get { return ResourceManager.GetString("LoadingFoldersTempString"); }
		}

		internal static string OAuthFormTitle
		{
			get { return ResourceManager.GetString("OAuthFormTitle"); }
		}

		internal static string SettingsWindowTitle
		{
			get { return ResourceManager.GetString("SettingsWindowTitle"); }
		}

		internal static string SettingsFileNameLabel
		{
			get { return ResourceManager.GetString("SettingsFileNameLabel"); }
		}

		internal static string SettingsFolderLabel
		{
			get { return ResourceManager.GetString("SettingsFolderLabel"); }
		}

		internal static string SettingsChangeFolder
		{
			get { return ResourceManager.GetString("SettingsChangeFolder"); }
		}

		internal static string SettingsPromptForSettings
		{
			get { return ResourceManager.GetString("SettingsPromptForSettings"); }
		}

		internal static string ButtonOK
		{
			get { return ResourceManager.GetString("ButtonOK"); }
		}

		internal static string ButtonCancel
		{
			get { return ResourceManager.GetString("ButtonCancel"); }
		}
	}
}
