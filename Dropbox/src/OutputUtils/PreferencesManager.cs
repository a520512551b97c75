/*
 * Keeps one XML-serialized preferences object of type T, loaded from a file on first access and
 * written back on demand. Reading never throws, because a missing or unreadable file yields a
 * fresh default T, and Write returns false instead of throwing.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace OutputUtils
{
	public class PreferencesManager<T> where T : class, new()
	{
		private readonly string _xmlFilePath;
		private T _preferences;

		public PreferencesManager(string xmlFilePath)
		{
			_xmlFilePath = xmlFilePath;
		}

		public T Preferences
		{
			get
			{
				// Only the first access reads the file. Later changes stay in memory until Write
				// is called.
				if (_preferences == null)
				{
					Read();
				}
				return _preferences;
			}
		}

		private void Read()
		{
			try
			{
				if (File.Exists(_xmlFilePath))
				{
					var serializer = new XmlSerializer(typeof(T));
					using (Stream prefStream = File.Open(_xmlFilePath, FileMode.Open, FileAccess.Read))
					{
						_preferences = serializer.Deserialize(prefStream) as T;
					}
				}
				else
				{
					_preferences = new T();
				}
			}
			catch
			{
				_preferences = new T();
			}
		}

		public bool Write()
		{
			try
			{
				DirectoryInfo directory = Directory.GetParent(_xmlFilePath);
				if (!directory.Exists)
				{
					directory.Create();
				}

				// Taking Preferences before the file is opened and truncated means a Write before any
				// read loads the saved file first, so the object serialized is never null.
				T preferences = Preferences;
				using (Stream outStream = File.Open(_xmlFilePath, FileMode.Create, FileAccess.Write))
				{
					var writerSettings = new XmlWriterSettings
					{
						Indent = true,
						// In order to improve merge styles for source control, all new lines will be replaced with character entities instead of literal new line characters
						NewLineHandling = NewLineHandling.Entitize
					};

					XmlSerializer serializer = new XmlSerializer(typeof(T));
					using (XmlWriter writer = XmlWriter.Create(outStream, writerSettings))
					{
						serializer.Serialize(writer, preferences);
					}
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public void ResetPreferences()
		{
			_preferences = new T();
			Write();
		}
	}
}
