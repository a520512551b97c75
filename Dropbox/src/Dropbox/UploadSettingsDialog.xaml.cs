/*
 * The upload settings dialog over a DropboxUploadSettingsVm. OK saves the choices and closes with
 * DialogResult true; Cancel, or signing out in the folder dialog, closes without saving.
 */
using System.Windows;
using Dropbox;

namespace ObsaDex.WPF
{
	public partial class UploadSettingsDialog : Window
	{
		private readonly DropboxUploadSettingsVm _viewModel;

		public UploadSettingsDialog(DropboxUploadSettingsVm viewModel)
		{
			InitializeComponent();
			DataContext = _viewModel = viewModel;
		}

		private void ChangeFolderClicked(object sender, RoutedEventArgs e)
		{
			if (!_viewModel.ChooseFolder(this))
			{
				DialogResult = false;
			}
		}

		private void OkClicked(object sender, RoutedEventArgs e)
		{
			_viewModel.Save();
			DialogResult = true;
		}
	}
}
