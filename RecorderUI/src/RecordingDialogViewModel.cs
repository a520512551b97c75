/*
 * Describes a dialog for binding: a title, body text and an ordered collection of button view
 * models.
 */
namespace RecorderUI
{
    using System.Collections.ObjectModel;

    using WPFCommonViewModel.ViewModel;

    public class RecordingDialogViewModel : ViewModelBase
    {
        private string _dialogTitle;
        private string _dialogText;
        /// <summary>
        /// Starts as an empty collection so a view can bind to it before any buttons exist, and
        /// adding or removing buttons raises collection-change notifications.
        /// </summary>
        private ObservableCollection<RecordingDialogButtonViewModel> _buttons
            = new ObservableCollection<RecordingDialogButtonViewModel>();

        public string DialogTitle
        {
            get => this._dialogTitle;
            set => this.SetProperty(ref this._dialogTitle, value);
        }

        public string DialogText
        {
            get => this._dialogText;
            set => this.SetProperty(ref this._dialogText, value);
        }

        public ObservableCollection<RecordingDialogButtonViewModel> Buttons
        {
            get => this._buttons;
            // Replacing the whole collection goes through SetProperty, unlike changes made inside
            // it.
            set => this.SetProperty(ref this._buttons, value);
        }
    }
}
