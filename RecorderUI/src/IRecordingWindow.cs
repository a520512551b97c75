/*
 * Abstracts a showable, closable window with data context, transparency and resource settings.
 */
using System.Windows;

namespace RecorderUI
{
	public interface IRecordingWindow
	{
		object DataContext { get; set; }

		bool AllowsTransparency { get; set; }

		ResourceDictionary CustomResources { get; set; }

		Window GetWindow();

		void Show();

		void Close();
	}
}
