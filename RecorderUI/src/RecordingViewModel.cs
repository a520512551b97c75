/*
 * Top-level bindable state for the recording overlay: the selected area as a rectangle view model,
 * a dialog view model and a shadow flag.
 */
namespace RecorderUI
{
    using WPFCommonControls.ViewModels;
    using WPFCommonViewModel.ViewModel;

    public class RecordingViewModel : ViewModelBase
    {
        private RectangleViewModel _recordingAreaPoints;
        /// <summary>
        /// Stays null until a dialog view model is assigned.
        /// </summary>
        private RecordingDialogViewModel _dialog;
        /// <summary>
        /// Shadows are on until something sets this to false.
        /// </summary>
        private bool _enableShadows = true;

        public RectangleViewModel RecordingAreaPoints
        {
            get => this._recordingAreaPoints;
            set => this.SetProperty(ref this._recordingAreaPoints, value);
        }

        public RecordingDialogViewModel Dialog
        {
            get => this._dialog;
            set => this.SetProperty(ref this._dialog, value);
        }

        public bool EnableShadows
        {
            get => this._enableShadows;
            set => this.SetProperty(ref this._enableShadows, value);
        }
    }
}
