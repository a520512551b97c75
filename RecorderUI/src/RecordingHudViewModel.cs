/*
 * Holds the bindable state of the recording heads-up display: the microphone mute and pause flags,
 * the elapsed video duration, and the commands its buttons invoke. Every property is a plain field
 * wrapped by the base class SetProperty. Nothing in this class starts, stops or times a recording;
 * the commands and values are supplied from outside.
 */
namespace RecorderUI
{
    using System;
    using System.Windows.Input;

    using WPFCommonViewModel.ViewModel;

    public class RecordingHudViewModel : ViewModelBase
    {
        private bool _muteMicrophone;
        private ICommand _toggleMicrophoneCommand;
        private bool _paused;
        private ICommand _finishRecordingCommand;
        private ICommand _cancelRecordingCommand;
        private ICommand _restartRecordingCommand;
        private ICommand _pauseCommand;

        /// <summary>
        /// Starts at zero so a duration display has a value before the first update arrives.
        /// </summary>
        private TimeSpan _videoDuration = TimeSpan.Zero;

        /// <summary>
        /// Only stores the flag, and toggling the actual microphone is left to whatever command is
        /// assigned to ToggleMicrophoneCommand.
        /// </summary>
        public bool MuteMicrophone
        {
            get => this._muteMicrophone;
            set => this.SetProperty(ref this._muteMicrophone, value);
        }

        public ICommand ToggleMicrophoneCommand
        {
            get => this._toggleMicrophoneCommand;
            set => this.SetProperty(ref this._toggleMicrophoneCommand, value);
        }

        /// <summary>
        /// Like MuteMicrophone, this is state only, and PauseCommand does not change it within this
        /// class.
        /// </summary>
        public bool Paused
        {
            get => this._paused;
            set => this.SetProperty(ref this._paused, value);
        }

        public TimeSpan VideoDuration
        {
            get => this._videoDuration;
            set => this.SetProperty(ref this._videoDuration, value);
        }

        public ICommand FinishRecordingCommand
        {
            get => this._finishRecordingCommand;
            set => this.SetProperty(ref this._finishRecordingCommand, value);
        }

        public ICommand CancelRecordingCommand
        {
            get => this._cancelRecordingCommand;
            set => this.SetProperty(ref this._cancelRecordingCommand, value);
        }

        public ICommand RestartRecordingCommand
        {
            get => this._restartRecordingCommand;
            set => this.SetProperty(ref this._restartRecordingCommand, value);
        }

        public ICommand PauseCommand
        {
            get => this._pauseCommand;
            set => this.SetProperty(ref this._pauseCommand, value);
        }
    }
}
