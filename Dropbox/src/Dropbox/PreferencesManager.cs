/*
 * The plug-in's preferences: one DropboxPreferences object kept by OutputUtils.PreferencesManager<T> in an
 * XML file of the preferences directory the host hands to Initialize.
 */
using System.IO;

namespace Dropbox
{
	public class DropboxPreferences
	{
		public string AccessToken2 { get; set; }
		public string UserId { get; set; }
		public string UserEmail { get; set; }
		/// <summary>
		/// Defaults like this apply whenever a fresh DropboxPreferences is built, for example on a
		/// missing or unreadable file or after ClearPreferences.
		/// </summary>
		public bool PromptForSettings { get; set; } = true;
		public string FileName { get; set; } = "";
		public string UploadFolderPath { get; set; }
		public string UploadFolderName { get; set; }
		public bool CurrentUserHasLoggedInBefore { get; set; }
	}

	public static class PreferencesManager
	{
		public const string PreferencesFileName = "DropboxPreferences.xml";
		/// <summary>
		/// This stays null until Initialize runs, and every other member dereferences it, so
		/// Initialize must be called first.
		/// </summary>
		private static OutputUtils.PreferencesManager<DropboxPreferences> _manager;

		public static void Initialize(string preferencesDirectory)
		{
			_manager = new OutputUtils.PreferencesManager<DropboxPreferences>(Path.Combine(preferencesDirectory, PreferencesFileName));
		}

		public static DropboxPreferences Preferences
		{
			get { return _manager.Preferences; }
		}

		public static bool Write()
		{
			return _manager.Write();
		}

		/// <summary>
		/// Replaces the in-memory object with a default one and writes it to the file; the write's
		/// success is not reported.
		/// </summary>
		public static void ClearPreferences()
		{
			_manager.ResetPreferences();
		}
	}
}
